/*
 * Restores a pooled bomb by re-enabling its collider and its zhandan_mx child.
 */
using UnityEngine;

public class RecycleBomb : RecyclableObject {

	public override void SetObjectStatus(GameObject go)
	{
		(gameObject.GetComponent<Collider>() as Collider).enabled = true;
		gameObject.transform.FindChild("zhandan_mx").gameObject.SetActive(true);
	}
}
