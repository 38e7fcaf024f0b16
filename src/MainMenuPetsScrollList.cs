using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the pet items, database and camera for the horizontal pet list. One item is made for each
/// pet of the database, side by side in the scroll panel, each as wide as the item prefab's
/// collider; a tap on an item selects it, and the first pet is selected at the start.
/// </summary>
public class MainMenuPetsScrollList : MonoBehaviour
{
    public UIScrollableHorizontalPanelBase scrollPanel;
    public GameObject itemPrefab;
    public Camera listCamera;

    private List<MainMenuPetsScrollItem> availablePets;
    private PetDatabase database;
    private GameMenu gameMenu;
    private List<MainMenuPetsScrollItem> items;
    private Vector2 itemSize;

    public event Action<MainMenuPetsScrollList> SelectedItemChanged;

    public MainMenuPetsScrollItem SelectedItem { get; private set; }

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        database = gameMenu.Game.Director.petDatabase;
        items = new List<MainMenuPetsScrollItem>();
        itemSize = itemPrefab.GetComponent<BoxCollider>().size;
        itemPrefab.SetActive(false);

        List<PetDefinition> pets = new List<PetDefinition>(database.entities);
        pets.Sort((a, b) => a.Order.CompareTo(b.Order));
        for (int i = 0; i < pets.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(itemPrefab);
            go.SetActive(true);
            go.transform.parent = scrollPanel.ScrollRoot;
            go.transform.localPosition = new Vector3((i + 0.5f) * itemSize.x, itemSize.y * 0.5f, 0f);
            go.transform.localScale = Vector3.one;
            // The item's tap reaches ItemClicked with its index.
            go.GetComponent<UIEventSender>().payload = i;
            MainMenuPetsScrollItem item = go.GetComponent<MainMenuPetsScrollItem>();
            item.Initialize(pets[i]);
            items.Add(item);
        }
        scrollPanel.SetTotalContentSize(pets.Count * itemSize.x, itemSize.y);

        if (items.Count > 0)
        {
            Select(items[0]);
        }
    }

    private void ItemClicked(UIEvent e)
    {
        Select(items[(int)e.payload]);
    }

    private void Select(MainMenuPetsScrollItem item)
    {
        SelectedItem = item;
        if (SelectedItemChanged != null)
        {
            SelectedItemChanged(this);
        }
    }
}
