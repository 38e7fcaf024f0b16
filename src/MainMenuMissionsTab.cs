/*
 * Main-menu missions tab that turns off the panel's automatic instance creation before requesting
 * its MissionPanel, and reinitializes that panel with the game when the tab is shown.
 */
using UnityEngine;

public class MainMenuMissionsTab : MainMenuTab
{
    private Game game;

    public Instantiator2 missionPanel;

    public void Initialize(Game game)
    {
        this.game = game;

        missionPanel.DisableAutomaticInstanceCreation = true;
        missionPanel.GetInstanceAs<MissionPanel>();
    }

    protected override void OnInitialize(Game game)
    {
        Initialize(game);
    }

    private void TabShown()
    {
        missionPanel.GetInstanceAs<MissionPanel>().Initialize(game, true, false);
    }
}
