using System.Collections;
using UnityEngine;

/// <summary>
/// Offered at the start of a run while the game is in boost selection mode: a boost (Rebound or
/// the rainbow) for watching a video ad, or none. Either way the selection mode ends, and the
/// game's change of mode finishes the view.
/// </summary>
public class BoostView : View, IGameView
{
	public GameObject reboundButton;
	public GameObject rainbowButton;

	Game game;
	bool showingVideo;

	public bool Finished { get; set; }

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		Finished = false;
		showingVideo = false;
		// The menu makes its views active once before it initializes them.
		if (game == null)
		{
			return;
		}
		bool available = game.Director.AdProviderManager != null && game.Director.AdProviderManager.IsVideoAvailable(AdProviderManager.FREE_BOOST_LOCATION, false);
		reboundButton.SetActive(available);
		rainbowButton.SetActive(available);
	}

	public void ReboundClicked(UIEvent e)
	{
		Select(new Rebound());
	}

	public void RainbowClicked(UIEvent e)
	{
		Select(new RainbowAbility());
	}

	public void SkipClicked(UIEvent e)
	{
		if (!showingVideo)
		{
			game.InBoostSelectionMode = false;
		}
	}

	void Select(BoostBehaviour boost)
	{
		if (showingVideo || !game.InBoostSelectionMode)
		{
			return;
		}

		game.Director.Sounds.buttonClick.Play();
		showingVideo = true;
		FiberCtrl.Pool.Run(ShowVideo(boost));
	}

	IEnumerator ShowVideo(BoostBehaviour boost)
	{
		bool rewarded = false;
		yield return game.Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_BOOST_LOCATION, delegate(int amount)
		{
			rewarded = true;
		}, 5f);

		showingVideo = false;
		if (rewarded)
		{
			game.Director.Sounds.boostHeadstart.Play();
			game.Player.ActivateBoost(game, boost);
		}
		game.InBoostSelectionMode = false;
	}
}
