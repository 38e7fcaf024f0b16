/*
 * Shows the boards of one category as a grid of MainMenuBoardsListItem objects and tracks which
 * one is selected. UpdateCategory destroys the old items, clones itemPrefab for each board in the
 * new category, and restores the selection remembered for that category. The SelectedItem setter
 * records each selection per category, marks the chosen item and raises SelectedItemChanged.
 * UpdateUI refreshes the ownership state of every item and the title with its owned count.
 * Initialize must run first, because it creates the item list and the selection dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuBoardsList : MonoBehaviour
{
	public string CategoryID
	{
		get
		{
			return this.categoryID;
		}
	}

	public event Action<MainMenuBoardsList> SelectedItemChanged;

	private void AlignItems()
	{
		if (this.items.Count == 0)
		{
			return;
		}
		// Owned boards are placed before unowned ones, and ties are ordered by name.
		this.items.Sort(delegate(MainMenuBoardsListItem a, MainMenuBoardsListItem b)
		{
			if (a.IsOwned && !b.IsOwned)
			{
				return -1;
			}
			if (b.IsOwned && !a.IsOwned)
			{
				return 1;
			}
			return a.BoardDefinition.Name.CompareTo(b.BoardDefinition.Name);
		});
	}

	public static List<Rect> ArrangeRects(Rect original, int numWindows)
	{
		// The grid is about square: 5 windows give ceil(sqrt 5) = 3 columns, 1 full row and 2 left
		// over. Cells are width/3 by height/2, and the two leftover rects in row 1 are each
		// width/2 wide.
		int columns = (int)Mathf.Ceil(Mathf.Sqrt(numWindows));
		// numWindows of 0 makes columns 0, so this divides by zero.
		int fullRows = numWindows / columns;
		int leftover = numWindows % columns;
		float cellWidth = original.width / columns;
		float cellHeight = original.height / ((leftover != 0) ? (fullRows + 1) : fullRows);
		List<Rect> rects = new List<Rect>();
		int i;
		for (i = 0; i < fullRows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				rects.Add(new Rect(original.x + j * cellWidth, original.y + i * cellHeight, cellWidth, cellHeight));
			}
		}
		if (leftover > 0)
		{
			// The leftover cells share the full width between them instead of keeping the column
			// width.
			float width = original.width / leftover;
			for (int k = 0; k < leftover; k++)
			{
				rects.Add(new Rect(original.x + k * width, original.y + i * cellHeight, width, cellHeight));
			}
		}
		return rects;
	}

	private void ClearItems()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			UnityEngine.Object.Destroy(this.items[i].gameObject);
		}
		this.items.Clear();
		// Setting null through the setter clears every IsSelected flag and raises
		// SelectedItemChanged. Because the value is null, no dictionary entry is written.
		this.SelectedItem = null;
	}

	private void CreateItem(BoardDefinition boardDefinition, Transform parent)
	{
		GameObject itemObject = UnityEngine.Object.Instantiate<GameObject>(this.itemPrefab);
		// The true argument makes colliders on inactive children enabled too.
		Collider[] colliders = itemObject.GetComponentsInChildren<Collider>(true);
		foreach (Collider collider in colliders)
		{
			collider.enabled = true;
		}
		itemObject.transform.parent = parent;
		itemObject.transform.localPosition = Vector3.zero;
		// On tablets the items are shown at 80% scale.
		itemObject.transform.localScale = ((!(SystemInfoHelper.IsTablet() == true)) ? Vector3.one : (Vector3.one * 0.8f));
		MainMenuBoardsListItem item = itemObject.GetComponent<MainMenuBoardsListItem>();
		// Clicked is assigned, not added to, so each item reports to this list only.
		item.Clicked = new Action<MainMenuBoardsListItem>(this.ItemClicked);
		item.Initialize(this.game, boardDefinition);
		this.items.Add(item);
	}

	private void CreateItems(string categoryID)
	{
		// The template is activated only while cloning, so the clones start active. It is then
		// hidden again so the template itself never shows in the grid.
		this.itemPrefab.SetActive(true);
		List<BoardDefinition> boardsInCategory = this.game.Director.boardDatabase.GetBoardsInCategory(categoryID);
		for (int i = 0; i < boardsInCategory.Count; i++)
		{
			this.CreateItem(boardsInCategory[i], this.gridPanel.transform);
		}
		this.itemPrefab.SetActive(false);
		this.gridPanel.enabled = true;
		// Reposition lays out the new children now that the grid is enabled.
		this.gridPanel.Reposition();
	}

	public void Initialize(Game game)
	{
		this.game = game;
		this.items = new List<MainMenuBoardsListItem>();
		this.categoryToSelectedBoardIndex = new Dictionary<string, BoardDefinition>();
		if (SystemInfoHelper.IsTablet())
		{
			this.title.transform.localScale *= 0.8f;
		}
	}

	private void ItemClicked(MainMenuBoardsListItem item)
	{
		this.SelectedItem = item;
	}

	public void SelectFromBoardDefinition(BoardDefinition boardDefinition)
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			// The match is by reference. If the definition is not among the items, nothing is
			// selected, and the null selection left by ClearItems stays.
			if (this.items[i].BoardDefinition == boardDefinition)
			{
				this.SelectedItem = this.items[i];
				return;
			}
		}
	}

	public void UpdateCategory(string categoryID)
	{
		this.categoryID = categoryID;
		this.ClearItems();
		if (!string.IsNullOrEmpty(categoryID))
		{
			this.CreateItems(categoryID);
			// On the first visit to a category, the currently equipped board is selected if it is
			// in the category, otherwise the first item. Later visits restore the last board
			// chosen there.
			if (!this.categoryToSelectedBoardIndex.ContainsKey(categoryID))
			{
				if (this.items.Count > 0)
				{
					bool currentFound = false;
					for (int i = 0; i < this.items.Count; i++)
					{
						if (this.items[i].BoardDefinition == this.game.Director.UserSettings.Boards.Current.Definition)
						{
							this.categoryToSelectedBoardIndex.Add(categoryID, this.items[i].BoardDefinition);
							currentFound = true;
							break;
						}
					}
					if (!currentFound)
					{
						this.categoryToSelectedBoardIndex.Add(categoryID, this.items[0].BoardDefinition);
					}
				}
			}
			if (this.items.Count > 0)
			{
				if (this.categoryToSelectedBoardIndex.ContainsKey(categoryID))
				{
					this.SelectFromBoardDefinition(this.categoryToSelectedBoardIndex[categoryID]);
				}
				else
				{
					this.SelectedItem = this.items[0];
				}
			}
		}
	}

	private void UpdateTitle(string categoryID)
	{
		string categoryName;
		ThemeTypes theme;
		if (ThemeLocalizations.TryGetThemeFromID(categoryID, out theme))
		{
			categoryName = ThemeLocalizations.GetName(theme);
		}
		else
		{
			categoryName = categoryID;
		}
		int ownedCount = 0;
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].IsOwned)
			{
				ownedCount++;
			}
		}
		this.title.text = string.Format("{0} {1} {2}/{3}", new object[]
		{
			categoryName,
			"Boards",
			ownedCount,
			this.items.Count
		});
	}

	public void UpdateUI()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			this.items[i].UpdateUI();
		}
		this.UpdateTitle(this.categoryID);
	}

	public MainMenuBoardsListItem SelectedItem
	{
		get
		{
			return this.selectedItem;
		}
		set
		{
			this.selectedItem = value;
			if (this.selectedItem != null)
			{
				// Every non-null selection is remembered under the current category, so returning
				// to it reselects the same board.
				this.categoryToSelectedBoardIndex[this.categoryID] = this.selectedItem.BoardDefinition;
			}
			for (int i = 0; i < this.items.Count; i++)
			{
				this.items[i].IsSelected = (this.selectedItem == this.items[i]);
			}
			if (this.SelectedItemChanged != null)
			{
				this.SelectedItemChanged(this);
			}
		}
	}

	public GameObject itemPrefab;

	public UIGrid gridPanel;

	public UILabel title;

	private string categoryID;

	private Dictionary<string, BoardDefinition> categoryToSelectedBoardIndex;

	private Game game;

	private List<MainMenuBoardsListItem> items;

	private MainMenuBoardsListItem selectedItem;
}
