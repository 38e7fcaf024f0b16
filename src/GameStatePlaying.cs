using System;
using System.Collections;
using UnityEngine;
using Fibers;

/// <summary>
/// A run. Entering it starts a new run (a new <see cref="GameSession"/>, the player at the start
/// location, the game camera following) unless it comes back from a continue, which goes on with
/// the same run. Each frame a tap jumps, the player and the session step and the modules follow
/// the camera; once the run's token may spawn, a token module is laid ahead. Falling below the
/// level goes to <see cref="GameStateFallingDown"/>; any other death ends the run here through
/// <see cref="EndGame"/>, unless an active boost cancels it.
/// </summary>
public class GameStatePlaying : GameState
{
    /// <summary>
    /// How far below the last spawned section the player counts as fallen.
    /// </summary>
    private const float FallDepth = 10f;

    /// <summary>
    /// Set by EndGame when the player continued: the next entry goes on with the same run.
    /// </summary>
    private bool continueRun;

    /// <summary>
    /// Set when a boost cancelled the fall: it is not tested again until the player is back above
    /// the fall limit.
    /// </summary>
    private bool fallCancelled;

    /// <summary>
    /// The logic of the run's special modules, run beside the state's logic: the boost selection
    /// at the start of a run.
    /// </summary>
    private Fiber specialModuleLogic;

    protected override void Initialize(Game game)
    {
        specialModuleLogic = new Fiber(FiberBucket.Manual);
    }

    protected override IEnumerator Logic()
    {
        while (true)
        {
            if (!game.Paused)
            {
                specialModuleLogic.Step();

                // A tap on the UI (the pause button) does not jump.
                if (game.ControlsEnabled && Input.GetMouseButtonDown(0) && UICamera.HitTest(Input.mousePosition) == null)
                    game.Player.Jump();

                game.Player.UpdatePlayer();
                game.Session.Update(game.Player);
                game.UpdateModulesFromCamera(game.gameCamera.camera, game.gameCamera.transform.position.x, true);

                if (game.Director.UserSettings.Tokens.ShouldTokenSpawn(game.Session.SkateDistanceDisplayValue))
                {
                    game.LevelSpawner.PushLevel(game.Settings.TokenLevel, 1);
                    game.Director.UserSettings.Tokens.MarkTokenAsSpawned();
                }

                var fallen = game.Player.transform.position.y < game.LevelSpawner.GameElementSpawner.SpawnedPosition.y - FallDepth;
                fallCancelled &= fallen;

                if (fallen && !fallCancelled)
                {
                    game.Session.TrySetDeathType(GameSession.GameDeathType.Falling, game.Player.transform.position);

                    if (!CancelGameOver())
                    {
                        game.CurrentState = Game.State.FallingDown;
                        yield break;
                    }
                    fallCancelled = true;
                }
                else if (game.Player.IsDead && !CancelGameOver())
                {
                    yield return EndGame(false, null);
                    yield break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Asks the active boosts, highest priority first, whether the game over is cancelled. A
    /// cancelled death is forgotten and the player lives on.
    /// </summary>
    private bool CancelGameOver()
    {
        var boosts = new System.Collections.Generic.List<BoostBehaviour>(game.Player.ActiveBoosts);
        boosts.Sort((a, b) => b.OnGameOverPriority().CompareTo(a.OnGameOverPriority()));

        var cancel = false;
        for (int i = 0; i < boosts.Count && !cancel; i++)
            boosts[i].OnGameOver(ref cancel);

        if (cancel)
        {
            game.Session.ClearDeathType();
            game.Player.HitPoints = 1;
        }

        return cancel;
    }

    /// <summary>
    /// Ends the run: offers the continue, and when the player does not continue waits for waiter
    /// (the fall to land), pays the run's coins and goes to game over. Continuing goes back to
    /// playing the same run.
    /// </summary>
    public IEnumerator EndGame(bool fallingDown, Func<bool> waiter)
    {
        game.ControlsEnabled = false;
        TerminateSpecialModuleLogic();

        var continueView = game.GameMenu.MainViews.ShowView<ContinueView>();
        continueView.Begin();

        while (!continueView.Finished)
            yield return null;

        if (continueView.Continued)
        {
            continueRun = true;
            game.CurrentState = Game.State.Playing;
            yield break;
        }

        while (waiter != null && !waiter())
            yield return null;

        var session = game.Session;
        session.End();

        game.Director.GameEventManager.FireEvent(GameEventType.DieAt, session.SkateDistanceDisplayValue);
        var stats = game.Director.UserSettings.Stats;
        if (session.ScoreDisplayValue > stats.BestScore)
        {
            stats.BestScore = session.ScoreDisplayValue;
            game.Director.GameEventManager.FireEvent(GameEventType.BeatOwnHighScore);
        }
        game.Director.TournamentManager.SubmitScore(session.ScoreDisplayValue);
        game.Director.LeagueManager.SubmitScore(session.ScoreDisplayValue);
        game.Director.UserSettings.Currency.Coins += session.Coins;
        game.SaveUserSettings();

        game.CurrentState = Game.State.GameOver;
    }

    public void TerminateSpecialModuleLogic()
    {
        specialModuleLogic.Terminate();
    }

    /// <summary>
    /// The boost selection: the game is in boost selection mode until the player has chosen (or
    /// skipped), and never longer than he takes to cross the module he starts on (the boost
    /// level's) or the state runs.
    /// </summary>
    private IEnumerator BoostSelection()
    {
        yield return new Fiber.OnExit(delegate()
        {
            game.InBoostSelectionMode = false;
        });

        game.InBoostSelectionMode = true;
        var end = game.Player.transform.position.x + game.LevelSpawner.GameElementSpawner.CurrentModule.End.x;

        while (game.InBoostSelectionMode && game.Player.transform.position.x < end)
            yield return null;
    }

    protected override void OnDisabled()
    {
        game.ControlsEnabled = false;
        game.MovementMultiplier = 1f;

        if (game.WantedState != Game.State.FallingDown)
            game.gameCamera.SetEnabled(false);
    }

    protected override void OnEnabled()
    {
        var player = game.Player;

        game.StartEnvironment.camera.enabled = false;
        game.gameCamera.SetEnabled(true);
        game.MovementMultiplier = 1f;

        if (continueRun)
        {
            // Back from a continue: the player stands up at the start of the module after his last
            // ground, clear of what killed him (a gap, the water, an obstacle still standing), and
            // runs on.
            continueRun = false;

            game.Session.ClearDeathType();
            player.SetPosition(game.LevelSpawner.GameElementSpawner.GetModuleStartAfter(player.LastGroundedPosition.x) + Vector3.up);
            player.HitPoints = 1;
            player.ResetStumble();
            game.gameCamera.Reset();
            game.GameMenu.MainViews.ShowView<InGameUI>();
            game.ControlsEnabled = true;
            return;
        }

        var settings = game.Settings;

        player.gameObject.SetActive(true);
        player.SwitchCharacter(game.Director.UserSettings.Characters.Current);
        player.SetPosition(game.StartEnvironment.ModuleSpawnLocation.position + Vector3.up);
        player.Reset(settings);
        player.MovementSpeed = () => Mathf.Min(settings.StartSpeed + settings.SpeedPerMeter * game.Session.SkateDistanceDisplayValue, settings.MaxSpeed) * game.MovementMultiplier;

        game.Session = new GameSession(game);

        game.LevelSpawner.GameElementSpawner.Clear(game.StartEnvironment.ModuleSpawnLocation.position);
        game.MiddleGroundSpawner.GameElementSpawner.ClearWithDefaultLocation();
        game.ResetModules(false);

        game.gameCamera.Reset();
        game.UpdateModulesFromCamera(game.gameCamera.camera, game.gameCamera.transform.position.x, false);

        game.Helicopter.gameObject.SetActive(true);
        game.Helicopter.Reset();
        game.Helicopter.GameStarted(game);

        game.Director.UserSettings.Missions.GameStarted(game);
        game.Director.UserSettings.DailyEvent.GameStarted(game);
        game.Director.UserSettings.Tokens.BeginRun(game);

        game.MusicPlayer.StartGame(game.Music);
        game.GameMenu.MainViews.ShowView<InGameUI>().Begin();

        if (!game.Director.UserSettings.TutorialActive)
            specialModuleLogic.Start(BoostSelection());

        game.ControlsEnabled = true;
    }
}
