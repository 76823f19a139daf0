// Stand-in for the Unity engine: UnityEngine.AudioSource; plays a clip by time (real time times pitch) and loop flag, no sound is made.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		// Playback state; a copy made by Instantiate starts stopped.
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Time;
		[NonSerialized] float m_Last;

		// Playback moves on by the real time since the last look while enabled and active; a clip that ends stops unless it loops.
		void Sync()
		{
			float now = Time.realtimeSinceStartup;
			if (m_Playing && enabled && gameObject.activeInHierarchy)
			{
				float length = clip != null ? clip.length : 0;
				m_Time += (now - m_Last) * pitch;
				if (m_Time >= length)
				{
					m_Playing = loop && length > 0;
					m_Time = m_Playing ? m_Time % length : 0;
				}
			}
			m_Last = now;
		}

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }

		// Plays from the current time, as the engine does after time is set.
		public void Play()
		{
			Sync();
			m_Playing = clip != null;
		}

		public void Stop()
		{
			Sync();
			m_Playing = false;
			m_Time = 0;
		}
	}
}
