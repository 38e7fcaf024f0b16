// Stand-in for the game's own server (the cloud): devices, users, saved settings, friend tournaments,
// weekly leagues, ad reports and the asset bundle list. Requests and answers are JSON objects as
// Hashtables, as the client's JSON reader makes them; the data is kept in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;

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

		const int TIER_STEP = 10000000;
		const int TIER_COUNT = 4;
		static readonly TimeSpan PeriodLength = TimeSpan.FromDays(7);

		static Dictionary<string, Hashtable> devices = new Dictionary<string, Hashtable>();
		static Dictionary<string, Hashtable> users = new Dictionary<string, Hashtable>();
		static Dictionary<string, string> usersByFacebookId = new Dictionary<string, string>();
		static Dictionary<string, string> settings = new Dictionary<string, string>();
		static Dictionary<string, int> tournamentScores = new Dictionary<string, int>();
		static List<LeagueEntry> leagueEntries = new List<LeagueEntry>();
		static List<Hashtable> adReports = new List<Hashtable>();
		static Hashtable assetBundles = new Hashtable();
		static int assetBundlesVersion;
		static int period = 1;
		static DateTime periodStart = DateTime.UtcNow;
		static int nextId = 1;

		/// <summary>
		/// The ad reports received, oldest first.
		/// </summary>
		public static List<Hashtable> AdReports
		{
			get { return adReports; }
		}

		/// <summary>
		/// The server's operator ends the running league week now: the next request sees a new period.
		/// </summary>
		public static void EndLeaguePeriod()
		{
			CurrentPeriod();
			period++;
			periodStart = DateTime.UtcNow;
		}

		/// <summary>
		/// The server's operator puts a new asset bundle list up (name -> its Filename, UpdatedAt and
		/// URL): the list gets a newer version.
		/// </summary>
		public static void PublishAssetBundles(Hashtable bundles)
		{
			assetBundles = bundles;
			assetBundlesVersion++;
		}

		/// <summary>
		/// Forgets everything, as a fresh server.
		/// </summary>
		public static void Reset()
		{
			devices.Clear();
			users.Clear();
			usersByFacebookId.Clear();
			settings.Clear();
			tournamentScores.Clear();
			leagueEntries.Clear();
			adReports.Clear();
			assetBundles = new Hashtable();
			assetBundlesVersion = 0;
			period = 1;
			periodStart = DateTime.UtcNow;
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
				case "ads/report": adReports.Add(request); return new Hashtable();
				case "ads/priority": return Answer("priorities", new Hashtable());
				case "assetbundles": return AssetBundles(request);
				}
			}
			catch (KeyNotFoundException)
			{
				return Error("unknown id");
			}
			return Error("not found: " + path);
		}

		static Hashtable RegisterDevice(Hashtable request)
		{
			string id = Str(request, "_id");
			Hashtable device;
			if (string.IsNullOrEmpty(id) || !devices.TryGetValue(id, out device))
			{
				device = new Hashtable();
				device["_id"] = "device" + (nextId++).ToString();
				device["pushEnabled"] = true;
				devices[(string)device["_id"]] = device;
			}
			return Answer("device", device);
		}

		static Hashtable UpdateDevice(Hashtable request)
		{
			Hashtable device = devices[Str(request, "_id")];
			device["pushEnabled"] = request["pushEnabled"];
			device["pushToken"] = request["pushToken"];
			return Answer("device", device);
		}

		static Hashtable RegisterUser(Hashtable request)
		{
			string facebookId = Str(request, "facebookId");
			string cloudId;
			Hashtable user;
			if (string.IsNullOrEmpty(facebookId) || !usersByFacebookId.TryGetValue(facebookId, out cloudId))
			{
				user = new Hashtable();
				user["_id"] = "user" + (nextId++).ToString();
				user["facebookId"] = facebookId;
				users[(string)user["_id"]] = user;
				if (!string.IsNullOrEmpty(facebookId))
				{
					usersByFacebookId[facebookId] = (string)user["_id"];
				}
			}
			else
			{
				user = users[cloudId];
			}
			user["displayName"] = request["displayName"];

			// The friends the client names by Facebook id that play the game too.
			ArrayList friends = new ArrayList();
			ArrayList friendIds = request["friendIds"] as ArrayList;
			if (friendIds != null)
			{
				foreach (object friendId in friendIds)
				{
					if (friendId != null && usersByFacebookId.TryGetValue(friendId.ToString(), out cloudId))
					{
						friends.Add(users[cloudId]);
					}
				}
			}
			Hashtable answer = Answer("user", user);
			answer["friends"] = friends;
			return answer;
		}

		static Hashtable SaveSettings(Hashtable request)
		{
			settings[users[Str(request, "userId")]["_id"].ToString()] = Str(request, "data");
			return new Hashtable();
		}

		static Hashtable LoadSettings(Hashtable request)
		{
			string data;
			settings.TryGetValue(users[Str(request, "userId")]["_id"].ToString(), out data);
			return Answer("data", data);
		}

		static Hashtable TournamentSubmit(Hashtable request)
		{
			string userId = users[Str(request, "userId")]["_id"].ToString();
			int leaderboard = Int(request, "leaderboard");
			string key = leaderboard.ToString() + "/" + userId;
			int best;
			tournamentScores.TryGetValue(key, out best);
			best = Math.Max(best, Int(request, "score"));
			tournamentScores[key] = best;
			return Answer("score", Score(userId, best, leaderboard));
		}

		/// <summary>
		/// The scores on a leaderboard of the user and the friends it names, best first.
		/// </summary>
		static Hashtable TournamentScores(Hashtable request)
		{
			int leaderboard = Int(request, "leaderboard");
			List<string> ids = new List<string>();
			ids.Add(users[Str(request, "userId")]["_id"].ToString());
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
				if (tournamentScores.TryGetValue(leaderboard.ToString() + "/" + id, out score))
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
			while (DateTime.UtcNow >= periodStart + PeriodLength)
			{
				period++;
				periodStart += PeriodLength;
			}
			return period;
		}

		/// <summary>
		/// A player's league tier: the junior one at first, one up after a top three place in the
		/// last period's league, one down after no score at all in it.
		/// </summary>
		static int TierFor(string ownerId, int leaderboard, int currentPeriod)
		{
			LeagueEntry last = null;
			foreach (LeagueEntry entry in leagueEntries)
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
			foreach (LeagueEntry entry in leagueEntries)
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
			foreach (LeagueEntry entry in leagueEntries)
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
			string userId = users[Str(request, "userId")]["_id"].ToString();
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
				leagueEntries.Add(entry);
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
				userId = users[userId]["_id"].ToString();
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
			List<LeagueEntry> entries = leagueEntries.FindAll(e => e.LeagueId == leagueId && e.Period == currentPeriod);
			entries.Sort((x, y) => y.Score.CompareTo(x.Score));
			ArrayList scores = new ArrayList();
			ArrayList leagueUsers = new ArrayList();
			foreach (LeagueEntry entry in entries)
			{
				scores.Add(Score(entry.OwnerId, entry.Score, leaderboard));
				leagueUsers.Add(users[entry.OwnerId]);
			}
			Hashtable answer = Answer("scores", scores);
			answer["users"] = leagueUsers;
			answer["leaderboard"] = leaderboard;
			answer["periodId"] = currentPeriod;
			answer["leagueId"] = leagueId;
			answer["endsIn"] = (int)Math.Ceiling((periodStart + PeriodLength - DateTime.UtcNow).TotalSeconds);
			return answer;
		}

		/// <summary>
		/// Where the user ended in the leagues of the last ended period.
		/// </summary>
		static Hashtable LeaguePending(Hashtable request)
		{
			string userId = users[Str(request, "userId")]["_id"].ToString();
			int lastPeriod = CurrentPeriod() - 1;
			ArrayList results = new ArrayList();
			foreach (LeagueEntry entry in leagueEntries)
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
			Hashtable answer = Answer("version", assetBundlesVersion);
			if (assetBundlesVersion > Int(request, "version"))
			{
				answer["bundles"] = assetBundles;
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
