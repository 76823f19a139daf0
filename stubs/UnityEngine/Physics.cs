// Stand-in for the Unity engine: UnityEngine.Physics (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { throw new NotImplementedException(); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { throw new NotImplementedException(); }
	}
}
