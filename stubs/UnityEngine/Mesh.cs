// Stand-in for the Unity engine: UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, SkinnedMeshRenderer and Bounds; meshes keep vertices, renderers keep materials, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		// The smallest box holding all the points (zero size at the origin for none).
		internal static Bounds Enclose(IList<Vector3> points)
		{
			if (points.Count == 0)
			{
				return new Bounds();
			}
			Vector3 lo = points[0], hi = points[0];
			foreach (Vector3 p in points)
			{
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Bounds bounds { get { return Bounds.Enclose(m_Vertices); } }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		// The copy made by mesh; a clone of this filter shares the mesh and makes its own copy.
		[NonSerialized] Mesh m_Instance;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// Like Renderer.material: the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_Instance == null || m_Mesh != m_Instance)
				{
					m_Instance = new Mesh();
					if (m_Mesh != null)
					{
						m_Instance.name = m_Mesh.name + " Instance";
						m_Instance.vertices = m_Mesh.vertices;
					}
					m_Mesh = m_Instance;
				}
				return m_Mesh;
			}
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		// Copies this renderer made; a clone of it shares them as its shared materials.
		[NonSerialized] List<Material> m_Instances = new List<Material>();

		// The first use through material/materials replaces the shared material by this renderer's own copy.
		Material Own(int i)
		{
			if (m_Materials[i] != null && !m_Instances.Contains(m_Materials[i]))
			{
				m_Materials[i] = new Material(m_Materials[i]);
				m_Materials[i].name += " (Instance)";
				m_Instances.Add(m_Materials[i]);
			}
			return m_Materials[i];
		}

		public Material material { get { return m_Materials.Length > 0 ? Own(0) : null; } }

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
				{
					Own(i);
				}
				return (Material[])m_Materials.Clone();
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					sharedMaterials = new Material[] { value };
				}
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); }
		}

		internal virtual Mesh boundsMesh
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null ? filter.sharedMesh : null;
			}
		}

		// World-space box around the mesh's corners as the transform places them.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = boundsMesh;
				if (mesh == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Vector3 lo = mesh.bounds.min, hi = mesh.bounds.max;
				List<Vector3> corners = new List<Vector3>();
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
					corners.Add(transform.TransformPoint(p));
				}
				return Bounds.Enclose(corners);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }

		internal override Mesh boundsMesh { get { return sharedMesh; } }
	}
}
