// Stand-in for the engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Objects live in the engine's lists (Engine.cs); a destroyed object equals null and tests false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		/// <summary>
		/// This compares references only, so a destroyed object here is not Equals(null), though it
		/// is == null. Unity's Object.Equals follows the same null rule as ==, so a destroyed
		/// object equals null there.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return Copy.Make(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Copy.Make(original, parent, worldPositionStays, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Copy.Make(original, null, true, Tuple.Create(position, rotation));
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Copy.Make(original, parent, true, Tuple.Create(position, rotation));
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects) { T c = go.live ? go.GetComponent<T>() : null; if (c) return c; }
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(go => go.live).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.Destroy(obj, t); }

		/// <summary>Keeps the object's root through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For an object below a root, this marks its whole root to be kept. Unity keeps only
			// root objects, or components on them, and for others just logs a warning.
			if (go) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep, prefab;
		bool m_Active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			Engine.Attach(this, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>A prefab (an asset) is never awoken, updated or touched by physics; copies of it are.</summary>
		public bool isPrefab { get { return transform.root.gameObject.prefab; } set { prefab = value; } }

		public bool activeSelf { get { return m_Active; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.m_Active) return false; return true; }
		}
		internal bool live { get { return !destroyed && activeInHierarchy && !isPrefab; } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			if (value) Engine.WakePending();
		}

		internal void SetActiveQuiet(bool value) { m_Active = value; }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform c in t.children) Collect(c, includeInactive, found);
		}
		/// <summary>
		/// This walks up from this object and returns a match even when it sits on an inactive
		/// object. Unity's GetComponentInParent without includeInactive returns only components on
		/// active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				// A RectTransform takes the place of the plain Transform, keeping its place in the tree.
				RectTransform rt = new RectTransform();
				transform.MoveTo(rt);
				components[0] = rt;
				rt.go = this;
				return rt;
			}
			return Engine.Attach(this, (Component)Activator.CreateInstance(type, true));
		}

		/// <summary>Finds an active object by name, or by a path "A/B" whose last names match.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.live) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= Engine.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessageUpwards(methodName, value, options);
		}

		/// <summary>Called once when the object is first active in a scene (engine components' Awake).</summary>
		internal virtual void Awoken() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; EnabledChanged(); } }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && go.activeInHierarchy; } }
		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

		/// <summary>Calls the named method after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Delayed { owner = this, method = methodName, due = Time.time + time });
		}
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object wait;
		internal int frame;
		internal float due;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	/// <summary>Serialized copy of an object: fields that are public or [SerializeField], and not [NonSerialized].</summary>
	static class Copy
	{
		internal static T Make<T>(T original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			Transform t = copy.transform, s = source.transform;
			if (pose != null)
			{
				t.position = pose.Item1;
				t.rotation = pose.Item2;
				t.SetParent(parent, true);
			}
			else if (parent != null && worldPositionStays)
			{
				t.position = s.position;
				t.rotation = s.rotation;
				t.SetParent(parent, true);
			}
			else
			{
				t.SetParent(parent, false);
				t.localPosition = s.localPosition;
				t.localRotation = s.localRotation;
			}
			Engine.WakePending();
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			bool rect = source.transform is RectTransform;
			GameObject copy = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveQuiet(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Skip(1))
			{
				map[c] = Engine.Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = Clone(child.gameObject, map);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
			// A UnityEvent field becomes a new empty event of the same type, so listeners set on
			// the original are not carried over. Unity's Instantiate keeps the persistent,
			// inspector-set listeners on the copy.
			if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			// Any other value goes over as is, so a list, an instance of a plain serializable
			// class or an array of plain values is the same instance in the copy and the original.
			// Unity serializes such fields, giving the copy its own instances.
			return value;
		}
	}
}
