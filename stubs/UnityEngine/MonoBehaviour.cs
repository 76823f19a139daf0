// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public void Invoke(string methodName, float time) { throw new NotImplementedException(); }
	}
}
