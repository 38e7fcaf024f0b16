/*
 * Lists the selected character's outfits in a grid, one cloned item per outfit, ordered from
 * highest to lowest minimum rank, and handles equipping and buying from those items. UpdateUI
 * either rebuilds the grid through UpdateList or, after an equip or purchase, reruns ItemCreated
 * on the existing grid children so they show the new state. ItemCreated wires each item's equip,
 * purchase and claim events back here, and DeleteItem unhooks and destroys the items before the
 * fresh build done when the tab is shown. Purchases record the outfit once, make it current, apply
 * it and save the user settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuOutfits : MonoBehaviour
{
    public event System.Action OnCloseClicked;
    public event OutfitChangedEvent OutfitChanged;

    public GameObject itemPrefab;
    public UIScrollableHorizontalPanelBase scrollPanel;
    public UIScrollView scrollPanel2;
    public MainMenuOutfitsButton outfitsButton;
    public UIGrid uigrid;

    private VirtualScrollList virtualScrollList;
    private CharacterDefinition updateListInLateUpdate;
    private Vector2 rememberedScrollOffset;
    private List<CharacterDefinition.Outfit> outfitsList;
    private string nextOutfitID;
    private int lastMainMenuTab;

    private MainMenuOutfitItem item;
    private bool isNewCharacter;
    private Game game;
    private CharacterDefinition currentCharacterDefinition;
    private Character currentCharacter;
    private bool EquipClicked;

    public delegate void OutfitChangedEvent(Character character, CharacterDefinition.Outfit outfit);

    private void CloseClicked(UIEvent e)
    {
        if (OnCloseClicked != null)
        {
            OnCloseClicked();
        }
    }
    public void CloseClicke()
    {
        if (OnCloseClicked != null)
        {
            OnCloseClicked();
        }
    }
    

    private void HandleClaimed(MainMenuOutfitItem outfitItem)
    {
        outfitsButton.UpdateUI(game, currentCharacter, currentCharacterDefinition);
    }

    /// <summary>
    /// Sets the outfit as the character's current one; the grid refresh runs only when something
    /// listens to OutfitChanged.
    /// </summary>
    public void HandleEquipClicked(MainMenuOutfitItem outfitItem)
    {
        outfitItem.CurrentCharacter.CurrentOutfitID = outfitItem.CurrentOutfit.ID;

        if (OutfitChanged != null)
        {
            OutfitChanged(outfitItem.CurrentCharacter, outfitItem.CurrentOutfit);

            EquipClicked = true;
            UpdateUI(currentCharacter, currentCharacterDefinition);
        }
    }

    /// <summary>
    /// Unlike OutfitPurchased, this also refreshes the grid in place and opens the unlocked-outfit
    /// overlay. The ID is added only if absent, so buying twice leaves one entry.
    /// </summary>
    private void HandleOutfitPurchased(Character character, CharacterDefinition.Outfit outfit)
    {
        if (character.BoughtOutfits.Contains(outfit.ID) == false)
        {
            character.BoughtOutfits.Add(outfit.ID);
        }

        character.CurrentOutfitID = outfit.ID;
        character.ApplyOutfit(null);

        game.SaveUserSettings();

        EquipClicked = true;
        UpdateUI(currentCharacter, currentCharacterDefinition);
        game.GameMenu.OverlayViews.PushView<OutfitUnlockedView>().Show(character, outfit);
    }

    public void OutfitPurchased(Character character, CharacterDefinition.Outfit outfit)
    {
        if (character.BoughtOutfits.Contains(outfit.ID) == false)
        {
            character.BoughtOutfits.Add(outfit.ID);
        }

        character.CurrentOutfitID = outfit.ID;
        character.ApplyOutfit(null);

        game.SaveUserSettings();
    }

    /// <summary>
    /// The prefab is kept inactive as a template; UpdateList activates each clone.
    /// </summary>
    public void Initialize(Game game)
    {
        this.game = game;
        itemPrefab.SetActive(false);
        item = itemPrefab.GetComponent<MainMenuOutfitItem>();
        outfitsList = new List<CharacterDefinition.Outfit>();
    }

    /// <summary>
    /// Indices outside outfitsList are ignored. Handlers are removed before being added because the
    /// same item comes through here again on each in-place refresh, and adding alone would make
    /// them fire more than once. The odd-index flag alternates rows, e.g. index 3 gives true.
    /// </summary>
    private void ItemCreated(GameObject gameObject, int index)
    {
        if (index >= 0 && index < outfitsList.Count)
        {
            CharacterDefinition.Outfit outfit = outfitsList[index];

            if (outfit != null)
            {
                // Enable the colliders now that we've been set up correctly.
                Collider[] colliders = gameObject.GetComponentsInChildren<Collider>(true);
                foreach (Collider collider in colliders)
                {
                    collider.enabled = true;
                }

                MainMenuOutfitItem newItem = gameObject.GetComponent<MainMenuOutfitItem>();
                newItem.transform.localScale = Vector3.one;

                newItem.EquipClicked -= HandleEquipClicked;
                newItem.OutfitPurchased -= HandleOutfitPurchased;
                newItem.Claimed -= HandleClaimed;

                newItem.EquipClicked += HandleEquipClicked;
                newItem.OutfitPurchased += HandleOutfitPurchased;
                newItem.Claimed += HandleClaimed;

                newItem.UpdateUI(game, currentCharacter, currentCharacterDefinition, outfit, outfit.ID == nextOutfitID, (index & 1) != 0, index);
            }
        }
    }

    private void ItemDeleted(GameObject gameObject, int index)
    {
        MainMenuOutfitItem item = gameObject.GetComponent<MainMenuOutfitItem>();
        item.EquipClicked -= HandleEquipClicked;
        item.OutfitPurchased -= HandleOutfitPurchased;
        item.Claimed -= HandleClaimed;
    }

    public void DeleteItem()
    {
        MainMenuOutfitItem[] items = uigrid.GetComponentsInChildren<MainMenuOutfitItem>();
        for (var i = 0; i < items.Length; i++)
        {
            ItemDeleted(items[i].gameObject, i);
            GameObject.Destroy(items[i].gameObject);
        }
    }

    /// <summary>
    /// A pending definition rebuilds the list once and is then cleared so later frames skip it.
    /// </summary>
    private void LateUpdate()
    {
        if (updateListInLateUpdate != null)
        {
            UpdateList(updateListInLateUpdate);
            updateListInLateUpdate = null;
        }
    }
    /// <summary>
    /// Records the index of the currently selected main-menu tab.
    /// </summary>
    public void StoreTab()
    {
        lastMainMenuTab = game.GameMenu.GetView<MainMenuView>().tabs.SelectedTab;
    }

    private void TabHidden()
    {
    }

    private void TabShown()
    {
        CharacterDefinition definition = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).SelectedCharacter;
        DeleteItem();
        UpdateUI(game.Director.UserSettings.Characters.GetEntityFromDefinition(definition), definition);
    }
    /// <summary>
    /// Comparing b against a puts higher minimum ranks first, e.g. ranks 1, 5, 3 become 5, 3, 1.
    /// This only adds clones; TabShown clears the grid with DeleteItem before reaching here.
    /// </summary>
    private void UpdateList(CharacterDefinition character)
    {
        outfitsList.Clear();
        outfitsList.AddRange(character.Outfits);

        outfitsList.Sort((CharacterDefinition.Outfit a, CharacterDefinition.Outfit b) => b.MinimumRank.CompareTo(a.MinimumRank));
        for (int i = 0; i < outfitsList.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab) as GameObject;
            item.SetActive(true);
            item.transform.parent = uigrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;


            ItemCreated(item, i);
        }
        uigrid.enabled = true;
        uigrid.Reposition();
    }

    public void UpdateUI(Character character, CharacterDefinition characterDefinition)
    {
        // Compared before the fields below are overwritten, so it reflects a change from the
        // previously shown definition.
        isNewCharacter = characterDefinition != currentCharacterDefinition;

        currentCharacter = character;
        currentCharacterDefinition = characterDefinition;

        // We'll need this to know when is the next unlocked outfit.
        CharacterDefinition.Outfit nextOutfit = character != null ? character.GetNextOutfit(game.Director.rankDatabase) : null;
        // nextOutfitID stays null when there is no character or no next outfit; ItemCreated flags
        // the item whose ID equals it.
        nextOutfitID = nextOutfit != null ? nextOutfit.ID : null;

        if (EquipClicked == false)
        {
            UpdateList(currentCharacterDefinition);
        }
        else
        {
            // Grid child c is matched with outfitsList[c], the order UpdateList created them in;
            // the flag is then reset so the next call without an equip or purchase rebuilds the
            // list.
            for (int c = 0; c < outfitsList.Count; c++)
            {
                GameObject go = uigrid.transform.GetChild(c).gameObject;

                ItemCreated(go, c);

            }
            EquipClicked = false;

        }
    }
}
