/*
 * Bobs the object up and down from its starting height by mCurve evaluated at game time, and
 * freezes it where it is once the collector or the player clone touches it.
 */
using UnityEngine;

public class CoinSpring : MonoBehaviour {
	public AnimationCurve mCurve;
	public float mCurrentPosY;
	public bool beTouched;
	
	void Start () {
		mCurrentPosY = transform.position.y;	
	}

	void Update () {
		if (!beTouched) {
			transform.position = new Vector3(transform.position.x, mCurrentPosY + mCurve.Evaluate(Time.time), transform.position.z);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.name == "Coin_Collector" || col.name == "Basic_Player(Clone)") {
			beTouched = true;
		}
	}
}
