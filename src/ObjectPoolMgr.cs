using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one ObjectPool per prefab, under this object, and remembers which pool each object came
/// from so that it goes back there.
/// </summary>
public class ObjectPoolMgr : MonoBehaviour {
	public static ObjectPoolMgr Instance { get; private set; }

	private Dictionary<GameObject, ObjectPool> mPools = new Dictionary<GameObject, ObjectPool>();
	private Dictionary<GameObject, ObjectPool> mOwners = new Dictionary<GameObject, ObjectPool>();

	void Awake() {
		Instance = this;
	}

	private ObjectPool GetPool(GameObject prefab) {
		ObjectPool pool;
		if (!mPools.TryGetValue(prefab, out pool)) {
			GameObject holder = new GameObject(prefab.name + " Pool");
			holder.transform.SetParent(transform);
			pool = holder.AddComponent<ObjectPool>();
			mPools[prefab] = pool;
		}
		return pool;
	}

	public GameObject AllocObject(GameObject prefab, Vector3 position, Quaternion rotation) {
		ObjectPool pool = GetPool(prefab);
		GameObject go = pool.Alloc(prefab, position, rotation);
		mOwners[go] = pool;
		return go;
	}

	public GameObject AllocObject(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent) {
		ObjectPool pool = GetPool(prefab);
		GameObject go = pool.Alloc(prefab, position, rotation, parent);
		mOwners[go] = pool;
		return go;
	}

	public void RecycleObjectImmediately(GameObject go) {
		mOwners[go].Recycle(go);
	}

	public void RecycleObjectInTime(GameObject go, float time) {
		mOwners[go].Recycle(go, time);
	}
}
