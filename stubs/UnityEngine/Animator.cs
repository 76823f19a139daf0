// Stand-in for the Unity engine: UnityEngine.Animator, its state and clip info, controller, clips and update mode; one layer of clips by name and length, time advanced by the clock.
using System;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		UnscaledTime = 2,
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(float normalizedTime, int fullPathHash)
		{
			this.normalizedTime = normalizedTime;
			this.fullPathHash = fullPathHash;
		}

		public float normalizedTime { get; private set; }
		public int fullPathHash { get; private set; }
	}

	public struct AnimatorClipInfo
	{
	}

	public sealed class AnimationClip : Object
	{
		// Stand-in constructor (the engine builds clips from curves): a clip of this name and length in seconds.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class RuntimeAnimatorController : Object
	{
		// Stand-in constructor (the engine builds controllers in the editor): one state per clip, named as the clip.
		public RuntimeAnimatorController(params AnimationClip[] clips)
		{
			animationClips = clips;
		}

		public AnimationClip[] animationClips { get; private set; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		float m_Speed = 1;
		AnimatorUpdateMode m_Mode;
		// The state being played; a copy made by Instantiate starts afresh.
		[NonSerialized] AnimationClip m_Clip;
		[NonSerialized] int m_Hash;
		[NonSerialized] float m_Time;
		[NonSerialized] float m_Last = Time.time;

		float now { get { return m_Mode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time; } }

		// The state's time advances by the clock since the last look, at the speed set meanwhile, while enabled and active.
		void Sync()
		{
			// Until Play, the layer is in the controller's default state, its first clip.
			if (m_Clip == null && runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0)
			{
				m_Clip = runtimeAnimatorController.animationClips[0];
				m_Hash = StringToHash(m_Clip.name);
			}
			float t = now;
			if (enabled && gameObject.activeInHierarchy)
			{
				Advance(t - m_Last);
			}
			m_Last = t;
		}

		void Advance(float deltaTime)
		{
			if (m_Clip != null)
			{
				m_Time += deltaTime * m_Speed / Math.Max(m_Clip.length, 1e-4f);
			}
		}

		public float speed { get { return m_Speed; } set { Sync(); m_Speed = value; } }
		public AnimatorUpdateMode updateMode { get { return m_Mode; } set { Sync(); m_Mode = value; m_Last = now; } }

		// Play switches at once (no cross-fade in this stand-in), so a layer is never between two states.
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			return new AnimatorStateInfo(m_Time, m_Hash);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Sync();
			if (runtimeAnimatorController != null)
			{
				foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
				{
					if (StringToHash(clip.name) == stateNameHash)
					{
						m_Clip = clip;
						m_Hash = stateNameHash;
						m_Time = normalizedTime;
						return;
					}
				}
			}
			Debug.LogWarning("Animator.Play: State could not be found");
		}

		public void Update(float deltaTime)
		{
			Sync();
			Advance(deltaTime);
		}

		// CRC-32 of the name, as the engine hashes state names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
				}
			}
			return (int)~crc;
		}
	}
}
