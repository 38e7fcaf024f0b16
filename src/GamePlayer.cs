/*
 * Drives a side-scrolling player. Each frame, UpdatePlayer takes the horizontal speed from the
 * MovementSpeed delegate plus AdditionalMovement, applies gravity to a stored vertical speed and
 * moves the CharacterController. It then pins the body to the z = 0 plane, measures the real
 * displacement and derives one State from death, standing still, grinding and grounding.
 * Initialize must run before Reset and UpdatePlayer, because it creates the collections and the
 * velocity history they use. Death happens when hit points reach zero, through Hit, a second
 * Stumble, Drown or standing still too long. Listeners can shrink damage through a shared HitInfo
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayer : MonoBehaviour
{
    /// <summary>
    /// Number of frames in a row the controller may report not grounded while IsGrounded still
    /// answers true. Jump sets the counter to this value so the grace period ends at once.
    /// </summary>
    private const int maxGroundFrameCount = 6;

    /// <summary>
    /// Seconds a stumble lasts. Stumble sets stumblingTimer to this, and StumblingProgress divides
    /// by it.
    /// </summary>
    private const float StumblingDuration = 5f;

    public event Action<GamePlayer> IsFlyingChanged;

    /// <summary>
    /// enter is true when raised from EnterRainbow and false when raised from ExitRainbow.
    /// </summary>
    public delegate void RainbowHitHandler(GamePlayer player, int colliderID, bool enter);

    public event RainbowHitHandler RainbowHit;

    public delegate void PowerupEventHandler(GamePlayer player, Powerup powerup);

    public event PowerupEventHandler PowerupUsed;

    public event Action<GamePlayer> IsResurrectingChanged;

    public event Action<GamePlayer> OnStumble;

    /// <summary>
    /// Listeners get a fresh HitInfo with Damage 1 and may change Damage. Hit and Stumble read the
    /// value after all listeners return.
    /// </summary>
    public delegate void HitEventHandler(GamePlayer player, HitInfo hitInfo);

    public event HitEventHandler OnHit;

    /// <summary>
    /// Raised later from UpdateCollisions, not inside the physics callback that records the hit.
    /// </summary>
    public delegate void CollisionEventHandler(GamePlayer player, ControllerColliderHit collision);

    public event CollisionEventHandler OnCollision;

    public delegate void JumpEvent(GamePlayer player, int jumpCounter);

    public event JumpEvent Jumped;

    public event Action<GamePlayer> CurrentStateChanged;

    public event Action<GamePlayer> HitPointsChanged;

    public event Action<GamePlayer> StandingStillChanged;

    public CharacterController controller;

    public GamePlayerAnimator animator;

    public GameObject colliderPivot;

    public GamePlayerSkinner skinner;

    public TrailEffect trailEffect;

    /// <summary>
    /// Sampled once per UpdatePlayer to overwrite movement.x. When it is null, the horizontal speed
    /// is only AdditionalMovement.
    /// </summary>
    public MovementSpeedHandler MovementSpeed;

    public bool developer_disablePowerups;

    public Transform _transform;

    /// <summary>
    /// Floor for movement.y. It applies only during the UpdatePlayer that follows
    /// SetMinimumVelocity, because that frame clears hasMinimumVelocity.
    /// </summary>
    private float minimumVelocity;

    /// <summary>
    /// Speed in units per second. The x part is rebuilt every frame, while y carries over between
    /// frames and gathers gravity.
    /// </summary>
    private Vector3 movement;

    private GameSettings settings;

    private bool standingStill;

    private float standingStillTimer;

    private float stumblingTimer;

    /// <summary>
    /// Displacement over the last frame, not a speed per second.
    /// </summary>
    private Vector3 lastVelocity;

    /// <summary>
    /// The last five horizontal displacements, newest at index 0. Their sum decides standing still.
    /// </summary>
    private float[] velocities;

    private State lastState;
    /// <summary>
    /// Counts jumps since the last ground contact. Touching ground and upward forces reset it to 0.
    /// </summary>
    private int jumpCounter;
    private Vector3 lastGroundPosition;

    private List<BoostBehaviour> activeBoosts;
    private List<ControllerColliderHit> collisions;
    private State currentState;

    private Game game;

    /// <summary>
    /// IDs of the grind colliders currently touched. A non-empty set means IsGrinding.
    /// </summary>
    private HashSet<int> grindingIDs;

    /// <summary>
    /// Frames since the controller last reported ground, compared against maxGroundFrameCount.
    /// </summary>
    private int groundFrameCounter;

    private bool hasMinimumVelocity;
    private int hitPoints;
    private bool isDrowning;

    private bool isFlying;

    private bool isResurrecting;

    private List<Powerup> activePowerups;

    public delegate float MovementSpeedHandler();

    public float AdditionalMovement { get; set; }
    public bool CanCollectSuperSkateLetters { get; set; }

    /// <summary>
    /// The setter keeps the previous value in lastState and raises the event only on a real change.
    /// </summary>
    public State CurrentState
    {
        get
        {
            return currentState;
        }
        private set
        {
            if (currentState != value)
            {
                lastState = currentState;
                currentState = value;
                if (CurrentStateChanged != null)
                {
                    CurrentStateChanged(this);
                }
            }
        }
    }


    /// <summary>
    /// True only while the second jump is the latest. A third jump makes it false again.
    /// </summary>
    public bool DoubleJump
    {
        get
        {
            return jumpCounter == 2;
        }
    }
    /// <summary>
    /// Set to 3.5 when flying stops and counted down in UpdatePlayer. Standing-still detection is
    /// blocked while it is above 0.5, so for about three seconds after flight.
    /// </summary>
    public float FlyingEndedTimer { get; private set; }
    public float GravityMultiplier { get; set; }
    public bool GrindingDisabled { get; set; }
    /// <summary>
    /// Fires HitPointsChanged only when the value changes. Reset sets it to 1, so one default hit
    /// of Damage 1 kills.
    /// </summary>
    public int HitPoints
    {
        get
        {
            return hitPoints;
        }
        set
        {
            if (hitPoints != value)
            {
                hitPoints = value;
                if (HitPointsChanged != null)
                {
                    HitPointsChanged(this);
                }
            }
        }
    }
    public bool IsDead
    {
        get
        {
            return HitPoints <= 0;
        }
    }

    public bool IsDrowning
    {
        get
        {
            return isDrowning;
        }
    }
    /// <summary>
    /// Turning flight off starts FlyingEndedTimer. Reset writes the field directly, so no event is
    /// raised there.
    /// </summary>
    public bool IsFlying
    {
        get
        {
            return isFlying;
        }
        set
        {
            if (isFlying != value)
            {
                isFlying = value;

                if (isFlying == false)
                {
                    FlyingEndedTimer = 3.5f;
                }

                if (IsFlyingChanged != null)
                {
                    IsFlyingChanged(this);
                }
            }
        }
    }

    public bool IsGrinding
    {
        get
        {
            return grindingIDs.Count > 0;
        }
    }

    public bool IsMinimumVelocityEnabled
    {
        get
        {
            return hasMinimumVelocity;
        }
    }
    public bool IsResurrecting
    {
        get
        {
            return isResurrecting;
        }
        set
        {
            if (isResurrecting != value)
            {
                isResurrecting = value;

                if (IsResurrectingChanged != null)
                {
                    IsResurrectingChanged(this);
                }
            }
        }
    }

    public bool IsStumbling
    {
        get
        {
            return stumblingTimer > 0f;
        }
    }
    public Vector3 LastGroundedPosition
    {
        get
        {
            return lastGroundPosition;
        }
    }

    public State LastState
    {
        get
        {
            return lastState;
        }
    }
    public List<BoostBehaviour> ActiveBoosts
    {
        get
        {
            return activeBoosts;
        }
    }
    public List<Powerup> ActivePowerups
    {
        get
        {
            return activePowerups;
        }
    }
    public Vector2 Limits { get; set; }

    public bool LimitsEnabled { get; set; }

    public int MaxJumpCount { get; set; }

    public Vector3 Movement
    {
        get
        {
            return movement;
        }
        set
        {
            movement = value;
        }
    }
    /// <summary>
    /// False when the developer flag is set or the player is dead.
    /// </summary>
    public bool PowerupAllowed
    {
        get
        {
            if (developer_disablePowerups)
            {
                return false;
            }

            if (IsDead)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Becoming true calls Stumble(true). If a stumble is already running, that kills the player
    /// with the Stumble death type. It also starts a 0.5 second grace; if the player still stands
    /// still when it runs out, UpdateStandingStill zeroes the hit points.
    /// </summary>
    public bool StandingStill
    {
        get
        {
            return standingStill;
        }

        set
        {
            if (standingStill != value)
            {
                standingStill = value;
                if (standingStill)
                {
                    Stumble(true);

                    standingStillTimer = 0.5f;
                }
                else
                {
                    standingStillTimer = 0f;
                }

                if (StandingStillChanged != null)
                {
                    StandingStillChanged(this);
                }

            }
        }
    }

    public bool StandingStillDisabled { get; set; }

    /// <summary>
    /// Goes from 0 at the start of a stumble to 1 when it ends. For example, 2 seconds left gives 1
    /// - 2/5 = 0.6.
    /// </summary>
    public float StumblingProgress
    {
        get
        {
            return Mathf.Clamp01(1f - (stumblingTimer / StumblingDuration));
        }
    }

    public float StumblingTimer
    {
        get
        {
            return stumblingTimer;
        }
    }

    public bool SuperSkateModeActive { get; set; }

    public Vector3 Velocity
    {
        get
        {
            return lastVelocity;
        }
    }
    /// <summary>
    /// The boost begins before it joins the list that UpdateBoosts steps every frame.
    /// </summary>
    public void ActivateBoost(Game game, BoostBehaviour boost)
    {
        boost.Begin(game, this);

        activeBoosts.Add(boost);
    }

    /// <summary>
    /// Adds to the current vertical speed. Resetting jumpCounter makes the next Jump count as a
    /// first jump even in mid-air.
    /// </summary>
    public void AddUpwardsForce(float force)
    {
        movement.y += force;
        jumpCounter = 0;
    }

    /// <summary>
    /// Replaces the vertical speed instead of adding to it. Like AddUpwardsForce, it resets the
    /// jump count.
    /// </summary>
    public void ApplyUpwardsForce(float force)
    {
        movement.y = force;
        jumpCounter = 0;
    }

    public void Clear()
    {
        ClearPowerups();
        ClearBoosts();
    }

    /// <summary>
    /// Each boost is ended and then destroyed before the list is emptied. The null check lets this
    /// run before Initialize has created the list.
    /// </summary>
    public void ClearBoosts()
    {
        if (activeBoosts != null)
        {
            for (var i = 0; i < activeBoosts.Count; ++i)
            {
                var boost = activeBoosts[i];
                boost.End();
                boost.Destroy();
            }
            activeBoosts.Clear();
        }
    }


    public void ClearPowerups()
    {
        if (activePowerups != null)
        {
            for (var i = 0; i < activePowerups.Count; ++i)
            {
                var powerup = activePowerups[i];
                powerup.End();
                powerup.Destroy();
            }
            activePowerups.Clear();
        }
    }

    /// <summary>
    /// isDrowning is set before HitPoints, so HitPointsChanged listeners already see IsDrowning as
    /// true.
    /// </summary>
    public void Drown()
    {
        isDrowning = true;
        HitPoints = 0;
        game.Session.TrySetDeathType(GameSession.GameDeathType.Drowning, _transform.position);
    }
    public void EnterRainbow(int colliderID)
    {
        if (RainbowHit != null)
        {
            RainbowHit(this, colliderID, true);
        }
    }

    public void ExitRainbow(int colliderID)
    {
        if (RainbowHit != null)
        {
            RainbowHit(this, colliderID, false);
        }
    }

    /// <summary>
    /// Searches from the newest entry, so the most recently activated match wins. Returns null when
    /// none matches.
    /// </summary>
    public T1 GetActiveBoost<T1>() where T1 : BoostBehaviour
    {
        for (var i = activeBoosts.Count - 1; i >= 0; --i)
        {
            if (activeBoosts[i] is T1)
            {
                return (T1)activeBoosts[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Newest first. Returns null when no active powerup has that type.
    /// </summary>
    public Powerup GetActivePowerupFromType(PowerupType powerupType)
    {
        for (int i = activePowerups.Count - 1; i >= 0; --i)
        {
            if (activePowerups[i].powerupType == powerupType)
            {
                return activePowerups[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Listeners may lower Damage, for example to 0, so that no hit points are lost. With
    /// forceTumble, the standingStill field is set directly, which skips the setter's stumble,
    /// timer and event. In FlyPlayer debug mode no damage is taken, but a death type is still
    /// attempted if hit points are already zero or less.
    /// </summary>
    public void Hit(GameSession.GameDeathType deathType, bool forceTumble = false)
    {
        HitInfo hitInfo = new HitInfo();
        if (OnHit != null)
        {
            OnHit(this, hitInfo);
        }

        if (forceTumble == true && hitInfo.Damage > 0)
        {
            standingStill = true;
        }

        if (!DebugView.FlyPlayer)
        {
            HitPoints -= hitInfo.Damage;
        }


        if (hitPoints <= 0)
        {
            game.Session.TrySetDeathType(deathType, _transform.position);
        }
    }
    /// <summary>
    /// Must run before Reset or UpdatePlayer. It caches the transform and creates the grind set,
    /// the lists and the five-slot velocity history.
    /// </summary>
    public void Initialize(Game game)
    {
        this.game = game;
        animator.Initialize();
        velocities = new float[5];
        _transform = transform;

        grindingIDs = new HashSet<int>(CollectionUtils.IntComparer.Instance);

        activePowerups = new List<Powerup>();

        activeBoosts = new List<BoostBehaviour>();
    }
    public bool IsGrounded()
    {
        bool touchedGround;
        return IsGrounded(out touchedGround);
    }

    /// <summary>
    /// Each call advances the counter, so it should run once per frame; UpdatePlayer does this.
    /// Example: after leaving the ground, frames 1 to 5 give counter 1 to 5 and return true, and
    /// frame 6 returns false.
    /// </summary>
    public bool IsGrounded(out bool wasControllerGrounded)
    {
        wasControllerGrounded = controller.isGrounded;
        if (wasControllerGrounded)
        {
            groundFrameCounter = 0;
        }
        else
        {
            groundFrameCounter++;
        }

        return groundFrameCounter < maxGroundFrameCount;
    }
    public bool IsPowerUpActive(PowerupType powerupType)
    {
        if (activePowerups.Count > 0)
        {
            for (int i = 0; i < activePowerups.Count; i++)
            {
                if (activePowerups[i].powerupType == powerupType)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Jumps past MaxJumpCount still raise the counter but change no speed and raise no event. With
    /// MaxJumpCount 2: jump 1 uses JumpVelocity, jump 2 uses DoubleJumpVelocity, and jump 3 does
    /// nothing. Counts of 4 and above fall back to JumpVelocity. resetJumpCounter makes this jump
    /// count as the first.
    /// </summary>
    public void Jump(bool resetJumpCounter = false)
    {
        groundFrameCounter = maxGroundFrameCount;

        StopGrinding();

        if (resetJumpCounter == true)
        {
            jumpCounter = 0;
        }

        jumpCounter++;

        if (jumpCounter <= MaxJumpCount)
        {
            switch (jumpCounter)
            {
                case 2:
                    movement.y = settings.DoubleJumpVelocity;
                    break;
                case 3:
                    movement.y = settings.TripleJumpVelocity;
                    break;
                default:
                    movement.y = settings.JumpVelocity;
                    break;
            }

            if (Jumped != null)
            {
                Jumped(this, jumpCounter);
            }
        }

    }
    /// <summary>
    /// Moves the controller directly. This skips gravity, movement, limits and velocity tracking.
    /// </summary>
    public void Move(Vector3 velocity)
    {
        controller.Move(velocity);
    }

    /// <summary>
    /// Unity calls this during controller.Move. Hits are buffered only while a collision listener
    /// is subscribed, and the list is created on first use.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit collision)
    {
        if (OnCollision != null)
        {
            if (collisions == null)
            {
                collisions = new List<ControllerColliderHit>();
            }

            collisions.Add(collision);
        }
    }

    /// <summary>
    /// Needs Initialize first. Clear ends and destroys the running powerups and boosts before their
    /// lists are emptied. HitPoints and CurrentState go through their setters and may raise events,
    /// but isFlying is written directly and does not.
    /// </summary>
    public void Reset(GameSettings settings)
    {
        Clear();
        this.settings = settings;
        lastGroundPosition = _transform.position;

        movement = Vector3.zero;


        grindingIDs.Clear();

        GravityMultiplier = 1f;

        LimitsEnabled = false;

        Limits = Vector2.zero;



        activePowerups.Clear();

        activeBoosts.Clear();

        HitPoints = 1;

        StopGrinding();

        CurrentState = State.Grounded;

        StandingStillDisabled = false;

        stumblingTimer = 0f;

        standingStillTimer = 0f;

        animator.Reset();

        MaxJumpCount = 2;

        isFlying = false;

        FlyingEndedTimer = 0f;

        for (var i = 0; i < velocities.Length; ++i)
        {
            velocities[i] = 0f;
        }

        GrindingDisabled = false;

        CanCollectSuperSkateLetters = true;

        hasMinimumVelocity = false;

        trailEffect.Reset();

        isDrowning = false;
    }

    public void ResetMovement()
    {
        movement = Vector3.zero;
    }

    public void ResetStumble()
    {
        stumblingTimer = 0f;
    }
    /// <summary>
    /// Adding an ID twice has no extra effect. While GrindingDisabled is set, both adds and
    /// removals are ignored.
    /// </summary>
    public void SetGrinding(int id, bool active)
    {
        if (GrindingDisabled == false)
        {
            if (active == true)
            {
                grindingIDs.Add(id);
            }
            else
            {
                grindingIDs.Remove(id);
            }
        }
    }
    /// <summary>
    /// Lasts one UpdatePlayer, so callers must repeat it each frame they want the floor.
    /// </summary>
    public void SetMinimumVelocity(float force)
    {
        hasMinimumVelocity = true;
        minimumVelocity = force;
    }

    /// <summary>
    /// Zeroes movement so no leftover speed carries over from before the teleport.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        transform.position = position;
        ResetMovement();
    }

    public void StopGrinding()
    {
        grindingIDs.Clear();
    }

    /// <summary>
    /// An unforced stumble asks the hit listeners first, and a Damage of 0 or less cancels it. A
    /// stumble while the timer is still running is fatal. The timer restarts in both cases.
    /// </summary>
    public void Stumble(bool forceStumble = false)
    {
        if (forceStumble == false)
        {
            HitInfo hitInfo = new HitInfo();
            if (OnHit != null)
            {
                OnHit(this, hitInfo);
            }

            if (hitInfo.Damage <= 0)
            {
                return;
            }
        }

        if (stumblingTimer > 0)
        {
            HitPoints = 0;
            game.Session.TrySetDeathType(GameSession.GameDeathType.Stumble, _transform.position);
        }

        stumblingTimer = StumblingDuration;

        if (OnStumble != null)
        {
            OnStumble(this);
        }
    }

    /// <summary>
    /// The skin must be created first, because the animator loads its animations from the new skin.
    /// </summary>
    public void SwitchCharacter(Character character)
    {
        skinner.CreateSkin(character.Definition);
        animator.LoadAnimations(skinner.skin);
        skinner.skin.DynamicShadow = true;
    }

    /// <summary>
    /// After RemoveAt, i-- makes the element that slid into slot i get stepped in the same pass.
    /// Example: removing index 1 of three boosts steps the former index 2 next.
    /// </summary>
    public void UpdateBoosts()
    {
        for (var i = 0; i < activeBoosts.Count; ++i)
        {
            activeBoosts[i].Step();

            if (activeBoosts[i].IsFinished)
            {
                activeBoosts[i].End();
                activeBoosts[i].Destroy();
                activeBoosts.RemoveAt(i--);
            }
        }
    }

    /// <summary>
    /// Replays hits buffered by OnControllerColliderHit, in arrival order, then empties the buffer.
    /// </summary>
    public void UpdateCollisions()
    {
        if (collisions != null && OnCollision != null)
        {
            for (int i = 0; i < collisions.Count; ++i)
            {
                var collision = collisions[i];

                if (OnCollision != null)
                {
                    OnCollision(this, collision);
                }
            }
            collisions.Clear();
        }
    }

    /// <summary>
    /// The steps run in a fixed order: speed, gravity, move, z and limit correction, velocity
    /// history, grounding, state, then the timers and the active effects.
    /// </summary>
    public void UpdatePlayer()
    {
        if (DebugView.UpdatePlayer == true)
        {
            if (DebugView.FlyPlayer == true)
            {
                _transform.position += new Vector3(10f * Time.deltaTime, 0f, 0f);
                return;
            }

            colliderPivot.SetActive(true);
            controller.enabled = true;

            movement.x = MovementSpeed != null ? MovementSpeed() : 0f;
            movement.x += AdditionalMovement;

            // The cap applies to the stored upward speed before gravity is removed this frame.
            if (movement.y > settings.MaxJumpVelocity)
            {
                movement.y = settings.MaxJumpVelocity; // never faster jumping albeit a power-up
            }

            // Gravity is in units per second squared, scaled by GravityMultiplier, which Reset
            // sets to 1.
            movement.y -= Time.deltaTime * settings.Gravity * GravityMultiplier;

            if (hasMinimumVelocity == true && movement.y < minimumVelocity)
            {
                movement.y = minimumVelocity;
            }

            var lastPos = _transform.position;

            // Speed per second times frame time gives this frame's displacement. z is left at 0.
            Vector3 velocity = new Vector3(movement.x * Time.deltaTime, movement.y * Time.deltaTime);

            controller.Move(velocity);

            var pos = _transform.position;

            //plane z position should be 0
            if (!Mathf.Approximately(pos.z, 0f))
            {
                pos.z = 0f;
                _transform.position = pos;
            }

            // Limits.x is the lowest allowed y and Limits.y the highest. Reaching either edge also
            // stops vertical speed.
            if (LimitsEnabled == true)
            {
                Vector3 position = pos;

                if (position.y < Limits.x)
                {
                    position.y = Limits.x;
                    movement.y = 0f;
                }
                else if (position.y > Limits.y)
                {
                    position.y = Limits.y;
                    movement.y = 0f;
                }

                _transform.position = position;
            }

            //last velocity
            var newPos = _transform.position;
            // Measured after the z and limit corrections, so it is the displacement that really
            // happened.
            lastVelocity.x = newPos.x - lastPos.x;
            lastVelocity.y = newPos.y - lastPos.y;
            lastVelocity.z = 0f;

            //standing still handling
            for (int i = velocities.Length - 1; i >= 1; i--)
            {
                velocities[i] = velocities[i - 1];
            }

            velocities[0] = lastVelocity.x;
            // Example: five frames of 0.002 each sum to exactly 0.01, which still counts as
            // standing still.
            float sumvelocity = 0f;
            for (int i = 0; i < velocities.Length; ++i)
            {
                sumvelocity += velocities[i];
            }

            bool touchedGround;
            // The only per-frame call, which keeps the grace counter at one step per frame.
            var isGrounded = IsGrounded(out touchedGround);

            // Once dead, StandingStill keeps its last value.
            if (!IsDead)
            {
                StandingStill = isGrounded && sumvelocity <= 0.01f && StandingStillDisabled == false && FlyingEndedTimer <= 0.5f;
            }

            // Uses the controller's real ground contact, not the grace period. This clears
            // vertical speed and the jump count and records the respawn-style ground position.
            if (touchedGround == true)
            {
                movement.y = 0f;
                jumpCounter = 0;
                lastGroundPosition = transform.position;
            }

            // Priority order: Dead, then StandingStill, Grinding, Grounded and finally InAir.
            CurrentState = IsDead ? State.Dead : StandingStill ? State.StandingStill : IsGrinding ? State.Grinding : isGrounded ? State.Grounded : State.InAir;

            animator.UpdateAnimation();

            if (IsFlying == false && FlyingEndedTimer > 0f)
            {
                FlyingEndedTimer -= Time.deltaTime;
            }

            // Runs after the state update, so timers and effects see this frame's state.
            UpdateStumbling();

            UpdateStandingStill();

            UpdatePowerups();

            UpdateBoosts();

            UpdateCollisions();

            // Clears the floor, so SetMinimumVelocity holds for one frame only.
            if (hasMinimumVelocity == true)
            {
                hasMinimumVelocity = false;
            }

            if (trailEffect.gameObject.activeSelf == true)
            {
                trailEffect.UpdateEffect();
            }
        }
    }

    public void UpdatePowerups()
    {
        for (var i = 0; i < activePowerups.Count; ++i)
        {
            activePowerups[i].Step();

            if (activePowerups[i].IsFinished)
            {
                activePowerups[i].End();
                activePowerups[i].Destroy();
                activePowerups.RemoveAt(i--);
            }
        }
    }


    /// <summary>
    /// Counts down the 0.5 second grace. Once it has run out, standing still is fatal.
    /// </summary>
    private void UpdateStandingStill()
    {
        if (standingStillTimer > 0)
        {
            standingStillTimer -= Time.deltaTime;
        }
        else if (StandingStill)
        {
            HitPoints = 0;
        }
    }

    /// <summary>
    /// When no stumble is running and the player is standing still, this also zeroes hit points.
    /// </summary>
    private void UpdateStumbling()
    {
        if (stumblingTimer > 0)
        {
            stumblingTimer -= Time.deltaTime;
        }
        else if (StandingStill)
        {
            HitPoints = 0;
        }
    }

    /// <summary>
    /// Unlike ActivateBoost, this raises an event after the powerup is added. PowerupAllowed is not
    /// checked here.
    /// </summary>
    public void UsePowerup(Game game, Powerup powerup)
    {
        powerup.Begin(game, this);

        activePowerups.Add(powerup);

        if (PowerupUsed != null)
        {
            PowerupUsed(this, powerup);
        }
    }

    /// <summary>
    /// UpdatePlayer picks one of these each frame, in the priority order Dead, StandingStill,
    /// Grinding, Grounded, InAir.
    /// </summary>
    public enum State
    {
        Grounded,
        Grinding,
        InAir,
        StandingStill,
        Dead
    }

    /// <summary>
    /// A class, so changes that listeners make to Damage are seen by the caller afterwards.
    /// </summary>
    public class HitInfo
    {
        public int Damage = 1;
    }
}
