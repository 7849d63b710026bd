// Plain stand-in for Unity physics (Unity engine stand-in): Rigidbody motion (gravity, forces, constraints) and
// BoxCollider overlap, reported as trigger enter/exit and collision enter messages. The one collision response: a
// non-kinematic body whose own collider overlaps a solid one is pushed out along the shortest axis, its velocity
// along that axis cleared (no friction, bounce or rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0, Impulse = 1
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePosition = 14, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
		Vector3 _velocity;
		Vector3 _angularVelocity;
		bool _isKinematic;
		bool _useGravity = true;
		RigidbodyConstraints _constraints;
		float _mass = 1f;

		public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
		// Radians per second, in world space.
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
		public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
		public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
		public RigidbodyConstraints constraints { get { return _constraints; } set { _constraints = value; } }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!_isKinematic)
				_velocity = _velocity + Change(force, mode);
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!_isKinematic)
				_angularVelocity = _angularVelocity + Change(torque, mode);
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			return mode == ForceMode.Impulse ? f / _mass : f * (Time.deltaTime / _mass);
		}

		internal void Integrate(float dt)
		{
			if (_isKinematic)
				return;
			if (_useGravity)
				_velocity = _velocity + Gravity * dt;
			if ((_constraints & RigidbodyConstraints.FreezePosition) != 0)
				_velocity = Vector3.zero;
			if ((_constraints & RigidbodyConstraints.FreezeRotation) != 0)
				_angularVelocity = Vector3.zero;
			Transform t = transform;
			if (_velocity.sqrMagnitude > 0f)
				t.position = t.position + _velocity * dt;
			float speed = _angularVelocity.magnitude;
			if (speed > 0f)
				t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, _angularVelocity / speed) * t.rotation;
		}
	}

	public class Collider : Component
	{
		bool _enabled = true;
		bool _isTrigger;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }

		internal virtual bool GetBounds(out Vector3 min, out Vector3 max)
		{
			min = Vector3.zero;
			max = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 _center = Vector3.zero;
		Vector3 _size = Vector3.one;

		// Host-facing: the box in the object's local space.
		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }

		// The world axis-aligned box around the transformed box.
		internal override bool GetBounds(out Vector3 min, out Vector3 max)
		{
			System.Numerics.Matrix4x4 m = transform.WorldMatrix();
			Vector3 c = Vector3.FromNumerics(System.Numerics.Vector3.Transform(_center.ToNumerics(), m));
			Vector3 h = _size * 0.5f;
			Vector3 e = new Vector3(
				Math.Abs(m.M11 * h.x) + Math.Abs(m.M21 * h.y) + Math.Abs(m.M31 * h.z),
				Math.Abs(m.M12 * h.x) + Math.Abs(m.M22 * h.y) + Math.Abs(m.M32 * h.z),
				Math.Abs(m.M13 * h.x) + Math.Abs(m.M23 * h.y) + Math.Abs(m.M33 * h.z));
			min = c - e;
			max = c + e;
			return true;
		}
	}

	public class Collision
	{
		Collider _collider;

		internal Collision(Collider collider)
		{
			_collider = collider;
		}

		public Collider collider { get { return _collider; } }
		public GameObject gameObject { get { return _collider.gameObject; } }
		public Transform transform { get { return _collider.transform; } }
	}

	internal static class PhysicsWorld
	{
		sealed class Contact
		{
			internal Collider _a;
			internal Collider _b;
			internal bool _trigger;
		}

		struct Box
		{
			internal Collider _collider;
			internal Vector3 _min;
			internal Vector3 _max;
		}

		static Dictionary<long, Contact> _contacts = new Dictionary<long, Contact>();

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine._bodies.ToArray())
			{
				if (!rb._destroyed && rb.gameObject.activeInHierarchy)
					rb.Integrate(dt);
			}
			List<Box> boxes = new List<Box>();
			foreach (Collider c in Engine._colliders)
			{
				Box box = new Box();
				box._collider = c;
				if (!c._destroyed && c.enabled && c.gameObject.activeInHierarchy && c.GetBounds(out box._min, out box._max))
					boxes.Add(box);
			}
			// Sweep along x: after sorting by min.x, a box can only overlap the boxes that start before it ends.
			boxes.Sort(delegate(Box a, Box b) { return a._min.x.CompareTo(b._min.x); });
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<Contact> entered = new List<Contact>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Box a = boxes[i];
				for (int j = i + 1; j < boxes.Count && boxes[j]._min.x < a._max.x; j++)
				{
					Box b = boxes[j];
					if (ReferenceEquals(a._collider._gameObject, b._collider._gameObject) || !Overlap(a, b))
						continue;
					long key = Key(a._collider, b._collider);
					Contact contact;
					if (!_contacts.TryGetValue(key, out contact))
					{
						contact = new Contact();
						contact._a = a._collider;
						contact._b = b._collider;
						contact._trigger = a._collider.isTrigger || b._collider.isTrigger;
						entered.Add(contact);
					}
					now[key] = contact;
				}
			}
			List<Contact> exited = new List<Contact>();
			foreach (KeyValuePair<long, Contact> pair in _contacts)
			{
				if (!now.ContainsKey(pair.Key))
					exited.Add(pair.Value);
			}
			_contacts = now;
			foreach (Contact c in now.Values)
			{
				if (!c._trigger)
				{
					PushOut(c._a, c._b);
					PushOut(c._b, c._a);
				}
			}
			foreach (Contact c in exited)
			{
				if (c._trigger)
				{
					Send(c._a, "OnTriggerExit", c._b);
					Send(c._b, "OnTriggerExit", c._a);
				}
			}
			foreach (Contact c in entered)
			{
				if (c._trigger)
				{
					Send(c._a, "OnTriggerEnter", c._b);
					Send(c._b, "OnTriggerEnter", c._a);
				}
				else
				{
					Send(c._a, "OnCollisionEnter", new Collision(c._b));
					Send(c._b, "OnCollisionEnter", new Collision(c._a));
				}
			}
		}

		static bool Overlap(Box a, Box b)
		{
			return a._min.x < b._max.x && a._max.x > b._min.x && a._min.y < b._max.y && a._max.y > b._min.y && a._min.z < b._max.z && a._max.z > b._min.z;
		}

		// Moves a non-kinematic body on the collider's object out of the other collider by the shortest way, if
		// they still overlap, and clears its velocity along that axis.
		static void PushOut(Collider self, Collider other)
		{
			Rigidbody body = self.GetComponent<Rigidbody>();
			Vector3 aMin, aMax, bMin, bMax;
			if (body == null || body.isKinematic || !self.GetBounds(out aMin, out aMax) || !other.GetBounds(out bMin, out bMax))
				return;
			float x = Depth(aMin.x, aMax.x, bMin.x, bMax.x);
			float y = Depth(aMin.y, aMax.y, bMin.y, bMax.y);
			float z = Depth(aMin.z, aMax.z, bMin.z, bMax.z);
			if (x == 0f || y == 0f || z == 0f)
				return;
			Vector3 v = body.velocity;
			if (Math.Abs(x) <= Math.Abs(y) && Math.Abs(x) <= Math.Abs(z))
			{
				body.position = body.position + new Vector3(x, 0f, 0f);
				v.x = 0f;
			}
			else if (Math.Abs(y) <= Math.Abs(z))
			{
				body.position = body.position + new Vector3(0f, y, 0f);
				v.y = 0f;
			}
			else
			{
				body.position = body.position + new Vector3(0f, 0f, z);
				v.z = 0f;
			}
			body.velocity = v;
		}

		// Along one axis: the signed move that takes box a out of box b the shorter way, or 0 if they do not overlap.
		static float Depth(float aMin, float aMax, float bMin, float bMax)
		{
			float up = bMax - aMin;
			float down = aMax - bMin;
			if (up <= 0f || down <= 0f)
				return 0f;
			return up < down ? up : -down;
		}

		static long Key(Collider a, Collider b)
		{
			return ((long)Math.Min(a._id, b._id) << 32) | (uint)Math.Max(a._id, b._id);
		}

		// To every script on the collider's object (as in Unity, disabled scripts too), if that object is still live.
		static void Send(Collider self, string message, object arg)
		{
			GameObject go = self.gameObject;
			if (!Object.IsNull(go) && go.activeInHierarchy)
				Engine.SendToAll(go, message, arg);
		}

		internal static void Reset()
		{
			_contacts = new Dictionary<long, Contact>();
		}
	}
}
