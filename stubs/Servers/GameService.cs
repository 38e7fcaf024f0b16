// Stand-in for the platform's game service (achievements and leaderboards): it keeps each
// achievement's progress and which of its screens was opened last, in memory for the run, and logs
// each progress it is sent and each screen it shows.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class GameService
	{
		static Dictionary<string, float> achievements = new Dictionary<string, float>();

		/// <summary>
		/// The screen the service shows over the game: "achievements", "leaderboards" or null.
		/// </summary>
		public static string ShownScreen { get; set; }

		public static void Reset()
		{
			achievements.Clear();
			ShownScreen = null;
		}

		/// <summary>
		/// Raises an achievement's progress (0 to 100); progress never goes down.
		/// </summary>
		public static void SetAchievementProgress(string id, float percent)
		{
			float old;
			achievements.TryGetValue(id, out old);
			achievements[id] = System.Math.Max(old, System.Math.Min(100f, percent));
			Debug.Log("[GameService] achievement " + id + ": " + percent + "%");
		}

		public static float GetAchievementProgress(string id)
		{
			float percent;
			return achievements.TryGetValue(id, out percent) ? percent : 0f;
		}

		public static void Show(string screen)
		{
			ShownScreen = screen;
			Debug.Log("[GameService] show: " + screen);
		}
	}
}
