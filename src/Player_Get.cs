using UnityEngine;

/// <summary>
/// What a runner touches: a coin counts, a crystal falls into the line and becomes a follower, and a
/// bomb, the nail trap, an alive enemy or a flying missile kills it. While beUnstoppable nothing
/// kills it, and a bomb it touches explodes.
/// </summary>
public class Player_Get : MonoBehaviour {
	public bool beUnstoppable;

	void OnTriggerEnter(Collider col) {
		// A dead runner is only destroyed at the end of the frame; it must not die twice.
		if (GetComponent<Player_Move>().status == PlayerMoveStatus.Die) {
			return;
		}

		switch (col.tag) {
			case "coin":
				// Another runner took it in this step: it is already on its way back to the pool.
				if (col.GetComponent<RecyclableObject>().recyclable) {
					break;
				}
				Game_Manager.Instance.GetCoin();
				Game_Manager.Instance.PlayAndRecycleEfx(ObjectHolder.Instance.efxGetCoin, 1f, col.transform.position, null);
				ObjectPoolMgr.Instance.RecycleObjectImmediately(col.gameObject);
				break;
			case "crystal":
				CrystalFall crystal = col.GetComponent<CrystalFall>();
				if (!crystal.isMoving) {
					// It falls to a place in the line, in the ranges that new followers take.
					crystal.GoDown(new Vector3(Random.Range(5f, 9f), 2.60f, Random.Range(-0.72f, 0.46f)));
				}
				break;
			case "bomb":
				if (beUnstoppable) {
					Explode(col);
				} else {
					Die();
				}
				break;
			case "trap":
				if (!beUnstoppable) {
					Die();
				}
				break;
			case "enemy":
				if (!beUnstoppable && col.GetComponent<Enemy>().status == EnemyStatus.Alive) {
					Die();
				}
				break;
			case "missile":
				if (!beUnstoppable && col.GetComponent<Move2Left>().startMoving) {
					Die();
				}
				break;
		}
	}

	/// <summary>
	/// The bomb's collider and model go off here; RecycleBomb turns them on again when it is reused.
	/// </summary>
	void Explode(Collider bomb) {
		bomb.enabled = false;
		bomb.transform.Find("zhandan_mx").gameObject.SetActive(false);
		GameObject efx = bomb.name.Contains("big") ? ObjectHolder.Instance.efxBoomBig : ObjectHolder.Instance.efxBoomSmall;
		Game_Manager.Instance.PlayAndRecycleEfx(efx, 1f, bomb.transform.position, null);
		ObjectPoolMgr.Instance.RecycleObjectInTime(bomb.gameObject, 1f);
	}

	void Die() {
		GetComponent<Player_Move>().status = PlayerMoveStatus.Die;
		Game_Manager.Instance.PlayAndRecycleEfx(ObjectHolder.Instance.efxPlayerDamage, 1f, transform.position, null);
		Game_Manager.Instance.RemovePlayer(gameObject);
		Destroy(gameObject);
		Game_Manager.Instance.GameOverCheck();
	}
}
