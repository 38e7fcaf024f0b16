using UnityEngine;

/// <summary>
/// Holds the scroll list, labels and upgrade button of the pet screen.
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
    }
}
