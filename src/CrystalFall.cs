using UnityEngine;

/// <summary>
/// Moves the object toward the position given to GoDown at 17 units per second. Within 0.3 of that
/// position, it reports the crystal to Game_Manager, returns the object to the pool and stops.
/// </summary>
public class CrystalFall : MonoBehaviour {
	private Vector3 mBornPos;
	public bool isMoving;
	
	void Update () {
		if (isMoving) {
			transform.position = Vector3.MoveTowards(transform.position, mBornPos, Time.deltaTime * 17f);
			if (Vector3.Distance(transform.position, mBornPos) < 0.3f && Game_Manager.Instance) {
				Game_Manager.Instance.GetCrystal(mBornPos, gameObject.name);
				ObjectPoolMgr.Instance.RecycleObjectImmediately(gameObject);
				isMoving = false;
			}
		}

	}

	public void GoDown(Vector3 pos) {
		mBornPos = pos;
		isMoving = true;
	}
}
