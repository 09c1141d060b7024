// Stand-in for the engine (UnityEngine): plain physics. Bodies fall and move by their velocity;
// every collider is treated as an upright box; touching pairs get OnTriggerEnter or
// OnCollisionEnter once, when they start to touch, on the collider's object and on its
// rigidbody's object; a solid collider without a moving body holds a body up on its top, or
// pushes it out sideways.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;

		/// <summary>A force over one physics step.</summary>
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
		/// <summary>
		/// Torque is divided by mass alone. Unity divides torque by the body's inertia tensor,
		/// which depends on its shape and how its mass is spread.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
		/// <summary>
		/// This does nothing, as bodies here never sleep. In Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }
		internal Vector3 Center { get { return transform.position + center; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents { get { return Vector3.one * radius; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly HashSet<Tuple<int, int>> ignored = new HashSet<Tuple<int, int>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		const float Contact = 0.01f;

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			Tuple<int, int> key = Tuple.Create(Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored.Contains(Tuple.Create(Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		static bool Moving(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		/// <summary>How far two boxes overlap along each axis (negative: apart).</summary>
		static Vector3 Overlap(Collider a, Collider b)
		{
			Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
			return new Vector3(e.x - Math.Abs(d.x), e.y - Math.Abs(d.y), e.z - Math.Abs(d.z));
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in bodies.ToArray())
			{
				if (rb.destroyed || rb.isKinematic || !rb.gameObject.live) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
				if (rb.angularVelocity.magnitude > 0)
					rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt / Mathf.Deg2Rad, rb.angularVelocity) * rb.transform.rotation;
			}

			Collider[] live = colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.live).ToArray();
			Rigidbody[] owner = live.Select(c => c.attachedRigidbody).ToArray();

			for (int i = 0; i < live.Length; i++)
			{
				if (!Moving(owner[i]) || live[i].isTrigger) continue;
				for (int j = 0; j < live.Length; j++)
				{
					if (Moving(owner[j]) || live[j].isTrigger || Ignored(live[i], live[j])) continue;
					Push(owner[i], live[i], live[j], dt);
				}
			}

			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> started = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < live.Length; i++)
			{
				for (int j = i + 1; j < live.Length; j++)
				{
					if ((owner[i] == null && owner[j] == null) || owner[i] == owner[j] || Ignored(live[i], live[j])) continue;
					Vector3 o = Overlap(live[i], live[j]);
					if (o.x < -Contact || o.y < -Contact || o.z < -Contact) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(live[i], live[j]);
					now.Add(pair);
					if (!touching.Contains(pair)) started.Add(pair);
				}
			}
			touching = now;

			foreach (Tuple<Collider, Collider> pair in started)
			{
				Collider a = pair.Item1, b = pair.Item2;
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerEnter", b);
					Tell(b, "OnTriggerEnter", a);
				}
				else
				{
					// A kinematic body against a collider with no rigidbody also gets
					// OnCollisionEnter here. In Unity that pair sends no collision messages, which
					// need a non-kinematic rigidbody on at least one side.
					Tell(a, "OnCollisionEnter", new Collision { collider = b });
					Tell(b, "OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		static bool Ignored(Collider a, Collider b) { return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

		static void Tell(Collider to, string message, object arg)
		{
			Collider other = arg as Collider ?? ((Collision)arg).collider;
			if (to.destroyed || other.destroyed || !to.gameObject.live || !other.gameObject.live) return;
			Engine.Send(to.gameObject, message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) Engine.Send(rb.gameObject, message, arg);
		}

		/// <summary>Holds a falling body on the top of a solid, or pushes it out sideways.</summary>
		static void Push(Rigidbody rb, Collider body, Collider solid, float dt)
		{
			Vector3 o = Overlap(body, solid);
			if (o.x <= 0 || o.y <= 0 || o.z <= 0) return;
			bool above = body.Center.y > solid.Center.y;
			if (above && rb.velocity.y <= 0 && o.y <= -rb.velocity.y * dt + 0.1f)
			{
				rb.transform.position += new Vector3(0, o.y, 0);
				rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
			}
			else
			{
				float side = body.Center.x < solid.Center.x ? -1 : 1;
				rb.transform.position += new Vector3(side * o.x, 0, 0);
				rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);
			}
		}
	}
}
