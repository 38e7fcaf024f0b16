// Stand-in for Unity's Gizmos: editor drawing aids. Keeps the colour and matrix, draws nothing.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		private static Color s_Color = Color.white;
		private static Matrix4x4 s_Matrix = Matrix4x4.identity;

		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return s_Matrix; }
			set { s_Matrix = value; }
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
