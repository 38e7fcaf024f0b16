// Stand-in for the analytics collection service: it keeps the events sent to it, in order, in
// memory for the run, and logs each with its parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class AnalyticsService
	{
		public class Event
		{
			public string Name;
			public Dictionary<string, object> Parameters;
		}

		static List<Event> events = new List<Event>();

		public static List<Event> Events
		{
			get { return events; }
		}

		public static void Reset()
		{
			events.Clear();
		}

		public static void Send(string name, Dictionary<string, object> parameters)
		{
			Event e = new Event();
			e.Name = name;
			e.Parameters = new Dictionary<string, object>(parameters);
			events.Add(e);
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, object> parameter in parameters)
			{
				values.Add(parameter.Key + "=" + parameter.Value);
			}
			Debug.Log("[Analytics] " + name + ": " + string.Join(" ", values.ToArray()));
		}
	}
}
