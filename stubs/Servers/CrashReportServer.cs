// Stand-in for HockeyApp's crash report server: takes the crash uploads the game posts to
// .../api/2/apps/<app id>/crashes/upload and keeps them for the run. Start puts it in front of
// whatever answers WWW's http(s) requests already.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Servers
{
	public static class CrashReportServer
	{
		private static bool started;
		private static List<string> reports = new List<string>();

		/// <summary>The bodies of the crash uploads received, oldest first.</summary>
		public static List<string> Reports
		{
			get { return reports; }
		}

		public static void Start()
		{
			if (started)
			{
				return;
			}
			started = true;
			Func<string, byte[], string> next = WWW.Server;
			WWW.Server = delegate(string url, byte[] postData)
			{
				if (postData != null && url.Contains("/crashes/upload"))
				{
					reports.Add(Encoding.UTF8.GetString(postData));
					return "{\"status\":\"ok\"}";
				}
				return next != null ? next(url, postData) : null;
			};
		}
	}
}
