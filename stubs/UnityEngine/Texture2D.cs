// Stand-in for Unity's Texture2D: a picture kept as an array of pixels, written with SetPixel.
// Nothing is uploaded or drawn.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		private Color[] m_Pixels;
		private bool m_MipMap;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_MipMap = mipmap;
			m_Pixels = new Color[width * height];
			name = string.Empty;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		public void Apply()
		{
		}
	}
}
