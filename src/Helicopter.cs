/*
 * Keeps a helicopter hovering at a chosen screen position relative to the running player, swoops
 * it in when the player stumbles, and lowers a claw and rope onto the player after a non-drowning
 * death. Initialize subscribes to game state changes and creates two manually stepped fibers;
 * GameStarted starts Logic on the first, Update steps it each frame, and Logic in turn steps the
 * move fiber and calls UpdatePosition. The move routines tween the shared viewportPosition,
 * zOffset and lightxOffset, and UpdatePosition turns them into a world pose every frame. Reset
 * terminates Logic, and Logic's exit handler unsubscribes from stumbles and terminates the move
 * fiber. RevealAnimation is a separate intro path that flies along a world-space line while the
 * spotlight turns.
 */
using System;
using System.Collections;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    public Transform rotor;
    public Transform projectorPivot;

    public Transform lightPivot;

    public GameObject clawPrefab;
    public Transform clawSpawnPoint;
    public Rope rope;

    public AnimationCurve revealCurve;

    /// <summary>
    /// Target position in viewport units, where 0..1 on each axis is the visible screen;
    /// UpdatePosition projects it to world space at the player's depth.
    /// </summary>
    private Vector2 viewportPosition;
    private AudioSource rotorSound;
    private float rotation;
    private Fibers.Fiber logic;

    /// <summary>
    /// Added to the world z after projection, so a swoop can also move the helicopter along z.
    /// </summary>
    private float zOffset = 0.0f;

	/// <summary>
	/// agressivePosition lies inside the 0..1 viewport, near the top left; normalPosition lies
	/// outside it, left of and above the screen.
	/// </summary>
	static private Vector2 agressivePosition = new Vector2(0.05f, 0.8f);
	static private Vector2 normalPosition = new Vector2(-0.75f, 1.2f);
    static private AnimationCurve EaseInOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Subtracted from the player's x to aim the spotlight while the player is alive: 3 aims it
    /// away from the player, 0 aims it at the player's x.
    /// </summary>
    private float lightxOffset = 0.0f;

    private Game game;
    /// <summary>
    /// Inverse of the light pivot's starting local rotation, multiplied onto each look rotation so
    /// that pivot's rest rotation is cancelled when the projector is aimed.
    /// </summary>
    private Quaternion fromLightToProjector;
    private bool fadeRotorSound;

    private Claw claw;

    /// <summary>
    /// Stretches the claw from the spawn point down to the player over duration seconds; every
    /// value is recomputed each frame because both helicopter and player keep moving.
    /// </summary>
    private IEnumerator AnimateClaw(float duration)
    {
        claw.gameObject.SetActive(true);
        rope.gameObject.SetActive(true);

        rope.Initialize(clawSpawnPoint.position, game.Player.transform.position);

        for (float timer = 0.0f; ; timer += Time.deltaTime)
        {
            var progress = Mathf.Clamp01(timer / duration);

            claw.Start = clawSpawnPoint.position;

            // Aims at the skin root's horizontal position but at the player transform's height.
            var endPosition = game.Player.skinner.skin.rootTransform.position;
            endPosition.y = game.Player.transform.position.y;

            claw.End = endPosition;
            // The claw starts tilted -90 degrees about x from the spawn point and ends upright,
            // keeping only the yaw.
            claw.StartRotation = clawSpawnPoint.rotation * Quaternion.Euler(-90, 0, 0);
            var endEuler = claw.StartRotation.eulerAngles;
            endEuler.x = endEuler.z = 0;
            claw.EndRotation = Quaternion.Euler(endEuler);
            claw.Progress = progress;

            rope.SetStartAndEnd(clawSpawnPoint.position, claw.anchor.position);

            rope.End = claw.anchor.position;
            rope.Start = clawSpawnPoint.position;

            // The break comes after the frame on which the timer passed duration, so the last
            // frame always runs with progress 1.
            if (timer > duration)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// Tweens all three hover values from their current settings, so a new tween starts wherever
    /// the last one stopped. Example: going from normalPosition (-0.75, 1.2) to agressivePosition
    /// (0.05, 0.8) over 0.6 s with the ease-in-out curve, at 0.3 s the progress is 0.5 and
    /// viewportPosition is (-0.35, 1.0).
    /// </summary>
    private IEnumerator AnimateViewportPosition(Vector2 dest, float zOffsetDest, float lightxOffsetTarget, float duration, AnimationCurve curve)
    {
        var source = viewportPosition;
        var zOffsetSource = zOffset;
        var lightXOffsetSource = lightxOffset;

        for (float timer = 0.0f; ; timer += Time.deltaTime)
        {
            var progress = curve.Evaluate(Mathf.Clamp01(timer / duration));
            viewportPosition = Vector2.Lerp(source, dest, progress);
            zOffset = Mathf.Lerp(zOffsetSource, zOffsetDest, progress);
            lightxOffset = Mathf.Lerp(lightXOffsetSource, lightxOffsetTarget, progress);
            if (timer > duration)
                break;

            yield return null;
        }
    }

    public void FadeRotorSound()
    {
        fadeRotorSound = true;
    }
    
    /// <summary>
    /// The argument is ignored and the field set by Initialize is used, so Initialize must run
    /// first.
    /// </summary>
    public void GameStarted(Game game)
    {
        logic.Start(Logic());
    }

    private void HandleGameCurrentStateChanged(Game game)
    {
        // Any state other than Playing, GameOver or FallingDown stops all helicopter behaviour.
        if (game.CurrentState != Game.State.Playing && game.CurrentState != Game.State.GameOver && game.CurrentState != Game.State.FallingDown)
            Reset();
    }

    private void HandleGamePlayerOnStumble(GamePlayer player)
    {
        // No swoop while the tutorial is active, once the player is dead, or while the chopper is
        // disallowed.
        if (game.Director.UserSettings.TutorialActive || player.IsDead || !ChopperAllowed)
            return;
        
        game.Director.Sounds.heliEnter.Play();
        // The helicopter stays on screen for as long as the player keeps stumbling and the chopper
        // is still allowed.
        moveFiber.Start(Move(() => {
            return game.Player.IsStumbling && ChopperAllowed;
        }));
    }

    public void Initialize(Game game)
    {
        this.game = game;
        this.game.CurrentStateChanged += HandleGameCurrentStateChanged;

        rotation = 0.0f;
        logic = new Fibers.Fiber(Fibers.FiberBucket.Manual);
        moveFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
        
        this.fromLightToProjector = Quaternion.Inverse(lightPivot.localRotation);

        // The claw is created once, hidden, and reused on every death; OnDestroy removes it.
        claw = ((GameObject) Instantiate(clawPrefab)).GetComponent<Claw>();
        claw.gameObject.SetActive(false);

        zOffset = 0.0f;
    }

    private bool chopperAllowed;
    /// <summary>
    /// The light pivot is switched on or off only when the value actually changes; Reset sets it
    /// back to true.
    /// </summary>
    public bool ChopperAllowed { 
        get {
            return chopperAllowed;
        } 
        set {
            if (chopperAllowed != value)
            {
                chopperAllowed = value;
                lightPivot.gameObject.SetActive(chopperAllowed);
            }
        }
    }
    
    private IEnumerator Logic()
    {
        // Each run starts off screen, with the spotlight pointed 3 units away from the player.
        viewportPosition = normalPosition;
        bool isDead = false;
        lightxOffset = 3f;

        // Logic never ends by itself, so this cleanup is reached only through the fiber's exit
        // handling when Reset terminates it.
        yield return new Fibers.Fiber.OnExit(delegate() {
            game.Player.OnStumble -= HandleGamePlayerOnStumble;
            moveFiber.Terminate();
        });

        game.Player.OnStumble += HandleGamePlayerOnStumble;
        
        for (;;)
        {
            // isDead latches, so PlayerDead starts at most once per run of Logic; a drowning death
            // gets no claw.
            if (!isDead && game.Player.IsDead)
            {
                isDead = true;
                if (!game.Player.IsDrowning)
                {
                    moveFiber.Start(PlayerDead());
                }
            }

            // moveFiber is stepped here and not in Update, so the move routines advance only while
            // Logic runs and always before UpdatePosition reads their values.
            moveFiber.Step();
            UpdatePosition();
            yield return null;
        }
    }

    private delegate bool MoveHandler();
    private Fibers.Fiber moveFiber;

    /// <summary>
    /// Flies in over 0.6 s to the on-screen position with the light on the player, holds while move
    /// returns true, then flies out over 0.9 s with the light moved 3 units away. The exit handler
    /// hides the projector even if the fiber is terminated partway.
    /// </summary>
    private IEnumerator Move(MoveHandler move)
    {
        projectorPivot.gameObject.SetActive(true);

        yield return new Fibers.Fiber.OnExit(delegate() {
            projectorPivot.gameObject.SetActive(false);
        });
        StartRotorSound();
        yield return AnimateViewportPosition(agressivePosition, 1.13f, 0.0f, 0.6f, EaseInOutCurve);

        while (move())
            yield return null;

        game.Director.Sounds.heliExit.Play();

        yield return AnimateViewportPosition(normalPosition, 1.13f, 3.0f, 0.90f, EaseInOutCurve);
        StopRotorSound();
    }

    private void OnDestroy()
    {
        if (claw != null)
            Destroy(claw.gameObject);
    }

    /// <summary>
    /// After a death it flies to the top centre (0.5, 0.85) if allowed, or just waits the same 0.6
    /// s, then waits for the body to land and runs the claw for 0.5 s. It then idles, easing the
    /// rotor volume toward 0.2 once fading is requested (about 3% of the gap per frame at 60 fps),
    /// until the player is alive again.
    /// </summary>
    private IEnumerator PlayerDead()
    {
        game.Director.Sounds.heliCatch.Play();
        projectorPivot.gameObject.SetActive(true);
        
        if (ChopperAllowed)
            yield return AnimateViewportPosition(new Vector2(0.50f, 0.85f), 1.30f, 0.0f, 0.6f, EaseInOutCurve);
        else
            yield return FiberHelper.Wait(0.6f);

        yield return WaitForGrounded();

        yield return AnimateClaw(0.50f);

        for (;;)
        {
            if (rotorSound != null && fadeRotorSound)
                rotorSound.volume = Mathf.Lerp(rotorSound.volume, 0.2f, 2.0f * Time.deltaTime);

            if (!game.Player.IsDead)
                yield return PlayerRespawned();

            yield return null;
        }
    }

    /// <summary>
    /// Drops the claw, flies back off screen with zOffset 0, then restarts Logic from scratch
    /// through ResetFromFallingDown.
    /// </summary>
    private IEnumerator PlayerRespawned()
    {
        game.Director.Sounds.heliExit.Play();
        claw.Puff(game);

        claw.gameObject.SetActive(false);
        rope.gameObject.SetActive(false);

        yield return AnimateViewportPosition(normalPosition, 0f, 3f, 0.90f, EaseInOutCurve);

        ResetFromFallingDown();
    }

    /// <summary>
    /// Hides claw, rope and projector, stops the rotor sound and ends Logic; rotation and the hover
    /// values are left as they are, and the next Logic run sets its own starting values.
    /// </summary>
    public void Reset()
    {
        claw.gameObject.SetActive(false);

        logic.Terminate();
        rope.gameObject.SetActive(false);

        StopRotorSound();

        projectorPivot.gameObject.SetActive(false);

        fadeRotorSound = false;
        ChopperAllowed = true;
    }

    public void ResetFromFallingDown()
    {
        StopRotorSound();
        Reset();
        GameStarted(game);
    }
    
    /// <summary>
    /// Movement and spotlight run side by side as one compound routine.
    /// </summary>
    public IEnumerator RevealAnimation(Vector3 start, Vector3 end, float duration)
    {       
        game.Director.Sounds.heliStart.Play();
        var enums = new IEnumerator[] {
            RevealMovement(start, end, duration),
            RevealSpotLight(duration)
        };

        yield return FiberHelper.Compound(enums);
    }

    /// <summary>
    /// The helicopter moves along the line shaped by revealCurve with a vertical bob of ±0.25 (sine
    /// at 2.5 rad/s) and turns gradually toward the start environment's focus point.
    /// </summary>
    private IEnumerator RevealMovement(Vector3 start, Vector3 end, float duration)
    {
        game.Director.Sounds.heliEscape.Play();
        
        for (float timer = 0.0f; ; timer += Time.deltaTime)
        {
            var progress = revealCurve.Evaluate(Mathf.Clamp01(timer / duration));
            transform.position = Vector3.Lerp(start, end, progress) + new Vector3(0, Mathf.Sin(Time.time * 2.5f) * 0.25f, 0);

            var lookAtPosition = game.StartEnvironment.locationFocus.transform.position;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookAtPosition - transform.position), 5 * Time.deltaTime);

            if (timer > duration)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// The spotlight waits for the first 40% of the reveal, then turns toward the focus point for
    /// the remaining 60%; with duration 5 it waits 2 s and turns for 3 s.
    /// </summary>
    private IEnumerator RevealSpotLight(float duration)
    {        
        yield return FiberHelper.Wait(duration * 0.40f);

        for (float timer = (duration * 0.60f); timer > 0.0f; timer -= Time.deltaTime)
        {
            var lightAt = game.StartEnvironment.locationFocus.transform.position;
            var inLightSpace = lightAt - lightPivot.transform.position;

            projectorPivot.rotation = Quaternion.Slerp(projectorPivot.rotation, Quaternion.LookRotation(inLightSpace) * fromLightToProjector, 2 * Time.deltaTime);

            yield return null;
        }
    }

	/// <summary>
	/// At most one rotor loop plays at a time; Play returns the AudioSource kept here for fading
	/// and stopping.
	/// </summary>
	private void StartRotorSound()
	{
        if (rotorSound != null)
            return;

        rotorSound = game.Director.Sounds.heliRotor.Play();
    }

	/// <summary>
	/// The sound's whole GameObject is destroyed and the field cleared, so StartRotorSound can
	/// create a new one later.
	/// </summary>
	private void StopRotorSound()
	{
		if (rotorSound != null)
		{
			rotorSound.Stop();
			Destroy(rotorSound.gameObject);
			rotorSound = null;
		}
	}

    private IEnumerator Tutorial()
    {
        // Keeps the helicopter tracking the screen for as long as the tutorial stays active.
        while (game.Director.UserSettings.TutorialActive)
        {
            UpdatePosition();
            yield return null;
        }
    }

    private void Update()
    {
        // The rotor turns 800 degrees per second; the angle is applied before being advanced, so
        // each frame shows the previous frame's value.
        rotor.localRotation = Quaternion.Euler(0, 0, rotation);
        rotation += Time.deltaTime * 10.0f * 80.0f;

        // logic stays null until Initialize runs.
        if (logic != null)
            logic.Step();
    }

    private void UpdatePosition()
    {
        /*
         * First and foremost we need to understand the _viewport projection_. In Unity we can get a
         * projection of worldpoints onto the unit square. (the viewport).
         * We locate the player using this well-known technique.
         * Then we locate the helicopter, by using our _knowledge_ of where the player is on the screen.
         * In essence, we ask: given that we know how the helicopter should be positioned on *screen*,
         * and we know how the player is positioned in screen *when he's in a normal running position.
         * Then we can place the helicopter in a new, known screen position, that is placed relative
         * to the player.
         * To do this we produce a ray from the coordinates we've calculated and use easy-peasy geometry
         * to finding the cross-point of the ray and a perpendicular plane onto the camera with the player
         * in.
         */

        var playerInViewport = game.gameCamera.camera.WorldToViewportPoint(game.Player.transform.position);
        // Example: viewportPosition (0.05, 0.8) puts the helicopter 5% in from the left and 80% up
        // the screen, at the same camera depth as the player.
        var target = game.gameCamera.camera.ViewportToWorldPoint(new Vector3(viewportPosition.x, viewportPosition.y, playerInViewport.z));
        // Same ±0.25 vertical bob as in the reveal, plus the tweened z offset.
        transform.position = target + new Vector3(0, Mathf.Sin(Time.time * 2.5f) * 0.25f, zOffset);

        Vector3 targetAngle, targetAngleFocus;
        // A dead player gets both the nose (a point 0.3 to the side and 0.7 up in the player's
        // local space) and the light; otherwise the nose aims one unit above the camera and the
        // light aims at the camera's position moved to the player's x minus lightxOffset.
        if (game.Player.IsDead)
        {
            targetAngle = game.Player.transform.TransformPoint(new Vector3(0.3f, 0.7f, 0));
            targetAngleFocus = game.Player.transform.position;
        }
        else
        {
            targetAngle = game.gameCamera.transform.TransformPoint(new Vector3(0, 1f, 0));
            
            targetAngleFocus = game.gameCamera.transform.position;
            targetAngleFocus.x = game.Player.transform.position.x - lightxOffset;
        }

        // The body turns at a rate of 5 × deltaTime and the projector at 2 × deltaTime, so the
        // light trails the body's motion.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetAngle - transform.position), 5.0f * Time.deltaTime);

        var lightAt = targetAngleFocus;
        var inLightSpace = lightAt - lightPivot.transform.position;

        projectorPivot.rotation = Quaternion.Slerp(projectorPivot.rotation, Quaternion.LookRotation(inLightSpace) * fromLightToProjector, 2 * Time.deltaTime);

        // Once AnimateClaw has set the rope up, it follows the claw here every frame, also after
        // the claw animation has ended.
        if (rope.IsInitialized)
        {
            rope.Start = clawSpawnPoint.position;
            rope.End = claw.anchor.position;
        }
    }

    /// <summary>
    /// Used after a death so the claw drops only once the body has landed.
    /// </summary>
    private IEnumerator WaitForGrounded()
    {
        while (!game.Player.IsGrounded())
            yield return null;
    }
}
