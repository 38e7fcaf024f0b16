/*
 * Shows one mission as a row of labels, buttons and a medal, and drives the navigation and
 * animations around it. Initialize stores the context flags and calls UpdateUI, which is also the
 * refresh path. UpdateUI moves the ProgressChanged subscription to the shown mission, sets
 * type-specific price and buy controls, then decides which buttons, checkmark and medal are
 * visible. A progress change that completes the mission re-renders the row. Claim and skip clicks
 * are only forwarded as events, and LevelUpClicked opens the menu tab where the objective can be
 * done.
 */
using UnityEngine;
using Fibers;
using System.Collections;
using System;

public class MissionItem : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    public UILabel amountLeft;
    public UILabel priceLabel;
    public UILabel levelUpPriceLabel;
    public GameObject buyIconCoins;
    public GameObject buyIconBucks;
    public UILabel levelUpPriceBuyLabel;
    public AnimationCurve rewardMovement;
    public AnimationCurve moveOut;
    public AnimationCurve moveIn;
    public Transform ClaimButton;
    public Transform SkipButton;
    public GameObject LevelUpPivot;
    public Transform LevelUpButton;
    public Transform BuyLevelUpButton;
    public GameObject Medal;

    public GameObject gotoShopButton;

    public GameObject checkmark;
    public Transform medalPivotNormal;
    public Transform medalPivotClaim;

    public GameObject getButton;
    public GameObject toGoBucks;
    public GameObject toGoCoins;

    private bool isLevelingUp;
    
    /// <summary>
    /// Price text last passed to UpdateUI; RefreshUI re-renders the row with it.
    /// </summary>
    private string price;
    private Mission currentMission;

    /// <summary>
    /// When true, skip and level-up controls stay hidden and the medal is hidden. A complete
    /// mission also shows the checkmark even if it is unclaimed.
    /// </summary>
    private bool isFromPauseMenu;
    private bool favoriteLevelUpMissions;

    public Mission CurrentMission
    {
        get {return currentMission;}
    }
    
    public bool FavoriteLevelUpMissions
    {
        get {return favoriteLevelUpMissions;}
    }
    
    public event Action<MissionItem> ClaimClicked;
    public event Action<MissionItem> SkipClicked;

    private Game game;

    /// <summary>
    /// Gates the claim button, the medal's claim pivot and every goto-shop case.
    /// </summary>
    private bool claimingEnabled;
    
    /// <summary>
    /// Only raises ClaimClicked for its listeners; nothing on the mission changes here.
    /// </summary>
    public void ClaimButtonClicked()
    {
        if (ClaimClicked != null) ClaimClicked(this);
    }
    
    public void SkipButtonClicked()
    {
        if (SkipClicked != null) SkipClicked(this);
    }
    
    /// <summary>
    /// ProgressChanged is detached while Complete sets Progress to Goal, so HandleProgressChanged
    /// does not re-render the row mid-claim. It is reattached before IsClaimed is set, which raises
    /// IsClaimedChanged when the mission was unclaimed.
    /// </summary>
    public void CompleteAndClaim(bool skipped)
    {
        currentMission.ProgressChanged -= HandleProgressChanged;
        currentMission.Complete(skipped);
        currentMission.ProgressChanged += HandleProgressChanged;
        currentMission.IsClaimed = true;
    }
    
    /// <summary>
    /// Hides the skip, claim and level-up controls; StartClaim is exactly this call.
    /// </summary>
    public void DisableButtons()
    {
        SkipButton.gameObject.SetActive(false);
        ClaimButton.gameObject.SetActive(false);
        LevelUpPivot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the login prompt when there is no active tournament score, score/best while a best
    /// score above 0 exists, and an empty string otherwise. With no running session the current
    /// score counts as 0, so a best of 1200 shows 0/1200.
    /// </summary>
    private string GetProgressStringForHighscoreMission(Mission mission)
    {
        var activeScore = game.Director.TournamentManager.GetActiveTournamentScore();
        if (activeScore == null)
            return Language.Get("BUTTON_LOGIN");
        
        //If we are playing the game, then use the game scene's session's data.
        var score = game.Session != null ? game.Session.FinalScoreAfterGameOverView : 0;

        if (activeScore.Score > 0)
        {
            return string.Format("{0}/{1}", score, activeScore.Score);
        }

        return string.Empty;
    }

    /// <summary>
    /// Re-renders only when the row is active and the change completed the mission. The stored
    /// price is reset to an empty string on that pass.
    /// </summary>
    private void HandleProgressChanged(Mission mission)
    {
        if (gameObject.activeSelf)
        {
            if (mission.IsComplete)
            {
                UpdateUI(currentMission, string.Empty);
            }
        }
    }
    
    public void Initialize(Game game, int index, Mission mission, RankBar rankBar, bool claimingEnabled, bool isFromPauseMenu, string price, bool favoriteLevelUpMissions)
    {
        this.game = game;
        this.claimingEnabled = claimingEnabled;
        this.isFromPauseMenu = isFromPauseMenu;
        this.favoriteLevelUpMissions = favoriteLevelUpMissions;

        // The medal starts hidden before UpdateUI decides its visibility and pivot.
        if (Medal != null)
        {
            Medal.SetActive(false);
        }

        UpdateUI(mission, price);
    }
    
    /// <summary>
    /// True only when claiming is enabled and the shown mission's objective is one done in a shop:
    /// BuySuperBox, either powerup level-up, or SpinTheWheel.
    /// </summary>
    public bool IsMissionGotoShop(Mission mission)
    {
        if (!claimingEnabled)
            return false;
        
        return (currentMission.Definition.Objective == GameEventType.BuySuperBox ||
                currentMission.Definition.Objective == GameEventType.LevelUpPowerup ||
                currentMission.Definition.Objective == GameEventType.LevelUpSpecificPowerup ||
                currentMission.Definition.Objective == GameEventType.SpinTheWheel);
    }

    public void LevelUpClicked()
    {
        // Guards against repeated clicks; each handled objective clears the flag again, also when
        // a click during play leads nowhere.
        if (!isLevelingUp)
        {
            isLevelingUp = true;
            if (currentMission.Definition.Objective == GameEventType.BuySuperBox ||
                currentMission.Definition.Objective == GameEventType.LevelUpPowerup ||
                currentMission.Definition.Objective == GameEventType.LevelUpSpecificPowerup)
            {
                if (game.CurrentState != Game.State.Playing)
                {
                    MainMenuView mainMenuView = game.GameMenu.GetView<MainMenuView>();

                    var mainMenuShop = mainMenuView.tabs.GetTab<MainMenuShop>();

                    PowerupType powerupTypeToFocus = PowerupType.Magnet;
                    // Unknown or missing powerup Data falls back to Magnet as the shop focus.
                    if (currentMission.Definition.Objective == GameEventType.LevelUpSpecificPowerup)
                    {
                        if (!PowerupTypeHelper.TryGetFromString(currentMission.Definition.Data, out powerupTypeToFocus))
                            powerupTypeToFocus = PowerupType.Magnet;
                    }

                    mainMenuShop.PrepareFocusOnPowerups(powerupTypeToFocus);

                    // From the main menu the tab opens at once. In other non-playing states the
                    // tab is stored in TabToFocus and the game-over view is advanced with a
                    // synthetic click instead of opening the tab directly.
                    if (game.CurrentState == Game.State.MainMenu)
                    {
                        mainMenuView.tabs.ShowTab("Shop");
                    }
                    else
                    {
                        mainMenuView.TabToFocus = "Shop";
                        game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
                    }
                }
                isLevelingUp = false;
            }
            else if (currentMission.Definition.Objective == GameEventType.BuyTheme)
            {
                if (game.CurrentState == Game.State.MainMenu)
                {
                    game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Travel");
                }
                else
                {
                    game.GameMenu.GetView<MainMenuView>().TabToFocus = "Travel";
                    game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
                }
                isLevelingUp = false;
            }
            else if (currentMission.Definition.Objective == GameEventType.BuyCharacter)
            {
                CharacterType charType;
                // An unknown character ID skips navigation entirely, though the guard is still
                // cleared below.
                if (CharacterTypeHelper.TryGetFromID(currentMission.Definition.Data, out charType))
                {
                    CharacterDefinition charDef = game.Director.characterDatabase.GetCharacterFromType(charType);
                    // The character is focused on the main menu state before any tab is shown.
                    game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(charDef);
                    
                    if (game.CurrentState == Game.State.MainMenu)
                    {
                        game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Characters");
                    }
                    else
                    {
                        // Outside the main menu, the characters tab is told not to focus a
                        // character the next time it is shown, and the tab to open is queued.
                        game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuCharactersTab>().DisableFocusCharacterOnNextTabShown();
                        game.GameMenu.GetView<MainMenuView>().TabToFocus = "Characters";
                        game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
                    }
                }

                isLevelingUp = false;
            }
            else if (currentMission.Definition.Objective == GameEventType.SpinTheWheel ||
                     currentMission.Definition.Objective == GameEventType.LevelUpBoard)
            {
                // Data names the board category to focus, for both SpinTheWheel and LevelUpBoard.
                game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuBoardsTab>().SetFocusCategory(currentMission.Definition.Data);

                if (game.CurrentState == Game.State.MainMenu)
                {
                    game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Boards");
                }
                else
                {
                    game.GameMenu.GetView<MainMenuView>().TabToFocus = "Boards";
                    game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
                }

                isLevelingUp = false;
            }
        }
    }

    public IEnumerator MoveIn()
    {
        // Uses the moveIn curve and shifts by +4 on x over 0.4 seconds.
        yield return FiberAnimations.MoveLocalTransform(
            transform,
            transform.localPosition, transform.localPosition + new Vector3(4,0,0),
            moveIn, 0.4f);
    }
    
    /// <summary>
    /// Moves, rotates and scales the medal in parallel to match destTransform over 0.3 seconds on
    /// an ease-in-out curve, after first shifting its local z by -4.
    /// </summary>
    public IEnumerator MoveMedal(Transform destTransform)
    {
        Medal.transform.localPosition += new Vector3(0, 0, -4);

        var enums = new IEnumerator[3];
        enums[0] = FiberAnimations.MoveTransform(Medal.transform, Medal.transform.position, destTransform.position, AnimationCurve.EaseInOut(0,0,1,1), 0.3f);
        enums[1] = FiberAnimations.RotateGlobalTransform(Medal.transform, Medal.transform.rotation, destTransform.rotation, AnimationCurve.EaseInOut(0,0,1,1), 0.3f);
        enums[2] = FiberAnimations.ScaleTransform(Medal.transform, Medal.transform.localScale, destTransform.localScale, AnimationCurve.EaseInOut(0,0,1,1), 0.3f);

        yield return FiberHelper.RunParallel(enums);
    }

    /// <summary>
    /// Mirror of MoveIn: shifts the row by -4 on x over 0.4 seconds with the moveOut curve.
    /// ResetMovement puts the row back at the origin.
    /// </summary>
    public IEnumerator MoveOut()
    {
        yield return FiberAnimations.MoveLocalTransform(
            transform,
            transform.localPosition, transform.localPosition + new Vector3(-4,0,0),
            moveOut, 0.4f);
    }

    /// <summary>
    /// Re-renders the same mission with the stored price.
    /// </summary>
    public void RefreshUI()
    {
        UpdateUI(currentMission, price);
    }

    public void ResetMovement()
    {
        transform.localPosition = new Vector3(0,0,0);
    }

    /// <summary>
    /// Only for incomplete missions. The shop button shows when the game is not in play, claiming
    /// is not needed and the objective is a goto-shop one.
    /// </summary>
    public void SetClaimingNeeded(bool claimingNeeded)
    {
        if (currentMission != null)
        {
            if (!currentMission.IsComplete)
            {
                gotoShopButton.SetActive(game.CurrentState != Game.State.Playing && !claimingNeeded && IsMissionGotoShop(currentMission));
            }
        }
    }

    /// <summary>
    /// Copies the local position, rotation and scale of d onto t; a null d leaves t unchanged.
    /// </summary>
    private void SetToTransform(Transform t, Transform d)
    {
        if (d == null)
            return;

        t.localPosition = d.localPosition;
        t.localRotation = d.localRotation;
        t.localScale = d.localScale;
    }

    public void StartClaim()
    {
        DisableButtons();
    }

    /// <summary>
    /// Shows how much currency is still missing to afford a price. A coin price above 0 selects the
    /// coin price and the player's Coins, otherwise the bucks price and Diamonds. The matching icon
    /// is shown only when the player cannot afford it.
    /// </summary>
    private void ToGoProgress(Game game, PriceDefinition priceDefinition, UILabel label, GameObject iconCoins, GameObject iconBucks)
    {
        int toGo = (priceDefinition.CoinPrice > 0 ? priceDefinition.CoinPrice : priceDefinition.BucksPrice);
        
        int haveCurrency = (priceDefinition.CoinPrice > 0 ? game.Director.UserSettings.Currency.Coins : game.Director.UserSettings.Currency.Diamonds);

        iconCoins.SetActive(false);
        iconBucks.SetActive(false);
        GameObject iconObject = (priceDefinition.CoinPrice > 0) ? iconCoins : iconBucks;

        if (haveCurrency >= toGo)
        {
            label.text = string.Empty;
        }
        else
        {
            iconObject.SetActive(true);
            
            // With a 1000 coin price and 400 coins, 600 remains and replaces {0} in the
            // AMOUNT_TO_GO text. Coins use the number formatter and bucks use plain digits.
            int remaining = toGo - haveCurrency;
            
            string todo = Language.Get("AMOUNT_TO_GO");
            int pos = todo.IndexOf("{0}");
            string formattedCurrency = priceDefinition.CoinPrice > 0 ? remaining.FormatNumber(true) : remaining.ToString();
            todo = todo.Replace("{0}", formattedCurrency + "      ");
            int end = pos + formattedCurrency.Length;
            
            Vector2 endPointLocalInsideTextLabel = new Vector2(0,0);
            endPointLocalInsideTextLabel.x *= label.transform.localScale.x;
            float xPos = label.transform.localPosition.x - endPointLocalInsideTextLabel.x + 0.1f;
            
            iconObject.transform.localPosition = new Vector3(xPos, iconObject.transform.localPosition.y, iconObject.transform.localPosition.z);
            
            label.text = todo;
        }
    }

    /// <summary>
    /// Fills the LevelUpBoard row from the next buyable board after the current one.
    /// </summary>
    private void UpdateBoardData(Mission mission)
    {
        Board board;
        BoardDefinition boardDefinition;
        int nextBoardPrice;

        string descr = mission.Definition.FormattedDescription(game);

        // A false result takes the upgrade path: {name} is filled from the returned board, the
        // next price is shown, and the plain level-up button appears for an incomplete mission.
        bool tryFindResult = game.Director.UserSettings.Boards.TryFindNextBuyableBoard(game.Director.UserSettings.Boards.Current, game.Director.boardDatabase, out board, out nextBoardPrice, out boardDefinition);
        if (!tryFindResult)
        {
            descr = descr.Replace("{name}", board.Definition.Name);
            levelUpPriceLabel.text = nextBoardPrice.FormatNumber(true);
            description.text = descr;
            if (!mission.IsComplete)
            {
                LevelUpButton.gameObject.SetActive(true);
                BuyLevelUpButton.gameObject.SetActive(false);
            }
        }
        else
        {
            // No board definition means nothing is left to buy, so the mission is completed here.
            // The setter raises ProgressChanged and HandleProgressChanged may call UpdateUI again,
            // but on that pass Progress already equals Goal and no further event is raised.
            if (boardDefinition == null)
            {
                mission.Progress = mission.Definition.Goal;
            }
            else
            {
                // While some unlocked category still has boards to max out, the text names the
                // board to buy. Otherwise the mission text is kept with {name} removed.
                string levelUpDescr = !game.Director.UserSettings.Boards.AreAllBoardsMaxedOutInUnlockedCategories(game.Director.boardDatabase, game.Director.UserSettings.Travel) ? string.Format(Language.Get("BUY_BOARD_DESCR"), boardDefinition.Name) : descr.Replace("{name}", string.Empty);
                
                // A bucks price above 0 wins over the coin price; the same rule picks the currency
                // for characters and themes below.
                if (boardDefinition.Price.BucksPrice > 0)
                {
                    buyIconCoins.SetActive(false);
                    buyIconBucks.SetActive(true);
                    levelUpPriceBuyLabel.text = boardDefinition.Price.BucksPrice.ToString();
                }
                else
                {
                    buyIconCoins.SetActive(true);
                    buyIconBucks.SetActive(false);
                    levelUpPriceBuyLabel.text = boardDefinition.Price.CoinPrice.FormatNumber(true);
                }
                
                description.text = levelUpDescr;
                if (!mission.IsComplete)
                {
                    LevelUpButton.gameObject.SetActive(false);
                    BuyLevelUpButton.gameObject.SetActive(true);
                }
            }
            
        }
    }
    
    /// <summary>
    /// Shows the character's buy text, price and missing amount. The get button appears for any
    /// incomplete mission, even when the character ID is not recognised.
    /// </summary>
    private void UpdateBuyCharacterData(Mission mission)
    {
        CharacterType charType;
        if (CharacterTypeHelper.TryGetFromID(mission.Definition.Data, out charType))
        {
            CharacterDefinition charDef = game.Director.characterDatabase.GetCharacterFromType(charType);
            
            string descr = string.Format(Language.Get("BUYTHEME_MISSION"), charDef.Name);
            
            if (charDef.Price.BucksPrice > 0)
            {
                buyIconCoins.SetActive(false);
                buyIconBucks.SetActive(true);
                levelUpPriceBuyLabel.text = charDef.Price.BucksPrice.ToString();
            }
            else
            {
                buyIconCoins.SetActive(true);
                buyIconBucks.SetActive(false);
                levelUpPriceBuyLabel.text = charDef.Price.CoinPrice.FormatNumber(true);
            }
            
            description.text = descr;
            if (!mission.IsComplete)
            {
                ToGoProgress(game, charDef.Price, amountLeft, toGoCoins, toGoBucks);
            }
        }
        if (!mission.IsComplete)
        {
            getButton.SetActive(true);
        }
    }

    /// <summary>
    /// Works like the character case but for a theme. Title and description use the theme name when
    /// Data is a known theme ID, and price controls appear only when the config has a price for
    /// Data.
    /// </summary>
    private void UpdateBuyThemeData(Mission mission)
    {
        ThemeTypes themeType;
        
        if (ThemeLocalizations.TryGetThemeFromID(mission.Definition.Data, out themeType))
        {
            description.text = string.Format(Language.Get("BUYTHEME_MISSION"), ThemeLocalizations.GetName (themeType));
            title.text = ThemeLocalizations.GetName(themeType);
        }
        
        PriceDefinition themePriceDefinition = game.Director.ConfigurationManager.Config.ThemePrices.GetPrice(mission.Definition.Data);
        if (themePriceDefinition != null)
        {
            if (themePriceDefinition.BucksPrice > 0)
            {
                buyIconCoins.SetActive(false);
                buyIconBucks.SetActive(true);
                levelUpPriceBuyLabel.text = themePriceDefinition.BucksPrice.ToString();
            }
            else
            {
                buyIconCoins.SetActive(true);
                buyIconBucks.SetActive(false);
                levelUpPriceBuyLabel.text = themePriceDefinition.CoinPrice.FormatNumber(true);
            }
            if (!mission.IsComplete)
            {
                ToGoProgress(game, themePriceDefinition, amountLeft, toGoCoins, toGoBucks);
            }
        }
        if (!mission.IsComplete)
        {
            getButton.SetActive(true);
        }
    }

    private void UpdatePowerupData(Mission mission)
    {
        PowerupType powerupType;
        int currentLevel = 0;

        string descr = mission.Definition.FormattedDescription(game);
        
        if (game.Director.UserSettings.Powerups.TryFindUpgradablePowerup(out powerupType, out currentLevel))
        {
            ShopItem shopItem = game.Director.ConfigurationManager.Config.FindShopItemWithPowerup(powerupType);
            descr = descr.Replace("{name}", Language.Get(shopItem.Title));
            levelUpPriceLabel.text = shopItem.GetActualCoinPrice(game).ToString();
            if (!mission.IsComplete)
            {
                LevelUpButton.gameObject.SetActive(true);
                BuyLevelUpButton.gameObject.SetActive(false);
            }
        }
        description.text = descr;
    }

    /// <summary>
    /// Uses the definition's description, which names the theme taken from Data.
    /// </summary>
    private void UpdateSpinTheWheelData(Mission mission)
    {
        description.text = mission.Definition.FormattedDescription(game);

        if (!mission.IsComplete)
        {
            gotoShopButton.SetActive(true);
        }
    }

    /// <summary>
    /// Also used for both powerup level-up objectives; only the description is set.
    /// </summary>
    private void UpdateSuperBoxData(Mission mission)
    {
        description.text = mission.Definition.FormattedDescription(game);
    }

    /// <summary>
    /// Renders mission as this row, or hides the row when mission is null.
    /// </summary>
    public void UpdateUI(Mission mission, string price)
    {
        this.price = price;

        // The old mission loses the handler first, so only the shown mission re-renders the row.
        // Removing before adding also keeps a mission shown again from getting the handler twice.
        if (currentMission != null)
        {
            currentMission.ProgressChanged -= HandleProgressChanged;
        }

        currentMission = mission;

        if (currentMission != null)
        {
            currentMission.ProgressChanged -= HandleProgressChanged;
            currentMission.ProgressChanged += HandleProgressChanged;
        }

        if (mission == null)
        {
            gameObject.SetActive(false);
            return;
        }


        gameObject.SetActive(true);

        title.text = mission.Definition.FormattedTitle(game);

        if (toGoBucks != null)
            toGoBucks.SetActive(false);

        if (toGoCoins != null)
            toGoCoins.SetActive(false);

        // Ordinary missions show their description and the price text passed in.
        if (!mission.Definition.IsLevelUpMission)
        {
            description.text = mission.Definition.FormattedDescription(game);
            priceLabel.text = price;
        }
        else
        {
            // Level-up missions start with every buy and level-up control hidden, so each helper
            // below only turns on what its case needs.
            gotoShopButton.SetActive(false);
            getButton.SetActive(false);

            LevelUpButton.gameObject.SetActive(false);
            BuyLevelUpButton.gameObject.SetActive(false);

            if (mission.Definition.Objective == GameEventType.LevelUpBoard)
            {
                 UpdateBoardData(mission);
            }
            else if (mission.Definition.Objective == GameEventType.LevelUpPowerup ||
                     mission.Definition.Objective == GameEventType.LevelUpSpecificPowerup)
            {
                UpdateSuperBoxData(mission);
            }
            else if (mission.Definition.Objective == GameEventType.BuySuperBox)
            {
                UpdateSuperBoxData(mission);
            }
            else if (mission.Definition.Objective == GameEventType.BuyTheme)
            {
                UpdateBuyThemeData(mission);
            }
            else if (mission.Definition.Objective == GameEventType.BuyCharacter)
            {
                UpdateBuyCharacterData(mission);
            }
            else if (mission.Definition.Objective == GameEventType.SpinTheWheel)
            {
                UpdateSpinTheWheelData(mission);
            }
        }

        bool isComplete = mission.IsComplete;
        ClaimButton.gameObject.SetActive(isComplete && claimingEnabled && !mission.IsClaimed);
        amountLeft.gameObject.SetActive(!isComplete);

        // Skip appears only for incomplete ordinary missions and level-up controls only for
        // incomplete level-up missions; both stay hidden from the pause menu.
        SkipButton.gameObject.SetActive(!isComplete && !mission.Definition.IsLevelUpMission && !isFromPauseMenu);
        LevelUpPivot.gameObject.SetActive(!isComplete && mission.Definition.IsLevelUpMission && !isFromPauseMenu);
        // The checkmark needs a complete mission that is either claimed or seen from the pause
        // menu.
        checkmark.SetActive(isComplete && (mission.IsClaimed || isFromPauseMenu));

        if (Medal != null)
        {
            // A complete mission with claiming enabled puts the medal at the claim pivot,
            // otherwise at the normal pivot. The medal stays visible until the mission is claimed.
            SetToTransform(Medal.transform, isComplete && claimingEnabled ? medalPivotClaim : medalPivotNormal);
            Medal.SetActive(!mission.IsClaimed && !isFromPauseMenu);
        }

        // Goto-shop missions replace the level-up buttons with the shop button, whose visibility
        // the next line sets for every mission.
        if (IsMissionGotoShop(mission))
        {
            LevelUpButton.gameObject.SetActive(false);
            BuyLevelUpButton.gameObject.SetActive(false);
        }
        
        gotoShopButton.SetActive(IsMissionGotoShop(mission));

        // Per-session missions show no progress in the main menu, since GameStarted clears
        // unfinished ones at the next game.
        if (!mission.Definition.acrossSessions && game.CurrentState == Game.State.MainMenu)
        {
            amountLeft.text = string.Empty;
        }
        else
        {
            // BuyTheme and BuyCharacter keep any missing-amount text that ToGoProgress wrote.
            // Every other objective uses the high score text or FormattedProgress.
            if (mission.Definition.Objective == GameEventType.BeatOwnHighScore)
            {
                amountLeft.text = GetProgressStringForHighscoreMission(mission);
            }
            else if (mission.Definition.Objective == GameEventType.BuyTheme ||
                     mission.Definition.Objective == GameEventType.BuyCharacter)
            {

            }
            else
            {
                amountLeft.text = mission.FormattedProgress(game);
            }
        }
    }
}
