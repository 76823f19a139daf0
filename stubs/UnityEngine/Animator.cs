// Stand-in for the Unity engine: UnityEngine.Animator (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public AnimatorUpdateMode updateMode { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public RuntimeAnimatorController runtimeAnimatorController { get { throw new NotImplementedException(); } }
		public bool IsInTransition(int layerIndex) { throw new NotImplementedException(); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { throw new NotImplementedException(); }
		public void Play(string stateName, int layer, float normalizedTime) { throw new NotImplementedException(); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { throw new NotImplementedException(); }
		public void Update(float deltaTime) { throw new NotImplementedException(); }
	}
}
