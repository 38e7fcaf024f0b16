using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the pet items, database and camera for the horizontal pet list.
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

    public void Initialize(GameMenu gameMenu)
    {
    }
}
