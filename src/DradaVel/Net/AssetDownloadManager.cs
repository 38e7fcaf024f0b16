using System.Collections;
using Fibers;
using UnityEngine;

namespace DradaVel.Net
{
	/// <summary>
	/// Downloads what the game fetches from its asset server. TryForcedUpdate asks the server for
	/// the live version (LiveVersionConfig); a newer one than the build's is told to the player
	/// through GameDirector.LatestVersionNumber.
	/// </summary>
	public class AssetDownloadManager
	{
		private const string LiveVersionUrl = "http://static.themes.example/LiveVersion.json";

		private static AssetDownloadManager instance;

		private Fiber fiber = new Fiber(FiberBucket.Update);

		public static AssetDownloadManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AssetDownloadManager();
				}
				return instance;
			}
		}

		public void TryForcedUpdate()
		{
			if (fiber.IsTerminated)
			{
				fiber.Start(CheckLiveVersion());
			}
		}

		private IEnumerator CheckLiveVersion()
		{
			WWW www = new WWW(LiveVersionUrl);
			yield return www;

			// Without the server the build's own version stands.
			if (!string.IsNullOrEmpty(www.error))
			{
				Logger.Debug("live version not available: " + www.error);
				yield break;
			}

			LiveVersionConfig config = JsonSerializer.HashtableToObject<LiveVersionConfig>(www.text.hashtableFromJson());
			if (config != null && GameDirector.Instance != null)
			{
				GameDirector.Instance.LatestVersionNumber = config.VersionNumber;
			}
		}
	}
}
