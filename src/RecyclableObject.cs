/*
 * Base for pooled objects whose recyclable flag ObjectPool reads and writes.
 */
using UnityEngine;

public abstract class RecyclableObject : MonoBehaviour {
	public bool recyclable;

	public abstract void SetObjectStatus(GameObject go);
}
