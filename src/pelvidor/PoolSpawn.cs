using System;
using System.Collections.Generic;
using UnityEngine;

namespace pelvidor
{
    /// <summary>
    /// Instances by prefab name, kept under the pool's object. A GameObject pool instantiates prefabs
    /// loaded through ResourceManager; a pool of a component type (AudioSource) makes empty objects
    /// carrying that component. Every instance has a SpawnAlive pointing back here, which despawns it
    /// after its alive time and removes it when it is destroyed.
    /// </summary>
    public class PoolSpawn : MonoBehaviour
    {
        Type itemType;
        Dictionary<GameObject, string> prefabNames = new Dictionary<GameObject, string>();
        List<GameObject> despawned = new List<GameObject>();

        public static PoolSpawn createPool<T>(string poolName, Transform parent)
        {
            GameObject go = new GameObject(poolName);
            go.transform.parent = parent;
            PoolSpawn pool = go.AddComponent<PoolSpawn>();
            pool.itemType = typeof(T);
            return pool;
        }

        /// <summary>
        /// Reuses a despawned instance of the prefab when there is one. An aliveTime of zero or less
        /// keeps the instance until it is despawned.
        /// </summary>
        public GameObject spawn(string prefabName, float aliveTime)
        {
            GameObject go = despawned.Find(o => prefabNames[o] == prefabName);
            if (go != null)
            {
                despawned.Remove(go);
            }
            else
            {
                go = create(prefabName);
                if (go == null)
                {
                    return null;
                }
            }
            setAlive(go, aliveTime);
            // Enabling restarts SpawnAlive's timer.
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Makes an instance ahead of time and parks it despawned for a later spawn.
        /// </summary>
        public GameObject preSpawn(string prefabName, float aliveTime)
        {
            GameObject go = create(prefabName);
            if (go != null)
            {
                setAlive(go, aliveTime);
                park(go);
            }
            return go;
        }

        public GameObject preSpawn(string prefabName, Vector3 pos, Quaternion rot, float aliveTime)
        {
            GameObject go = preSpawn(prefabName, aliveTime);
            if (go != null)
            {
                go.transform.position = pos;
                go.transform.rotation = rot;
            }
            return go;
        }

        /// <summary>
        /// False when go is not an instance of this pool.
        /// </summary>
        public bool deSpawn(GameObject go)
        {
            if (go == null || !prefabNames.ContainsKey(go))
            {
                return false;
            }
            park(go);
            return true;
        }

        public void deSpawnAll()
        {
            foreach (GameObject go in new List<GameObject>(prefabNames.Keys))
            {
                deSpawn(go);
            }
        }

        /// <summary>
        /// Forgets the instance and destroys it; SpawnAlive.OnDestroy calling back then finds nothing.
        /// </summary>
        public bool remove(GameObject go)
        {
            if (ReferenceEquals(go, null) || !prefabNames.Remove(go))
            {
                return false;
            }
            despawned.Remove(go);
            if (go != null)
            {
                Destroy(go);
            }
            return true;
        }

        public void removeAll()
        {
            foreach (GameObject go in new List<GameObject>(prefabNames.Keys))
            {
                remove(go);
            }
        }

        GameObject create(string prefabName)
        {
            GameObject go;
            if (itemType == typeof(GameObject))
            {
                GameObject prefab = ResourceManager.LoadGO(prefabName, true, true);
                if (prefab == null)
                {
                    Debuger.LogError("PoolSpawn " + name + ": no prefab " + prefabName);
                    return null;
                }
                go = (GameObject)Instantiate(prefab);
                go.name = prefabName;
            }
            else
            {
                go = new GameObject(prefabName);
                typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(itemType).Invoke(go, null);
            }
            go.transform.parent = transform;
            prefabNames[go] = prefabName;
            if (go.GetComponent<SpawnAlive>() == null)
            {
                go.AddComponent<SpawnAlive>();
            }
            return go;
        }

        void setAlive(GameObject go, float aliveTime)
        {
            SpawnAlive alive = go.GetComponent<SpawnAlive>();
            alive.poolSpawn = this;
            alive.m_LifeTime = aliveTime;
        }

        void park(GameObject go)
        {
            go.SetActive(false);
            // Back under the pool, so a parent the effect was placed in can be destroyed without it.
            go.transform.parent = transform;
            if (!despawned.Contains(go))
            {
                despawned.Add(go);
            }
        }
    }
}
