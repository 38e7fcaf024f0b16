// Stand-in for Unity's LayerMask: a bit mask of layers, and the layer names of the project's
// tag manager (Unity's built-in layers, then the menu character layers the outfit cards use).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_LayerNames = BuildLayerNames();

		private int m_Mask;

		private static string[] BuildLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			// User layers 8..20 hold one layer per outfit card ("MenuChar0".."MenuChar12"); the
			// view manager's overlays take 21 and up.
			for (int i = 0; i <= 12; i++)
			{
				names[8 + i] = "MenuChar" + i;
			}
			return names;
		}

		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
			{
				return -1;
			}
			return Array.IndexOf(s_LayerNames, layerName);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
