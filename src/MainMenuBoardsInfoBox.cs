/*
 * Shows the details panel for one board definition: a 3D preview, bonus figures, level, and the
 * equip, upgrade, buy and spin controls. UpdateUI(definition, categoryID) stores its arguments, so
 * the parameterless UpdateUI can redraw the same board after an equip, purchase or upgrade.
 * Ownership is decided by whether the user's board collection returns an entity for the
 * definition, and most of the controls switch on that result. Initialize must run before any
 * UpdateUI, because it stores the game and database and hooks the buy and spin buttons. Equipping
 * or buying raises BoardEquipped after the panel has been redrawn.
 */
using System;
using UnityEngine;

public class MainMenuBoardsInfoBox : MonoBehaviour
{
	private void BuyButtonOnPurchase(bool succes)
	{
		// A failed or cancelled purchase changes nothing.
		if (succes)
		{
			// The new entity is created and equipped in one step, then saved before the analytics
			// log and game events fire.
			this.game.Director.UserSettings.Boards.Current = this.game.Director.UserSettings.Boards.Create(this.boardDefinition);
			this.game.SaveUserSettings();
			// The definition is read back from the new current board so the logged name, type and
			// class match what was stored.
			BoardDefinition definition = this.game.Director.UserSettings.Boards.Current.Definition;
			this.game.Director.Analytics.LogBoardPurchased(definition.Name, definition.boardType.Name, definition.boardClass.ToString());
			this.game.Director.GameEventManager.FireEvent(GameEventType.LevelUpBoard);
			this.game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
			FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(this.game, this.game.Director.UserSettings.Boards.Current), false);
			// The bought board is owned and equipped, as after EquipButtonClicked.
			this.UpdateUI();
			if (this.BoardEquipped != null)
			{
				this.BoardEquipped();
			}
		}
	}

	public void EquipButtonClicked()
	{
		// The entity is only looked up, not created, so this only makes sense for an owned board,
		// which is when UpdateUI shows the equip button.
		Board entityFromDefinition = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(this.boardDefinition);
		this.game.Director.UserSettings.Boards.Current = entityFromDefinition;
		this.UpdateUI();
		if (this.BoardEquipped != null)
		{
			this.BoardEquipped();
		}
	}

	public void FacebookLoginClicked()
	{
		// A second tap while a login is still running does not start another login flow.
		if (!this.game.Director.FacebookClient.LoginInProgress)
		{
			FiberCtrl.Pool.Run(FacebookUtils.EnsureLoggedInAndUserRegistered(this.game, this.game.Director.FacebookClient, this.game.Director.CloudClient), false);
		}
	}

	public void UpgradeButtonClicked()
	{
		// isUpgrading stops further taps from starting another upgrade until the database calls
		// back.
		if (!this.isUpgrading)
		{
			this.isUpgrading = true;
			Board board = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(this.boardDefinition);
			if (board != null)
			{
				this.game.Director.boardDatabase.UpgradeBoard(this.game, board, delegate(bool succed)
				{
					// The guard is released in the callback whether or not the upgrade succeeded.
					// board.Level is read there, so the log records the level reached after the
					// upgrade.
					this.isUpgrading = false;
					if (succed)
					{
						this.UpdateUI();
						this.game.Director.Analytics.LogBoardUpgrade(board.Definition.Name, board.Definition.boardType.Name, board.Definition.boardClass.ToString(), board.Level);
					}
				});
			}
		}
	}

	public void Initialize(Game game)
	{
		this.game = game;
		this.database = game.Director.boardDatabase;
		this.spinButton.Initialize(game);
		// The purchase handler is registered once here, so every later purchase result goes to
		// BuyButtonOnPurchase for whichever definition is shown at that moment.
		this.buyButton.OnPurchase(new Action<bool>(this.BuyButtonOnPurchase));
	}

	private void SetOwned(bool isOwned)
	{
		// A fresh Material is made on every call; the previous one is destroyed first.
		if (this.material != null)
		{
			UnityEngine.Object.Destroy(this.material);
		}
		// An unowned board gets notOwnedShader. An owned one gets originalShader, which
		// UpdateVisualBoard takes from the freshly created preview, so that method must run before
		// this one.
		this.material = new Material((!isOwned) ? this.notOwnedShader : this.originalShader);
		NGUITools.SetLayer(this.boardObject, base.gameObject.layer);
		MeshRenderer[] componentsInChildren = this.boardObject.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Only the first renderer's material supplies the properties and texture. The loop
			// breaks after one pass, and every renderer then shares this single material.
			this.material.CopyPropertiesFromMaterial(componentsInChildren[i].sharedMaterial);
			this.material.mainTexture = componentsInChildren[i].sharedMaterial.mainTexture;
			break;
		}
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			componentsInChildren[j].sharedMaterial = this.material;
		}
	}

	public void UpdateUI()
	{
		this.UpdateUI(this.boardDefinition, this.categoryID);
	}

	public void UpdateUI(BoardDefinition boardDefinition, string categoryID)
	{
		this.boardDefinition = boardDefinition;
		this.categoryID = categoryID;
		// A null entity means the board is not owned. Almost every branch below depends on this.
		Board entityFromDefinition = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(boardDefinition);
		float bonus = this.game.Director.UserSettings.Boards.GetModifierValueOfType(this.game, boardDefinition);
		float modifierTotalOfType = this.game.Director.boardDatabase.GetModifierTotalOfType(this.game, boardDefinition, ModifierPackage.ModifierType.MultMoney);
		if (entityFromDefinition == null)
		{
			// For an unowned board, the level-0 value of the definition is added, so the label
			// shows the bonus the board would give once bought.
			bonus += boardDefinition.GetModifierValue(this.game, 0);
		}
		bool isCurrent = entityFromDefinition == this.game.Director.UserSettings.Boards.Current;
		this.selectedIcon.SetActive(isCurrent);
		this.nameLabel.text = boardDefinition.Name;
		// The bonus is rounded up, so 12.1 shows as "13%" followed by the upper-case localized
		// modifier type.
		this.bonusLabel.text = string.Format("{0}% {1}", Mathf.CeilToInt(bonus), Language.Get(boardDefinition.boardType.ModifierType.ToString().ToUpper()).ToUpper());
		string categoryName;
		ThemeTypes theme;
		// A category ID that names a theme uses the theme's localized name. Any other ID is shown
		// as it is.
		if (ThemeLocalizations.TryGetThemeFromID(categoryID, out theme))
		{
			categoryName = ThemeLocalizations.GetName(theme);
		}
		else
		{
			categoryName = categoryID;
		}
		this.bonusTextLabel.text = string.Format("{0} {1}", categoryName, "Boards Bonus");
		// The preview is rebuilt before SetOwned, because SetOwned copies material properties from
		// the new renderers and uses the shader recorded here.
		this.UpdateVisualBoard(boardDefinition);
		this.levelPivot.SetActive(entityFromDefinition != null);
		if (entityFromDefinition != null)
		{
			// Level is shown as one more than the stored value, so a board at Level 0 reads "1".
			this.levelLabel.text = (entityFromDefinition.Level + 1).ToString();
		}
		this.SetOwned(entityFromDefinition != null);
		this.equipButton.SetActive(entityFromDefinition != null && entityFromDefinition != this.game.Director.UserSettings.Boards.Current);
		if (entityFromDefinition == null)
		{
			this.bonusToGetLabelNotOwned.text = string.Format("+{0}%", Language.FormatNumber((int)boardDefinition.startingValue));
			this.bonusBox.SetActive(false);
			this.bonusBoxNotOwned.SetActive(true);
			this.upgradeButton.SetActive(false);
		}
		else
		{
			float nextLevelValue = this.boardDefinition.GetModifierValue(this.game, entityFromDefinition.Level + 1);
			float levelValue = this.boardDefinition.GetModifierValue(this.game, entityFromDefinition.Level);
			// The shown gain is next level minus current level, truncated by the int cast. Values
			// 10 and 14.9 give "+4%".
			this.bonusToGetLabel.text = string.Format("+{0}%", Language.FormatNumber((int)(nextLevelValue - levelValue)));
			int upgradePrice = this.database.GetUpgradePrice(boardDefinition.rarity, entityFromDefinition.Level);
			if (upgradePrice > 0)
			{
				// The second argument is true only for whole thousands: 5000 gives true, 2500
				// gives false.
				this.coinUpgradePriceLabel.text = LanguageExtensions.FormatNumber(upgradePrice, upgradePrice % 1000 == 0);
			}
			// A price of zero or below hides both the upgrade button and the next-level bonus box.
			this.upgradeButton.SetActive(upgradePrice > 0);
			this.bonusBox.SetActive(upgradePrice > 0);
			this.bonusBoxNotOwned.SetActive(false);
		}
		bool isThemeUnlocked;
		// isThemeUnlocked comes back true when the category has no spin wheel or is not a theme.
		// In those cases an unowned board can always be bought.
		bool hasSpinWheel = this.spinButton.UpdateUI(categoryID, out isThemeUnlocked);
		bool canBuy = entityFromDefinition == null && isThemeUnlocked;
		this.buyButtonPivot.SetActive(canBuy);
		// The login pivot is always hidden here.
		this.loginButtonPivot.SetActive(false);
		if (canBuy)
		{
			if (string.IsNullOrEmpty(boardDefinition.Price.IAP))
			{
				// An empty IAP identifier is filled in on the shared definition's Price, so the
				// change stays in place for later calls.
				boardDefinition.Price.IAP = boardDefinition.PartialIAPIdentifier;
			}
			this.buyButton.UpdateUI(this.game, boardDefinition.Price);
		}
		bool hasAbility = boardDefinition.ability != SpecialAbility.None;
		this.abilityPivot.SetActive(hasAbility);
		if (hasAbility)
		{
			this.abilityDescription.text = Language.Get(boardDefinition.ability.ToString().ToUpper());
		}
	}

	private void UpdateVisualBoard(BoardDefinition boardDefinition)
	{
		if (this.boardObject != null)
		{
			UnityEngine.Object.Destroy(this.boardObject);
		}
		// Any earlier preview is destroyed first, so only one board object is ever kept under the
		// panel.
		this.boardObject = UnityEngine.Object.Instantiate<GameObject>(boardDefinition.prefab);
		// Every class except Skateboard is placed under scooterLocation.
		this.boardObject.transform.parent = ((boardDefinition.boardClass != BoardDefinition.BoardClass.Skateboard) ? this.scooterLocation : this.boardLocation);
		this.boardObject.transform.localScale = Vector3.one;
		this.boardObject.transform.localPosition = Vector3.zero;
		this.boardObject.transform.localRotation = Quaternion.identity;
		NGUITools.SetLayer(this.boardObject, base.gameObject.layer);
		MeshRenderer[] componentsInChildren = this.boardObject.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// The first renderer's shader is recorded before SetOwned replaces the materials, so
			// it can be put back when the board is owned.
			this.originalShader = componentsInChildren[i].sharedMaterial.shader;
			break;
		}
		// Each pivot is shown only for its own board class.
		this.boardPivot.SetActive(boardDefinition.boardClass == BoardDefinition.BoardClass.Skateboard);
		this.scooterPivot.SetActive(boardDefinition.boardClass == BoardDefinition.BoardClass.Scooter);
	}

	private const string LoginBoard = "Social Blast";

	public UILabel nameLabel;

	public UILabel bonusTextLabel;

	public UILabel bonusLabel;

	public GameObject boardPivot;

	public GameObject scooterPivot;

	public Transform boardLocation;

	public Transform scooterLocation;

	public GameObject levelPivot;

	public UILabel levelLabel;

	public Shader notOwnedShader;

	public UILabel coinUpgradePriceLabel;

	public UILabel bucksUpgradePriceLabel;

	public GameObject upgradeButton;

	public GameObject equipButton;

	public UILabel bonusToGetLabel;

	public GameObject bonusBox;

	public MainMenuBoardsSpinButton spinButton;

	public GameObject selectedIcon;

	public GameObject bonusBoxNotOwned;

	public UILabel bonusToGetLabelNotOwned;

	public GameObject buyButtonPivot;

	public BuyButton buyButton;

	public GameObject loginButtonPivot;

	public GameObject abilityPivot;

	public UILabel abilityDescription;

	private Shader originalShader;

	private BoardDatabase database;

	private bool isUpgrading;

	private Game game;

	private string categoryID;

	private GameObject boardObject;

	private BoardDefinition boardDefinition;

	private Material material;

	public event Action BoardEquipped;
}
