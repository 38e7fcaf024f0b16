/*
 * A board category button. It raises Clicked with itself, shows how many boards the player owns in
 * its category, sets its icon from a theme name and enlarges its selection marker when selected.
 */
using System;
using UnityEngine;

public class MainMenuBoardsCategory : MonoBehaviour
{
	public string boardCategory;
	public UISprite themeIcon;
	public Transform selectedTransform;
	
	public GameObject ownedBoardsPivot;
	public UILabel ownedBoardsLabel;

	
	public event System.Action<MainMenuBoardsCategory> Clicked;
	
	public void OnClicked() {
		if(Clicked!= null) {
			Clicked(this);
		}
	}
	
	private void SetOwnedBoards(int boardsOwned)
	{
		// With zero owned boards the pivot is hidden and the label is left unchanged.
		var showOwnedBoardsPivot = boardsOwned > 0;
		ownedBoardsPivot.SetActive(showOwnedBoardsPivot); 
		if(showOwnedBoardsPivot == true) {
			ownedBoardsLabel.text = boardsOwned.ToString();
		}
	}
	
	public void SetTheme(ThemeTypes theme) {
		// The sprite name is the enum name in lower case, so each theme needs a sprite with that
		// exact name.
		themeIcon.spriteName = theme.ToString().ToLower();
	}
	
	public void UpdateUI(Game game)
	{
		SetOwnedBoards(game.Director.UserSettings.Boards.BoardsOwnedInCategory(boardCategory));
	}
	
	private bool selected;
	
	public bool Selected { 
		get { return this.selected; } 
		set {
		this.selected = value;
		// A selected category is shown at 1.4 times normal scale.
		selectedTransform.localScale = this.selected ? Vector3.one * 1.4f : Vector3.one;
		}
	}
	
}
