/*
 * Scene component whose UI handlers start each video, interstitial and reward-view flow through
 * the scene game's director, ignoring every result.
 */
using UnityEngine;

public class AdTester : MonoBehaviour
{
	private Game game;

	public void Awake()
	{
		// Finds the scene's Game once; every handler goes through it, so all of them depend on
		// Awake having found one.
		game = (Game)FindObjectOfType(typeof(Game));
	}

	public void BoostClicked(UIEvent e)
	{
		// The reward callback is empty, so a completed video grants nothing here.
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_BOOST_LOCATION, delegate(int rewardAmount)
		{
		}, 5f));
	}

	public void CoinsClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_COINS_LOCATION, delegate(int rewardAmount)
		{
		}, 5f));
	}

	public void ContinueClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_CONTINUE_LOCATION, delegate(int rewardAmount)
		{
		}, 5f));
	}

	public void KiipBoardBoughtClicked(UIEvent e)
	{
		// Runs the board view for the currently selected board.
		FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(Director.Game, Director.UserSettings.Boards.Current));
	}

	public void KiipRankUpClicked(UIEvent e)
	{
		// Runs the rank-up view for the currently selected character.
		FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterRankUpView(Director.Game, Director.UserSettings.Characters.Current));
	}

	public void SceneTransitionsClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowSceneTransitionsInterstitial(99, delegate(bool didShow)
		{
		}, false));
	}

	public void StartSessionClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowStartSessionInterstitial(99, delegate(bool didShow)
		{
		}, false));
	}

	private GameDirector Director
	{
		get
		{
			return game.Director;
		}
	}
}
