// Stand-in for Unity's Quaternion (engine stand-in): rotations. Euler angles in degrees, applied
// z first, then x, then y (as the engine does).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Rotations as x, y, z, w quaternions: Euler multiplies AngleAxis turns about y, x and z in
	/// that order, the two * operators compose rotations and turn vectors, and eulerAngles reads
	/// the angles back from the rotation matrix's entries, taking y from other entries and setting
	/// z to 0 near gimbal lock.
	/// </summary>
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

		#region Construction

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < 1e-10f) return identity;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		#endregion

		#region Euler angles

		/// <summary>Euler angles in degrees, each in 0..360.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				double r02 = 2.0 * (q.x * q.z + q.y * q.w);
				double r10 = 2.0 * (q.x * q.y + q.z * q.w);
				double r11 = 1.0 - 2.0 * (q.x * q.x + q.z * q.z);
				double r12 = 2.0 * (q.y * q.z - q.x * q.w);
				double r22 = 1.0 - 2.0 * (q.x * q.x + q.y * q.y);
				double r00 = 1.0 - 2.0 * (q.y * q.y + q.z * q.z);
				double r20 = 2.0 * (q.x * q.z - q.y * q.w);
				double sx = Math.Clamp(-r12, -1.0, 1.0);
				double ex = Math.Asin(sx);
				double ey, ez;
				if (Math.Abs(sx) < 0.999999)
				{
					ey = Math.Atan2(r02, r22);
					ez = Math.Atan2(r10, r11);
				}
				else
				{
					ey = Math.Atan2(-r20, r00);
					ez = 0.0;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set
			{
				this = Euler(value);
			}
		}

		private static float Wrap(double radians)
		{
			double d = radians * (180.0 / Math.PI);
			d %= 360.0;
			if (d < 0) d += 360.0;
			if (d >= 359.99995) d = 0.0;
			return (float)d;
		}

		#endregion

		#region Comparison and blending

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>Angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			// Both inputs are normalized first, so non-unit quaternions still give their true
			// angle; Unity's Quaternion.Angle takes the dot of the inputs as they are.
			double d = Math.Min(Math.Abs((double)Dot(Normalized(a), Normalized(b))), 1.0);
			return d > 0.9999999 ? 0f : (float)(Math.Acos(d) * 2.0 * (180.0 / Math.PI));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			Quaternion r = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			return Normalized(r);
		}

		/// <summary>The shortest rotation turning direction from into direction to.</summary>
		internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d > 0.999999f) return identity;
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-20f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Quaternion Normalized(Quaternion q)
		{
			float n = (float)Math.Sqrt(Dot(q, q));
			if (n < 1e-10f) return identity;
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		#endregion

		#region Operators

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + 2w (u x v) + 2 u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other)
		{
			return other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z, w);
		}

		#endregion

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
