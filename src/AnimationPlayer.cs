/*
 * Plays and cross-fades entries from a character animation database on a Unity Animation
 * component, and drives morph-channel animators from the same weights. Initialize and
 * LoadGameAnimations attach clips and build one AnimState per entry that has a clip. Play puts
 * entries into a queue whose head is faded in. Each Update, UpdateAnimation raises the head's
 * Blend and lowers every other state's Blend, advances their clocks, normalises weights to sum to
 * one and pops the head near its end. Morph channels are then zeroed and re-accumulated from every
 * weighted state. LateUpdate samples the Animation and raises OnLateUpdate and OnUpdated while it
 * is playing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animation player handles playback and blending of animations
/// </summary>
public class AnimationPlayer : MonoBehaviour
{
	/// <summary>
	/// Runtime state for one database entry. Blend is an unnormalised 0..1 fade level; Time is this
	/// entry's own playback clock, which UpdateAnimation copies into the Unity AnimationState.
	/// </summary>
	public class AnimState
	{
		public AnimationDatabase.AnimationEntry Anim { get; set; }

		public float Blend { get; set; }

		public float BlendDuration { get; set; }

		/// <summary>
		/// Acts only on a change. It mirrors the flag onto State and zeroes the weight on disable,
		/// so a disabled clip contributes nothing to the pose or to the morphs.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if (enabled != value)
				{
					enabled = value;
					if (State != null)
					{
						State.enabled = enabled;
						if (!enabled)
						{
							State.weight = 0f;
						}
					}
				}
			}
		}

		/// <summary>
		/// Loop and Length are cached from the clip when the state is created. Length is 0 when the
		/// AnimationState has no clip.
		/// </summary>
		public bool Loop;

		public float Length;

		public AnimationState State { get; set; }

		public float Time { get; set; }

		private bool enabled;
	}

	public CharacterAnimationDatabase database;

	public MorphAnimator morphAnimator;

	public MorphAnimator[] additionalMorphAnimator;

	private const float MorphFPS = 25f;

	/// <summary>
	/// Play queue. Index 0 is the head being faded in; later entries wait until UpdateAnimation
	/// removes the head.
	/// </summary>
	private List<AnimationDatabase.AnimationEntry> activeAnimations = new List<AnimationDatabase.AnimationEntry>();

	private Animation animation;

	public Animation AnimationComponent
	{
		get
		{
			return animation;
		}
	}

	public AnimationDatabase.AnimationEntry CurrentAnimation
	{
		get
		{
			return (activeAnimations.Count != 0) ? activeAnimations[0] : null;
		}
	}

	private string currentDatabaseType;

	private AnimationDatabase.AnimationEntry lastPlayedAnimation;

	private List<AnimState> states = new List<AnimState>();

	public List<AnimState> States
	{
		get
		{
			return states;
		}
	}

	/// <summary>
	/// Scales how fast each state's Time advances in UpdateAnimation, and is copied to every
	/// AnimationState.speed on change. The backing field is 0 until Initialize sets it to 1.
	/// </summary>
	public float TimeScale
	{
		get
		{
			return timeScale;
		}
		set
		{
			if (timeScale != value)
			{
				timeScale = value;
				for (int i = 0; i < states.Count; i++)
				{
					states[i].State.speed = timeScale;
				}
			}
		}
	}

	/// <summary>
	/// Called after updates are performed
	/// </summary>
	public event System.Action OnUpdated;

	/// <summary>
	/// Helper to get animation by name
	/// </summary>
	public AnimationDatabase.AnimationEntry GetAnimation(string animName)
	{
		return database.GetAnimation(animName);
	}

	/// <summary>
	/// Returns current time of the animation (or zero if not available)
	/// </summary>
	public float GetTime(AnimationDatabase.AnimationEntry anim)
	{
		// Returns the first matching state's clock; 0 when the entry has no state, which reads the
		// same as the clip start.
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i].Anim == anim)
			{
				return states[i].Time;
			}
		}
		return 0f;
	}

	/// <summary>
	/// Sets time of the animation
	/// </summary>
	public void SetTime(AnimationDatabase.AnimationEntry anim, float time)
	{
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i].Anim == anim)
			{
				// Writes both clocks so Unity's state matches immediately rather than at the next
				// UpdateAnimation.
				states[i].Time = time;
				states[i].State.time = time;
				break;
			}
		}
	}

	/// <summary>
	/// Returns whether the game animations are loaded
	/// </summary>
	public bool AreGameAnimationsLoaded()
	{
		return database.GameAnimationDatabase != null;
	}

	/// <summary>
	/// Initialize animation player with given animation database
	/// </summary>
	public void Initialize(string databaseType, Animation animation, bool force = false)
	{
		// Rebuilds only for a different database type or when forced. states.Clear drops
		// game-animation states too, and only menu states are recreated.
		if (currentDatabaseType != databaseType || force)
		{
			currentDatabaseType = databaseType;
			this.animation = animation;
			database.Initialize();
			database.LoadAndAttachMenuAnimations(databaseType, animation, force);
			states.Clear();
			CreateAnimationStates(database.MenuAnimationDatabase.animations);
			// Assigned to the field rather than the property, so AnimationState speeds are left
			// untouched.
			timeScale = 1f;
		}
	}

	/// <summary>
	/// Attaches the menu database already in memory to a new Animation and appends its states.
	/// currentDatabaseType and timeScale are not changed.
	/// </summary>
	public void InitializeFromAlreadyLoadedDatabase(Animation animation)
	{
		this.animation = animation;
		database.MenuAnimationDatabase.AttachToAnimation(this.animation);
		CreateAnimationStates(database.MenuAnimationDatabase.animations);
	}

	/// <summary>
	/// Loads game animations
	/// </summary>
	public void LoadGameAnimations()
	{
		// Loads only once; the game states are appended after the menu states.
		if (!AreGameAnimationsLoaded())
		{
			database.LoadGameAnimationDatabaseAndAttachToAnimation(animation);
			CreateAnimationStates(database.GameAnimationDatabase.animations);
		}
	}

	/// <summary>
	/// Unloads game animations
	/// </summary>
	public void UnloadGameAnimations()
	{
		if (AreGameAnimationsLoaded())
		{
			// States are removed before the database detaches the clips they refer to.
			DestroyAnimationStates(database.GameAnimationDatabase.animations);
			database.UnloadGameAnimationDatabaseAndDetachFromAnimation(animation);
		}
	}

	/// <summary>
	/// Stops all animations
	/// </summary>
	public void Stop()
	{
		animation.Stop();
		for (int i = 0; i < states.Count; i++)
		{
			AnimState animState = states[i];
			animState.State.weight = 0f;
			// Blend 0 means a later Play of a non-looping clip rewinds it to time zero.
			animState.Blend = 0f;
		}
		activeAnimations.Clear();
	}

	/// <summary>
	/// Play specified animation
	/// </summary>
	public void Play(AnimationDatabase.AnimationEntry anim, bool enqueue = false, float blendDuration = 0f, bool instant = false)
	{
		// Returns before the queue is cleared, so a null entry leaves the current playback
		// running.
		if (anim == null)
		{
			return;
		}
		if (!enqueue)
		{
			// Replacing the queue makes anim the head. Previous states keep their Blend and fade
			// out in UpdateAnimation.
			activeAnimations.Clear();
		}
		lastPlayedAnimation = anim;
		if (animation == null)
		{
			// Lazily initialises with a fixed database type and the skin's Animation when none has
			// been set.
			Initialize("Scooter", GetComponent<GamePlayerSkin>().animation);
		}
		for (int i = 0; i < states.Count; i++)
		{
			AnimState animState = states[i];
			if (animState.Anim == anim)
			{
				if (!instant)
				{
					// A blendDuration above 0.001 overrides the entry default; for example,
					// passing 0 uses anim.blendDuration. With instant, a duration of 0 makes the
					// state fully blended in a single frame.
					animState.BlendDuration = ((!(blendDuration > 0.001f)) ? anim.blendDuration : blendDuration);
				}
				else
				{
					animState.BlendDuration = 0f;
				}
				// Rewinds a non-looping clip only when it has fully faded out. Replaying a clip
				// that is still visible continues from its current time.
				if (animState.State.wrapMode != WrapMode.Loop && animState.Blend <= 0.001f)
				{
					animState.Time = 0f;
				}
				break;
			}
		}
		// Queued even if no state matches; UpdateAnimation then finds no head state.
		activeAnimations.Add(anim);
	}

	/// <summary>
	/// Active states use the per-play BlendDuration, otherwise the entry default. Non-looping clips
	/// are capped at the clip length; for example, a 1 s blend on a 0.5 s clip gives 0.5. A null
	/// state gives 0.1.
	/// </summary>
	private float GetBlendDuration(AnimState state, bool active)
	{
		if (state == null)
		{
			return 0.1f;
		}
		float duration = ((!active) ? state.Anim.blendDuration : state.BlendDuration);
		return (state.State.wrapMode != WrapMode.Loop) ? Mathf.Min(duration, state.Anim.clip.length) : duration;
	}

	/// <summary>
	/// Force specific animation update (this will update in the same frame)
	/// </summary>
	public void ForceUpdate()
	{
		Update();
	}

	/// <summary>
	/// Entries without a clip are skipped. The AnimationState is looked up by entry name, so the
	/// clip must already be attached under that name.
	/// </summary>
	private void CreateAnimationStates(List<AnimationDatabase.AnimationEntry> animations)
	{
		for (int i = 0; i < animations.Count; i++)
		{
			AnimationDatabase.AnimationEntry animationEntry = animations[i];
			if (animationEntry.clip != null)
			{
				AnimState animState = new AnimState();
				animState.Anim = animationEntry;
				animState.Blend = 0f;
				animState.State = animation[animationEntry.name];
				animState.Time = 0f;
				if (animState.State.clip != null)
				{
					animState.Loop = animState.State.clip.wrapMode == WrapMode.Loop;
					animState.Length = animState.State.clip.length;
				}
				else
				{
					animState.Loop = false;
					animState.Length = 0f;
				}
				states.Add(animState);
			}
		}
	}

	private void DestroyAnimationStates(List<AnimationDatabase.AnimationEntry> animations)
	{
		for (int i = 0; i < animations.Count; i++)
		{
			AnimationDatabase.AnimationEntry animationEntry = animations[i];
			for (int j = 0; j < states.Count; j++)
			{
				if (states[j].Anim == animationEntry)
				{
					// Removes only the first state per entry.
					states.RemoveAt(j);
					break;
				}
			}
		}
	}

	private void Update()
	{
		if (DebugView.UpdateAnimations)
		{
			UpdateAnimation();
			// Morph channels are summed across states, so every animator is zeroed before the
			// accumulation below. Additional animators are reset only when the main one is set.
			if (morphAnimator != null)
			{
				ResetMorphAnimator(morphAnimator);
				if (additionalMorphAnimator.Length > 0)
				{
					for (int i = 0; i < additionalMorphAnimator.Length; i++)
					{
						ResetMorphAnimator(additionalMorphAnimator[i]);
					}
				}
				for (int j = 0; j < states.Count; j++)
				{
					AnimState animState = states[j];
					if (animState.Enabled && animState.State != null && animState.State.weight > 0.001f)
					{
						// Uses the normalised weight, so morph contributions mix in the same
						// proportions as the bones. States at or below 0.001 are skipped.
						PlayMorphAnimator(animState.Anim, animState.Time, animState.State.weight, animState.State.wrapMode == WrapMode.Loop);
					}
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (DebugView.UpdateAnimations && AnimationComponent != null)
		{
			// Sample applies the pose now, so the callbacks below see this frame's result; for
			// example, AnimationScaleResetter overwrites scales after it.
			AnimationComponent.Sample();
			if (AnimationComponent.isPlaying)
			{
				if (OnLateUpdate != null)
				{
					OnLateUpdate();
				}
				if (this.OnUpdated != null)
				{
					this.OnUpdated();
				}
			}
		}
	}

	/// <summary>
	/// Called after animation is updated (only available during late updates)
	/// </summary>
	public System.Action OnLateUpdate;

	private float timeScale;

	private void UpdateAnimation()
	{
		// Caps the step at 0.1 s, so a 0.25 s hitch advances blends and clocks by only 0.1.
		float deltaTime = Mathf.Min(0.1f, Time.deltaTime);
		AnimationDatabase.AnimationEntry head = ((activeAnimations.Count != 0) ? activeAnimations[0] : null);
		float totalBlend = 0f;
		AnimState headState = null;
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i].Anim == head)
			{
				headState = states[i];
				break;
			}
		}
		// Outgoing states fade at the head's rate. An empty queue or a head without a state gives
		// 0.1 s, which is 10 per second.
		float blendDuration = GetBlendDuration(headState, true);
		// With a duration at or below 0.001 the rate is 0, so the fade-out below subtracts 1: an
		// instant cut.
		float fadeOutRate = ((!(blendDuration > 0.001f)) ? 0f : (1f / blendDuration));
		for (int i = 0; i < states.Count; i++)
		{
			AnimState state = states[i];
			if (head == state.Anim)
			{
				headState = state;
				// When the head starts from zero blend, its stored Time is pushed into the
				// AnimationState, which is then enabled.
				if (state.Blend <= 0.001f)
				{
					state.State.time = state.Time;
					state.State.enabled = true;
					state.Time = state.State.time;
				}
				float fadeInDuration = GetBlendDuration(state, true);
				// Example: a 0.25 s fade with a 0.02 s step adds 0.08 per frame, reaching 1 after
				// about 13 frames.
				state.Blend += ((!(fadeInDuration > 0.001f)) ? 1f : (deltaTime / fadeInDuration));
			}
			else
			{
				state.Blend -= ((!(fadeOutRate > 0.001f)) ? 1f : (deltaTime * fadeOutRate));
			}
			state.Blend = Mathf.Clamp01(state.Blend);
			totalBlend += state.Blend;
			// Only visible states advance their clocks. Looping clips wrap (length 2, time 2.3
			// becomes 0.3); others hold at Length.
			if (state.Blend > 0f)
			{
				state.Time += deltaTime * TimeScale;
				if (state.Time > state.Length)
				{
					if (state.Loop)
					{
						state.Time %= state.Length;
					}
					else
					{
						state.Time = state.Length;
					}
				}
			}
		}
		// When every Blend is 0, the weights are left as they are.
		if (totalBlend > 0f)
		{
			for (int j = 0; j < states.Count; j++)
			{
				AnimState state = states[j];
				// Going through the property zeroes the weight of states that have faded to 0.
				state.Enabled = state.Blend > 0f;
				if (state.Enabled && state.State != null && state.State.enabled != state.Enabled)
				{
					state.State.enabled = state.Enabled;
				}
				if (state.Enabled)
				{
					// Normalises the weights, e.g. head 0.6 and outgoing 0.8 sum to 1.4, giving
					// weights 0.43 and 0.57.
					state.State.weight = state.Blend / totalBlend;
					state.State.time = state.Time;
				}
			}
		}
		if (headState != null)
		{
			// The head counts as done once its time reaches the clip length minus the next queued
			// entry's blend, or minus its own blend when alone. For example, length 3 with a 0.5 s
			// follow-up is done at 2.5, so the cross-fade overlaps the end.
			bool isHeadDone = ((activeAnimations.Count <= 1) ? (headState.Time >= head.clip.length - head.blendDuration) : (headState.Time >= head.clip.length - activeAnimations[1].blendDuration));
			// Loop heads are never popped. ClampForever heads are popped only when something is
			// queued behind them. Other wrap modes are popped when done, which can empty the queue
			// and fade everything out.
			if (isHeadDone && ((headState.State.wrapMode == WrapMode.ClampForever && activeAnimations.Count > 1) || (headState.State.wrapMode != WrapMode.Loop && headState.State.wrapMode != WrapMode.ClampForever)))
			{
				activeAnimations.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Values below min are raised to min, then wrapped into the range; e.g. min 1, max 3, t 4.5
	/// gives 3.5 % 2 + 1 = 2.5.
	/// </summary>
	private float Wrap(float t, float min, float max)
	{
		if (t < min)
		{
			t = min;
		}
		return (t - min) % (max - min) + min;
	}

	private void ModifyMorphAnimator(MorphDatabase.MorphFile morphAnimation, MorphAnimator morph, float time, float weight)
	{
		// Adds rather than sets, over the smaller of the two channel counts. Channels without keys
		// are skipped.
		for (int i = 0; i < Mathf.Min(morphAnimation.channelAnimations.Count, morph.channels.Length); i++)
		{
			if (morphAnimation.channelAnimations[i] != null && morphAnimation.channelAnimations[i].Times != null && morphAnimation.channelAnimations[i].Times.Length != 0)
			{
				morph.channels[i] += morphAnimation.channelAnimations[i].GetFloat(time) * weight;
			}
		}
	}

	/// <summary>
	/// Update morph animator
	/// </summary>
	public void PlayMorphAnimator(AnimationDatabase.AnimationEntry anim, float time, float weight, bool wrap)
	{
		if (anim.morphFile == null)
		{
			return;
		}
		// Morph frames are converted to seconds at 25 fps; e.g. frames 50..100 become 2..4 s, and
		// an animation time of 1.5 maps to 3.5.
		float startTime = anim.morphStartFrame / MorphFPS;
		float endTime = anim.morphEndFrame / MorphFPS;
		float morphTime = startTime + time;
		float t;
		if (!wrap)
		{
			t = Mathf.Clamp(morphTime, startTime, endTime);
		}
		else
		{
			t = Wrap(morphTime, startTime, endTime);
		}
		ModifyMorphAnimator(anim.morphFile, morphAnimator, t, weight);
		if (additionalMorphAnimator != null && anim.additionalMorphFiles != null && additionalMorphAnimator.Length > 0 && anim.additionalMorphFiles.Length > 0)
		{
			// Pairs additional animators with additional morph files by index, stopping at the
			// shorter array.
			for (int i = 0; i < additionalMorphAnimator.Length; i++)
			{
				if (i >= anim.additionalMorphFiles.Length)
				{
					break;
				}
				ModifyMorphAnimator(anim.additionalMorphFiles[i], additionalMorphAnimator[i], t, weight);
			}
		}
	}

	public void ResetMorphAnimator(MorphAnimator morph)
	{
		for (int i = 0; i < morph.channels.Length; i++)
		{
			morph.channels[i] = 0f;
		}
	}
}
