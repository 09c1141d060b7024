/*
 * Once startMoving is set, moves left at mHorizontalSpeed and bobs vertically, since 0.15 minus
 * PingPong swings between 0.15 and -0.15.
 */
using UnityEngine;

public class Move2Left : MonoBehaviour {

	public bool startMoving;

    public float mHorizontalSpeed;
    public float mVerticalSpeed;
	
	void Update ()
    {
		if (startMoving == true)
		{
			transform.Translate(new Vector3(-1f * mHorizontalSpeed, ( 0.15f - (Mathf.PingPong(Time.time, 0.3f)))* mVerticalSpeed) * Time.deltaTime, Space.Self);
		}
	}
}
