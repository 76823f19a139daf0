// Stand-in for the Unity engine: UnityEngine.ParticleSystem; keeps play state and simulated time, no particles are made.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// Playing from the start, as systems set to play on awake are; a copy made by Instantiate starts afresh.
		[NonSerialized] bool m_Playing = true;
		[NonSerialized] float m_Time;
		[NonSerialized] float m_Last = Time.time;

		// While playing, the system's time moves on with the scaled clock.
		void Sync()
		{
			if (m_Playing && gameObject.activeInHierarchy)
			{
				m_Time += Time.time - m_Last;
			}
			m_Last = Time.time;
		}

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public float time { get { Sync(); return m_Time; } }

		public void Play()
		{
			Sync();
			m_Playing = true;
		}

		// Fast-forwards by t seconds and leaves the system paused, as the engine does.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			Sync();
			m_Time = (restart ? 0 : m_Time) + t;
			m_Playing = false;
		}
	}
}
