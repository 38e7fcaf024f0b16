// Stand-in for HockeyApp's crash report server: takes the crash uploads the game posts to
// https://rink.hockeyapp.net/api/2/apps/<app id>/crashes/upload and keeps them for the run, logging
// each. It claims its address in WWW.Server as soon as WWW is used.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Servers
{
	public static class CrashReportServer
	{
		private static List<string> reports = new List<string>();

		static CrashReportServer()
		{
			WWW.Server["https://rink.hockeyapp.net/"] = Answer;
		}

		/// <summary>The bodies of the crash uploads received, oldest first.</summary>
		public static List<string> Reports
		{
			get { return reports; }
		}

		private static string Answer(string url, byte[] postData)
		{
			if (postData != null && url.Contains("/crashes/upload"))
			{
				reports.Add(Encoding.UTF8.GetString(postData));
				Debug.Log("[CrashReports] upload to " + url + ": " + reports[reports.Count - 1].Replace("\r", "").Replace('\n', ' '));
				return "{\"status\":\"ok\"}";
			}
			return null;
		}
	}
}
