using System.Collections;
using UnityEngine;

/// <summary>
/// Represents the game over scene. When the player is killed in
/// a certain way in <see cref="GameStateFallingDown"/> or <see cref="GameStatePlaying"/>
/// this state is executed.
/// </summary>
public class GameStateGameOver : GameState
{
    protected override void Initialize(Game game)
    {
    }

    protected override IEnumerator Logic()
    {
        while(true)
        {
            // The module strip keeps updating from the game camera at the player's x for as long
            // as the game over screen is shown.
            game.UpdateModulesFromCamera(game.gameCamera.camera, game.Player.transform.position.x, false);
            yield return null;
        }
    }

    protected override void OnDisabled()
    {
        game.gameCamera.Reset();
        game.FallingDownEnvironment.FollowCamera.enabled = false;
        game.gameCamera.SetEnabled(false);
        game.Player.Clear();

        // The token run is ended here, on leaving game over, after the player has been cleared.
        game.Director.UserSettings.Tokens.EndRun(game);

        game.GetGameState<GameStatePlaying>(Game.State.Playing).TerminateSpecialModuleLogic();
    }

    protected override void OnEnabled()
    {
        game.MusicPlayer.StartMenu(game.Music, null);
        // The game camera stays on only when the previous state was Playing.
        game.gameCamera.SetEnabled(game.OldState == Game.State.Playing);
        game.GameMenu.MainViews.ShowView<GameOverView>().Begin();
    }
}
