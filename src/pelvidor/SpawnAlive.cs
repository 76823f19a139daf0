/*
 * Hands its own GameObject back to poolSpawn after m_LifeTime seconds of scaled game time, as
 * nothing in this class sets IgnoreTimeScale. The timer restarts in each OnEnable, so reuse from
 * the pool starts fresh. A lifetime of zero or less turns the return off, and OnDestroy removes
 * the object from the pool.
 */
using UnityEngine;
using System.Timers;

namespace pelvidor
{  
    public class SpawnAlive : MonoBehaviour
    {
        public PoolSpawn poolSpawn;
        public float m_LifeTime = 1.0f;
        private float m_tempTime;
        private bool IgnoreTimeScale = false;

        void OnEnable()
        {
            m_tempTime = 0.0f;
        }

        void Update()
        {
            if (m_LifeTime > 0)
            {
                m_tempTime += IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
                if (m_tempTime > m_LifeTime)
                {
                    poolSpawn.deSpawn(gameObject);
                    m_tempTime = 0.0f;
                }
            }
        }

         void OnDestroy()
        {
            poolSpawn.remove(gameObject);
        }
    }
}
