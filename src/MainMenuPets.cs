using UnityEngine;

/// <summary>
/// Holds the scroll list, labels and upgrade button of the pet screen. The pet selected in the list
/// shows its name and description; the button buys it for its coins (refused, and the shop opened
/// on coins, with too few), makes an owned one the pet that comes along, or leaves it at home. The
/// choice is saved and the chosen pet stands beside the character.
/// </summary>
public class MainMenuPets : MonoBehaviour
{
    public MainMenuPetsScrollList scrollList;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public MainMenuPetsUpgradeButton upgradeButton;
    public Transform selectedPetTransform;

    private GameDirector director;
    private GameMenu gameMenu;
    private GameObject selectedPet;
    private GameObject selectedPetInWorld;

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        director = gameMenu.Game.Director;

        upgradeButton.Initialize(gameMenu);
        upgradeButton.BuyClicked += HandleBuyClicked;
        upgradeButton.SelectClicked += HandleSelectClicked;
        upgradeButton.DeselectClicked += HandleDeselectClicked;

        scrollList.SelectedItemChanged += HandleSelectedItemChanged;
        scrollList.Initialize(gameMenu);
    }

    private PetDefinition SelectedDefinition
    {
        get { return scrollList.SelectedItem.PetDefinition; }
    }

    private void HandleBuyClicked(MainMenuPetsUpgradeButton button)
    {
        CurrencyManager currency = director.UserSettings.Currency;
        if (currency.Coins < SelectedDefinition.CoinPrice)
        {
            MainMenuView mainMenuView = gameMenu.GetView<MainMenuView>();
            mainMenuView.tabs.ShowTab("Shop");
            mainMenuView.tabs.GetTab<MainMenuShop>().ExpandShopItemType(ShopItemType.Coins);
            return;
        }
        currency.Coins -= SelectedDefinition.CoinPrice;
        PetChanged(director.UserSettings.Pets.Create(SelectedDefinition));
    }

    private void HandleDeselectClicked(MainMenuPetsUpgradeButton button)
    {
        PetChanged(null);
    }

    private void HandleSelectClicked(MainMenuPetsUpgradeButton button)
    {
        PetChanged(director.UserSettings.Pets.GetEntityFromDefinition(SelectedDefinition));
    }

    private void HandleSelectedItemChanged(MainMenuPetsScrollList list)
    {
        UpdateUI();
    }

    /// <summary>
    /// The pet that comes along (null for none) is saved and stands beside the character.
    /// </summary>
    private void PetChanged(Pet pet)
    {
        director.UserSettings.Pets.Current = pet;
        gameMenu.Game.SaveUserSettings();
        gameMenu.Game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).UpdatePets();
        UpdateUI();
    }

    private void UpdateUI()
    {
        PetDefinition definition = SelectedDefinition;
        nameLabel.text = definition.ID;
        descriptionLabel.text = Language.Get(definition.ID.ToUpper() + "_DESCR");
        upgradeButton.UpdatePet(director.UserSettings.Pets.GetEntityFromDefinition(definition), definition);
    }
}
