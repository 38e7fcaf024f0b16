// Stand-in for Facebook: the sign-in dialog, the Graph API (the player, friends, portraits), app
// request dialogs, feed posts and Open Graph actions. People, friendships and who signs in on this
// device come from the JSON file that FACEBOOK_DATA names, if set:
//   {"people": [{"id": "1", "name": "Anna Lee", "gender": "female", "installed": true}, ...],
//    "friends": [["1", "2"], ...], "login": "2"}
// ("installed": the person plays the game already). The rest is kept in memory for the run; the one
// who signs in is "Player" unless the file or SignInAs names someone else. A session's token names
// its person, so it stays good across runs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class FacebookService
	{
		static Dictionary<string, Hashtable> people = new Dictionary<string, Hashtable>();
		static Dictionary<string, List<string>> friends = new Dictionary<string, List<string>>();
		static List<Hashtable> posts = new List<Hashtable>();
		static List<Hashtable> requests = new List<Hashtable>();
		static string deviceAccount;
		static int nextId = 1000;

		static FacebookService()
		{
			Load();
		}

		static void Load()
		{
			string path = Environment.GetEnvironmentVariable("FACEBOOK_DATA");
			Hashtable file = string.IsNullOrEmpty(path) ? null : DataFile.Read<Hashtable>(path);
			if (file == null)
			{
				return;
			}
			foreach (Hashtable entry in (ArrayList)file["people"] ?? new ArrayList())
			{
				string id = AddPerson(entry["id"].ToString(), (string)entry["name"], (string)entry["gender"]);
				people[id]["installed"] = Equals(entry["installed"], true);
			}
			foreach (ArrayList pair in (ArrayList)file["friends"] ?? new ArrayList())
			{
				MakeFriends(pair[0].ToString(), pair[1].ToString());
			}
			if (file["login"] != null)
			{
				SignInAs(file["login"].ToString());
			}
		}

		/// <summary>
		/// Feed posts and Open Graph actions, oldest first.
		/// </summary>
		public static List<Hashtable> Posts
		{
			get { return posts; }
		}

		/// <summary>
		/// App requests sent, oldest first.
		/// </summary>
		public static List<Hashtable> Requests
		{
			get { return requests; }
		}

		/// <summary>
		/// Adds a person and gives the id.
		/// </summary>
		public static string AddPerson(string name, string gender)
		{
			return AddPerson((nextId++).ToString(), name, gender);
		}

		static string AddPerson(string id, string name, string gender)
		{
			Hashtable person = new Hashtable();
			person["id"] = id;
			person["name"] = name;
			person["first_name"] = name.Split(' ')[0];
			person["last_name"] = name.IndexOf(' ') > 0 ? name.Substring(name.IndexOf(' ') + 1) : string.Empty;
			person["gender"] = gender;
			person["installed"] = false;
			people[id] = person;
			friends[id] = new List<string>();
			return id;
		}

		public static void MakeFriends(string a, string b)
		{
			friends[a].Add(b);
			friends[b].Add(a);
		}

		/// <summary>
		/// The person who signs in at the next dialog on this device.
		/// </summary>
		public static void SignInAs(string id)
		{
			deviceAccount = id;
		}

		/// <summary>
		/// Marks a person as having installed the app.
		/// </summary>
		public static void SetInstalled(string id)
		{
			people[id]["installed"] = true;
		}

		public static void Reset()
		{
			people.Clear();
			friends.Clear();
			posts.Clear();
			requests.Clear();
			deviceAccount = null;
			Load();
		}

		/// <summary>
		/// The person a token was given to, or null for a bad token.
		/// </summary>
		static string Session(string token)
		{
			string id = token != null && token.StartsWith("token") ? token.Substring(5) : null;
			return id != null && people.ContainsKey(id) ? id : null;
		}

		/// <summary>
		/// The sign-in dialog: gives an access token for the device's person and marks the app
		/// installed for them.
		/// </summary>
		public static string LogIn(string appId)
		{
			if (deviceAccount == null || !people.ContainsKey(deviceAccount))
			{
				deviceAccount = AddPerson("Player", "male");
			}
			SetInstalled(deviceAccount);
			Debug.Log("[Facebook] log in: " + people[deviceAccount]["name"] + " (" + deviceAccount + ")");
			return "token" + deviceAccount;
		}

		/// <summary>
		/// A Graph API call with an access token: "me", "me/friends", "{id}/picture". Null for a bad
		/// token or an unknown path.
		/// </summary>
		public static object Get(string path, string token)
		{
			string me = Session(token);
			if (me == null)
			{
				return null;
			}
			if (path == "me")
			{
				return new Hashtable(people[me]);
			}
			if (path == "me/friends")
			{
				ArrayList list = new ArrayList();
				foreach (string id in friends[me])
				{
					if ((bool)people[id]["installed"])
					{
						list.Add(new Hashtable(people[id]));
					}
				}
				return list;
			}
			return null;
		}

		/// <summary>
		/// A portrait's size in pixels, or null for an unknown person.
		/// </summary>
		public static int[] GetPicture(string id)
		{
			if (!people.ContainsKey(id))
			{
				return null;
			}
			Debug.Log("[Facebook] picture: " + people[id]["name"] + " (" + id + ")");
			return new int[] { 128, 128 };
		}

		/// <summary>
		/// The app request dialog: sends the request to the given people, or to every friend the
		/// filter lets through when none is given, and gives the request id (null if nobody got it).
		/// </summary>
		public static string SendRequest(string token, List<string> to, bool toAppUsers, string objectId, string title, string message, string data)
		{
			string me = Session(token);
			if (me == null)
			{
				return null;
			}
			List<string> recipients = new List<string>();
			foreach (string id in friends[me])
			{
				if ((to == null || to.Contains(id)) && (to != null || (bool)people[id]["installed"] == toAppUsers))
				{
					recipients.Add(id);
				}
			}
			if (recipients.Count == 0)
			{
				return null;
			}
			Hashtable request = new Hashtable();
			request["id"] = "request" + (nextId++).ToString();
			request["from"] = me;
			request["to"] = new ArrayList(recipients);
			request["object"] = objectId;
			request["title"] = title;
			request["message"] = message;
			request["data"] = data;
			requests.Add(request);
			Debug.Log("[Facebook] app request " + request["id"] + " from " + me + " to " + string.Join(", ", recipients.ToArray()) + ": " + title + " - " + message);
			return (string)request["id"];
		}

		/// <summary>
		/// A post to the player's feed ("feed") or an Open Graph action ("me/{namespace}:{action}")
		/// with its fields; gives the post id, or null for a bad token.
		/// </summary>
		public static string Post(string token, string path, Hashtable fields)
		{
			string me = Session(token);
			if (me == null)
			{
				return null;
			}
			Hashtable post = new Hashtable(fields);
			post["id"] = "post" + (nextId++).ToString();
			post["from"] = me;
			post["path"] = path;
			posts.Add(post);
			Debug.Log("[Facebook] post " + post["id"] + " from " + me + " to " + path + ": " + Fields(fields));
			return (string)post["id"];
		}

		static string Fields(Hashtable fields)
		{
			List<string> list = new List<string>();
			foreach (DictionaryEntry field in fields)
			{
				list.Add(field.Key + "=" + field.Value);
			}
			list.Sort();
			return string.Join(" ", list.ToArray());
		}
	}
}
