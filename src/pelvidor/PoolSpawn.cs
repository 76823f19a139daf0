using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace pelvidor
{
	public class PoolSpawn : MonoBehaviour
	{
		public static PoolSpawn createPool<T>(string poolName, Transform parent) { throw new NotImplementedException(); }
		public GameObject spawn(string prefabName, float aliveTime) { throw new NotImplementedException(); }
		public GameObject preSpawn(string prefabName, float aliveTime) { throw new NotImplementedException(); }
		public GameObject preSpawn(string prefabName, Vector3 pos, Quaternion rot, float aliveTime) { throw new NotImplementedException(); }
		public bool deSpawn(GameObject go) { throw new NotImplementedException(); }
		public void deSpawnAll() { throw new NotImplementedException(); }
		public bool remove(GameObject go) { throw new NotImplementedException(); }
		public void removeAll() { throw new NotImplementedException(); }
	}
}
