// Stand-in for Unity's RenderTexture: a camera target of a size and format. Nothing is drawn.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private int m_Depth;
		private RenderTextureFormat m_Format;
		private bool m_Created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
			m_Format = format;
			name = string.Empty;
		}

		public int depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public RenderTextureFormat format
		{
			get { return m_Format; }
			set { m_Format = value; }
		}

		public bool Create()
		{
			m_Created = true;
			return true;
		}

		public bool IsCreated()
		{
			return m_Created;
		}

		public void Release()
		{
			m_Created = false;
		}
	}
}
