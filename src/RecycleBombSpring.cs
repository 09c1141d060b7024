/*
 * Also stores go's height in BombSpring, so go must not be null.
 */
using UnityEngine;

public class RecycleBombSpring : RecycleBomb {
	public override void SetObjectStatus(GameObject go)
	{
		base.SetObjectStatus(go);
		(gameObject.GetComponent<BombSpring>() as BombSpring).mCurrentPosY = go.transform.position.y;
	}
}
