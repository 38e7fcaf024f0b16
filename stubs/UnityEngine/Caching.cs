// Stand-in for Unity's Caching: the record of URLs fetched with WWW.LoadFromCacheOrDownload and
// their versions, kept in a file under Application.persistentDataPath so it lasts from run to run.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Caching
	{
		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "UnityCache.txt"); }
		}

		// Lines of "version url".
		private static List<string> Entries()
		{
			return File.Exists(FilePath) ? new List<string>(File.ReadAllLines(FilePath)) : new List<string>();
		}

		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			return Entries().Contains(version + " " + url);
		}

		public static bool CleanCache()
		{
			if (File.Exists(FilePath))
			{
				File.Delete(FilePath);
			}
			return true;
		}

		internal static void Add(string url, int version)
		{
			List<string> entries = Entries();
			if (!entries.Contains(version + " " + url))
			{
				entries.Add(version + " " + url);
				File.WriteAllLines(FilePath, entries.ToArray());
			}
		}
	}
}
