// Stand-in for the Unity engine: UnityEngine.LayerMask (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value { get { throw new NotImplementedException(); } }
		public static int NameToLayer(string layerName) { throw new NotImplementedException(); }
		public static implicit operator LayerMask(int intVal) { throw new NotImplementedException(); }
	}
}
