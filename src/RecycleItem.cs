using UnityEngine;

/// <summary>
/// For pooled effects and crystals: ObjectPool recycles only objects that carry a RecyclableObject,
/// and these have no state to reset when reused.
/// </summary>
public class RecycleItem : RecyclableObject {
	public override void SetObjectStatus(GameObject go)
	{
	}
}
