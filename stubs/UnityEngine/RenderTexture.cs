// Stand-in for Unity's RenderTexture: a camera target of a size. Nothing is drawn, so there is
// nothing to release.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			name = string.Empty;
		}

		public void Release()
		{
		}
	}
}
