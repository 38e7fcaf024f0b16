using UnityEngine;

/// <summary>
/// Offered while the player falls after a crash: watching a video ad revives him, otherwise the
/// countdown runs out (or he skips) and the run ends. NormalizedTime, the countdown from 0 to 1,
/// also sets how slowly the fall plays; the countdown stops while an ad pauses the game.
/// </summary>
public class ContinueView : View, IGameView
{
	public float duration = 5f;
	public UISprite timerBar;
	public GameObject videoButton;

	Game game;
	float time;
	bool finished = true;
	bool showingVideo;

	public bool Finished
	{
		get { return finished; }
	}

	/// <summary>
	/// True once the video ad has been watched to its end: the run goes on.
	/// </summary>
	public bool Continued { get; private set; }

	public float NormalizedTime
	{
		get { return duration > 0f ? Mathf.Clamp01(time / duration) : 1f; }
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Begin()
	{
		time = 0f;
		finished = false;
		showingVideo = false;
		Continued = false;
		timerBar.fillAmount = 1f;
		videoButton.SetActive(IsVideoAvailable());
	}

	bool IsVideoAvailable()
	{
		return game.Director.AdProviderManager != null && game.Director.AdProviderManager.IsVideoAvailable(AdProviderManager.FREE_CONTINUE_LOCATION, false);
	}

	public void VideoClicked(UIEvent e)
	{
		if (finished || showingVideo || !IsVideoAvailable())
		{
			return;
		}

		game.Director.Sounds.continueClicked.Play();
		showingVideo = true;
		FiberCtrl.Pool.Run(ShowVideo());
	}

	System.Collections.IEnumerator ShowVideo()
	{
		yield return game.Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_CONTINUE_LOCATION, delegate(int amount)
		{
			Continued = true;
		}, 5f);

		showingVideo = false;
		// A video that was not watched to its end lets the countdown go on.
		if (Continued)
		{
			finished = true;
		}
	}

	public void SkipClicked(UIEvent e)
	{
		if (!showingVideo)
		{
			time = duration;
			finished = true;
		}
	}

	void Update()
	{
		if (finished || showingVideo || game.Paused)
		{
			return;
		}

		time += Time.deltaTime;
		timerBar.fillAmount = 1f - NormalizedTime;
		if (time >= duration)
		{
			finished = true;
		}
	}
}
