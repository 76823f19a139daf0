// Stand-in for the Unity engine: UnityEngine.MeshRenderer (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
