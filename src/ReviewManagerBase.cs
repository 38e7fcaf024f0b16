using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Asks the player to rate the game every Nth run, at most once per interval: five stars opens the
/// store's page, less offers the feedback portal. Once rated, or told not to ask again, it never
/// asks again.
/// </summary>
public abstract class ReviewManagerBase
{
	private const string PREFS_RUNS_COUNT = "ReviewManagerRunsCount";
	private const string PREFS_LAST_ASK_TIME = "ReviewManagerLastAskTime";
	private const string PREFS_NEVER_ASK = "ReviewManagerNeverAsk";

	public enum AskForReviewViewResult
	{
		FIVE_STARS,
		FOUR_OR_LESS,
		EXIT
	}

	/// <summary>
	/// The feedback message box's buttons, by exit code.
	/// </summary>
	public enum FeedbackResult
	{
		CONTACT_US = 0,
		NOT_NOW = 1
	}

	private string appId;
	private int askEveryNthRun;
	private int minIntervalSeconds;

	protected abstract Dictionary<string, string> UserVoiceParameters { get; }

	protected ReviewManagerBase(string appId, int askEveryNthRun, int minIntervalSeconds)
	{
		this.appId = appId;
		UpdateConfig(askEveryNthRun, minIntervalSeconds);
	}

	protected void UpdateConfig(int askEveryNthRun, int minIntervalSeconds)
	{
		this.askEveryNthRun = askEveryNthRun;
		this.minIntervalSeconds = minIntervalSeconds;
	}

	/// <summary>
	/// Counts a run and starts the prompt when it is due; true when it started.
	/// </summary>
	public bool MarkRun()
	{
		if (askEveryNthRun <= 0 || SynetroPlayerPrefs.GetBool(PREFS_NEVER_ASK, false))
		{
			return false;
		}
		int runs = SynetroPlayerPrefs.GetInt(PREFS_RUNS_COUNT, 0) + 1;
		SynetroPlayerPrefs.SetInt(PREFS_RUNS_COUNT, runs);
		DateTime lastAsk = DateTime.FromBinary(Convert.ToInt64(SynetroPlayerPrefs.GetString(PREFS_LAST_ASK_TIME, new DateTime().ToBinary().ToString())));
		if (runs < askEveryNthRun || DateTime.UtcNow - lastAsk <= TimeSpan.FromSeconds(minIntervalSeconds))
		{
			return false;
		}
		SynetroPlayerPrefs.SetInt(PREFS_RUNS_COUNT, 0);
		SynetroPlayerPrefs.SetString(PREFS_LAST_ASK_TIME, DateTime.UtcNow.ToBinary().ToString());
		FiberCtrl.Pool.Run(AskForReviewCr());
		return true;
	}

	private IEnumerator AskForReviewCr()
	{
		AskForReviewViewResult result = AskForReviewViewResult.EXIT;
		bool dontAskAgain = false;
		yield return ShowAskForReviewView(delegate(AskForReviewViewResult r, bool d)
		{
			result = r;
			dontAskAgain = d;
		});
		if (dontAskAgain || result == AskForReviewViewResult.FIVE_STARS)
		{
			SynetroPlayerPrefs.SetBool(PREFS_NEVER_ASK, true);
		}
		if (result == AskForReviewViewResult.FIVE_STARS)
		{
			Servers.AppStore.OpenReviewPage(appId);
		}
		else if (result == AskForReviewViewResult.FOUR_OR_LESS)
		{
			FeedbackResult feedback = FeedbackResult.NOT_NOW;
			yield return ShowFeedbackView(delegate(FeedbackResult f) { feedback = f; });
			if (feedback == FeedbackResult.CONTACT_US)
			{
				UserVoiceCommon.showPortal(UserVoiceParameters);
			}
		}
	}

	protected abstract IEnumerator ShowAskForReviewView(Action<AskForReviewViewResult, bool> callback);

	protected abstract IEnumerator ShowFeedbackView(Action<FeedbackResult> callback);
}
