// Stand-in for the Unity engine: UnityEngine.SphereCollider (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SphereCollider : Component
	{
	}
}
