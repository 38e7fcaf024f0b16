// Stand-in for Unity's QualitySettings: the quality levels of a default Unity 4 project and the
// chosen one. Nothing is rendered, so a level changes no picture.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		private static readonly string[] s_Names = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		private static int s_Level = 3;
		private static int s_VSyncCount = 1;

		public static string[] names
		{
			get { return (string[])s_Names.Clone(); }
		}

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
		}

		public static int vSyncCount
		{
			get { return s_VSyncCount; }
			set { s_VSyncCount = Mathf.Clamp(value, 0, 2); }
		}
	}
}
