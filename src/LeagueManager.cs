/*
 * Keeps the player's league standings for the active leaderboard. It caches each leaderboard's
 * league as JSON in secured player prefs, using one key per leaderboard number, and merges in the
 * best scores the player set locally but has not yet sent to the cloud. SubmitScore records a new
 * best and updates the cached league, then SubmitLocalScoresCr sends unsubmitted scores through
 * the cloud client one at a time. The refresh coroutines choose a user, device or specific-league
 * query depending on sign-in state, and each ends in SetPersistedLeague, which replaces
 * activeLeague and raises ActiveLeagueChanged when the active leaderboard is written. When a
 * period ends, results come from the cloud or from cached leagues and are stored as pending
 * results; each public coroutine skips its work while its own in-progress flag is set.
 */
using Fibers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueManager {
	/// <summary>
	/// Key prefix for a cached league; the leaderboard number is appended, so leaderboard 3 is
	/// stored under this prefix followed by "3".
	/// </summary>
	private const string PREFS_ACTIVE_LEAGUE = "LeagueManagerActiveLeague";
	/// <summary>
	/// Key for the serialized pending results of the last ended period.
	/// </summary>
	private const string PREFS_LAST_RESULT = "LeagueManagerLastLeagueResult";
	/// <summary>
	/// Key for the whole local-score dictionary, which is written as one JSON object.
	/// </summary>
	private const string PREFS_LOCAL_SCORES = "LeagueManagerLocalScores";

	/// <summary>
	/// Raised from SetPersistedLeague whenever the active leaderboard's league is written, and from
	/// UserChangedHandler after the league is reset.
	/// </summary>
	public event Action ActiveLeagueChanged;

	/// <summary>
	/// Raised when pending results are built from cached leagues on the device path, or received
	/// from the cloud.
	/// </summary>
	public event Action PendingLeagueResultsAvailable;

	/// <summary>
	/// Not stored; LeagueState.LeagueType derives it from ranges of LeagueId.
	/// </summary>
	public enum LeagueType
	{
		Junior = 0,
		Bronze = 1,
		Silver = 2,
		Gold = 3
	}

	/// <summary>
	/// Results of an ended period that are waiting to be shown; serialized under the short keys
	/// "pid" and "lr".
	/// </summary>
	public class LeagueResultState
	{
		public LeagueResultState()
		{
			this.Results = new List<CloudLeagueResult>();
		}

		/// <summary>
		/// A freshly constructed instance is invalid, because PeriodId is 0 and the list is empty.
		/// </summary>
		public bool IsValid
		{
			get{ return this.PeriodId > 0 && this.Results.Count > 0; }
		}

		[JsonSerializable("pid")]
		public int PeriodId { get; set; }

		[JsonSerializable("lr", JsonOption.Container, typeof(CloudLeagueResult))]
		public List<CloudLeagueResult>  Results { get; set; }
	}

	/// <summary>
	/// Snapshot of one leaderboard's league as last received or locally adjusted; Scores is kept
	/// sorted by score, highest first, so a score's list index plus one is its place.
	/// </summary>
	public class LeagueState
	{
		public LeagueState()
		{
			this.Scores = new List<CloudScore>();
			this.Users = new List<CloudUser>();
		}

		/// <summary>
		/// Linear search that returns the first entry with a matching UserId, or null when the user
		/// has no entry.
		/// </summary>
		public CloudScore GetScore(string userId)
		{
			foreach (var score in this.Scores)
			{
				if(score.UserId == userId)
				{
					return score;
				}
			}
			return null;
		}

		/// <summary>
		/// Seconds left at the moment of UtcReceived, not at the present time; UtcEndTime combines
		/// the two.
		/// </summary>
		[JsonSerializable("e")]
		public int EndsInSeconds { get; set;}

		/// <summary>
		/// A default-constructed state has PeriodId and LeagueId 0 and is invalid; this is what
		/// GetPersistedLeague returns when nothing is stored.
		/// </summary>
		public bool IsValid
		{
			get{ return this.PeriodId > 0 && this.LeagueId > 0; }
		}

		[JsonSerializable("l")]
		public int Leaderboard { get; set; }

		[JsonSerializable("lid")]
		public int LeagueId { get;set; }

		public LeagueType LeagueType
		{
			get
			{
				// Checked from the highest threshold down, so the first match wins: 45000000 gives
				// Gold, 35000000 gives Silver, 25000000 gives Bronze, and 19999999, zero or a
				// negative id give Junior.
				if(this.LeagueId >= 40000000)
					return LeagueType.Gold;
				
				if(this.LeagueId >= 30000000)
					return LeagueType.Silver;
				
				if(this.LeagueId >= 20000000)
					return LeagueType.Bronze;

				return LeagueType.Junior;
			}
		}

		[JsonSerializable("pid")]
		public int PeriodId { get;set; }

		[JsonSerializable("sc", JsonOption.Container, typeof(CloudScore))]
		public List<CloudScore> Scores { get; set; }

		[JsonSerializable("tcu", JsonOption.Container, typeof(CloudUser))]
		public List<CloudUser> Users { get; set; }

		public DateTime UtcEndTime
		{
			// Example: a snapshot received at 12:00 UTC with EndsInSeconds 3600 ends at 13:00 UTC.
			get{ return this.UtcReceived + TimeSpan.FromSeconds(this.EndsInSeconds); }
		}

		[JsonSerializable("r")]
		public DateTime UtcReceived { get;set; }
	}

    /// <summary>
    /// Leaderboard whose cached league is mirrored in activeLeague; SetPersistedLeague compares
    /// against it.
    /// </summary>
    private int activeLeaderboard;
    private LeagueState activeLeague;
    private CloudClient cloudClient;
    /// <summary>
    /// Best score per leaderboard with its submitted flag; it is persisted as a whole through
    /// PersistedLocalScores after each change.
    /// </summary>
    private Dictionary<int, LocalScore> localScores;
    /// <summary>
    /// Identity used for the player's entries when no signed-in user is available; IsOwnScore and
    /// the device path match on its CloudId.
    /// </summary>
    private CloudUser localUser;
    private string localUserCloudId = "LocalUserCloudId";
    private LeagueResultState pendingResults;
    /// <summary>
    /// Each of these three flags stops its coroutine from running twice at once; the matching
    /// OnExit callback clears it.
    /// </summary>
    private bool submitLocalScoresInProgress;
    private bool updateActiveLeagueInProgress;
    private bool updatePendingLeagueResultsInProgress;

    /// <summary>
    /// Loads persisted local scores, the cached league for the starting leaderboard and pending
    /// results, then subscribes to user changes and starts the first refresh in a fiber.
    /// </summary>
    public LeagueManager(int leaderboard, CloudClient cloudClient)
    {
        this.cloudClient = cloudClient;
        this.activeLeaderboard = leaderboard;
        this.localScores = PersistedLocalScores;

        // Built through the same JSON deserializer as cloud users, with a fixed id, the display
        // name "Me" and -1 as facebookId.
        string json = "{\"_id\": \"" + this.localUserCloudId + "\", \"facebookId\": -1, \"displayName\": \"Me\"}";
        this.localUser = JsonSerializer.HashtableToObject<CloudUser>(MyMiniJsonExtensions.hashtableFromJson(json));

        this.activeLeague = this.GetPersistedLeague(leaderboard);
        this.pendingResults = this.PersistedPendingResults;
        this.cloudClient.UserChanged += new Action<CloudUser>(this.UserChangedHandler);
        FiberCtrl.Pool.Run(this.UpdateActiveLeagueOnceRegisteredCr(), false);
    }

    /// <summary>
    /// A player who isn't signed in gets a league through the device path, so the first refresh
    /// waits for the device's registration.
    /// </summary>
    private IEnumerator UpdateActiveLeagueOnceRegisteredCr()
    {
        // Polls once per fiber step until the device is registered; UpdateActiveLeagueCr then
        // picks the user or device path itself.
        while (!this.cloudClient.HasValidDevice)
        {
            yield return null;
        }
        yield return this.UpdateActiveLeagueCr();
    }

    /// <summary>
    /// Only the stored results are cleared; PersistedLastPendingResultPeriodId is left unchanged,
    /// so results for the same period are not offered again.
    /// </summary>
    public void ClearLastResult()
    {
        this.pendingResults = new LeagueResultState();
        this.PersistedPendingResults = null;
    }

    private void DeletePersistedLeagues()
    {
        // Clears cached leagues for leaderboard numbers 0 to 99, the same range the scans below
        // read.
        for (int i = 0; i < 100; i++)
        {
            SynetroPlayerPrefs.DeleteKey(PREFS_ACTIVE_LEAGUE + i.ToString());
        }
    }

    public CloudScore GetActiveLeagueScore()
    {
        // Prefers the signed-in user's id; otherwise looks up the entry added under the local
        // identity.
        if (this.cloudClient.HasValidUser)
        {
            return this.activeLeague.GetScore(this.cloudClient.CachedMe.CloudId);
        }
        return this.activeLeague.GetScore(this.localUser.CloudId);
    }

    public CloudScore GetActiveLeagueScore(string userId)
    {
        return this.activeLeague.GetScore(userId);
    }

    /// <summary>
    /// Scores are sorted highest first, so scanning from the end finds the lowest score that still
    /// beats the given one. Example: with [500, 300, 200] and score 250, index 2 (200) fails and
    /// index 1 returns 300. The player's own entries are skipped, and null means nobody is ahead.
    /// </summary>
    public CloudScore GetFirstLeagueScoreBetterThan(int score)
    {
        for (int i = this.activeLeague.Scores.Count - 1; i >= 0; i--)
        {
            CloudScore cloudScore = this.activeLeague.Scores[i];
            if ((cloudScore.Score > score) && !this.IsOwnScore(cloudScore))
            {
                return cloudScore;
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds results for one period from cached leagues, using only the entry stored under the
    /// local identity.
    /// </summary>
    private List<CloudLeagueResult> GetLeagueResultsFromLocalLeagues(int periodID)
    {
        var results = new List<CloudLeagueResult>();
        for (int i = 0; i < 100; i++)
        {
            if (SynetroPlayerPrefs.HasKey(PREFS_ACTIVE_LEAGUE + i.ToString()))
            {
                LeagueState persistedLeague = this.GetPersistedLeague(i);
                if (persistedLeague.PeriodId == periodID)
                {
                    CloudScore score = persistedLeague.GetScore(this.localUser.CloudId);
                    if (score != null)
                    {
                        var res = new CloudLeagueResult();
                        res.Leaderboard = persistedLeague.Leaderboard;
                        res.LeagueId = persistedLeague.LeagueId;
                        // Place comes from the position in the sorted list: an own score at index
                        // 2 gives place 3.
                        res.Place = persistedLeague.Scores.IndexOf(score) + 1;
                        res.Score = score.Score;

						results.Add(res);
                    }
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Get-or-create: a missing leaderboard gets a zero score entry that is added to the dictionary
    /// but not persisted until a caller writes PersistedLocalScores.
    /// </summary>
    public LocalScore GetLocalScore(int leaderboard)
    {
        if (this.localScores.ContainsKey(leaderboard))
        {
            return this.localScores[leaderboard];
        }
        var local = new LocalScore();
        local.Leaderboard = leaderboard;
        this.localScores[leaderboard] = local;
        return local;
    }

    /// <summary>
    /// Returns the highest PeriodId among valid cached leagues whose end time has passed, or -1
    /// when there is none.
    /// </summary>
    private int GetMaxPeriodIdForValidAndEndedLeague()
    {
        int maxPeriodId = -1;
        for (int i = 0; i < 100; i++)
        {
            if (SynetroPlayerPrefs.HasKey(PREFS_ACTIVE_LEAGUE + i.ToString()))
            {
                LeagueState persistedLeague = this.GetPersistedLeague(i);
                if (persistedLeague.IsValid && (persistedLeague.UtcEndTime <= DateTime.UtcNow))
                {
                    maxPeriodId = Mathf.Max(maxPeriodId, persistedLeague.PeriodId);
                }
            }
        }
        return maxPeriodId;
    }

    private LeagueState GetPersistedLeague(int leaderboard)
    {
        // A missing key reads as the empty default, so the result is a fresh, invalid LeagueState.
        string securedString = SynetroPlayerPrefs.GetSecuredString(PREFS_ACTIVE_LEAGUE + leaderboard.ToString(), string.Empty);
        if (securedString.Length > 0)
        {
            return JsonSerializer.HashtableToObject<LeagueState>(MyMiniJsonExtensions.hashtableFromJson(securedString));
        }
        return new LeagueState();
    }

    /// <summary>
    /// Returns the first unsubmitted entry with a positive score, in dictionary enumeration order,
    /// or null when nothing is left to send.
    /// </summary>
    private LocalScore GetUnsubmittedLocalScore()
    {
        foreach (var localScore in localScores)
        {
            if (!localScore.Value.SubmittedToCloud && localScore.Value.Score > 0)
            {
                return localScore.Value;
            }
        }
        return null;
    }

    public bool IsOwnScore(CloudScore score)
    {
        // An entry counts as the player's when it matches either the signed-in user's id (when one
        // is cached) or the local identity.
        return (((this.cloudClient.CachedMe != null) && (score.UserId == this.cloudClient.CachedMe.CloudId)) || (score.UserId == this.localUser.CloudId));
    }

    private void OnActiveLeagueChanged()
    {
        if (ActiveLeagueChanged != null)
        {
            ActiveLeagueChanged();
        }
    }

    private void OnPendingLeagueResultsAvailable()
    {
        if (PendingLeagueResultsAvailable != null)
        {
            PendingLeagueResultsAvailable();
        }
    }

    /// <summary>
    /// Switches to the cached league at once so the UI has data; only a signed-in user also
    /// triggers a cloud refresh here.
    /// </summary>
    public void SetActiveLeaderboard(int leaderboard)
    {
        this.activeLeaderboard = leaderboard;
        this.activeLeague = this.GetPersistedLeague(leaderboard);
        if (this.cloudClient.HasValidUser)
        {
            FiberCtrl.Pool.Run(this.UpdateActiveLeagueCr(), false);
        }
    }

    private void SetPersistedLeague(int leaderboard, LeagueState state)
    {
        // A null state is stored as an empty string, which later reads turn back into an empty,
        // invalid LeagueState.
        if (state != null)
        {
            string json = MyMiniJsonExtensions.toJson(JsonSerializer.ObjectToHashtable(state));
            SynetroPlayerPrefs.SetSecuredString(PREFS_ACTIVE_LEAGUE + leaderboard.ToString(), json);
        }
        else
        {
            SynetroPlayerPrefs.SetSecuredString(PREFS_ACTIVE_LEAGUE + leaderboard.ToString(), string.Empty);
        }
        // Writing any other leaderboard only updates prefs; the active one also replaces
        // activeLeague and notifies listeners.
        if (leaderboard == this.activeLeaderboard)
        {
            this.activeLeague = state;
            this.OnActiveLeagueChanged();
        }
    }

    /// <summary>
    /// Sends unsubmitted local scores one after another until none remain, and stops at the first
    /// error so the rest wait for a later run.
    /// </summary>
    public IEnumerator SubmitLocalScoresCr()
    {
        if (!this.submitLocalScoresInProgress)
        {
            // The cleanup is registered before the flag is set, so the flag is cleared however the
            // fiber ends.
            yield return new Fiber.OnExit(() =>{
            this.submitLocalScoresInProgress = false;});
            this.submitLocalScoresInProgress = true;
            var localScore = this.GetUnsubmittedLocalScore();
            while (localScore != null)
            {
                // The value being sent is captured so a score raised while the request is in
                // flight is not marked as submitted.
                var submitScore = localScore.Score;
                object error = null;

                yield return cloudClient.LeagueSubmitScore(localScore.Leaderboard, localScore.Score, localScore.VideoId,
                                                    delegate(object err, CloudScore updatedCloudScore, int periodId, int leagueId, int leagueEndInSeconds, DateTime utcReceived)
                {
                error = err;
                if (err == null)
                {

                    var persistedLeague = this.GetPersistedLeague(updatedCloudScore.Leaderboard);

                    // Same period as the cache: the cached score is only raised, never lowered,
                    // and only when the entry already exists.
                    if (periodId == persistedLeague.PeriodId)
                    {
                        var persistedLeagueScore = persistedLeague.GetScore(updatedCloudScore.UserId);

                        if (persistedLeagueScore != null && (updatedCloudScore.Score > persistedLeagueScore.Score))
                        {
                            persistedLeagueScore.Score = updatedCloudScore.Score;
                            this.SetPersistedLeague(updatedCloudScore.Leaderboard, persistedLeague);
                        }
                    }
                    else
                    {
                        // A different period means the cached leagues are out of date. All of them
                        // are dropped, the league is reseeded with just this score and the
                        // signed-in user, and a check for the ended period's results is started.
                        DeletePersistedLeagues();
                        var scores = new List<CloudScore>();
                        scores.Add(updatedCloudScore);
                        persistedLeague.Scores = scores;
                        var users = new List<CloudUser>();
                        users.Add(cloudClient.CachedMe);
                        persistedLeague.Users = users;
                        persistedLeague.Leaderboard = updatedCloudScore.Leaderboard;
                        persistedLeague.PeriodId = periodId;
                        persistedLeague.LeagueId = leagueId;
                        persistedLeague.EndsInSeconds = leagueEndInSeconds;
                        persistedLeague.UtcReceived = utcReceived;

                        this.SetPersistedLeague(updatedCloudScore.Leaderboard, persistedLeague);

                        FiberCtrl.Pool.Run(this.UpdatePendingLeagueResultsCr(), false);
                    }

                    //Only record submitted if the score hasn't been increased since submitting
                    if (localScore.Score == submitScore)
                    {
                        localScore.SubmittedToCloud = true;
                        PersistedLocalScores = localScores;
                    }

                    /* notification */
                    var notification = new LocalNotificationManager.Notification();
                    // The reminder uses activeLeague's end time and is scheduled under the
                    // "leagueEnded" id after every successful submission.
                    notification.WhenEpochSeconds = activeLeague.UtcEndTime.ToUtcEpoch();
                    notification.AlertBody = Language.Get("LEAGUE_CLAIM");
                    notification.AlertAction = Language.Get("CLAIM_NOW");
                    notification.BadgeCount = 1;
                    LocalNotificationManager.Schedule("leagueEnded", notification);
                }
                });
            // The error is copied out of the callback because the coroutine cannot leave from
            // inside the delegate.
            if (error != null)
            {
                yield break;
            }
            localScore = this.GetUnsubmittedLocalScore();
            }
        }
    }

    /// <summary>
    /// Only a score above both the local best and the league entry is recorded. Example: with a
    /// local best of 100 and a league entry of 120, a score of 110 changes nothing, while 130
    /// updates both. A signed-in user then always triggers a submit run, which also retries earlier
    /// unsent scores.
    /// </summary>
    public void SubmitScore(int score)
    {
        var activeLeagueScore = this.GetActiveLeagueScore();
        var localLeagueScore = this.GetLocalScore(this.activeLeaderboard);

        if (score > localLeagueScore.Score)
        {
            if ((activeLeagueScore == null) || (score > activeLeagueScore.Score))
            {
                if (activeLeagueScore != null)
                {
                    activeLeagueScore.Score = score;
                    // Re-sorting highest first keeps list index plus one equal to place.
                    this.activeLeague.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                    this.SetPersistedLeague(this.activeLeaderboard, this.activeLeague);
                }
                else
                {
                    // The new entry uses the signed-in user when there is one, otherwise the local
                    // identity.
                    CloudUser cachedMe = this.localUser;

                    if (cloudClient.HasValidUser)
                        cachedMe = this.cloudClient.CachedMe;

                    activeLeagueScore = new CloudScore();
                    activeLeagueScore.Score = score;
                    activeLeagueScore.UserId = cachedMe.CloudId;
                    this.activeLeague.Scores.Add(activeLeagueScore);
                    this.activeLeague.Users.Add(cachedMe);
                    this.activeLeague.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                    this.SetPersistedLeague(this.activeLeaderboard, this.activeLeague);
                }
                localLeagueScore.Score = score;
                // A new best clears VideoId and marks the score as not yet sent.
                localLeagueScore.VideoId = 0;
                localLeagueScore.SubmittedToCloud = false;
                PersistedLocalScores = this.localScores;
            }
        }
		
        if (cloudClient.HasValidUser)
        {
            FiberCtrl.Pool.Run(this.SubmitLocalScoresCr(), false);
        }
    }

    /// <summary>
    /// A signed-in user takes priority over a registered device; with neither, nothing is fetched
    /// and the flag is simply cleared.
    /// </summary>
    public IEnumerator UpdateActiveLeagueCr()
    {
        if (!this.updateActiveLeagueInProgress)
        {
            yield return new Fiber.OnExit(() => {
                updateActiveLeagueInProgress = false;
            });

            updateActiveLeagueInProgress = true;

            if (this.cloudClient.HasValidUser)
            {
                yield return this.UpdateActiveLeagueForUserCr();
            }
            else if (this.cloudClient.HasValidDevice)
            {
                yield return this.UpdateActiveLeagueForDeviceCr();
            }
        }
    }

    /// <summary>
    /// While the cached league is valid and still running, that exact league is refetched.
    /// Otherwise the cloud is asked for a league chosen from the player's last score.
    /// </summary>
    private IEnumerator UpdateActiveLeagueForDeviceCr()
    {
        if (this.activeLeague.IsValid && (this.activeLeague.UtcEndTime > DateTime.UtcNow))
        {
            yield return this.cloudClient.LeagueGetScoresForSpecificLeague(this.activeLeaderboard, this.activeLeague.PeriodId, this.activeLeague.LeagueId,
                delegate(object err, List<CloudScore> scores, List<CloudUser> users, int leaderboard, int periodId, int leagueId, int leagueEndInSeconds, DateTime utcReceived)
                {
                    if (err == null)
                    {
                        var persistedLeague = this.GetPersistedLeague(leaderboard);

                        persistedLeague.Scores = scores;
                        persistedLeague.Users = users;
                        persistedLeague.Leaderboard = leaderboard;
                        persistedLeague.PeriodId = periodId;
                        persistedLeague.LeagueId = leagueId;
                        persistedLeague.EndsInSeconds = leagueEndInSeconds;
                        persistedLeague.UtcReceived = utcReceived;

                        var localScore = this.GetLocalScore(leaderboard);

                        // The device player's local best is appended under the local identity and
                        // the list re-sorted, so the player shows up ranked among the fetched
                        // scores.
                        if (localScore.Score > 0)
                        {
                            var cloudScore = new CloudScore();
                            cloudScore.Score = localScore.Score;
                            cloudScore.UserId = this.localUser.CloudId;

                            persistedLeague.Scores.Add(cloudScore);
                            persistedLeague.Users.Add(this.localUser);
                            persistedLeague.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                        }

                        this.SetPersistedLeague(leaderboard, persistedLeague);
                    }
                });

        }
        else
        {
            // The seed score is the player's entry from a cached league that ended at most 7 days
            // ago; older or invalid leagues send 0.
            int lastWeekScore = 0;

            if (this.activeLeague.IsValid && ((DateTime.UtcNow - this.activeLeague.UtcEndTime) <= new TimeSpan(7, 0, 0, 0)))
            {
                var cloudScore = this.GetActiveLeagueScore();
                lastWeekScore = (cloudScore != null) ? cloudScore.Score : 0;
            }

            yield return this.cloudClient.LeagueGetScoresForScore(this.activeLeaderboard, lastWeekScore,
                delegate(object err, List<CloudScore> scores, List<CloudUser> users, int leaderboard, int periodId, int leagueId, int leagueEndInSeconds, DateTime utcReceived)
                {
                    if (err == null)
                    {
                        // Before the new league replaces the cache, ended cached leagues are
                        // checked for a period whose results have not yet been reported.
                        int endedPeriodId = this.GetMaxPeriodIdForValidAndEndedLeague();

                        // Comparing with the last reported period id keeps one period from being
                        // reported twice.
                        if ((endedPeriodId != -1) && (endedPeriodId != this.PersistedLastPendingResultPeriodId))
                        {
                            this.pendingResults = new LeagueResultState();
                            this.pendingResults.PeriodId = endedPeriodId;
                            this.pendingResults.Results = GetLeagueResultsFromLocalLeagues(endedPeriodId);
                            this.PersistedPendingResults = this.pendingResults;
                            this.PersistedLastPendingResultPeriodId = endedPeriodId;
							this.OnPendingLeagueResultsAvailable();

                            // Once results are captured, local scores and every cached league are
                            // wiped, so the new period starts from nothing.
                            localScores.Clear();
                            PersistedLocalScores = localScores;
                            this.DeletePersistedLeagues();
                        }

                        // If the wipe above ran, this read returns a fresh empty state, so only
                        // the new response fills it.
                        var oldState = this.GetPersistedLeague(leaderboard);
                        oldState.Scores = scores;
                        oldState.Users = users;
                        oldState.Leaderboard = leaderboard;
                        oldState.PeriodId = periodId;
                        oldState.LeagueId = leagueId;
                        oldState.EndsInSeconds = leagueEndInSeconds;
                        oldState.UtcReceived = utcReceived;

                        var localScore = this.GetLocalScore(leaderboard);

                        if (localScore.Score > 0)
                        {
                            var cloudScore = new CloudScore();
                            cloudScore.Leaderboard = localScore.Leaderboard;
                            cloudScore.Score = localScore.Score;
                            cloudScore.UserId = this.localUser.CloudId;

                            oldState.Scores.Add(cloudScore);
                            oldState.Users.Add(this.localUser);
                            oldState.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                        }

                        this.SetPersistedLeague(leaderboard, oldState);
                    }
                });

        }
    }

    /// <summary>
    /// Signed-in path: fetches the user's current league, then reconciles the local best with the
    /// server's entry for that user.
    /// </summary>
    private IEnumerator UpdateActiveLeagueForUserCr()
    {
        yield return this.cloudClient.LeagueGetScores(this.activeLeaderboard, delegate (object err, List<CloudScore> scores, List<CloudUser> users, int leaderboard, int periodId, int leagueId, int leagueEndInSeconds, DateTime utcReceived) {
            if (err == null)
            {
                var persistedLeague = this.GetPersistedLeague(leaderboard);

                persistedLeague.Scores = scores;
                persistedLeague.Users = users;

                var localScore = this.GetLocalScore(leaderboard);

                // An unsent local best overrides a lower server score or is inserted when the user
                // has no entry. Once sent, the server is treated as authoritative: the local score
                // is lowered to match it, or zeroed when the user is absent.
                if (!localScore.SubmittedToCloud)
                {
                    if (this.cloudClient.HasValidUser)
                    {
                        var score = persistedLeague.GetScore(this.cloudClient.CachedMe.CloudId);

                        if (score != null)
                        {
                            if (localScore.Score > score.Score)
                            {
                                score.Score = localScore.Score;
                                persistedLeague.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                            }
                        }
                        else if (localScore.Score > 0)
                        {
                            score = new CloudScore();
                            score.Score = localScore.Score;
                            score.UserId = this.cloudClient.CachedMe.CloudId;

                            persistedLeague.Scores.Add(score);
                            persistedLeague.Users.Add(this.cloudClient.CachedMe);
                            persistedLeague.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
                        }
                    }
                }
                else
                {
                    if (this.cloudClient.HasValidUser)
                    {
                        var score = persistedLeague.GetScore(this.cloudClient.CachedMe.CloudId);

                        if (score != null)
                        {
                            if (localScore.Score > score.Score)
                            {
                                localScore.Score = score.Score;
                                PersistedLocalScores = localScores;
                            }
                        }
                        else
                        {
                            localScore.Score = 0;
                            localScore.VideoId = 0;
                            PersistedLocalScores = localScores;
                        }
                    }
                }

                // The cached period is compared before the fields below overwrite it; a change
                // drops all cached leagues and fetches the ended period's results.
                if (periodId != persistedLeague.PeriodId)
                {
                    this.DeletePersistedLeagues();

                    FiberCtrl.Pool.Run(this.UpdatePendingLeagueResultsCr(), false);
                }

                persistedLeague.Leaderboard = leaderboard;
                persistedLeague.PeriodId = periodId;
                persistedLeague.LeagueId = leagueId;
                persistedLeague.EndsInSeconds = leagueEndInSeconds;
                persistedLeague.UtcReceived = utcReceived;

                this.SetPersistedLeague(leaderboard, persistedLeague);
            }
        });

    }

    /// <summary>
    /// Accepts cloud results only when there are some and their period has not already been
    /// reported, then stores them and records that period id.
    /// </summary>
    public IEnumerator UpdatePendingLeagueResultsCr()
    {
        if (!this.updatePendingLeagueResultsInProgress)
        {
            yield return new Fiber.OnExit(() => {
                updatePendingLeagueResultsInProgress = false;
            });
            this.updatePendingLeagueResultsInProgress = true;

            yield return this.cloudClient.LeagueGetPendingResults(
                delegate (object err, List<CloudLeagueResult> results, int periodId) {
                if (((err == null) && (results.Count > 0)) && (periodId != this.PersistedLastPendingResultPeriodId))
                {
                    // Fills the existing pendingResults object, so holders of the PendingResults
                    // reference see the new values.
                    pendingResults.PeriodId = periodId;
                    pendingResults.Results = results;
                    PersistedPendingResults = pendingResults;
                    PersistedLastPendingResultPeriodId = periodId;
                    OnPendingLeagueResultsAvailable();
                }
            });

        }
    }

    /// <summary>
    /// A user change drops the active league, every cached league and the pending results. Local
    /// scores are kept, so unsent scores are then submitted for the new user.
    /// </summary>
    private void UserChangedHandler(CloudUser user)
    {
        this.activeLeague = new LeagueState();
        this.DeletePersistedLeagues();
        this.OnActiveLeagueChanged();

        this.pendingResults = new LeagueResultState();
        this.PersistedPendingResults = null;

        if (this.cloudClient.HasValidUser)
        {
            var fibers = new IEnumerator[] {
                this.SubmitLocalScoresCr(),
                this.UpdateActiveLeagueCr(),
                this.UpdatePendingLeagueResultsCr()
            };

            // Runs in sequence so submission finishes before the refresh, which reads the
            // submitted flags, and the refresh before pending results.
            FiberCtrl.Pool.Run(FiberHelper.RunSerial(fibers), false);
        }
    }



    public LeagueState ActiveLeague
    {
        get { return this.activeLeague; }
    }

    public LeagueResultState PendingResults
    {
        get { return this.pendingResults; }
    }

    /// <summary>
    /// Period id of the last results offered to the player; 0 when none has been recorded.
    /// </summary>
    private int PersistedLastPendingResultPeriodId
    {
        get
        {
            return SynetroPlayerPrefs.GetInt("LeagueManagerPersistedLastResultPeriodId", 0);
        }
        set
        {
            SynetroPlayerPrefs.SetInt("LeagueManagerPersistedLastResultPeriodId", value);
        }
    }

    /// <summary>
    /// Static, so it is read from and written to prefs directly rather than using the instance's
    /// dictionary.
    /// </summary>
    private static Dictionary<int, LocalScore> PersistedLocalScores
    {
        get
        {
            string securedString = SynetroPlayerPrefs.GetSecuredString(PREFS_LOCAL_SCORES, string.Empty);
            Dictionary<int, LocalScore> dictionary = new Dictionary<int, LocalScore>(CollectionUtils.IntComparer.Instance);
            if (securedString.Length > 0)
            {
                var hashScores = MyMiniJsonExtensions.hashtableFromJson(securedString);

                foreach (System.Collections.DictionaryEntry hashScore in hashScores)
                {
                    var score = JsonSerializer.HashtableToObject<LocalScore>((System.Collections.Hashtable)hashScore.Value);
                    // Keys are written as ints, but JSON object keys come back as strings, so they
                    // are parsed back to ints here.
                    dictionary.Add(int.Parse((string)hashScore.Key), score);
                }

            }
            return dictionary;
        }
        set
        {
            // A null value is stored as an empty string, which later reads turn into an empty
            // dictionary.
            if (value != null)
            {
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
                foreach (KeyValuePair<int, LocalScore> pair in value)
                {
                    hashtable.Add(pair.Key, JsonSerializer.ObjectToHashtable(pair.Value));
                }
                string json = MyMiniJsonExtensions.toJson(hashtable);
                SynetroPlayerPrefs.SetSecuredString(PREFS_LOCAL_SCORES, json);
            }
            else
            {
                SynetroPlayerPrefs.SetSecuredString(PREFS_LOCAL_SCORES, string.Empty);
            }
        }
    }

    private LeagueResultState PersistedPendingResults
    {
        get
        {
            string securedString = SynetroPlayerPrefs.GetSecuredString(PREFS_LAST_RESULT, string.Empty);
            if (securedString.Length > 0)
            {
                // A missing or cleared entry reads as a new, invalid LeagueResultState rather than
                // null.
                return JsonSerializer.HashtableToObject<LeagueResultState>(MyMiniJsonExtensions.hashtableFromJson(securedString));
            }
            return new LeagueResultState();
        }
        set
        {
            if (value != null)
            {
                string json = MyMiniJsonExtensions.toJson(JsonSerializer.ObjectToHashtable(value));
                SynetroPlayerPrefs.SetSecuredString(PREFS_LAST_RESULT, json);
            }
            else
            {
                SynetroPlayerPrefs.SetSecuredString(PREFS_LAST_RESULT, string.Empty);
            }
        }
    }
}
