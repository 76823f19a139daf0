// Stand-in for the Unity engine: UnityEngine.GameObject (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public GameObject(string name) { }
		public Transform transform { get { throw new NotImplementedException(); } }
		public int layer { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public bool activeSelf { get { throw new NotImplementedException(); } }
		public bool activeInHierarchy { get { throw new NotImplementedException(); } }
		public void SetActive(bool value) { throw new NotImplementedException(); }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public T[] GetComponents<T>() { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
		public T GetComponentInParent<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
		public static GameObject Find(string name) { throw new NotImplementedException(); }
	}
}
