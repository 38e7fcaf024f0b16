/*
 * Coroutines that push an overlay view onto the game menu and fill it with the given item, board
 * or character. Each one yields every frame until the view's object goes inactive, so a caller can
 * yield on them to block until the view is dismissed.
 */
using System.Collections;
using UnityEngine;

public static class AdProviderKiip
{
	public static Game gameReference;

	public static IEnumerator ShowGiftPackView(Game game, ShopItem item)
	{
		StarterPackView view = game.GameMenu.OverlayViews.PushView<StarterPackView>();
		view.Show(item);
		while (view.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	public static IEnumerator ShowBoardBoughtView(Game game, Board board)
	{
		BoardBoughtView view = game.GameMenu.OverlayViews.PushView<BoardBoughtView>();
		view.Show(board);
		while (view.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	public static IEnumerator ShowBoardLevelUpView(Game game, Board board, int coinPrice)
	{
		BoardLevelUpView view = game.GameMenu.OverlayViews.PushView<BoardLevelUpView>();
		view.Show(board, coinPrice);
		while (view.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	public static IEnumerator ShowCharacterBoughtView(Game game, Character character)
	{
		CharacterBoughtView view = game.GameMenu.OverlayViews.PushView<CharacterBoughtView>();
		view.Show(character);
		while (view.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	public static IEnumerator ShowCharacterRankUpView(Game game, Character character)
	{
		CharacterRankUpView view = game.GameMenu.OverlayViews.PushView<CharacterRankUpView>();
		view.Show(character);
		// Rank-up waits on the view's Finished flag, then also on the menu's GearBoxView until its
		// object is inactive.
		while (!view.Finished)
		{
			yield return null;
		}
		GearBoxView box = game.GameMenu.GetView<GearBoxView>();
		while (box.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	public static IEnumerator ShowPowerLevelUpView(Game game, ShopItem item)
	{
		PowerLevelUpView view = game.GameMenu.OverlayViews.PushView<PowerLevelUpView>();
		view.Show(item);
		while (view.gameObject.activeSelf)
		{
			yield return null;
		}
	}
}
