using System.Collections;
using UnityEngine;
using Fibers;
using System.Collections.Generic;

/// <summary>
/// Runs the cinematic game intro sequence. The logic is as follows. First, the intro camera is on starting from the board.
/// The first section runs for the specific duration for a cinematic, running and then jumping from the board and into the world, 
/// and ends with the player viewing from the back of Kai. During that time a skating kid moves across the screen from the right
/// to another wall. The second section happens when that intro camera section ends. The selected character's camera looks forward with
/// one setting the position directly to the starting position while the other animates aligning itself to that starting position. The
/// environment camera gradient values are also exchanged with these respective camera gradient values in the game camera so that
/// they don't cause a visual difference between the two gradients. At this point, the intro ui is visible, and the player
/// can click the skip intro button to skip the first intro cinematic and align to the second position.
/// </summary>
public class GameStateIntro : GameState
{
    /// <summary>
    /// Whether or not this state runs its entire logic for the first time, 
    /// which will determine whether the intro UI will be enabled or not.
    /// </summary>
    private bool isFirstTime;

    /// <summary>
    /// The intro UI view instance that represents the UI that is on
    /// the screen while the cinematic is running.
    /// </summary>
    private IntroUI introView;

    /// <summary>
    /// Camera gradient that's beleived to be in the game camera
    /// </summary>
    private CameraGradient gameCameraGradient;

    /// <summary>
    /// Camera gradient that's beleived to be in the intro camera
    /// </summary>
    private CameraGradient envCameraGradient;

    /// <summary>
    /// Fiber that did the actual alignment to the idle position, that's
    /// why it's stored here for when we need to run the other alignment logic.
    /// </summary>
    private Fiber fiber;

    /// <summary>
    /// List of characters that are visible during the cinematic.
    /// </summary>
    private List<MainMenuCharacter> visibleCharacters;

    protected override void Initialize(Game game)
    {
        isFirstTime = true;
        visibleCharacters = new List<MainMenuCharacter>();
    }

    protected override IEnumerator Logic()
    {
        // Used to run game state's logic, independent from the game's logic.
        fiber = new Fiber(MoveCamera(), FiberBucket.Manual);

        // This returns to the main menu once the camera fiber has finished, whether it ran in full
        // or was skipped.
        while (fiber.Step())
        {
            yield return null;
        }

        game.CurrentState = Game.State.MainMenu;
    }

    /// <summary>
    /// Fiber that handles all of the camera work during the cinematic.
    /// </summary>
    IEnumerator MoveCamera()
    {
        // Figure out the cnimatic curve that is shared between the intro camera sequence and the align camera transformation.
        var cinematicCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        
        // First, run the intro cinematic (which is made up of two seperate camera transformations).
        yield return FiberAnimations.AnimateCamera(
            game.StartEnvironment.camera,
            game.StartEnvironment.IntroCamera,
            game.StartEnvironment.IntroCamera2,
            game.StartEnvironment.IntroCameraDuration,
            game.StartEnvironment.IntroCameraCurve,
            cinematicCurve,
            cinematicCurve);

        // Run the align to idle camera fiber.
        yield return this.AnimateToIdleCamera(
            game.StartEnvironment.camera,
            game.StartEnvironment.IntroCamera2, 
            game.StartEnvironment.IdleCamera,
            game.StartEnvironment.AlignToIdleDuration,
            game.StartEnvironment.AlignToIdleCurve,
            cinematicCurve,
            cinematicCurve);
    }

    /// <summary>
    /// Fiber in charge of aligning the camera to the idle camera, which
    /// is the idle camera that you actually see throughout the entirety of
    /// this game state. The source camera's position is the current intro camera position,
    /// while the destination camera is the idle camera, which means the end position of
    /// this fiber alignment.
    /// </summary>
    private IEnumerator AnimateToIdleCamera(
        Camera camera,
        Camera source, 
        Camera dest,
        float duration,
        AnimationCurve movementCurve,
        AnimationCurve rotationCurve,
        AnimationCurve fieldOfViewCurve)
    {
        // The camera move and the gradient blend use the same duration and run in parallel, so the
        // sky matches the game camera when the move ends.
        var enums = new[]
        {
            FiberAnimations.AnimateCamera(camera, source, dest, duration, movementCurve, rotationCurve, fieldOfViewCurve),
            envCameraGradient.Animate(duration, gameCameraGradient)
        };

        yield return FiberHelper.RunParallel(enums);
    }

    protected override void OnDisabled()
    {
        foreach (var character in visibleCharacters)
        {
            // The scale is reset because OnEnabled copied it from the location transforms.
            character.transform.localScale = Vector3.one;
            character.gameObject.SetActive(false);
        }

        // This list only holds characters borrowed from the main menu.
        visibleCharacters.Clear();
    }

    protected override void OnEnabled()
    {
        envCameraGradient = game.StartEnvironment.camera.gameObject.GetComponent<CameraGradient>();
        gameCameraGradient = game.gameCamera.camera.gameObject.GetComponent<CameraGradient>();

        // The horizon values are copied across so the two cameras' gradients line up.
        envCameraGradient.horizonDistance = gameCameraGradient.horizonDistance;
        envCameraGradient.horizonOffset = gameCameraGradient.horizonOffset;

        game.MusicPlayer.StartMenu(game.Music, null);

        // The level and modules are cleared and rebuilt from the start environment, so the world
        // is ready behind the cinematic.
        game.LevelSpawner.GameElementSpawner.Clear(game.StartEnvironment.ModuleSpawnLocation.position);
        game.MiddleGroundSpawner.GameElementSpawner.ClearWithDefaultLocation();
        game.ResetModules(false);
        game.UpdateModulesFromCamera(game.gameCamera.camera, 0.000f, false);

        game.gameCamera.SetEnabled(false);
        game.StartEnvironment.camera.enabled = true;

        introView = game.GameMenu.MainViews.ShowView<IntroUI>();
        // The second argument is false only on the first entry, which is then recorded as done
        // just below.
        introView.Begin(game.StartEnvironment.IntroCameraDuration, !isFirstTime);
        introView.OnSkipClicked = Skip;

        isFirstTime = false;

        var locations = game.StartEnvironment.GetCharacterLocationTransforms();

        // Location 0 is skipped and filling starts at index 1, so at most Length − 1 characters
        // are placed; with only one location, none are placed.
        if (locations != null && locations.Length > 1)
        {
            var gameStateMainMenu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);

			var index = 1;

            // Only characters that the main menu carousel has disabled are used, so this never
            // moves the focused character or its two neighbours.
            foreach (var character in gameStateMainMenu.EnumerateDisabledCharacters(locations.Length - 1))
            {
                visibleCharacters.Add(character);
                var locationTransform = locations[index];
                character.transform.position = locationTransform.position;
                character.transform.rotation = locationTransform.rotation;
                character.transform.localScale = locationTransform.localScale;
                character.gameObject.SetActive(true);
                ++index;
            }
        }
    }

    void Skip()
    {
        var curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        // Starting a new coroutine on the fiber replaces the cinematic. The move starts from the
        // live camera, so it aligns to the idle camera in 0.5 seconds from wherever the camera is.
        fiber.Start(
            AnimateToIdleCamera(
                game.StartEnvironment.camera,
                game.StartEnvironment.camera,
                game.StartEnvironment.IdleCamera,
                0.500f,
                curve,
                curve,
                curve));
    }
}
