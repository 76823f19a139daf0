// Stand-in for the Unity engine: UnityEngine.Quaternion (unit quaternions, Euler angles in degrees, Z then X then Y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		}

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			float h = degrees * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0)
			{
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f)
			{
				float angle = (float)Math.Acos(dot), sin = (float)Math.Sin(angle);
				wa = (float)Math.Sin(wa * angle) / sin;
				wb = (float)Math.Sin(wb * angle) / sin;
			}
			Quaternion r = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float len = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			return new Quaternion(r.x / len, r.y / len, r.z / len, r.w / len);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = Vector3.Cross(u, point) * 2;
			return point + t * rotation.w + Vector3.Cross(u, t);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
