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
		// Owned boards come first, then names in ordinal-insensitive culture order; the sort
		// changes only the list, not the grid order.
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

	/// <summary>
	/// Splits a rect into a grid of near-square cells; 7 windows give 3 columns, 2 full rows and a
	/// last row of 1 cell as wide as the rect.
	/// </summary>
	public static List<Rect> ArrangeRects(Rect original, int numWindows)
	{
		int num = (int)Mathf.Ceil(Mathf.Sqrt((float)numWindows));
		// numWindows of 0 makes num 0, so this divides by zero.
		int num2 = numWindows / num;
		int num3 = numWindows % num;
		float num4 = original.width / (float)num;
		// With a leftover row the height is shared by one more row, for example 7 windows use
		// height / 3.
		float num5 = original.height / ((num3 != 0) ? ((float)(num2 + 1)) : ((float)num2));
		List<Rect> list = new List<Rect>();
		int i;
		for (i = 0; i < num2; i++)
		{
			for (int j = 0; j < num; j++)
			{
				list.Add(new Rect(original.x + (float)j * num4, original.y + (float)i * num5, num4, num5));
			}
		}
		if (num3 > 0)
		{
			float width = original.width / (float)num3;
			for (int k = 0; k < num3; k++)
			{
				list.Add(new Rect(original.x + (float)k * width, original.y + (float)i * num5, width, num5));
			}
		}
		return list;
	}

	private void ClearItems()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			UnityEngine.Object.Destroy(this.items[i].gameObject);
		}
		this.items.Clear();
		// Clearing selection here also writes nothing to the map, since the setter skips null.
		this.SelectedItem = null;
	}

	private void CreateItem(BoardDefinition boardDefinition, Transform parent)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemPrefab);
		Collider[] componentsInChildren = gameObject.GetComponentsInChildren<Collider>(true);
		foreach (Collider collider in componentsInChildren)
		{
			collider.enabled = true;
		}
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		// Tablets show items at 80% scale.
		gameObject.transform.localScale = ((!(SystemInfoHelper.IsTablet() == true)) ? Vector3.one : (Vector3.one * 0.8f));
		MainMenuBoardsListItem component = gameObject.GetComponent<MainMenuBoardsListItem>();
		component.Clicked = new Action<MainMenuBoardsListItem>(this.ItemClicked);
		component.Initialize(this.game, boardDefinition);
		this.items.Add(component);
	}

	private void CreateItems(string categoryID)
	{
		// The prefab is enabled only while copies are made so each copy starts active, then
		// disabled again so the template stays hidden.
		this.itemPrefab.SetActive(true);
		List<BoardDefinition> boardsInCategory = this.game.Director.boardDatabase.GetBoardsInCategory(categoryID);
		for (int i = 0; i < boardsInCategory.Count; i++)
		{
			this.CreateItem(boardsInCategory[i], this.gridPanel.transform);
		}
		this.itemPrefab.SetActive(false);
		this.gridPanel.enabled = true;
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
			// The first visit to a category picks the currently equipped board if it is in this
			// category, otherwise the first item.
			if (!this.categoryToSelectedBoardIndex.ContainsKey(categoryID))
			{
				if (this.items.Count > 0)
				{
					bool flag = false;
					for (int i = 0; i < this.items.Count; i++)
					{
						// Assumes a current board exists; a null Current would throw here.
						if (this.items[i].BoardDefinition == this.game.Director.UserSettings.Boards.Current.Definition)
						{
							this.categoryToSelectedBoardIndex.Add(categoryID, this.items[i].BoardDefinition);
							flag = true;
							break;
						}
					}
					if (!flag)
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
		string arg;
		ThemeTypes themeTypes;
		if (ThemeLocalizations.TryGetThemeFromID(categoryID, out themeTypes))
		{
			arg = ThemeLocalizations.GetName(themeTypes);
		}
		else
		{
			arg = categoryID;
		}
		int num = 0;
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].IsOwned)
			{
				num++;
			}
		}
		this.title.text = string.Format("{0} {1} {2}/{3}", new object[]
		{
			arg,
			"Boards",
			num,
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
				// Remembers the choice per category so returning to it restores the same board.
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
