// Stand-in for the push notification service and the device's local notifications: devices
// register for push and get a token; local notifications are scheduled by name on the device. All
// kept in memory for the run; each registration is logged.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class PushService
	{
		static Dictionary<string, string> registrations = new Dictionary<string, string>();
		static Dictionary<string, Hashtable> scheduled = new Dictionary<string, Hashtable>();
		static int nextId = 1;

		/// <summary>
		/// The local notifications waiting on the device, by name.
		/// </summary>
		public static Dictionary<string, Hashtable> Scheduled
		{
			get { return scheduled; }
		}

		public static void Reset()
		{
			registrations.Clear();
			scheduled.Clear();
		}

		/// <summary>
		/// Registers the device for push with an app id and gives its push token; a device
		/// registers once.
		/// </summary>
		public static string Register(string appId, string deviceId)
		{
			string token;
			if (!registrations.TryGetValue(appId + "/" + deviceId, out token))
			{
				token = "push" + (nextId++).ToString();
				registrations[appId + "/" + deviceId] = token;
			}
			Debug.Log("[Push] register: app " + appId + " device " + deviceId + " token " + token);
			return token;
		}

		public static bool IsRegistered(string appId, string deviceId)
		{
			return registrations.ContainsKey(appId + "/" + deviceId);
		}

		/// <summary>
		/// Schedules a local notification, replacing one of the same name.
		/// </summary>
		public static void Schedule(string name, Hashtable notification)
		{
			scheduled[name] = notification;
		}

		public static void CancelAll()
		{
			scheduled.Clear();
		}
	}
}
