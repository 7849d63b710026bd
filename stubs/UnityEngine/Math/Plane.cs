// Plain stand-in for UnityEngine.Plane (Unity engine stand-in): an infinite plane that rays can hit.
using System;

namespace UnityEngine
{
	public struct Plane
	{
		private Vector3 _normal;
		private float _distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = inNormal.normalized;
			_distance = -Vector3.Dot(_normal, inPoint);
		}

		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }

		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, _normal);
			float toPlane = -Vector3.Dot(ray.origin, _normal) - _distance;
			if (Math.Abs(along) < 1E-06f)
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
