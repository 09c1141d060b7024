/*
 * Resets a pooled bullet before it is fired again, choosing the reset by the object's name.
 */
using UnityEngine;

public class RecycleBullet : RecyclableObject {
	public override void SetObjectStatus(GameObject go)
	{
		(gameObject.GetComponent<Collider>() as Collider).enabled = true;

		// Clearing the trails keeps the old position from being drawn as a streak to the new one.
		TrailRenderer[] trails = gameObject.GetComponentsInChildren<TrailRenderer>();
		foreach(TrailRenderer tr in trails)
		{
			tr.Clear();
		}

		if(gameObject.name.Contains("101"))
		{
			(gameObject.GetComponent<Rigidbody>() as Rigidbody).isKinematic = false;
			if(!(gameObject.transform.Find("fx_jianshi_01/lizi").gameObject.GetComponent<ParticleSystem>() as ParticleSystem).isPlaying)
			{
				(gameObject.transform.Find("fx_jianshi_01/lizi").gameObject.GetComponent<ParticleSystem>() as ParticleSystem).Play();
			}
			if(!(gameObject.transform.Find("fx_jianshi_01/jian_qiliu").gameObject.GetComponent<ParticleSystem>() as ParticleSystem).isPlaying)
			{
				(gameObject.transform.Find("fx_jianshi_01/jian_qiliu").gameObject.GetComponent<ParticleSystem>() as ParticleSystem).Play();
			}
		}
		// Clears leftover velocity so the next launch force starts from rest. go is not read, so
		// null is accepted.
		if(gameObject.name.Contains("102") || gameObject.name.Contains("103"))
		{
			(gameObject.GetComponent<Rigidbody>() as Rigidbody).velocity = Vector3.zero;
		}
	}
}
