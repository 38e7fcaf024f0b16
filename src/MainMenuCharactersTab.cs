using UnityEngine;

/// <summary>
/// The characters page: arrows turn the carousel of GameStateMainMenu, the rank bar shows the
/// current character's rank, and a character not owned yet shows its buy button in place of the
/// play button. Showing the page focuses the current character, unless
/// DisableFocusCharacterOnNextTabShown was called just before. It also sets up the outfits page
/// of the character in focus and keeps the outfits button's badge and sale sticker up to date.
/// </summary>
public class MainMenuCharactersTab : MainMenuTab
{
	public PlayButton playButton;

	public RankBar rankBar;

	public UILabel characterName;

	public UILabel mottoLabel;

	public GameObject buyButtonPivot;

	public BuyButton buyButton;

	public MainMenuOutfits outfits;

	private bool focusCharacterOnTabShown = true;

	private Game game;

	private GameStateMainMenu MainMenuState
	{
		get { return game.GetGameState<GameStateMainMenu>(Game.State.MainMenu); }
	}

	private void BuyButtonOnPurchase(bool success)
	{
		if (success)
		{
			CharacterDefinition definition = MainMenuState.SelectedCharacter;
			CharacterManager characters = game.Director.UserSettings.Characters;
			if (characters.GetEntityFromDefinition(definition) == null)
			{
				characters.Current = characters.Create(definition);
				game.SaveUserSettings();
				game.Director.Analytics.LogCharacterPurchased(definition.Name);
				game.Director.GameEventManager.FireEvent(GameEventType.BuyCharacter, 1, false, definition.Name);
				FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterBoughtView(game, characters.Current), false);
			}
			UpdateUI();
		}
	}

	public void DisableFocusCharacterOnNextTabShown()
	{
		focusCharacterOnTabShown = false;
	}

	/// <summary>
	/// The carousel moves on; an owned character it stops on becomes current and is saved.
	/// </summary>
	private void NextClicked(UIEvent e)
	{
		MainMenuState.Move(true);
		UpdateUI();
		game.SaveUserSettings();
	}

	protected override void OnInitialize(Game game)
	{
		this.game = game;
		buyButton.OnPurchase(BuyButtonOnPurchase);
		MainMenuState.CharactersUpdated += UpdateUI;
		outfits.Initialize(game);
		outfits.OutfitChanged += HandleOutfitChanged;
	}

	/// <summary>
	/// An outfit equipped on the outfits page is put on the character's model and saved.
	/// </summary>
	private void HandleOutfitChanged(Character character, CharacterDefinition.Outfit outfit)
	{
		character.ApplyOutfit(game.Director.ConfigurationManager.Config);
		game.SaveUserSettings();
	}

	private void PreviousClicked(UIEvent e)
	{
		MainMenuState.Move(false);
		UpdateUI();
		game.SaveUserSettings();
	}

	private void TabShown()
	{
		if (focusCharacterOnTabShown && game.Director.UserSettings.Characters.Current != null)
		{
			MainMenuState.FocusCharacter(game.Director.UserSettings.Characters.Current.Definition);
		}
		focusCharacterOnTabShown = true;
		UpdateUI();
	}

	/// <summary>
	/// The labels follow the character in focus, which is also the current one when it is owned.
	/// </summary>
	private void UpdateUI()
	{
		CharacterDefinition definition = MainMenuState.SelectedCharacter;
		Character character = game.Director.UserSettings.Characters.GetEntityFromDefinition(definition);
		bool owned = character != null;
		characterName.text = definition.Name;
		mottoLabel.text = definition.MottoLocalized;
		playButton.gameObject.SetActive(owned);
		buyButtonPivot.SetActive(!owned);
		if (owned)
		{
			rankBar.UpdateBar(game);
		}
		else
		{
			buyButton.UpdateUI(game, definition.Price);
		}
		outfits.outfitsButton.UpdateUI(game, character, definition);
	}
}
