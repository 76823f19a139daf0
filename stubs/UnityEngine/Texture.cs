// Stand-in for the Unity engine: UnityEngine.Texture, Texture2D and TextureFormat (sizes from PNG/JPEG headers, nothing is drawn).

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width, m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// Takes the size from a PNG or JPEG header; other bytes fail and leave the texture as it was.
		public bool LoadImage(byte[] data)
		{
			if (data == null)
				return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' && data[12] == 'I' && data[13] == 'H')
			{
				m_width = BigEndian(data, 16, 4);
				m_height = BigEndian(data, 20, 4);
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
				return false;
			// JPEG: walk the segments to a start-of-frame marker (C0..CF but C4, C8, CC).
			for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
			{
				int m = data[i + 1];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					m_height = BigEndian(data, i + 5, 2);
					m_width = BigEndian(data, i + 7, 2);
					return true;
				}
			}
			return false;
		}

		static int BigEndian(byte[] data, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 8) | data[at + i];
			return v;
		}

		// Nothing is drawn, so reading the screen and uploading change nothing.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public enum TextureFormat
	{
		RGB24 = 3,
	}
}
