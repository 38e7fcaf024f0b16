using System;
using UnityEngine;

/// <summary>
/// The instructions of the tutorial run: each step asks for a jump of a number of taps (1 a jump,
/// 2 a double jump, ...). A jump short of it ticks, the asked one completes the step, a hit fails
/// it. After the last step the tutorial is done for good and saved so.
/// </summary>
public class InGameTutorial : MonoBehaviour
{
	[Serializable]
	public class Step
	{
		/// <summary>
		/// The localization key of the instruction.
		/// </summary>
		public string text;
		public int jumps = 1;
	}

	public UILabel label;
	public Step[] steps;

	Game game;
	GamePlayer player;
	int step;

	public int CurrentStep
	{
		get { return step; }
	}

	public void Initialize(Game game)
	{
		this.game = game;
	}

	void OnEnable()
	{
		step = 0;
		ShowStep();
	}

	void OnDisable()
	{
		Listen(null);
	}

	void Listen(GamePlayer newPlayer)
	{
		if (player != null)
		{
			player.Jumped -= HandleJumped;
			player.OnHit -= HandleHit;
		}
		player = newPlayer;
		if (player != null)
		{
			player.Jumped += HandleJumped;
			player.OnHit += HandleHit;
		}
	}

	void ShowStep()
	{
		if (step < steps.Length)
		{
			label.text = Language.Get(steps[step].text);
		}
	}

	void HandleJumped(GamePlayer player, int jumpCounter)
	{
		if (step >= steps.Length)
		{
			return;
		}

		if (jumpCounter < steps[step].jumps)
		{
			game.Director.Sounds.tutorialStepTick.Play();
			return;
		}

		game.Director.Sounds.tutorialStepComplete.Play();
		step++;
		if (step < steps.Length)
		{
			ShowStep();
		}
		else
		{
			Complete();
		}
	}

	void HandleHit(GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		game.Director.Sounds.tutorialStepFail.Play();
	}

	void Complete()
	{
		Listen(null);
		game.Director.UserSettings.TutorialActive = false;
		game.SaveUserSettings();
		game.GameMenu.GetView<InGameUI>().RefreshTutorial();
	}

	void Update()
	{
		// The player of the run is listened to once it is there.
		if (game != null && player != game.Player && step < steps.Length)
		{
			Listen(game.Player);
		}
	}
}
