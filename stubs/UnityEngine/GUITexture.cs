// Stand-in for Unity's GUITexture: a flat picture on the screen; keeps its texture and colour.
namespace UnityEngine
{
	public sealed class GUITexture : Behaviour
	{
		private Texture m_Texture;
		private Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
