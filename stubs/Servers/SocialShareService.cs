// Stand-in for the device's share sheets of Twitter and Google+: the person sends what the game
// put in the composer, and the posts are kept in memory for the run and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class SocialShareService
	{
		static List<string> twitterPosts = new List<string>();
		static List<string> googlePlusPosts = new List<string>();

		public static List<string> TwitterPosts
		{
			get { return twitterPosts; }
		}

		public static List<string> GooglePlusPosts
		{
			get { return googlePlusPosts; }
		}

		public static void Reset()
		{
			twitterPosts.Clear();
			googlePlusPosts.Clear();
		}

		/// <summary>
		/// Opens the composer with a message; true once the post is sent.
		/// </summary>
		public static bool Tweet(string message)
		{
			twitterPosts.Add(message);
			Debug.Log("[Twitter] tweet: " + message);
			return true;
		}

		public static bool ShareOnGooglePlus(string message)
		{
			googlePlusPosts.Add(message);
			Debug.Log("[GooglePlus] post: " + message);
			return true;
		}
	}
}
