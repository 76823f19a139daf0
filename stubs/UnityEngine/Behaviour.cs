// Stand-in for the Unity engine: UnityEngine.Behaviour (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
