/*
 * Settings screen that binds its toggles to the saved user settings and opens other screens from
 * its buttons. Initialize takes the game from the menu and subscribes to Facebook login; the
 * button handlers use that game, while Show uses the one passed in. Show wires the sound, music
 * and tutorial toggles to change the setting and save at once, wires notifications to push and
 * local notifications, and fills the score and version labels. Finished becomes true when close is
 * pressed and is reset by Show, so a caller can wait on it.
 */
using System;
using Fibers;
using UnityEngine;

public class SettingsView : View, IGameView
{
    public SettingsOptionsButton sound, music, tutorial, notifications;
    
    public UILabel lifetimeScoreLabel, versionLabel;
    public Transform gameCenterButton;
    public Transform restorePurchasesButton;
    public GameObject gameServicesButton, gameCircleButton;
    
    public GameObject adTesterButton;
    public GameObject devButtons;
    
    bool finished;
    Game game;

    public void AchievementsClicked()
    {
        game.Director.GameServiceClient.ShowAchievements();
    }

    private void AdTesterClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<AdTesterView>().Show();
    }

    public void CloseClicked()
    {
        finished = true;
    }
    
    void CreditsClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<CreditsView>().Show();
    }

    void FacebookLoginClicked(UIEvent e)
    {
        // Ignores taps while a login is already running, so a tap here never starts a second one.
        if(game.Director.FacebookClient.LoginInProgress)
            return;

        // Runs the login and user registration as a pooled fiber, so the tap returns at once.
        FiberCtrl.Pool.Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, game.Director.FacebookClient, game.Director.CloudClient));
    }

    public void HelpClicked()
    {
        UserVoiceCommon.showPortal(UserVoiceUtils.GetDefaultParameters(game));
    }
    
    public void Initialize(GameMenu gameMenu)
    {
        this.game = gameMenu.Game;
        this.game.Director.FacebookClient.FacebookLogin += LoggedIntoFacebook;
    }

    public void LeaderboardsClicked()
    {
        game.Director.GameServiceClient.ShowLeaderboards();
    }
    
    private void LoadDefault(UIEvent e)
    {

    }

    private void LoadHA(UIEvent e)
    {

    }

    private void LoadNY(UIEvent e)
    {

    }

    private void LoadRio(UIEvent e)
    {

    }

    private void LoadSF(UIEvent e)
    {

    }

    private void LoadXM(UIEvent e)
    {

    }

    private void LoggedIntoFacebook()
    {

    }

    void RestorePurchaseClicked(UIEvent e)
    {
        // Only a successful restore shows a message; a failed one shows nothing.
        FiberCtrl.Pool.Run(game.Director.InAppPurchaseManager.RestoreAppPurchases( (bool succeed) =>
        {
            if (succeed)
                game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), Language.Get("OK_BTN"), null);
        }));
    }
    
    public void Show(Game game)
    {
        var settings = game.Director.UserSettings;
        var tournamentManager = game.Director.TournamentManager;
        
        // Every toggle saves the settings right after changing them.
        sound.Initialize(settings.Settings.SoundsEnabled, (e) =>
        {
            settings.Settings.SoundsEnabled = e;
            settings.Save();
        });
        music.Initialize(settings.Settings.MusicEnabled, (e) =>
        {
            settings.Settings.MusicEnabled = e; 
            settings.Save();
        });
        tutorial.Initialize(settings.TutorialActive, (e) =>
        {
            settings.TutorialActive = e; 
            settings.Save();
        });
        // Notifications read as on when no valid device is registered; otherwise they follow the
        // device's push flag.
        var hasLocalNotifications = !game.Director.CloudClient.HasValidDevice || game.Director.CloudClient.CachedDevice.PushEnabled;
        notifications.Initialize(hasLocalNotifications, (e) =>
        {
            // Only a registered device has its push flag changed and sent to the cloud again;
            // local notifications are switched either way.
            if (game.Director.CloudClient.HasValidDevice)
            {
                game.Director.CloudClient.CachedDevice.PushEnabled = e;
                FiberCtrl.Pool.Run(game.Director.CloudClient.UpdateRegistrationCr());
            }

            LocalNotificationManager.Enabled = e;
        });
        
        LoggedIntoFacebook();
        
        lifetimeScoreLabel.text = Language.FormatNumber(settings.Stats.BestScore);
        // Shows "Version", then the short version and the build number joined by a dash.
        versionLabel.text = "Version " + SystemInfoHelper.BundleShortVersion + "-" + SystemInfoHelper.BundleVersion;
        // Of the service buttons only game services is shown; GameCircle, Game Center, restore
        // purchases, developer and ad tester buttons are hidden.
        gameServicesButton.SetActive(true);
        gameCircleButton.SetActive(false);
        gameCenterButton.gameObject.SetActive(false);
        restorePurchasesButton.gameObject.SetActive(false);
        devButtons.SetActive(false);
        adTesterButton.SetActive(false);
        
        // Reset so that a view shown again waits for a new close.
        finished = false;
    }
    
    private void ShowDeveloperMenu(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<DeveloperMenuView>().Show();
    }
    
    public bool Finished
    {
        get
        {
            return finished;
        }
    }
}
