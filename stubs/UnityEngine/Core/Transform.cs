// Plain stand-in for UnityEngine.Transform and RectTransform (Unity engine stand-in): the hierarchy with local
// and world position, rotation (Unity's Euler convention) and scale. A RectTransform's anchors sit at the
// parent's centre, so its anchored position is its local position; its rect lies about its pivot.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		/// <summary>
		/// This is internal in this stub, while Unity exposes lossyScale publicly, so game code
		/// cannot read it here.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (IsNull(parent))
				parent = null;
			if (ReferenceEquals(parent, _parent))
				return;
			for (Transform t = parent; (object)t != null; t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make " + name + " a child of itself.");
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)_parent != null)
				_parent._children.Remove(this);
			_parent = parent;
			if ((object)parent != null)
				parent._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				_localScale = (object)parent == null ? scale : Divide(scale, parent.lossyScale);
			}
			Engine.SyncTree(_gameObject);
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>
		/// A transform without a parent keeps its place in this stub. Unity also reorders root
		/// objects within their scene.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if ((object)_parent == null)
				return;
			List<Transform> list = _parent._children;
			list.Remove(this);
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}

		/// <summary>
		/// This walks a copy of the child list taken when the walk starts, so children added,
		/// removed or reordered during a foreach do not change the walk. Unity's enumerator reads
		/// the live child list by index as it goes.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
			return (object)_parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)_parent == null ? position : _parent.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1E-12f)
				rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		// Both Rotate forms turn in local space, as Unity's default Space.Self.
		public void Rotate(Vector3 eulers)
		{
			_localRotation = _localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal System.Numerics.Matrix4x4 WorldMatrix()
		{
			System.Numerics.Matrix4x4 m = System.Numerics.Matrix4x4.CreateScale(_localScale.ToNumerics())
				* System.Numerics.Matrix4x4.CreateFromQuaternion(_localRotation.ToNumerics())
				* System.Numerics.Matrix4x4.CreateTranslation(_localPosition.ToNumerics());
			return (object)_parent == null ? m : m * _parent.WorldMatrix();
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 _sizeDelta = new Vector2(100f, 100f);
		internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		public Vector2 anchoredPosition
		{
			get { return _localPosition; }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

		// Host-facing: the point of the rect at its position, from (0, 0) its lower left to (1, 1) its upper right.
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }

		public Rect rect
		{
			get { return new Rect(-_pivot.x * _sizeDelta.x, -_pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y); }
		}
	}
}
