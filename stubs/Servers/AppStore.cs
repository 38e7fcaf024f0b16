// Stand-in for the app store's page of the game, which the game opens for the player to rate it:
// it keeps the pages opened, in memory for the run, and logs each.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class AppStore
	{
		static List<string> openedPages = new List<string>();

		public static List<string> OpenedPages
		{
			get { return openedPages; }
		}

		public static void Reset()
		{
			openedPages.Clear();
		}

		public static void OpenReviewPage(string appId)
		{
			openedPages.Add(appId);
			Debug.Log("[AppStore] review page: " + appId);
		}
	}
}
