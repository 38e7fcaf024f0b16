// Stand-in for Unity's Application on an Android device: paths, level loading (done by
// UnityEngine.Player at the end of the frame), quitting and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static string s_LoadedLevelName = "";
		static int s_TargetFrameRate = -1;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		// The save folder: PERSISTENT_DATA_PATH, else a folder under the user's local app data.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePlayer");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		// Player settings left at Unity's defaults.
		public static string bundleIdentifier
		{
			get { return "com.Company.ProductName"; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		public static void LoadLevel(string name)
		{
			Player.RequestLoad(name);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Player.QuitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		internal static void Reset()
		{
			s_LogCallback = null;
			s_LoadedLevelName = "";
			s_TargetFrameRate = -1;
		}
	}
}
