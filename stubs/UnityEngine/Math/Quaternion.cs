// Plain stand-in for UnityEngine.Quaternion (Unity engine stand-in): rotations, with the math handed on to System.Numerics.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Euler angles in degrees, each in [0, 360), for Unity's order (rotation = Y * X * Z).
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize(this);
				float r00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float r02 = 2f * (q.x * q.z + q.y * q.w);
				float r10 = 2f * (q.x * q.y + q.z * q.w);
				float r11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float r12 = 2f * (q.y * q.z - q.x * q.w);
				float r20 = 2f * (q.x * q.z - q.y * q.w);
				float r22 = 1f - 2f * (q.x * q.x + q.y * q.y);
				float sx = Math.Clamp(-r12, -1f, 1f);
				double ex = Math.Asin(sx);
				double ey;
				double ez;
				if (Math.Abs(sx) < 0.99999f)
				{
					ey = Math.Atan2(r02, r22);
					ez = Math.Atan2(r10, r11);
				}
				else
				{
					ey = Math.Atan2(-r20, r00);
					ez = 0.0;
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
			set
			{
				this = Euler(value);
			}
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f)
				return identity;
			return From(Num.Quaternion.CreateFromAxisAngle(n.ToNumerics(), angle * Mathf.Deg2Rad));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>
		/// A zero forward vector gives identity silently in this stub. Unity also returns identity
		/// but logs a message about the zero viewing vector.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-10f)
				r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Rows of a System.Numerics matrix are the images of the x, y and z axes.
			Num.Matrix4x4 m = new Num.Matrix4x4(r.x, r.y, r.z, 0f, u.x, u.y, u.z, 0f, f.x, f.y, f.z, 0f, 0f, 0f, 0f, 1f);
			return From(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(m)));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return From(Num.Quaternion.Inverse(rotation.ToNumerics()));
		}

		public static Quaternion Normalize(Quaternion q)
		{
			Num.Quaternion n = q.ToNumerics();
			if (n.LengthSquared() < 1E-20f)
				return identity;
			return From(Num.Quaternion.Normalize(n));
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return d > 0.999999f ? 0f : (float)(Math.Acos(d) * 2.0 * Mathf.Rad2Deg);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return From(Num.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t))));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return From(a.ToNumerics() * b.ToNumerics());
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			return Vector3.FromNumerics(Num.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics()));
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x == q.x && y == q.y && z == q.z && w == q.w;
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }

		internal Num.Quaternion ToNumerics() { return new Num.Quaternion(x, y, z, w); }

		internal static Quaternion From(Num.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		private static float WrapDegrees(double radians)
		{
			float d = (float)(radians * 180.0 / Math.PI) % 360f;
			if (d < 0f)
				d += 360f;
			if (d >= 359.9999f)
				d = 0f;
			return d + 0f;
		}
	}
}
