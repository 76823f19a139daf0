// Stand-in for the Unity engine: UnityEngine.ResourceRequest (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get { throw new NotImplementedException(); } }
	}
}
