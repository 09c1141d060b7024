/*
 * Draws a horizontal warning line at the missile's height. When the player enters its trigger, it
 * fires once: it detaches and launches the body, shows an on-screen sign, and hides the line after
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the line can be previewed outside play mode.
/// </summary>
[ExecuteInEditMode]
public class Missile : MonoBehaviour {

	public AnimationCurve curve;
    public GameObject mSign;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		GetComponent<LineRenderer>().SetPositions(new Vector3[]{new Vector3(0,transform.position.y, -2), new Vector3(20, transform.position.y, -2)});

		// The width follows curve at the current time, so it changes as the curve does.
		float width = curve.Evaluate(Time.time);

		GetComponent<LineRenderer>().SetWidth(width, width);
	}


	void OnTriggerEnter(Collider col)
	{
		switch (col.tag)
		{
            case "Player":
                // Disabling the collider makes this branch run only once per missile.
                gameObject.GetComponent<Collider>().enabled = false;
                GetComponent<LineRenderer>().enabled = true;

                if(AudioManagerS.Instance != null)
                {
                    AudioManagerS.Instance.PlayLoopSFX("AlamSFX_1", 1);
                }

                // The body is unparented so it moves on its own and is destroyed five seconds
                // later.
                GameObject body = gameObject.transform.FindChild("body").gameObject;
                body.transform.SetParent(null);
                body.GetComponent<Move2Left>().startMoving = true;

                Destroy(body, 5);

                GameObject mS = Instantiate(mSign, GameObject.Find("Canvas").transform) as GameObject;
                mS.GetComponent<MissileSignPosition>().mPos = transform.position;

                StartCoroutine(StopLine(mS));



                break;
            default:
                break;
		}
	}

    IEnumerator StopLine(GameObject go)
    {
        yield return new WaitForSeconds(1);
        GetComponent<LineRenderer>().enabled = false;
        Destroy(go);
    }
}
