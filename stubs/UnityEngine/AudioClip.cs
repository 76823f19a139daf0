// Stand-in for the Unity engine: UnityEngine.AudioClip (name and length, read from WAV headers; nothing is played).
using System;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float m_length;

		internal AudioClip(byte[] data)
		{
			try
			{
				m_length = Wav(data);
			}
			catch (Exception)
			{
				Debug.LogError("AudioClip: damaged .wav data");
			}
		}

		// Seconds.
		public float length { get { return m_length; } }

		// RIFF chunks: the byte rate of "fmt " and the size of "data".
		static float Wav(byte[] d)
		{
			int byteRate = 0;
			for (int i = 12, size; i + 8 <= d.Length && (size = BitConverter.ToInt32(d, i + 4)) >= 0; i += 8 + size + (size & 1))
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(d, i + 16);
				else if (id == "data" && byteRate > 0)
					return size / (float)byteRate;
			}
			return 0;
		}
	}
}
