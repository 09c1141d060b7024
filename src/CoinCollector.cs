/*
 * Once an object named Coin_Collector enters the trigger, the coin moves toward it at 8 units per
 * second; only the first such target is kept.
 */
using UnityEngine;

public class CoinCollector : MonoBehaviour {
	public Transform mTarget;

	void Update () {
		if (mTarget) {
			transform.position = Vector3.MoveTowards(transform.position, mTarget.position, 8 * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider col) {
		if (!mTarget && col.name == "Coin_Collector") {
			mTarget = col.transform;
		}
	}
}
