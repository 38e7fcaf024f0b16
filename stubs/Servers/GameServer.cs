// Stand-in for the game's own server (the cloud): devices, users, saved settings, friend tournaments,
// weekly leagues, ad reports and priorities and the asset bundle list. Requests and answers are JSON
// objects as Hashtables, as the client's JSON reader makes them; the data is kept in GameServer.json
// in the GAME_SERVER_DIR folder (in memory for the run when that is unset), so players of other save
// folders meet there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Servers
{
	public static class GameServer
	{
		class LeagueEntry
		{
			public string OwnerId;
			public int Leaderboard;
			public int Period;
			public int LeagueId;
			public int Score;
			public int VideoId;
		}

		// All the server keeps, as it is written to its data file.
		class Data
		{
			public Dictionary<string, Hashtable> Devices = new Dictionary<string, Hashtable>();
			public Dictionary<string, Hashtable> Users = new Dictionary<string, Hashtable>();
			public Dictionary<string, string> UsersByFacebookId = new Dictionary<string, string>();
			public Dictionary<string, string> Settings = new Dictionary<string, string>();
			public Dictionary<string, int> TournamentScores = new Dictionary<string, int>();
			public List<LeagueEntry> LeagueEntries = new List<LeagueEntry>();
			public List<Hashtable> AdReports = new List<Hashtable>();
			public Hashtable AdPriorities = new Hashtable();
			public Hashtable AssetBundles = new Hashtable();
			public int AssetBundlesVersion;
			public int Period = 1;
			public DateTime PeriodStart = DateTime.UtcNow;
			public int NextId = 1;
		}

		const int TIER_STEP = 10000000;
		const int TIER_COUNT = 4;

		static Data data = new Data();

		/// <summary>
		/// A league period lasts LEAGUE_PERIOD_SECONDS, seven days unless it is set.
		/// </summary>
		static TimeSpan PeriodLength
		{
			get
			{
				string seconds = Environment.GetEnvironmentVariable("LEAGUE_PERIOD_SECONDS");
				return string.IsNullOrEmpty(seconds) ? TimeSpan.FromDays(7) : TimeSpan.FromSeconds(double.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// GameServer.json in the GAME_SERVER_DIR folder, or null when it is unset and the data is
		/// kept in memory for the run.
		/// </summary>
		static string DataPath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
				return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "GameServer.json");
			}
		}

		static void Load()
		{
			if (DataPath != null)
			{
				data = DataFile.Read<Data>(DataPath) ?? new Data();
			}
		}

		static void Save()
		{
			if (DataPath != null)
			{
				DataFile.Write(DataPath, data);
			}
		}

		/// <summary>
		/// The ad reports received, oldest first.
		/// </summary>
		public static List<Hashtable> AdReports
		{
			get { return data.AdReports; }
		}

		/// <summary>
		/// The server's operator ends the running league week now: the next request sees a new period.
		/// </summary>
		public static void EndLeaguePeriod()
		{
			Load();
			CurrentPeriod();
			data.Period++;
			data.PeriodStart = DateTime.UtcNow;
			Save();
		}

		/// <summary>
		/// The server's operator puts a new asset bundle list up (name -> its Filename, UpdatedAt and
		/// URL): the list gets a newer version.
		/// </summary>
		public static void PublishAssetBundles(Hashtable bundles)
		{
			Load();
			data.AssetBundles = bundles;
			data.AssetBundlesVersion++;
			Save();
		}

		/// <summary>
		/// Forgets everything, as a fresh server.
		/// </summary>
		public static void Reset()
		{
			data = new Data();
			Save();
		}

		/// <summary>
		/// Answers one request to url (only its path counts). An answer with "error" is a failed call.
		/// </summary>
		public static Hashtable Call(string url, Hashtable request)
		{
			string path = url;
			int scheme = path.IndexOf("://");
			if (scheme >= 0)
			{
				int slash = path.IndexOf('/', scheme + 3);
				path = slash >= 0 ? path.Substring(slash + 1) : string.Empty;
			}
			path = path.Trim('/');
			Load();
			try
			{
				switch (path)
				{
				case "devices/register": return RegisterDevice(request);
				case "devices/update": return UpdateDevice(request);
				case "users/register": return RegisterUser(request);
				case "settings/save": return SaveSettings(request);
				case "settings/load": return LoadSettings(request);
				case "tournaments/submit": return TournamentSubmit(request);
				case "tournaments/scores": return TournamentScores(request);
				case "leagues/submit": return LeagueSubmit(request);
				case "leagues/scores": return LeagueScores(request);
				case "leagues/pending": return LeaguePending(request);
				case "ads/report": return AdReport(request);
				case "ads/priority": return Answer("priorities", data.AdPriorities);
				case "assetbundles": return AssetBundles(request);
				}
			}
			catch (KeyNotFoundException)
			{
				return Error("unknown id");
			}
			finally
			{
				Save();
			}
			return Error("not found: " + path);
		}

		static Hashtable AdReport(Hashtable request)
		{
			data.AdReports.Add(request);
			Debug.Log("[GameServer] ad report: type=" + Str(request, "type") + " location=" + Str(request, "location") + " provider=" + Str(request, "provider") + " impression=" + Str(request, "impression") + " device=" + Str(request, "deviceId"));
			return new Hashtable();
		}

		static Hashtable RegisterDevice(Hashtable request)
		{
			string id = Str(request, "_id");
			Hashtable device;
			if (string.IsNullOrEmpty(id) || !data.Devices.TryGetValue(id, out device))
			{
				device = new Hashtable();
				device["_id"] = "device" + (data.NextId++).ToString();
				device["pushEnabled"] = true;
				data.Devices[(string)device["_id"]] = device;
			}
			return Answer("device", device);
		}

		static Hashtable UpdateDevice(Hashtable request)
		{
			Hashtable device = data.Devices[Str(request, "_id")];
			device["pushEnabled"] = request["pushEnabled"];
			device["pushToken"] = request["pushToken"];
			return Answer("device", device);
		}

		static Hashtable RegisterUser(Hashtable request)
		{
			string facebookId = Str(request, "facebookId");
			string cloudId;
			Hashtable user;
			if (string.IsNullOrEmpty(facebookId) || !data.UsersByFacebookId.TryGetValue(facebookId, out cloudId))
			{
				user = new Hashtable();
				user["_id"] = "user" + (data.NextId++).ToString();
				user["facebookId"] = facebookId;
				data.Users[(string)user["_id"]] = user;
				if (!string.IsNullOrEmpty(facebookId))
				{
					data.UsersByFacebookId[facebookId] = (string)user["_id"];
				}
			}
			else
			{
				user = data.Users[cloudId];
			}
			user["displayName"] = request["displayName"];

			// The friends the client names by Facebook id that play the game too.
			ArrayList friends = new ArrayList();
			ArrayList friendIds = request["friendIds"] as ArrayList;
			if (friendIds != null)
			{
				foreach (object friendId in friendIds)
				{
					if (friendId != null && data.UsersByFacebookId.TryGetValue(friendId.ToString(), out cloudId))
					{
						friends.Add(data.Users[cloudId]);
					}
				}
			}
			Hashtable answer = Answer("user", user);
			answer["friends"] = friends;
			return answer;
		}

		static Hashtable SaveSettings(Hashtable request)
		{
			data.Settings[data.Users[Str(request, "userId")]["_id"].ToString()] = Str(request, "data");
			return new Hashtable();
		}

		static Hashtable LoadSettings(Hashtable request)
		{
			string saved;
			data.Settings.TryGetValue(data.Users[Str(request, "userId")]["_id"].ToString(), out saved);
			return Answer("data", saved);
		}

		static Hashtable TournamentSubmit(Hashtable request)
		{
			string userId = data.Users[Str(request, "userId")]["_id"].ToString();
			int leaderboard = Int(request, "leaderboard");
			string key = leaderboard.ToString() + "/" + userId;
			int best;
			data.TournamentScores.TryGetValue(key, out best);
			best = Math.Max(best, Int(request, "score"));
			data.TournamentScores[key] = best;
			return Answer("score", Score(userId, best, leaderboard));
		}

		/// <summary>
		/// The scores on a leaderboard of the user and the friends it names, best first.
		/// </summary>
		static Hashtable TournamentScores(Hashtable request)
		{
			int leaderboard = Int(request, "leaderboard");
			List<string> ids = new List<string>();
			ids.Add(data.Users[Str(request, "userId")]["_id"].ToString());
			ArrayList friendIds = request["friendIds"] as ArrayList;
			if (friendIds != null)
			{
				foreach (object id in friendIds)
				{
					ids.Add(id.ToString());
				}
			}
			List<Hashtable> scores = new List<Hashtable>();
			foreach (string id in ids)
			{
				int score;
				if (data.TournamentScores.TryGetValue(leaderboard.ToString() + "/" + id, out score))
				{
					scores.Add(Score(id, score, leaderboard));
				}
			}
			scores.Sort((x, y) => ((int)y["score"]).CompareTo((int)x["score"]));
			Hashtable answer = Answer("scores", new ArrayList(scores));
			answer["leaderboard"] = leaderboard;
			return answer;
		}

		static int CurrentPeriod()
		{
			while (DateTime.UtcNow >= data.PeriodStart + PeriodLength)
			{
				data.Period++;
				data.PeriodStart += PeriodLength;
			}
			return data.Period;
		}

		/// <summary>
		/// A player's league tier: the junior one at first, one up after a top three place in the
		/// last period's league, one down after no score at all in it.
		/// </summary>
		static int TierFor(string ownerId, int leaderboard, int currentPeriod)
		{
			LeagueEntry last = null;
			foreach (LeagueEntry entry in data.LeagueEntries)
			{
				if (entry.OwnerId == ownerId && entry.Leaderboard == leaderboard && entry.Period < currentPeriod && (last == null || entry.Period > last.Period))
				{
					last = entry;
				}
			}
			if (last == null)
			{
				return 1;
			}
			int tier = last.LeagueId / TIER_STEP;
			if (last.Period == currentPeriod - 1 && Place(last) <= 3)
			{
				tier++;
			}
			else if (last.Period < currentPeriod - 1)
			{
				tier--;
			}
			return Math.Max(1, Math.Min(TIER_COUNT, tier));
		}

		static int LeagueIdFor(int tier, int currentPeriod, int leaderboard)
		{
			return tier * TIER_STEP + currentPeriod * 100 + leaderboard;
		}

		static LeagueEntry FindEntry(string ownerId, int leaderboard, int inPeriod)
		{
			foreach (LeagueEntry entry in data.LeagueEntries)
			{
				if (entry.OwnerId == ownerId && entry.Leaderboard == leaderboard && entry.Period == inPeriod)
				{
					return entry;
				}
			}
			return null;
		}

		static int Place(LeagueEntry of)
		{
			int place = 1;
			foreach (LeagueEntry entry in data.LeagueEntries)
			{
				if (entry.LeagueId == of.LeagueId && entry.Period == of.Period && entry.Score > of.Score)
				{
					place++;
				}
			}
			return place;
		}

		static Hashtable LeagueSubmit(Hashtable request)
		{
			string userId = data.Users[Str(request, "userId")]["_id"].ToString();
			int leaderboard = Int(request, "leaderboard");
			int currentPeriod = CurrentPeriod();
			LeagueEntry entry = FindEntry(userId, leaderboard, currentPeriod);
			if (entry == null)
			{
				entry = new LeagueEntry();
				entry.OwnerId = userId;
				entry.Leaderboard = leaderboard;
				entry.Period = currentPeriod;
				entry.LeagueId = LeagueIdFor(TierFor(userId, leaderboard, currentPeriod), currentPeriod, leaderboard);
				data.LeagueEntries.Add(entry);
			}
			if (Int(request, "score") > entry.Score)
			{
				entry.Score = Int(request, "score");
				entry.VideoId = Int(request, "videoId");
			}
			Hashtable answer = LeagueAnswer(leaderboard, entry.LeagueId, currentPeriod);
			answer["score"] = Score(userId, entry.Score, leaderboard);
			return answer;
		}

		/// <summary>
		/// The table of a league: of the user's own, of a named one, or the one a player new to this
		/// period would join.
		/// </summary>
		static Hashtable LeagueScores(Hashtable request)
		{
			int leaderboard = Int(request, "leaderboard");
			int currentPeriod = CurrentPeriod();
			int leagueId;
			string userId = Str(request, "userId");
			if (request.ContainsKey("leagueId") && Int(request, "periodId") == currentPeriod)
			{
				leagueId = Int(request, "leagueId");
			}
			else if (!string.IsNullOrEmpty(userId))
			{
				userId = data.Users[userId]["_id"].ToString();
				LeagueEntry entry = FindEntry(userId, leaderboard, currentPeriod);
				leagueId = entry != null ? entry.LeagueId : LeagueIdFor(TierFor(userId, leaderboard, currentPeriod), currentPeriod, leaderboard);
			}
			else
			{
				leagueId = LeagueIdFor(1, currentPeriod, leaderboard);
			}
			return LeagueAnswer(leaderboard, leagueId, currentPeriod);
		}

		static Hashtable LeagueAnswer(int leaderboard, int leagueId, int currentPeriod)
		{
			List<LeagueEntry> entries = data.LeagueEntries.FindAll(e => e.LeagueId == leagueId && e.Period == currentPeriod);
			entries.Sort((x, y) => y.Score.CompareTo(x.Score));
			ArrayList scores = new ArrayList();
			ArrayList leagueUsers = new ArrayList();
			foreach (LeagueEntry entry in entries)
			{
				scores.Add(Score(entry.OwnerId, entry.Score, leaderboard));
				leagueUsers.Add(data.Users[entry.OwnerId]);
			}
			Hashtable answer = Answer("scores", scores);
			answer["users"] = leagueUsers;
			answer["leaderboard"] = leaderboard;
			answer["periodId"] = currentPeriod;
			answer["leagueId"] = leagueId;
			answer["endsIn"] = (int)Math.Ceiling((data.PeriodStart + PeriodLength - DateTime.UtcNow).TotalSeconds);
			return answer;
		}

		/// <summary>
		/// Where the user ended in the leagues of the last ended period.
		/// </summary>
		static Hashtable LeaguePending(Hashtable request)
		{
			string userId = data.Users[Str(request, "userId")]["_id"].ToString();
			int lastPeriod = CurrentPeriod() - 1;
			ArrayList results = new ArrayList();
			foreach (LeagueEntry entry in data.LeagueEntries)
			{
				if (entry.OwnerId == userId && entry.Period == lastPeriod)
				{
					Hashtable result = new Hashtable();
					result["leaderboard"] = entry.Leaderboard;
					result["leagueId"] = entry.LeagueId;
					result["place"] = Place(entry);
					result["score"] = entry.Score;
					results.Add(result);
				}
			}
			Hashtable answer = Answer("results", results);
			answer["periodId"] = lastPeriod;
			return answer;
		}

		static Hashtable Score(string userId, int score, int leaderboard)
		{
			Hashtable table = new Hashtable();
			table["userId"] = userId;
			table["score"] = score;
			table["leaderboard"] = leaderboard;
			return table;
		}

		static Hashtable AssetBundles(Hashtable request)
		{
			Hashtable answer = Answer("version", data.AssetBundlesVersion);
			if (data.AssetBundlesVersion > Int(request, "version"))
			{
				answer["bundles"] = data.AssetBundles;
			}
			return answer;
		}

		static Hashtable Answer(string key, object value)
		{
			Hashtable answer = new Hashtable();
			answer[key] = value;
			return answer;
		}

		static Hashtable Error(string message)
		{
			return Answer("error", message);
		}

		static string Str(Hashtable table, string key)
		{
			object value = table != null ? table[key] : null;
			return value != null ? value.ToString() : null;
		}

		static int Int(Hashtable table, string key)
		{
			object value = table != null ? table[key] : null;
			return value != null ? Convert.ToInt32(value) : 0;
		}
	}
}
