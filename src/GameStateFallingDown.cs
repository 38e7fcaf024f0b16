using System.Collections;
using UnityEngine;
using Fibers;

/// <summary>
/// The falling down state that is entered when a collision occurrs while
/// <see cref="Game.Session.DeathType"/> is set to <see cref="GameSession.GameDeathType.Collision"/>.
/// </summary>
public class GameStateFallingDown : GameState
{
    /// <summary>
    /// Whether or not the object is done falling to the ground.
    /// </summary>
    private bool isFinished;

    /// <summary>
    /// The offset to place the camera at while the <see cref="GameStateFallingDown"/> state is executing.
    /// </summary>
    private Vector3 cameraOffset;

    /// <summary>
    /// The fiber as to when the player has been falling down.
    /// </summary>
    IEnumerator FallingDown()
    {
        // Once this enumerator has ended, set the normal time scale.
        yield return new Fiber.OnExit(delegate()
        {
            // The exit handler also runs when the fiber is stopped early, so the skin's animation
            // speed is never left slowed or frozen.
            game.Player.skinner.skin.animationPlayer.TimeScale = 1.0f;
        });

        var beginPosition = game.FallingDownEnvironment.startPosition.position;

        // Set the position of the player to the beginning position.
        game.Session.TrySetDeathType(GameSession.GameDeathType.Falling, game.Player._transform.position);
        // The death type is recorded from the player's collision position before the player is
        // moved to the falling start point.
        game.Player.transform.position = beginPosition;

        // Have the animator start falling down.
        game.Player.animator.StartFallingDown();

        // Create the local euler integration variables.
        var startPosition = beginPosition;
        // The time scale is kept between 0.1 and 1 by the curve, and is set to 0 while the game is
        // paused.
        var lowTimeScale = 0.100f;
        var highTimeScale = 1.000f;
        var gravity = new Vector3(0.000f, -5.000f, 0.000f);
        // The fall starts at 10 units per second downward and gains 5 more each scaled second; at
        // a scale of 0.1 for one second that adds only 0.5.
        var velocity = new Vector3(0.000f, -10.000f, 0.000f);
        var view = game.GameMenu.GetView<ContinueView>();
        var fallingDownSoundPlayed = false;
        // The interstitial is requested at the start of every fall, at the same moment the
        // continue view starts timing.
        CytarenSdk.Instance.ShowInterstitial();

        // While integrating, wait until the next frame for more animation...
        while (true)
        {
            // Time scale for half a second at the beginning, until it ramps up.
            var timeScale = Mathf.Lerp(lowTimeScale, highTimeScale, game.FallingDownEnvironment.TimeScaleCurve.Evaluate(view.NormalizedTime));

            // Stop time while the game is paused.
            if (game.Paused)
            {
                // With a time scale of zero, both the velocity and the position stay fixed, so the
                // fall resumes from the same point after the pause.
                timeScale = 0.000f;
            }

            // Adjust the player's animation play speed.
            game.Player.skinner.skin.animationPlayer.TimeScale = timeScale;

            // Perform the actual euler integration...
            {
                // ...First, adjust the current velocity by the time elapsed...
                velocity += gravity * Time.deltaTime * timeScale;

                // ...Now adjust the start position by the time elapsed.
                startPosition += velocity * Time.deltaTime * timeScale;
            }

            // We haven't hit the ground yet...
            if (startPosition.y >= game.FallingDownEnvironment.GroundPosition.position.y)
            {
                // Set player position to the start position.
                game.Player.transform.position = startPosition;

                // Set camera looking down.
                game.FallingDownEnvironment.FollowCamera.transform.position = startPosition + cameraOffset;

                // Wait until the next frame to fall a little...
                yield return null;

                // The sound is played on the first frame after the player has been placed, and
                // only once per fall.
                if (!fallingDownSoundPlayed)
                {
                    fallingDownSoundPlayed = true;
                    game.Player.animator.PlayFallingDownSound();
                }
            }

            // We hit the ground, so lets land!
            else
            {
                // Play the landing particle system.
                game.FallingDownEnvironment.landingParticleSystem.Play();

                // Set start position to when the player hits the ground
                startPosition.y = game.FallingDownEnvironment.GroundPosition.position.y;

                // Set the player's position to the start position.
                game.Player.transform.position = startPosition;

                // Set state to done.
                isFinished = true;

                // isFinished is already true at this point, so EndGame's waiter can proceed while
                // the landing animation is still running.
                game.Director.Sounds.characterAlleyLand.Play();

                // Invoke the animation that actually lands the player.
                yield return game.Player.animator.StopFallingDown();

                // Leave this thing
                break;
            }
        }
    }

    protected override void Initialize(Game game)
    {
        // The offset is taken once from the scene layout and then kept while the camera follows
        // the fall.
        cameraOffset = game.FallingDownEnvironment.FollowCamera.transform.position - game.FallingDownEnvironment.startPosition.position;
    }

    protected override IEnumerator Logic()
    {
        // The flag is cleared on each entry, so a previous landing does not release EndGame early.
        isFinished = false;

        var enums = new[]
        {
            this.FallingDown(),
            this.game.GetGameState<GameStatePlaying>(Game.State.Playing).EndGame(true, Waiter)
        };

        // The state logic ends only when both the fall and EndGame have finished.
        yield return FiberHelper.Compound(enums);
    }

    protected override void OnDisabled()
    {
        // The fall camera and the helicopter are restored only when the game resumes playing; for
        // other target states they are left as the fall set them.
        if (game.WantedState == Game.State.Playing)
        {
            game.FallingDownEnvironment.FollowCamera.enabled = false;
            game.Player.animator.EndFallingDown();

            game.Helicopter.gameObject.SetActive(true);
            game.Helicopter.ResetFromFallingDown();
        }

        game.Player.skinner.SetBoardVisible(true);
    }

    protected override void OnEnabled()
    {
        // The game camera is turned off so that only the fall follow camera renders.
        game.gameCamera.SetEnabled(false);
        game.FallingDownEnvironment.FollowCamera.enabled = true;
        game.FallingDownEnvironment.landingParticleSystem.Stop();

        game.Helicopter.gameObject.SetActive(false);
        game.Player.skinner.SetBoardVisible(false);
    }

    /// <summary>
    /// Used by the <see cref="GameStatePlaying"/> state to determine when
    /// the player is done falling to the ground.
    /// </summary>
    bool Waiter()
    {
        return isFinished;
    }
}
