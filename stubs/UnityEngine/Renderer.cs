// Stand-in for the Unity engine: UnityEngine.Renderer (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get { throw new NotImplementedException(); } }
		public Material[] materials { get { throw new NotImplementedException(); } }
		public Material sharedMaterial { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Material[] sharedMaterials { get { throw new NotImplementedException(); } }
		public Bounds bounds { get { throw new NotImplementedException(); } }
	}
}
