// Stand-in for the Unity engine: UnityEngine.Transform (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Vector3 localPosition { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Quaternion rotation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Quaternion localRotation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Vector3 localScale { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Transform parent { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public int childCount { get { throw new NotImplementedException(); } }
		public Transform GetChild(int index) { throw new NotImplementedException(); }
		public Transform FindChild(string name) { throw new NotImplementedException(); }
	}
}
