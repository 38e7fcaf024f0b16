/*
 * Keeps a list of board category items and makes sure exactly one of them is marked as selected.
 * Initialize must run first, because it creates the list and sets a flag. The first TabShown then
 * builds the items from the nonThemeCategories objects and binds each one's Clicked event.
 * Clicking an item, or calling SelectFromCategory, goes through the SelectedCategory setter. That
 * setter updates every item's Selected flag and raises SelectedCategoryChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuBoardsCategoryList : MonoBehaviour
{
	/// <summary>
	/// Binding Clicked here means a tap on the item goes through CategoryClicked and the
	/// SelectedCategory setter, so the other items are deselected and listeners are notified.
	/// </summary>
	private void AddItemAndBind(MainMenuBoardsCategory category)
	{
		this.categories.Add(category);
		category.Clicked += this.CategoryClicked;
	}

	private void CategoryClicked(MainMenuBoardsCategory category)
	{
		this.SelectedCategory = category;
	}

	private MainMenuBoardsCategory CreateItem(GameObject prefab, Transform parent, bool instantiate, ThemeTypes? theme)
	{
		GameObject itemObject = (!instantiate) ? prefab : UnityEngine.Object.Instantiate<GameObject>(prefab);
		Collider[] colliders = itemObject.GetComponentsInChildren<Collider>(true);
		foreach (Collider collider in colliders)
		{
			collider.enabled = true;
		}
		itemObject.transform.parent = parent;
		itemObject.transform.localPosition = Vector3.zero;
		itemObject.transform.localScale = Vector3.one;
		MainMenuBoardsCategory category = itemObject.GetComponent<MainMenuBoardsCategory>();
		if (theme != null)
		{
			category.boardCategory = theme.ToString();
			category.SetTheme(theme.Value);
		}
		this.AddItemAndBind(category);
		return category;
	}

	private void CreateItems()
	{
		for (int i = 0; i < this.nonThemeCategories.Length; i++)
		{
			// These are existing scene objects, not clones. Only their MainMenuBoardsCategory
			// component is collected.
			MainMenuBoardsCategory category = this.nonThemeCategories[i].GetComponent<MainMenuBoardsCategory>();
			this.AddItemAndBind(category);
		}
		// The first entry starts out selected, which raises SelectedCategoryChanged once during
		// the first TabShown.
		this.SelectedCategory = this.categories[0];
	}

	public void Initialize(Game game)
	{
		this.game = game;
		this.categories = new List<MainMenuBoardsCategory>();
		// Item creation waits until the tab is first shown.
		this.createItemsOnTabShown = true;
	}

	public void SelectFromCategory(string category)
	{
		for (int i = 0; i < this.categories.Count; i++)
		{
			// The first item whose boardCategory matches is selected. If nothing matches, the
			// current selection and event stay as they were.
			if (this.categories[i].boardCategory == category)
			{
				this.SelectedCategory = this.categories[i];
				return;
			}
		}
	}

	public void TabShown()
	{
		if (this.createItemsOnTabShown)
		{
			// The flag is cleared before building, so every later TabShown does nothing until
			// Initialize runs again.
			this.createItemsOnTabShown = false;
			this.CreateItems();
			this.UpdateUI();
		}
	}

	public void UpdateUI()
	{
		for (int i = 0; i < this.categories.Count; i++)
		{
			this.categories[i].UpdateUI(this.game);
		}
	}

	public MainMenuBoardsCategory SelectedCategory
	{
		get
		{
			return this.selectedCategory;
		}
		set
		{
			this.selectedCategory = value;
			for (int i = 0; i < this.categories.Count; i++)
			{
				// Every item's flag is compared against the new value, so only the matching item
				// ends up selected, and a null value clears them all.
				this.categories[i].Selected = (this.categories[i] == this.selectedCategory);
			}
			// The event is raised even when the same category is selected again.
			if (this.SelectedCategoryChanged != null)
			{
				this.SelectedCategoryChanged(this);
			}
		}
	}

	public event Action<MainMenuBoardsCategoryList> SelectedCategoryChanged;

	public Transform ItemPivot;

	public GameObject[] nonThemeCategories;

	public GameObject themeCategoryPrefab;

	private List<MainMenuBoardsCategory> categories;

	private bool createItemsOnTabShown;

	private Game game;

	private MainMenuBoardsCategory selectedCategory;
}
