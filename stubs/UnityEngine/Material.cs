// Stand-in for the Unity engine: UnityEngine.Shader, Material and RenderTexture; materials keep their property values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		internal static HashSet<string> s_Keywords = new HashSet<string>();

		Shader(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Unlike Unity, which gives null for a shader it cannot find, this stub makes and caches a
		/// shader for any name, so Find never returns null.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}

		// Ids stay valid for the life of the process, as the engine's do.
		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Ids.Count + 1;
					s_Ids[name] = id;
				}
				return id;
			}
		}

		public static void EnableKeyword(string keyword)
		{
			s_Keywords.Add(keyword);
		}

		static void ResetStatics()
		{
			s_Shaders.Clear();
			s_Keywords.Clear();
		}
	}

	public class Material : Object
	{
		static readonly int s_ColorId = Shader.PropertyToID("_Color");
		Dictionary<int, object> m_Values = new Dictionary<int, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }
		public Color color { get { return Get(s_ColorId, new Color(0, 0, 0, 0)); } set { m_Values[s_ColorId] = value; } }

		T Get<T>(int id, T fallback)
		{
			object value;
			return m_Values.TryGetValue(id, out value) && value is T ? (T)value : fallback;
		}

		public void CopyPropertiesFromMaterial(Material mat) { m_Values = new Dictionary<int, object>(mat.m_Values); }
		public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
		/// <summary>
		/// True only once a value has been set on this material, whereas Unity answers from the
		/// properties the shader declares.
		/// </summary>
		public bool HasProperty(int nameID) { return m_Values.ContainsKey(nameID); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { m_Values[nameID] = value; }
		public float GetFloat(int nameID) { return Get(nameID, 0f); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public void SetColor(string name, Color value) { m_Values[Shader.PropertyToID(name)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
		public void SetTexture(string name, Texture value) { m_Values[Shader.PropertyToID(name)] = value; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		static void ResetStatics()
		{
			active = null;
		}
	}
}
