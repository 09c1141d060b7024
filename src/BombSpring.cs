using UnityEngine;

/// <summary>
/// A bomb that bobs on its curve around mCurrentPosY, which RecycleBombSpring sets from the item
/// marker.
/// </summary>
public class BombSpring : MonoBehaviour {
	public AnimationCurve mCurve;
	public float mCurrentPosY;

	void Update () {
		transform.position = new Vector3(transform.position.x, mCurrentPosY + mCurve.Evaluate(Time.time), transform.position.z);
	}
}
