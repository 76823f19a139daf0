// Stand-in for the Unity engine: UnityEngine.Material (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader) { }
		public Shader shader { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Color color { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public void CopyPropertiesFromMaterial(Material mat) { throw new NotImplementedException(); }
		public bool HasProperty(string name) { throw new NotImplementedException(); }
		public bool HasProperty(int nameID) { throw new NotImplementedException(); }
		public void SetFloat(string name, float value) { throw new NotImplementedException(); }
		public void SetFloat(int nameID, float value) { throw new NotImplementedException(); }
		public float GetFloat(int nameID) { throw new NotImplementedException(); }
		public void SetInt(string name, int value) { throw new NotImplementedException(); }
		public void SetColor(string name, Color value) { throw new NotImplementedException(); }
		public Texture GetTexture(string name) { throw new NotImplementedException(); }
		public void SetTexture(string name, Texture value) { throw new NotImplementedException(); }
	}
}
