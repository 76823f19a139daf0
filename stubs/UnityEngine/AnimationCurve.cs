// Stand-in for the Unity engine: UnityEngine.AnimationCurve and Keyframe (Hermite curve through the keys).

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// Before the first key and after the last the end values hold.
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe k0 = keys[i - 1], k1 = keys[i];
				if (time > k1.time)
					continue;
				float dt = k1.time - k0.time;
				if (dt <= 0)
					return k1.value;
				float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
					+ (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}
}
