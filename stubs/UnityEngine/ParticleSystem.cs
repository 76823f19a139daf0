// Stand-in for the Unity engine: UnityEngine.ParticleSystem (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get { throw new NotImplementedException(); } }
		public void Simulate(float t, bool withChildren, bool restart) { throw new NotImplementedException(); }
		public void Play() { throw new NotImplementedException(); }
	}
}
