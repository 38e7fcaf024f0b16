using UnityEngine;
using System;

public class MainMenuPetsUpgradeButton : MonoBehaviour
{
    public UILabel buyPriceLabel;
    public GameObject BuyPivot;
    public GameObject SelectPivot;
    public GameObject DeselectPivot;

    private PetManager petManager;

    public event Action<MainMenuPetsUpgradeButton> BuyClicked;
    public event Action<MainMenuPetsUpgradeButton> DeselectClicked;
    public event Action<MainMenuPetsUpgradeButton> SelectClicked;

    private void Buy(UIEvent e)
    {
        if (BuyClicked != null)
        {
            BuyClicked(this);
        }
    }

    private void Deselect(UIEvent e)
    {
        if (DeselectClicked != null)
        {
            DeselectClicked(this);
        }
    }

    public void Initialize(GameMenu gameMenu)
    {
        // All pivots stay hidden until UpdatePet picks one.
        BuyPivot.SetActive(false);
        SelectPivot.SetActive(false);
        DeselectPivot.SetActive(false);

        petManager = gameMenu.Game.Director.UserSettings.Pets;
    }

    private void Select(UIEvent e)
    {
        if (SelectClicked != null)
        {
            SelectClicked(this);
        }
    }

    /// <summary>
    /// An owned pet shows Select or Deselect, depending on whether it is the current pet. An
    /// unowned one shows Buy with the definition's coin price. petDefinition is read only when
    /// pet is null.
    /// </summary>
    public void UpdatePet(Pet pet, PetDefinition petDefinition)
    {
        if (pet != null)
        {
            // We have the pet so we can select this.
            bool petIsntSelected = pet != petManager.Current;

            SelectPivot.SetActive(petIsntSelected);
            DeselectPivot.SetActive(!petIsntSelected);
            BuyPivot.SetActive(false);
        }
        else
        {
            SelectPivot.SetActive(false);
            DeselectPivot.SetActive(false);

            BuyPivot.SetActive(pet == null);
            buyPriceLabel.text = petDefinition.CoinPrice.ToString();
        }
    }
}
