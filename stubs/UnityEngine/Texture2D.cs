// Stand-in for Unity's Texture2D: a picture kept as an array of pixels, written with
// SetPixel(s) and read back with GetPixel(s). Nothing is uploaded or drawn.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		private Color[] m_Pixels;
		private TextureFormat m_Format;
		private bool m_MipMap;
		private byte[] m_ImageBytes;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Format = format;
			m_MipMap = mipmap;
			m_Pixels = new Color[width * height];
			name = string.Empty;
		}

		public override int width
		{
			get { return m_Width; }
			set { throw new System.ArgumentException("Can't set width of a Texture2D; use Resize"); }
		}

		public override int height
		{
			get { return m_Height; }
			set { throw new System.ArgumentException("Can't set height of a Texture2D; use Resize"); }
		}

		public TextureFormat format
		{
			get { return m_Format; }
		}

		/// <summary>The encoded picture given to LoadImage, kept as it came.</summary>
		public byte[] imageBytes
		{
			get { return m_ImageBytes; }
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		/// <summary>Outside the picture the edge pixel is read, as with clamped sampling.</summary>
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new System.ArgumentException("SetPixels: array is too small");
			}
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
			return true;
		}

		/// <summary>No image is decoded here: the bytes are kept and the picture is a blank 2x2.</summary>
		public bool LoadImage(byte[] data)
		{
			m_ImageBytes = data;
			Resize(2, 2);
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = Color.white;
			}
			return true;
		}
	}
}
