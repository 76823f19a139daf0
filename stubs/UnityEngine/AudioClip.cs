// Stand-in for the Unity engine: UnityEngine.AudioClip (name and length, read from WAV, Ogg Vorbis or MP3 headers; nothing is played).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float m_length;

		internal AudioClip(byte[] data, string extension)
		{
			try
			{
				m_length = extension == ".wav" ? Wav(data) : extension == ".ogg" ? Ogg(data) : Mp3(data);
			}
			catch (Exception)
			{
				Debug.LogError("AudioClip: damaged " + extension + " data");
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

		// The granule position of the last page over the sample rate of the identification header.
		static float Ogg(byte[] d)
		{
			int rate = BitConverter.ToInt32(d, 28 + 12);
			for (int i = d.Length - 14; i >= 0; i--)
				if (d[i] == 'O' && d[i + 1] == 'g' && d[i + 2] == 'g' && d[i + 3] == 'S')
					return rate > 0 ? BitConverter.ToInt64(d, i + 6) / (float)rate : 0;
			return 0;
		}

		static readonly int[] s_mp3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };

		// After an ID3v2 tag, the bit rate of the first MPEG-1 Layer III frame over the remaining bytes.
		static float Mp3(byte[] d)
		{
			int at = 0;
			if (d.Length > 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
				at = 10 + (d[6] << 21 | d[7] << 14 | d[8] << 7 | d[9]);
			for (; at + 4 < d.Length; at++)
				if (d[at] == 0xFF && (d[at + 1] & 0xFE) == 0xFA && (d[at + 2] >> 4) > 0 && (d[at + 2] >> 4) < 15)
					return (d.Length - at) * 8f / (s_mp3Kbps[d[at + 2] >> 4] * 1000);
			return 0;
		}
	}
}
