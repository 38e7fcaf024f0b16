using UnityEngine;

/// <summary>
/// The boards page: a category list, the boards of the selected category, and the info box of the
/// selected board with its buy, equip, upgrade and spin buttons. A category asked for by
/// SetFocusCategory is selected the next time the page is shown; else the lists and the info box
/// are refreshed, as another page may have changed the current board. The first visit shows the
/// boards' welcome.
/// </summary>
public class MainMenuBoardsTab : MainMenuTab
{
	public MainMenuBoardsCategoryList categoryList;

	public MainMenuBoardsList boardsList;

	public MainMenuBoardsInfoBox infoBox;

	private string focusCategory;

	private Game game;

	/// <summary>
	/// A board equipped (or bought) is shown on the lists and under the menu's characters, and
	/// saved, as a pet or an outfit chosen is.
	/// </summary>
	private void HandleBoardEquipped()
	{
		boardsList.UpdateUI();
		categoryList.UpdateUI();
		game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).UpdateCharacterBoards();
		game.SaveUserSettings();
	}

	private void HandleBoardsWereChanged()
	{
		boardsList.UpdateUI();
		categoryList.UpdateUI();
		infoBox.UpdateUI();
	}

	private void HandleSelectedCategoryChanged(MainMenuBoardsCategoryList list)
	{
		boardsList.UpdateCategory(list.SelectedCategory != null ? list.SelectedCategory.boardCategory : null);
		boardsList.UpdateUI();
	}

	private void HandleSelectedItemChanged(MainMenuBoardsList list)
	{
		if (list.SelectedItem != null)
		{
			infoBox.UpdateUI(list.SelectedItem.BoardDefinition, list.CategoryID);
		}
	}

	protected override void OnInitialize(Game game)
	{
		this.game = game;
		categoryList.Initialize(game);
		boardsList.Initialize(game);
		infoBox.Initialize(game);
		categoryList.SelectedCategoryChanged += HandleSelectedCategoryChanged;
		boardsList.SelectedItemChanged += HandleSelectedItemChanged;
		infoBox.BoardEquipped += HandleBoardEquipped;
		infoBox.spinButton.BoardsWereChanged += HandleBoardsWereChanged;
	}

	public void SetFocusCategory(string category)
	{
		focusCategory = category;
	}

	private void TabShown()
	{
		// The first visit to the boards shows their welcome, once.
		if (!game.Director.UserSettings.Welcome.BoardsWelcomeShown)
		{
			game.Director.UserSettings.Welcome.BoardsWelcomeShown = true;
			game.SaveUserSettings();
			game.GameMenu.OverlayViews.PushView<WelcomeBoardsView>().Show();
		}
		categoryList.TabShown();
		if (!string.IsNullOrEmpty(focusCategory))
		{
			categoryList.SelectFromCategory(focusCategory);
			focusCategory = null;
		}
		else
		{
			categoryList.UpdateUI();
			boardsList.UpdateUI();
			HandleSelectedItemChanged(boardsList);
		}
	}
}
