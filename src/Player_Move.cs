/*
 * Drives a runner's jumps, floating and shots from actions queued by method name. Each public
 * Action method schedules, after a delay, a Delegate method that appends a name to actionQueue.
 * Update invokes the head of the queue by name each frame, and each queued action dequeues itself
 * when it runs. Landing on ground or a box calls RUN, which resets animation and floating and
 * drops queued DoubleJump entries. The body also drifts back along x toward its starting x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player_Move : MonoBehaviour {
	[HeaderAttribute("角色")]
	public PlayerType mCharacter;
	public string mHeroId;
	public int mHeroFigure;
	public PlayerMoveStatus status;
	public int actLength;
	public float Jump_Power;
	private AudioManagerS _AM;
	private bool isFloating;
	private Vector3 mBornPosition;
	private bool mDepart;
	public GameObject mRunEffect;
	public GameObject mJumpEffect;
	private Transform mGroundTrans;

	[HeaderAttribute("运动状态")] 
	public string actionInQueue;
	/// <summary>
	/// Holds the method names that Update runs through Invoke; actionInQueue mirrors the current
	/// head.
	/// </summary>
	Queue<string> actionQueue = new Queue<string>();

	void Awake()
	{
	}

	void Start () {
		_AM = GameObject.Find("AudioManager").GetComponent<AudioManagerS>();
		mBornPosition = transform.position;
	}
	
	void Update () 
	{
		GetComponent<Rigidbody> ().WakeUp();
		if (mDepart)
		{
			// While the player is away from the start, x moves toward the start x at 1 unit per
			// second, and y and z stay untouched.
			transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, mBornPosition.x, 1.0f * Time.deltaTime), transform.position.y, transform.position.z);
		}
		if(actionQueue.Count > 0)
		{
			actionInQueue = actionQueue.Peek();
			Invoke(actionQueue.Peek(), 0.0f);
		}
	}

	void LateUpdate()
	{
		if(!mDepart)
		{
			// A departure begins once x is more than 0.1 from the start x and ends once x is back
			// within 0.1, so Update's drift stops near the start.
			if(Mathf.Abs(transform.position.x - mBornPosition.x) > 0.1f)
			{
				mDepart = true;
			}
		}
		if(mDepart)
		{
			if(Mathf.Abs(transform.position.x - mBornPosition.x) <= 0.1f)
			{
				mDepart = false;
			}
		}
	}


	void FixedUpdate()
	{
		if (isFloating)
		{
			// Adds a fixed upward boost on each physics step while floating; with Jump_Power 10,
			// that is 0.32 per step.
			GetComponent<Rigidbody>().velocity += new Vector3(0, Jump_Power * 0.032f, 0);
		}
	}

	void RUN()
	{
		status = PlayerMoveStatus.Run;
		GetComponentInChildren<Animator> ().SetBool ("run", true);
		mRunEffect.SetActive(true);

		isFloating = false;
		GetComponentInChildren<Animator> ().SetBool ("isFloating", false);

		// Only DoubleJump entries at the head are removed, and the first entry of any other kind
		// stops the loop.
		while(actionQueue.Count >0 && actionQueue.Peek().Equals("DoubleJump"))
		{
			actionQueue.Dequeue ();
		}
	}

	void HeroShoot()
	{
		if (mCharacter == PlayerType.Hero)
		{
			Transform point = transform.Find("Shoot Point");
			string path = string.Empty;
			// The bullet prefab path is chosen by hero id. The bullet is then taken from the pool
			// and launched along the shoot point's right axis with a random spin.
			switch (mHeroId)
			{
				case "101": path = "prefab/bullet/bullet 101"; break;
				case "102": path = "prefab/bullet/bullet 102"; break;
				case "103": path = "prefab/bullet/bullet 103"; break;
				default: break;
			}
			GameObject _bullet = ObjectPoolMgr.Instance.AllocObject(Resources.Load<GameObject>(path), point.position, point.rotation);
			_bullet.GetComponent<RecyclableObject>().SetObjectStatus(null);
			_bullet.GetComponent<Rigidbody>().AddForce(point.right * 750);
			_bullet.GetComponent<Rigidbody>().AddTorque(-point.forward * Random.Range(10f, 20f));
		}
	}

	void Jump()
	{
		StartCoroutine(GiveJumpStatus());
		GetComponentInChildren<Animator> ().SetBool ("run", false);
		GetComponentInChildren<Animator> ().SetTrigger ("jump");

		GetComponent<Rigidbody>().velocity = new Vector3(0, Jump_Power, 0);

		if (_AM != null) {
			_AM.PlaySFX ("JumpSFX", 0.2f);
		}
		mRunEffect.SetActive(false);
		// The jump effect is placed one unit below the player, under the last ground touched, and
		// destroyed after one second.
		Destroy(Instantiate(mJumpEffect, new Vector3(transform.position.x, transform.position.y - 1.0f, transform.position.z), Quaternion.identity, mGroundTrans), 1f);

		actionQueue.Dequeue ();
	}

	IEnumerator GiveJumpStatus()
	{
		yield return new WaitForSeconds (0.1f);
		status = PlayerMoveStatus.Jump;
	}

	void DoubleJump()
	{
		status = PlayerMoveStatus.DoubleJump;
		GetComponentInChildren<Animator> ().SetBool ("run", false);
		GetComponentInChildren<Animator> ().SetTrigger ("double jump");

		GetComponent<Rigidbody>().velocity = new Vector3(0, Jump_Power, 0);

		if (_AM != null) {
			_AM.PlaySFX ("JumpSFX", 0.2f);
		}

		actionQueue.Dequeue ();

		// Schedules three HeroShoot calls at 0, 0.3 and 0.6 seconds; they fire only for the Hero
		// character.
		for(int i = 0; i < 3; i++)
		{
			Invoke("HeroShoot",  i * 0.3f);
		}
	}

	void AddJumpForce()
	{
		isFloating = true;
		GetComponentInChildren<Animator> ().SetBool ("isFloating", true);

		actionQueue.Dequeue ();
	}


	void StopJumpForce()
	{
		isFloating = false;
		GetComponentInChildren<Animator> ().SetBool ("isFloating", false);

		actionQueue.Dequeue ();
	}

	void DelegateJump()
	{
		actionQueue.Enqueue("Jump");
	}

	void DelegateDoubleJump()
	{
		actionQueue.Enqueue("DoubleJump");
	}

	void DelegateAddJumpForce()
	{
		actionQueue.Enqueue("AddJumpForce");
	}

	void DelegateStopJumpForce()
	{
		actionQueue.Enqueue("StopJumpForce");
	}

	public void ActionJump(float delta)
	{
		Invoke("DelegateJump", delta);
	}

	public void ActionDoubleJump(float delta)
	{
		Invoke("DelegateDoubleJump", delta);
	}

	public void ActionAddJumpForce(float delta)
	{
		Invoke("DelegateAddJumpForce", delta);
	}

	public void ActionStopJumpForce(float delta)
	{
		Invoke("DelegateStopJumpForce", delta);
	}

	void OnCollisionEnter(Collision col)
	{
		switch (col.gameObject.tag)
		{
		case "ground":
		case "box":
			// A dead player keeps its status. Otherwise the touched transform becomes the parent
			// for later jump effects, and RUN resets the player to running.
			if (status != PlayerMoveStatus.Die)
			{
				mGroundTrans = col.transform;
				RUN();
			}
			break;
		}

	}
}
