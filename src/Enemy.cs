using UnityEngine;

/// <summary>
/// Plays the enemy's attack animation when a Player-tagged object enters its trigger while it is
/// alive. The first hit by a hero bullet kills it, firing the die animation and sound once.
/// </summary>
public class Enemy : MonoBehaviour {

	public EnemyStatus status;	

	void Start () {
		// This setting is global to the physics engine, so layers 11 and 12 stop colliding for
		// every object, not just this one.
		Physics.IgnoreLayerCollision(11, 12, true);
	}

	void OnTriggerEnter (Collider col)
	{
		switch (col.gameObject.tag) {
			case "Player":
				if (status == EnemyStatus.Alive) {
					gameObject.GetComponentInChildren<Animator>().SetTrigger("attack");
				}
				break;
		}
	}

	void OnCollisionEnter (Collision col)
	{
		switch (col.gameObject.tag) {
			case "hero bullet":
				// This guard keeps later bullets from replaying the die trigger and sound.
				if (status == EnemyStatus.Die) break;
				status = EnemyStatus.Die;
				gameObject.GetComponentInChildren<Animator>().SetTrigger("die");
                if (AudioManagerS.Instance != null)
                {
                    AudioManagerS.Instance.PlaySFX("MonsterdieSFX_1", 1f);
                }
                break;
		}
	}
}
