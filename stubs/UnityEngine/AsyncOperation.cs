// Stand-in for the Unity engine: UnityEngine.AsyncOperation (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get { throw new NotImplementedException(); } }
	}
}
