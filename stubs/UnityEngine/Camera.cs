// Stand-in for the Unity engine: UnityEngine.Camera (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main { get { throw new NotImplementedException(); } }
		public float fieldOfView { get { throw new NotImplementedException(); } }
		public Ray ScreenPointToRay(Vector3 pos) { throw new NotImplementedException(); }
	}
}
