// Stand-in for the Unity engine: UnityEngine.Physics, Ray, RaycastHit, LayerMask, colliders and Camera; rays hit box and sphere volumes in world space.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
	}

	public struct LayerMask
	{
		// The engine's built-in layers; the project's own come from <dataPath>/layers.txt, lines "number name".
		static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static string[] s_Names;
		static string s_Path;
		int m_Mask;

		public int value { get { return m_Mask; } }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			string path = Path.Combine(Application.dataPath ?? "", "layers.txt");
			if (s_Names == null || path != s_Path)
			{
				s_Path = path;
				s_Names = new string[32];
				s_BuiltIn.CopyTo(s_Names, 0);
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int space = line.IndexOf(' '), layer;
						if (space > 0 && int.TryParse(line.Substring(0, space), out layer) && layer >= 0 && layer < 32)
						{
							s_Names[layer] = line.Substring(space + 1).Trim();
						}
					}
				}
			}
			return layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
		}

		static void ResetStatics()
		{
			s_Names = null;
		}
	}

	public abstract class Collider : Component
	{
		// Distance along the ray to where it enters the volume; a ray starting inside hits nothing, as in the engine.
		internal abstract bool Intersect(Ray ray, out float distance);
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public Vector3 center;

		// Slab test in the box's local space, where the ray keeps its world distances.
		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] from = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, mid = { center.x, center.y, center.z };
			float[] half = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = (mid[i] - half[i] - from[i]) / dir[i], hi = (mid[i] + half[i] - from[i]) / dir[i];
				if (dir[i] == 0)
				{
					// Parallel to this slab: inside it or a miss.
					lo = Math.Abs(from[i] - mid[i]) <= half[i] ? float.NegativeInfinity : float.PositiveInfinity;
					hi = float.PositiveInfinity;
				}
				near = Math.Max(near, Math.Min(lo, hi));
				far = Math.Min(far, Math.Max(lo, hi));
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 fromCenter = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(fromCenter, ray.direction);
			float c = Vector3.Dot(fromCenter, fromCenter) - r * r;
			float disc = b * b - c;
			distance = disc < 0 ? 0 : -b - (float)Math.Sqrt(disc);
			return disc >= 0 && c >= 0 && distance >= 0;
		}
	}

	public sealed class MeshCollider : Component
	{
		Mesh m_Mesh;

		// Without a mesh of its own it takes the MeshFilter's, as the engine does when the collider is added.
		public Mesh sharedMesh
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return m_Mesh != null || filter == null ? m_Mesh : filter.sharedMesh;
			}
			set { m_Mesh = value; }
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}

		// Nearest box or sphere collider of an active scene object on a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance, distance;
			bool found = false;
			foreach (GameObject root in GameObject.SceneRoots())
			{
				foreach (Collider collider in root.GetComponentsInChildren<Collider>(false))
				{
					if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Intersect(ray, out distance) && distance <= best)
					{
						best = distance;
						found = true;
					}
				}
			}
			if (found)
			{
				hitInfo.point = ray.origin + ray.direction * best;
			}
			return found;
		}
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		// The first enabled camera on an active scene object.
		public static Camera main
		{
			get
			{
				foreach (GameObject root in GameObject.SceneRoots())
				{
					foreach (Camera camera in root.GetComponentsInChildren<Camera>(false))
					{
						if (camera.enabled)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}

		// Perspective ray through a screen pixel (origin bottom left), starting on the near plane; pos.z is ignored.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
			Quaternion rotation = transform.rotation;
			return new Ray(transform.position + rotation * (local * nearClipPlane), rotation * local);
		}
	}
}
