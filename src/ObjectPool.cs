/*
 * Keeps a queue of deactivated GameObjects and hands them out again before it instantiates new
 * ones. Alloc dequeues and repositions a pooled object or instantiates go, then activates it.
 * Recycle marks an object through its RecyclableObject component, waits, and then returns it to
 * the queue under the pool's transform.
 */
using UnityEngine;
using System.Collections;

public class ObjectPool : MonoBehaviour {
	Queue queue = new Queue();

	public virtual GameObject Alloc(GameObject go, Vector3 position, Quaternion rotation)
	{
		GameObject tmp;
		// When the queue holds an object, that object is returned whatever go is; go is used only
		// when the queue is empty.
		if(queue.Count > 0)
		{
			tmp = queue.Dequeue() as GameObject;
			tmp.transform.position = position;
			tmp.transform.rotation = rotation;
		}
		else
		{
			tmp = GameObject.Instantiate(go, position, rotation) as GameObject;
		}
		tmp.SetActive(true);
		return tmp;
	}

	public virtual GameObject Alloc(GameObject go, Transform parent)
	{
		GameObject tmp;
		if(queue.Count > 0)
		{
			tmp = queue.Dequeue() as GameObject;
			tmp.transform.SetParent(parent);
			// The object is placed at the parent's origin with no rotation, which matches the
			// Instantiate call below with worldPositionStays false.
			tmp.transform.localPosition = Vector3.zero;
			tmp.transform.localRotation = Quaternion.identity;
		}
		else
		{
			tmp = GameObject.Instantiate(go, parent, false) as GameObject;
		}
		tmp.SetActive(true);
		return tmp;
	}

	public virtual GameObject Alloc(GameObject go, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject tmp;
		if(queue.Count > 0)
		{
			tmp = queue.Dequeue() as GameObject;
			tmp.transform.position = position;
			tmp.transform.rotation = rotation;
			tmp.transform.SetParent(parent);
		}
		else
		{
			tmp = GameObject.Instantiate(go, position, rotation, parent) as GameObject;
		}
		tmp.SetActive(true);
		return tmp;
	}

	public virtual void Recycle(GameObject go)
	{
		StartCoroutine(RecycleCoroutine(go, 0.0f));
	}

	public virtual void Recycle(GameObject go, float time)
	{
		StartCoroutine(RecycleCoroutine(go, time));
	}

	IEnumerator RecycleCoroutine(GameObject go, float time)
	{
		//标记go可以被回收
		if(go.GetComponent<RecyclableObject>())
		{
			go.GetComponent<RecyclableObject>().recyclable = true;
		}

		yield return new WaitForSeconds(time);

		//检查go是否仍可被回收
		if(go && go.GetComponent<RecyclableObject>().recyclable)
		{
			go.GetComponent<RecyclableObject>().recyclable = false;
			queue.Enqueue(go);
			go.transform.SetParent(this.transform);
			go.SetActive(false);
		}
	}
}
