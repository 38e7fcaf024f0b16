// Stand-in for Unity's Shader: a named shader. Find gives the one shader of a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}

		/// <summary>Transparent shaders draw in the transparent queue, the rest as geometry.</summary>
		public int renderQueue
		{
			get { return name != null && name.IndexOf("Transparent") >= 0 ? 3000 : 2000; }
		}
	}
}
