// Stand-in for Unity's Material: a shader and the property values set on it. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Shader m_Shader;
		private int m_RenderQueue = -1;
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		// The renderer that made this material as its own copy (Renderer.material).
		internal Renderer m_Owner;

		// A placeholder material (Resources, AssetBundle) has the default shader.
		private Material() : this(Shader.Find("Diffuse"))
		{
		}

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = string.Empty;
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
			m_RenderQueue = source.m_RenderQueue;
		}

		public Shader shader
		{
			get { return m_Shader; }
		}

		public int renderQueue
		{
			get
			{
				if (m_RenderQueue >= 0)
				{
					return m_RenderQueue;
				}
				return m_Shader != null ? m_Shader.renderQueue : 2000;
			}
			set { m_RenderQueue = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		/// <summary>A colour never set reads as white, as the usual shaders declare it.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Floats[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Floats = new Dictionary<string, float>(mat.m_Floats);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
		}
	}
}
