using System.Collections;
using System.Collections.Generic;
using System;
using Fibers;
using UnityEngine;

/// <summary>
/// The main menu state
/// </summary>
public class GameStateMainMenu : GameState
{
    public event Action CharactersUpdated;

    /// <summary>
    /// Used by a bunch of different main menu views to hide the
    /// main menu view.
    /// </summary>
    public bool DontShowMenu;

    public bool DontShowPopUpsOnNextEnable;

    private int _selectedCharacter = 0;

    /// <summary>
    /// The selected character to display within the main menu.
    /// </summary>
    private int selectedCharacter 
    {
        get
        {
            return _selectedCharacter;
        }

        set
        {
            // Bounds checks allow −1 to be used as a "no selection" value without touching any
            // character.
            if (_selectedCharacter >= 0 && _selectedCharacter < characters.Count)
            {
                characters[_selectedCharacter].IsInFocus = false;
            }

            _selectedCharacter = value;

            if (_selectedCharacter >= 0 && _selectedCharacter < characters.Count)
            {
                characters[_selectedCharacter].IsInFocus = true;
            }
        }
    }

    /// <summary>
    /// The definition of the character selected in the main menu.
    /// </summary>
    public CharacterDefinition SelectedCharacter { get { return characters[selectedCharacter % characters.Count].Character; } }

    public MainMenuCharacter ActiveCharacter { get { return characters[selectedCharacter % characters.Count]; } }

    /// <summary>
    /// List of main menu characters alive in the scene.
    /// </summary>
    private List<MainMenuCharacter> characters;

    /// <summary>
    /// Fiber that handles moving the characters.
    /// </summary>
    Fibers.Fiber moveFiber;

    /// <summary>
    /// Whether or not this is the first time the game will run the main menu.
    /// </summary>
    private bool isFirstTime;

    /// <summary>
    /// This is set when the configuration changes while the menu is not showing; the characters are
    /// rebuilt on the next OnEnabled.
    /// </summary>
    private bool charactersShouldBeRecreatedOnEnable;

    protected override void Initialize(Game game)
    {
        // The profiler timer covers everything up to the end of the using block.
        using (var timer = new BasicProfilerTimer("GameStateMainMenu.Initialize()"))
        {
            isFirstTime = true;
            
            characters = new List<MainMenuCharacter>();
            
            moveFiber = new Fiber(FiberBucket.Manual);

            this.UpdatePets();

            CreateAllCharacters();

            // This subscription is never removed, so it stays active for the life of the state.
            game.Director.ConfigurationManager.ConfigurationUpdated += HandleConfigurationUpdated;

            charactersShouldBeRecreatedOnEnable = false;
        }
    }

    protected override IEnumerator Logic()
    {
        // A special game state that outlives most of the game, will alaways simply
        // move the character fiber and rotate the characters (for lighting).
        while (true)
        {
            // The state stays enabled in other states too, so the move fiber and character steps
            // keep running every frame.
            moveFiber.Step();

            for (int i = 0; i < characters.Count; i++)
            {
                characters[i].Step();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Aligns the camera to the provided camera.
    /// </summary>
    /// <param name="camera">Camera to align</param>
    /// <param name="alignToThis">Camera to align to</param>
    private void AlignCamera(Camera camera, Camera alignToThis)
    {
        camera.transform.position = alignToThis.transform.position;
        camera.transform.rotation = alignToThis.transform.rotation;
        camera.fieldOfView = alignToThis.fieldOfView;
    }

    void HandleConfigurationUpdated (Configuration obj)
    {
        var newChars = FindCharactersToBeDisplayed();

        // Only membership is compared; order and duplicates are ignored, so a reordering alone
        // does not cause a rebuild.
        if (AnyChangeToCurrentDisplayedCharacters(newChars))
        {
            if (game.CurrentState != Game.State.MainMenu)
            {
                charactersShouldBeRecreatedOnEnable = true;
            }
            else
            {
                CreateAllCharacters();
            }
        }
    }

    private bool AnyChangeToCurrentDisplayedCharacters(List<CharacterDefinition> charactersToBeDisplayed)
    {
        if (charactersToBeDisplayed.Count != characters.Count)
        {
            return true;
        }

        for (int i = 0; i < charactersToBeDisplayed.Count; i++)
        {
            bool found = false;

            for (int j = 0; j < characters.Count; j++)
            {
                if (characters[j].Character == charactersToBeDisplayed[i])
                {
                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                return true;
            }
        }

        return false;
    }

    private void CreateAllCharacters()
    {
        // The previously selected definition is remembered so that the same character stays
        // selected after the rebuild.
        var oldChar = (selectedCharacter >= 0 && selectedCharacter < characters.Count ? characters[this._selectedCharacter].Character : null);
        // The selection is cleared before the characters are destroyed, so the setter does not
        // touch a destroyed character.
        selectedCharacter = -1;
        DestroyAllCharacters();

        var foundUserSetOption = false;

        var charactersToBeDisplayed = FindCharactersToBeDisplayed();

        // Characters are sorted by Order, so the carousel index follows Order and not the database
        // order.
        charactersToBeDisplayed.Sort((a, b) => { return a.Order.CompareTo(b.Order); });

        //Create Visual Models for Characters
        for(int i = 0; i < charactersToBeDisplayed.Count; i ++)
        {
            var characterDefinition = charactersToBeDisplayed[i];

            // The user's current character is used only when there was no previous selection;
            // otherwise the previous selection wins.
            if ((oldChar == null && game.Director.UserSettings.Characters.Current != null && game.Director.UserSettings.Characters.Current.Definition == characterDefinition) || oldChar == characterDefinition)
            {
                selectedCharacter = i;
                foundUserSetOption = true;
            }

            this.CreateCharacter(characterDefinition, selectedCharacter == i);

            var entity = game.Director.UserSettings.Characters.GetEntityFromDefinition(characterDefinition);

            if(entity != null)
            {
                entity.ApplyOutfit(game.Director.ConfigurationManager.Config);
            }
        }

        // If no match was found, the first character the user owns becomes both the current
        // character and the selection.
        if(foundUserSetOption == false)
        {
            for (int i = 0; i < characters.Count; i++)
            {
                var entity = game.Director.UserSettings.Characters.GetEntityFromDefinition(characters[i].Character);

                if (entity != null)
                {
                    game.Director.UserSettings.Characters.Current = entity;
                    selectedCharacter = i;
                    break;
                }
            }
        }

        this.UpdateCharacterBoards();
        EnsureGameAnimationsLoadedForActiveCharacter();

        // If none of the characters is owned, the selection stays at −1 and the lookups that
        // follow are out of range.
        PositionCharacters(selectedCharacter);

        if (foundUserSetOption == false)
        {
            // This is reached only when the selection was not kept, and listeners are then
            // notified twice, once in FocusCharacter and once here.
            this.FocusCharacter(game.Director.UserSettings.Characters.Current.Definition);

            if (this.CharactersUpdated != null)
            {
                this.CharactersUpdated();
            }
        }
    }

    private MainMenuCharacter CreateCharacter(CharacterDefinition character, bool isInFocus)
    {
        var go = (GameObject)GameObject.Instantiate(game.Director.mainMenuCharacterPrefab);
        var main = go.GetComponent<MainMenuCharacter>();
        main.Initialize(character, isInFocus);

        characters.Add(main);
        return main;
    }

    private void DestroyAllCharacters()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            GameObject.Destroy(characters[i].gameObject);
        }
        characters.Clear();
    }

    public void EnsureGameAnimationsLoadedForActiveCharacter()
    {
        var animator = ActiveCharacter.Character.SkinModel.animationPlayer;

        // Only one character keeps its game animations loaded; the others are unloaded before the
        // active one loads.
        if (!animator.AreGameAnimationsLoaded())
        {
            for(int i = 0; i < characters.Count; i++)
            {
                var character = characters[i];
                character.Character.SkinModel.animationPlayer.UnloadGameAnimations();
            }

            animator.LoadGameAnimations();
        }
    }

	public IEnumerable<MainMenuCharacter> EnumerateDisabledCharacters(int count)
	{
		// These are the same carousel neighbours that PositionCharacters keeps active, so they are
		// excluded here.
		var nextIndex = GetCharacterIndex(this._selectedCharacter + 1);
		var prevIndex = GetCharacterIndex(this._selectedCharacter - 1);

        for (int i = 0; i < characters.Count; ++i)
        {
            if (i != this._selectedCharacter && i != nextIndex && i != prevIndex)
            {
				yield return characters[i];

				// The count must be at least 1; a count of 0 or less still yields one character,
				// because the check comes after the yield.
				if (--count > 0)
				{
					continue;
				}
				else
				{
					break;
				}
			}
		}
	}

    /// <summary>
    /// Finds the characters that should be displayed based upon what the user may already own, and whether the character has expired.
    /// </summary>
    /// <returns></returns>
    private List<CharacterDefinition> FindCharactersToBeDisplayed()
    {
        List<CharacterDefinition> chars = new List<CharacterDefinition>();

        for(int i = 0; i < game.Director.characterDatabase.entities.Count; i ++)
        {
            var definition = game.Director.characterDatabase.entities[i];
            
            // Owned characters are always shown; characters that are not owned are hidden once
            // they have expired.
            if (game.Director.UserSettings.Characters.GetEntityFromDefinition(definition) != null)
            {
                chars.Add(definition);
                continue;
            }

            if (definition.HasExpired(game.Director.ConfigurationManager.Config))
            {
                continue;
            }

            chars.Add(definition);
        }

        return chars;
    }

    /// <summary>
    /// Sets the current focused definition, ensures that model is on focus for the camera position.
    /// </summary>
    /// <param name="character"></param>
    public void FocusCharacter(CharacterDefinition character)
    {
        for(int i = 0; i < characters.Count; i ++)
        {
            if(characters[i].Character == character)
            {
                // An unknown definition leaves the selection and positions unchanged, but
                // listeners are still notified.
                selectedCharacter = i;
                PositionCharacters(i);
                break;
            }
        }

        if (this.CharactersUpdated != null)
        {
            this.CharactersUpdated();
        }
    }

	/// <summary>
	/// Gets the character index.
	/// </summary>
	/// <returns>The character index.</returns>
	/// <param name="index">Index.</param>
	private int GetCharacterIndex(int index)
	{
        // For example, with 5 characters −1 becomes 4 and 6 becomes 1. A count of 0 would loop
        // forever on a negative index, or divide by zero.
        while (index < 0)
        {
            index += characters.Count;
        }

        return index % characters.Count;
	}

    /// <summary>
    /// When game state is disabled
    /// </summary>
    protected override void OnDisabled()
    {
        game.StartEnvironment.camera.enabled = false;
        // The handlers added in OnEnabled are removed here, so they do not stack up over repeated
        // menu visits.
        ShopItem.ShopItemTypePurchased -= HandleShopItemShopItemTypePurchased;
        game.Director.GameEventManager.OnEvent -= HandleOnEvent;
    }

    void HandleShopItemShopItemTypePurchased (ShopItemType itemType)
    {
        if (itemType == ShopItemType.Skateboard)
        {
            UpdateCharacterBoards();
        }
    }

    public void UpdateCharacterBoards()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].UpdateBoard(game.Director.UserSettings.Boards.Current.Definition);
        }
    }

    void HandleOnEvent (GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute, string data)
    {
        if (gameEvent == GameEventType.BuyBoard)
        {
            UpdateCharacterBoards();
        }
    }

    /// <summary>
    /// When the game state is enabled.
    /// </summary>
    protected override void OnEnabled()
    {
        if (this.isFirstTime == false)
        {
            // Cloud sync is skipped on the first menu entry and runs on every later return.
            this.game.Director.SyncCloud(false);
        }

        if (charactersShouldBeRecreatedOnEnable)
        {
            charactersShouldBeRecreatedOnEnable = false;
            // The rebuild comes before the music and positioning below, which read the selected
            // character.
            this.CreateAllCharacters();
        }

        game.MusicPlayer.StartMenu(game.Music, this.SelectedCharacter.Name);

        AlignCamera(game.StartEnvironment.camera, game.StartEnvironment.IdleCamera);

        this.UpdatePets();

        game.StartEnvironment.BackInMainMenu();

        // Reset the game camera position.
        game.gameCamera.transform.position = new Vector3(2, 0, 0);

        // Disable the game camera.
        game.gameCamera.SetEnabled(false);

        game.LevelSpawner.GameElementSpawner.Clear(game.StartEnvironment.ModuleSpawnLocation.position);
        // Modules are reset with isFirstTime before the flag is cleared further down.
        game.ResetModules(isFirstTime);
        game.UpdateModulesFromCamera(game.gameCamera.camera, 0.000f, false);

        // Enable start camera.
        game.StartEnvironment.camera.enabled = true;

        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].ReattachSkin();
        }

        PositionCharacters(selectedCharacter);

        ShopItem.ShopItemTypePurchased += HandleShopItemShopItemTypePurchased;
        game.Director.GameEventManager.OnEvent += HandleOnEvent;

        // A forced level turns off the tutorial, so the main menu is shown instead.
        if (Game.PlayThisLevel != null)
        {
            game.Director.UserSettings.TutorialActive = false;
        }

        if (DontShowMenu == false)
        {
            if (game.Director.UserSettings.TutorialActive == false)
            {
                var shouldWaitBeforeShowingView = false;
                var view = this.game.GameMenu.GetView<MainMenuView>();

                if (this.DontShowPopUpsOnNextEnable == false)
                {
                    shouldWaitBeforeShowingView = view.TryShowAnyPopups(this.isFirstTime);
                }

                // The pop-up suppression flag lasts for one entry only.
                this.DontShowPopUpsOnNextEnable = false;

                // On the first entry the menu is shown at once, even when a pop-up was shown.
                if (shouldWaitBeforeShowingView == false || this.isFirstTime == true)
                {
                    this.game.GameMenu.MainViews.ShowView<MainMenuView>().Show(this.isFirstTime);
                }
                else
                {
                    // Otherwise showing the menu is deferred until after the ad; see
                    // ShowMainMenuViewAfterAd.
                    FiberCtrl.Pool.Run(ShowMainMenuViewAfterAd(this.isFirstTime), false);
                }
            }
            else
            {
                this.game.GameMenu.MainViews.ShowView<StartTutorialView>();
            }
        }

        // DontShowMenu also lasts for one entry and is cleared whether or not it was used.
        this.DontShowMenu = false;
        this.isFirstTime = false;

        game.Helicopter.gameObject.SetActive(false);

        if (this.game.Director.AdProviderManager != null)
        {
            this.game.Director.AdProviderManager.CacheVideo(AdProviderManager.FREE_BOOST_LOCATION);
        }
    }

    /// <summary>
    /// Focuses on the character at the given index, the index should stay between the bounds of the characters list.
    /// </summary>
    /// <param name="index">Index of character to focus on</param>
    private void PositionCharacters(int index)
    {
        //Position Character 
        int prevCharacter = GetCharacterIndex(index - 1);
        int nextCharacter = GetCharacterIndex(index + 1);

        for (int i = 0; i < characters.Count; i++)
        {
            // Only the focused character and its two neighbours stay active. With 2 characters the
            // previous and next are the same, and with 1 all three are the focused one.
            bool disable = i != prevCharacter && i != index && i != nextCharacter;
            characters[i].gameObject.SetActive(!disable);
        }

        characters[index].transform.position = game.StartEnvironment.locationFocus.transform.position;
        characters[prevCharacter].transform.position = game.StartEnvironment.locationPrev.transform.position;
        characters[nextCharacter].transform.position = game.StartEnvironment.locationNext.transform.position;
        
        //Repositioned Position
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].Repositioned();
        }
    }

    private IEnumerator ShowMainMenuViewAfterAd(bool isFirstTime)
    {
        // Waiting 5 frames gives the ad time to report that it is showing before the check below.
        for (int i = 0; i < 5; ++i)
        {
            yield return null;
        }

        if (this.game.Director.AdProviderManager != null)
        {
            while (this.game.Director.AdProviderManager.IsShowingAd == true)
            {
                yield return null;
            }
        }

        // This uses the field, not the parameter, and the field is already false by the time this
        // runs.
        this.game.GameMenu.MainViews.ShowView<MainMenuView>().Show(this.isFirstTime);
    }

    /// <summary>
    /// Moves the characters left or right on the main menu, also changes the current character 
    /// ready for the next play of the game.
    /// </summary>
    /// <param name="forward">Whether to move left or right.</param>
    public void Move(bool forward)
    {
        // Input is ignored while a move animation is still running.
        if (moveFiber.IsTerminated == true)
        {
            //Change Current Character Index
            var oldIndex = selectedCharacter;
            int dir = forward ? 1 : -1;

            int index = selectedCharacter + dir;
            if (index < 0)
            {
                index += characters.Count;
            }
            // For example, with 4 characters, going back from 0 gives 3 and going forward from 3
            // gives 0.
            index = index % characters.Count;

            selectedCharacter = index;

            //Move Characters
            moveFiber.Start(MoveCharacters(oldIndex, dir));

            var entity = game.Director.UserSettings.Characters.GetEntityFromDefinition(this.SelectedCharacter);

            if(entity != null)
            {
                game.Director.UserSettings.Characters.Current = entity;
            }
        }
    }

    /// <summary>
    /// Move the characters around the main menu with animations, ensures all the correct visual elements are in use in the correct locations.
    /// </summary>
    /// <param name="index">The focused index to move from</param>
    /// <param name="direction">The direction to move from in the current index.</param>
    /// <returns></returns>
    IEnumerator MoveCharacters(int index, int direction)
    {
        float duration = 0.75f;

        //Move Visual Characters
        int prev = GetCharacterIndex(index - 1);
        int next = GetCharacterIndex(index + 1);

        // The new focus and its neighbours show on their spots and the others hide, so the one
        // coming in is shown; the pair below then moves from where it stood.
        PositionCharacters(GetCharacterIndex(index + direction));
        
        bool rotate90Deg = false;

        // Forward, the old index goes out to the previous spot and the character after it comes
        // into focus; backward, it goes out to the next spot and the character before it comes in.
        if (direction >= 0)
        {
            if (index == 0)
            {
                var enums = new[] 
                { 
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationPrev.transform.position, duration, false, false, rotate90Deg), 
                    characters[next].Move(game.StartEnvironment.locationNext.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false, rotate90Deg)
                };

                yield return FiberHelper.Compound(enums);
            }
            else
            {
                var enums = new[] 
                { 
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationPrev.transform.position, duration, false, false, rotate90Deg), 
                    characters[next].Move(game.StartEnvironment.locationNext.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false, rotate90Deg)
                };

                yield return FiberHelper.Compound(enums);
            }
        }
        else
        {
            if (index == 0)
            {
                var enums = new[] 
                { 
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationNext.transform.position, duration, false, false, rotate90Deg), 
                    characters[prev].Move(game.StartEnvironment.locationPrev.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false, rotate90Deg)
                };

                yield return FiberHelper.Compound(enums);
            }
            else
            {
                var enums = new[] 
                { 
                    characters[index].Move(game.StartEnvironment.locationFocus.transform.position, game.StartEnvironment.locationNext.transform.position, duration, false, false, rotate90Deg), 
                    characters[prev].Move(game.StartEnvironment.locationPrev.transform.position, game.StartEnvironment.locationFocus.transform.position, duration, true, false, rotate90Deg)
                };

                yield return FiberHelper.Compound(enums);
            }
        }
    }

    public void UpdatePets()
    {
        if (game.Director.UserSettings.Pets.CurrentPet != null)
        {
            var pet = game.Director.UserSettings.Pets.CurrentPet;

            pet.transform.position = game.StartEnvironment.petLocation.position;
            pet.transform.rotation = game.StartEnvironment.petLocation.rotation;
        }
    }

    public bool AreCharactersMoving()
    {
        // This is also true before any move has started, if a new fiber is not yet terminated.
        return moveFiber.IsTerminated == false;
    }

    public void HideAllCharacters()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
    }
}
