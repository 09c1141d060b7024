/*
 * Clears the coin's CoinCollector target so a reused coin starts without one.
 */
using UnityEngine;

public class RecycleCoin : RecyclableObject {
	public override void SetObjectStatus(GameObject go)
	{
		(gameObject.GetComponent<CoinCollector>() as CoinCollector).mTarget = null;
	}
}
