
/*
 * Keeps two things per leaderboard, a table of the player's and friends' cloud scores and the
 * player's best local score, both stored as JSON in secured player prefs. SubmitScore raises the
 * local best and the table entry, then starts SubmitLocalScoresCr, which sends unsent bests to the
 * cloud and merges the replies back. UpdateActiveTournamentCr replaces the active table with the
 * cloud's, keeping an unsent local best. Table writes go through SetPersistedTournament, which
 * also swaps the active table and raises ActiveTournamentChanged when the written leaderboard is
 * the active one. A user change refreshes and resubmits, or wipes everything when no valid user
 * remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JsonObject = System.Collections.Generic.Dictionary<string, object>;

public class TournamentManager {

	public class TournamentState {
		[JsonSerializable ("l")]
		public int Leaderboard { get; set; }

		[JsonSerializable ("sc", JsonOption.Container, typeof(CloudScore))]
		public List<CloudScore> Scores { get; set; }

		/// <summary>
		/// Registers the keys "e", "r" and "t" as deprecated for this type each time a table is
		/// created.
		/// </summary>
		public TournamentState ()
		{
			Scores = new List<CloudScore> ();
	
			Dictionary<string, string> deprecatedFields = new Dictionary<string, string> ();
			deprecatedFields.Add ("e", "EndsInSeconds");
			deprecatedFields.Add ("r", "UtcReceived");
			deprecatedFields.Add ("t", "TournamentId");
			JsonSerializable.CheckDeprecated (typeof(TournamentState), deprecatedFields);
		}

		/// <summary>
		/// Linear search that returns the first entry for the user, or null.
		/// </summary>
		public CloudScore GetScore (string userId)
		{
			foreach (CloudScore score in Scores) {
				if (score.UserId == userId) {
					return score;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Each leaderboard's table is stored under this key with the leaderboard number appended; the
	/// local scores of all leaderboards share the single key below.
	/// </summary>
	const string PREFS_ACTIVE_TOURNAMENT = "TournamentManagerActiveTournament";
	const string PREFS_LOCAL_SCORES = "TournamentManagerLocalScores";

	int activeLeaderboard;
	TournamentState activeTournament;
	CloudClient cloudClient;
	Dictionary<int, LocalScore> localScores;
	/// <summary>
	/// Set while SubmitLocalScoresCr runs, so a second run exits at once.
	/// </summary>
	bool submitLocalScoresInProgress;

	public event Action ActiveTournamentChanged;
	public TournamentState ActiveTournament {
		get { return activeTournament; }
	}

	/// <summary>
	/// Every read parses the stored JSON into a new dictionary keyed by the parsed leaderboard
	/// number, and it is empty when nothing is stored. Writing null stores an empty string, which
	/// reads back as an empty dictionary.
	/// </summary>
	static Dictionary<int, LocalScore> PersistedLocalScores {
		get {
			string s = SynetroPlayerPrefs.GetSecuredString (PREFS_LOCAL_SCORES, string.Empty);
			Dictionary<int, LocalScore> dict = new Dictionary<int, LocalScore> (CollectionUtils.IntComparer.Instance);
			if (s.Length > 0) {
				foreach (DictionaryEntry entry in MyMiniJsonExtensions.hashtableFromJson (s)) {
					dict.Add (int.Parse ((string)entry.Key), JsonSerializer.HashtableToObject<LocalScore> ((Hashtable)entry.Value));
				}
			}
			return dict;
		}
		set {
			if (value != null) {
				Hashtable json = new Hashtable ();
				foreach (KeyValuePair<int, LocalScore> keyValuePair in value) {
					json.Add (keyValuePair.Key, JsonSerializer.ObjectToHashtable (keyValuePair.Value));
				}
				SynetroPlayerPrefs.SetSecuredString (PREFS_LOCAL_SCORES, MyMiniJsonExtensions.toJson (json));
			} else {
				SynetroPlayerPrefs.SetSecuredString (PREFS_LOCAL_SCORES, string.Empty);
			}
		}
	}

	/// <summary>
	/// Loads the stored local scores and the stored table for the given leaderboard; nothing is
	/// fetched until the leaderboard is set again or the user changes.
	/// </summary>
	public TournamentManager (int leaderboard, CloudClient cloudClient)
	{
		this.cloudClient = cloudClient;
		this.activeLeaderboard = leaderboard;
		localScores = PersistedLocalScores;
		this.activeTournament = GetPersistedTournament (leaderboard);

		cloudClient.UserChanged += UserChangedHandler;
	}

	/// <summary>
	/// Clears the stored tables for leaderboard numbers 0 through 99; tables under other numbers
	/// stay.
	/// </summary>
	private void DeletePersistedTournaments ()
	{
		for (int i = 0; i < 100; ++i) {
			SynetroPlayerPrefs.DeleteKey (PREFS_ACTIVE_TOURNAMENT + i.ToString ());
		}
	}

	/// <summary>
	/// Null when there is no table or no cached user.
	/// </summary>
	public CloudScore GetActiveTournamentScore ()
	{
		if (activeTournament != null && cloudClient.CachedMe != null) {
			return activeTournament.GetScore (cloudClient.CachedMe.CloudId);
		}
		return null;
	}

	public CloudScore GetActiveTournamentScore (string userId)
	{
		if (activeTournament != null) {
			return activeTournament.GetScore (userId);
		}
		return null;
	}

	/// <summary>
	/// Returns the first entry in table order that beats the score and is not the player's own.
	/// </summary>
	public CloudScore GetFirstFriendScoreBetterThan (int score)
	{
		foreach (CloudScore cloudScore in activeTournament.Scores) {
			if (cloudScore.Score > score && !IsOwnScore (cloudScore)) {
				return cloudScore;
			}
		}
		return null;
	}

	/// <summary>
	/// A missing leaderboard gets a new entry with only its leaderboard set; it is kept in memory
	/// and reaches prefs only on a later save of the local scores.
	/// </summary>
	public LocalScore GetLocalScore (int leaderboard)
	{
		if (localScores.ContainsKey (leaderboard)) {
			return localScores [leaderboard];
		} else {
			LocalScore local = new LocalScore ();
			local.Leaderboard = leaderboard;
			localScores [leaderboard] = local;
			return local;
		}
	}

	/// <summary>
	/// Never returns null: with nothing stored it gives a new empty table.
	/// </summary>
	TournamentState GetPersistedTournament (int leaderboard)
	{
		string s = SynetroPlayerPrefs.GetSecuredString (PREFS_ACTIVE_TOURNAMENT + leaderboard.ToString (), string.Empty);
		if (s.Length > 0) {
			return JsonSerializer.HashtableToObject<TournamentState> (MyMiniJsonExtensions.hashtableFromJson (s));
		}
		return new TournamentState ();
	}

	/// <summary>
	/// Returns the first unsent entry in dictionary enumeration order, or null when all are sent.
	/// </summary>
	LocalScore GetUnsubmittedLocalScore ()
	{
		foreach (KeyValuePair<int, LocalScore> pair in localScores) {
			if (!pair.Value.SubmittedToCloud) {
				return pair.Value;
			}
		}
		return null;
	}

	bool IsOwnScore (CloudScore score)
	{
		return cloudClient.CachedMe != null && score.UserId == cloudClient.CachedMe.CloudId;
	}

	void OnActiveTournamentChanged ()
	{
		if (this.ActiveTournamentChanged != null) {
			this.ActiveTournamentChanged ();
		}
	}

	/// <summary>
	/// The stored table becomes active at once, so data is there without the cloud. A valid user
	/// also triggers a refresh, whose write raises ActiveTournamentChanged.
	/// </summary>
	public void SetActiveLeaderboard (int leaderboard)
	{
		activeLeaderboard = leaderboard;
		activeTournament = GetPersistedTournament (leaderboard);
		if (cloudClient.HasValidUser) {
			FiberCtrl.Pool.Run (UpdateActiveTournamentCr ());
		}
	}

	/// <summary>
	/// Null stores an empty string, which reads back as an empty table.
	/// </summary>
	void SetPersistedTournament (int leaderboard, TournamentState state)
	{
		if (state != null) {
			SynetroPlayerPrefs.SetSecuredString (PREFS_ACTIVE_TOURNAMENT + leaderboard.ToString (), MyMiniJsonExtensions.toJson (JsonSerializer.ObjectToHashtable (state)));
		} else {
			SynetroPlayerPrefs.SetSecuredString (PREFS_ACTIVE_TOURNAMENT + leaderboard.ToString (), string.Empty);
		}
		if (leaderboard == activeLeaderboard) {
			activeTournament = state;
			OnActiveTournamentChanged ();
		}
	}

	/// <summary>
	/// Sends the unsent local bests one by one and stops at the first error; a call while one runs
	/// does nothing.
	/// </summary>
	public IEnumerator SubmitLocalScoresCr ()
	{
		if (submitLocalScoresInProgress || !cloudClient.HasValidUser) {
			yield break;
		}
		submitLocalScoresInProgress = true;
		LocalScore localScore = GetUnsubmittedLocalScore ();
		while (localScore != null) {
			// The score being sent is remembered so that a raise during the request can be
			// detected.
			int submitScore = localScore.Score;
			object error = null;
			yield return cloudClient.TournamentSubmitScore (localScore.Leaderboard, localScore.Score, localScore.VideoId, delegate (object err, CloudScore cloudScore) {
				error = err;
				if (err == null) {
					// The reply is merged into the stored table of its own leaderboard: added if
					// the player has no entry, raised if higher, never lowered, then re-sorted
					// from high to low.
					TournamentState persisted = GetPersistedTournament (cloudScore.Leaderboard);
					CloudScore myScore = persisted.GetScore (cloudScore.UserId);
					if (myScore == null) {
						persisted.Leaderboard = cloudScore.Leaderboard;
						persisted.Scores.Add (cloudScore);
					} else if (cloudScore.Score > myScore.Score) {
						myScore.Score = cloudScore.Score;
					}
					persisted.Scores.Sort ((x, y) => y.Score.CompareTo (x.Score));
					SetPersistedTournament (cloudScore.Leaderboard, persisted);
					// A score raised while this one was on its way is sent on the next pass.
					if (localScore.Score == submitScore) {
						localScore.SubmittedToCloud = true;
						PersistedLocalScores = localScores;
					}
				}
			});
			// On error the loop ends and the score stays unsent for the next run; otherwise the
			// next unsent score is picked up, which may be the same one raised in the meantime.
			if (error != null) {
				break;
			}
			localScore = GetUnsubmittedLocalScore ();
		}
		submitLocalScoresInProgress = false;
	}

	/// <summary>
	/// A new score counts only if it beats both the local best and the player's table entry.
	/// Example: with a local best of 500 and a table entry of 700, a new 600 changes nothing.
	/// Without a valid user the table is left alone, but the local best is still stored as unsent
	/// for a later submit.
	/// </summary>
	public void SubmitScore (int score)
	{
		CloudScore myScore = cloudClient.HasValidUser ? activeTournament.GetScore (cloudClient.CachedMe.CloudId) : null;
		LocalScore localScore = GetLocalScore (activeLeaderboard);

		if (score > localScore.Score) {
			if (myScore == null || score > myScore.Score) {
				if (myScore != null) {
					myScore.Score = score;
					activeTournament.Scores.Sort ((x, y) => y.Score.CompareTo (x.Score));
					SetPersistedTournament (activeLeaderboard, activeTournament);
				} else if (cloudClient.HasValidUser) {
					myScore = new CloudScore ();
					myScore.Leaderboard = activeLeaderboard;
					myScore.Score = score;
					myScore.UserId = cloudClient.CachedMe.CloudId;
					activeTournament.Scores.Add (myScore);
					activeTournament.Scores.Sort ((x, y) => y.Score.CompareTo (x.Score));
					SetPersistedTournament (activeLeaderboard, activeTournament);
				}
				localScore.Score = score;
				// The video id belongs to the previous best, so it is reset with the new score.
				localScore.VideoId = 0;
				localScore.SubmittedToCloud = false;
				PersistedLocalScores = localScores;
			}
		}

		// Runs even when nothing changed, so any earlier unsent score is retried.
		if (cloudClient.HasValidUser) {
			FiberCtrl.Pool.Run (SubmitLocalScoresCr ());
		}
	}

	/// <summary>
	/// Fetches the scores of the player and the friends on the active leaderboard. An unsent local
	/// best above the player's fetched score is kept in the table.
	/// </summary>
	public IEnumerator UpdateActiveTournamentCr ()
	{
		if (!cloudClient.HasValidUser) {
			yield break;
		}
		// The fetched list replaces the table. Example: an unsent local best of 900 against a
		// fetched 800 shows as 900, so the table never drops below what the player already scored.
		yield return cloudClient.TournamentGetScores (activeLeaderboard, delegate (object err, List<CloudScore> scores, int leaderboard) {
			if (err == null) {
				TournamentState state = new TournamentState ();
				state.Leaderboard = leaderboard;
				state.Scores = scores;
				LocalScore localScore = GetLocalScore (leaderboard);
				CloudScore myScore = state.GetScore (cloudClient.CachedMe.CloudId);
				if (!localScore.SubmittedToCloud && localScore.Score > 0 && (myScore == null || localScore.Score > myScore.Score)) {
					if (myScore == null) {
						myScore = new CloudScore ();
						myScore.Leaderboard = leaderboard;
						myScore.UserId = cloudClient.CachedMe.CloudId;
						state.Scores.Add (myScore);
					}
					myScore.Score = localScore.Score;
					state.Scores.Sort ((x, y) => y.Score.CompareTo (x.Score));
				}
				// A reply for a leaderboard that is no longer active is stored but does not
				// replace the active table.
				SetPersistedTournament (leaderboard, state);
			}
		});
	}

	/// <summary>
	/// With a valid user, the refresh and the submit run as separate fibers; without one, the
	/// active table, the stored tables and the local scores are all wiped.
	/// </summary>
	void UserChangedHandler (CloudUser user)
	{
		if (cloudClient.HasValidUser) {
			FiberCtrl.Pool.Run (UpdateActiveTournamentCr ());
			FiberCtrl.Pool.Run (SubmitLocalScoresCr ());
		} else {
			activeTournament = new TournamentState ();
			DeletePersistedTournaments ();
			PersistedLocalScores = null;
			// Rereading after the null write yields a new empty dictionary.
			localScores = PersistedLocalScores;
		}
	}
}
