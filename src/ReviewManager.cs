/*
 * Adapts ReviewManagerBase to this game. The constructor passes a store ID plus the configured run
 * interval and minimum interval, and these two values are passed on again whenever configuration
 * updates. Both coroutines push an overlay view, poll it once per frame until the user finishes,
 * then pass the result to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReviewManager : ReviewManagerBase
{
	private GameDirector director;
	
	protected override Dictionary<string, string> UserVoiceParameters
	{
		get
		{
			Dictionary<string, string> dict = UserVoiceUtils.GetDefaultParameters(director.Game);
			// Dictionary.Add throws if the default parameters already contain this key.
			dict.Add("AskForReviewFeedback", "true");
			return dict;
		}
	}
	
	public ReviewManager(GameDirector director) : base(Constants.ITUNES_ID, 
	                                                   director.ConfigurationManager.Config.AskForReviewEveryNthRun, 
	                                                   director.ConfigurationManager.Config.AskForReviewMinInterval)
	{
		this.director = director;
		director.ConfigurationManager.ConfigurationUpdated += HandleConfigurationUpdated;
	}
	
	private void HandleConfigurationUpdated(Configuration config)
	{
		UpdateConfig(
			config.AskForReviewEveryNthRun, 
			config.AskForReviewMinInterval
		);
	}
	
	protected override IEnumerator ShowAskForReviewView(Action<ReviewManagerBase.AskForReviewViewResult, bool> callback)
	{
		RatingView view = director.Game.GameMenu.OverlayViews.PushView<RatingView>();
		view.Show(director.UserSettings);
		
		while (!view.Finished)
		{
			yield return null;
		}
		
		// The callback runs only after a button has set the exit code and the model has been
		// restored.
		callback(view.AskForReviewViewResult, view.DontAskAgainResult);
	}
	
	protected override IEnumerator ShowFeedbackView(Action<ReviewManagerBase.FeedbackResult> callback)
	{
		MessageBoxView view = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
		view.ShowMessage(Language.Get("WHAT_WOULD_IT_TAKE"), Language.Get("CONTACT_US"), Language.Get("NOT_NOW_BTN"));
		
		// The loop also stops if the view's object is deactivated, so it can't wait forever on a
		// hidden view.
		while (!view.Finished && view.gameObject.activeSelf)
		{
			yield return null;
		}
		
		yield return null;
		
		// The exit code is cast directly, so the view's button codes must match the FeedbackResult
		// values.
		callback((ReviewManagerBase.FeedbackResult)view.ExitCode);
	}
}
