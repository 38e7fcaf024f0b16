/*
 * Menu view with the same ad triggers as the scene component, reaching the director through the
 * game menu given to Initialize; the menu polls Finished to learn when the user closed it.
 */
using UnityEngine;

public class AdTesterView : View, IGameView
{
	private bool finished;
	private GameMenu gameMenu;

	public void BoostClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowVideo(AdProviderManager.FREE_BOOST_LOCATION, delegate(int rewardAmount)
		{
		}, 5f));
	}

	/// <summary>
	/// Only marks the view finished; nothing closes it here.
	/// </summary>
	private void CloseClicked(UIEvent e)
	{
		finished = true;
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

	/// <summary>
	/// Must run before any handler, because Director reads gameMenu.
	/// </summary>
	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
	}

	public void KiipBoardBoughtClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(Director.Game, Director.UserSettings.Boards.Current));
	}

	public void KiipRankUpClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterRankUpView(Director.Game, Director.UserSettings.Characters.Current));
	}

	public void SceneTransitionsClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowSceneTransitionsInterstitial(99, delegate(bool didShow)
		{
		}, true));
	}

	/// <summary>
	/// Resets Finished so the view can be shown again after closing.
	/// </summary>
	public void Show()
	{
		finished = false;
	}

	public void StartSessionClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(Director.AdProviderManager.ShowStartSessionInterstitial(99, delegate(bool didShow)
		{
		}, true));
	}

	/// <summary>
	/// Resolved on every access, so it follows whatever director the menu's game currently holds.
	/// </summary>
	private GameDirector Director
	{
		get
		{
			return gameMenu.Game.Director;
		}
	}

	public bool Finished
	{
		get
		{
			return finished;
		}
	}
}
