// Stand-in for Unity's GUITexture: a flat picture on the screen; keeps its texture.
namespace UnityEngine
{
	public sealed class GUITexture : Behaviour
	{
		private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}
}
