using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the player's animations on his skin from what he does: run, jump, double and triple
/// jump, grind, fall, fly, stumble and die, and the fall down the alley after a crash.
/// </summary>
public class GamePlayerAnimator : MonoBehaviour
{
	public string runAnimation = "Run";
	public string jumpAnimation = "Jump";
	public string doubleJumpAnimation = "DoubleJump";
	public string tripleJumpAnimation = "TripleJump";
	public string inAirAnimation = "InAir";
	public string grindAnimation = "Grind";
	public string flyAnimation = "Fly";
	public string stumbleAnimation = "Stumble";
	public string deadAnimation = "Dead";
	public string fallingDownAnimation = "FallingDown";
	public string fallingDownLandAnimation = "FallingDownLand";

	private GamePlayer player;
	private GamePlayerSkin skin;
	private AnimationDatabase.AnimationEntry current;
	private bool fallingDown;
	private bool jumping;

	private AnimationPlayer AnimationPlayer
	{
		get { return skin != null ? skin.animationPlayer : null; }
	}

	public void Initialize()
	{
		player = GetComponent<GamePlayer>();
		player.Jumped += HandleJumped;
		player.OnStumble += HandleStumble;
	}

	public void LoadAnimations(GamePlayerSkin skin)
	{
		this.skin = skin;
		skin.LoadAnimations(null);
		current = null;
	}

	public void Reset()
	{
		current = null;
		fallingDown = false;
		jumping = false;

		if (AnimationPlayer != null)
			AnimationPlayer.TimeScale = 1f;

		Play(runAnimation, 0f);
	}

	/// <summary>
	/// Called once a frame by the player after his state is known.
	/// </summary>
	public void UpdateAnimation()
	{
		if (AnimationPlayer == null || fallingDown)
			return;

		switch (player.CurrentState)
		{
			case GamePlayer.State.Dead:
				Play(deadAnimation, 0.1f);
				break;
			case GamePlayer.State.Grinding:
				jumping = false;
				Play(grindAnimation, 0.1f);
				break;
			case GamePlayer.State.InAir:
				if (player.IsFlying)
					Play(flyAnimation, 0.2f);
				else if (!jumping)
					Play(inAirAnimation, 0.2f);
				break;
			default:
				jumping = false;
				Play(player.IsStumbling ? stumbleAnimation : runAnimation, 0.15f);
				break;
		}
	}

	public void StartFallingDown()
	{
		fallingDown = true;
		Play(fallingDownAnimation, 0f);
	}

	/// <summary>
	/// The character's own yell.
	/// </summary>
	public void PlayFallingDownSound()
	{
		SoundDatabase sounds = GameDirector.Instance.Sounds;

		switch (skin.characterType)
		{
			case CharacterType.Christy:
				sounds.christyYell.Play();
				break;
			case CharacterType.Kuro:
				sounds.kuroYell.Play();
				break;
			default:
				sounds.boyYell.Play();
				break;
		}
	}

	/// <summary>
	/// Plays the landing and waits until it is over.
	/// </summary>
	public IEnumerator StopFallingDown()
	{
		AnimationDatabase.AnimationEntry land = Play(fallingDownLandAnimation, 0f);

		if (land == null)
			yield break;

		while (AnimationPlayer.CurrentAnimation == land)
			yield return null;
	}

	public void EndFallingDown()
	{
		fallingDown = false;
		current = null;
		Play(runAnimation, 0f);
	}

	private void HandleJumped(GamePlayer player, int jumpCounter)
	{
		if (AnimationPlayer == null || fallingDown)
			return;

		jumping = true;
		string name = jumpCounter == 3 ? tripleJumpAnimation : jumpCounter == 2 ? doubleJumpAnimation : jumpAnimation;

		// A jump restarts even when the same jump is playing; the in-air loop follows it.
		current = null;
		Play(name, 0.05f);

		AnimationDatabase.AnimationEntry inAir = AnimationPlayer.GetAnimation(inAirAnimation);
		if (inAir != null)
			AnimationPlayer.Play(inAir, true, 0f, false);
	}

	private void HandleStumble(GamePlayer player)
	{
		if (AnimationPlayer != null && !fallingDown && !player.IsDead)
		{
			current = null;
			Play(stumbleAnimation, 0.05f);
		}
	}

	private AnimationDatabase.AnimationEntry Play(string name, float blendDuration)
	{
		if (AnimationPlayer == null)
			return null;

		AnimationDatabase.AnimationEntry anim = AnimationPlayer.GetAnimation(name);

		if (anim != null && anim != current)
		{
			current = anim;
			AnimationPlayer.Play(anim, false, blendDuration, blendDuration <= 0f);
		}

		return anim;
	}
}
