using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The selected pet's behaviour. It follows the player and helps him while a run is played, and
/// stands still beside the main menu otherwise.
/// </summary>
public abstract class PetBehaviour : MonoBehaviour
{
	protected Game game;
	protected GamePlayer gamePlayer;

	private Fiber logic;

	private void Update()
	{
		if (game == null)
		{
			game = FindObjectOfType<Game>();

			if (game == null)
				return;
		}

		bool playing = game.CurrentState == Game.State.Playing && game.Player != null && !game.IsLoading;

		if (playing && logic == null)
		{
			gamePlayer = game.Player;
			transform.position = gamePlayer.transform.position - new Vector3(0.5f, 0f, 0.2f);

			logic = new Fiber(Logic(), FiberBucket.Manual);
			Started();
		}
		else if (!playing && logic != null)
		{
			logic.Terminate();
			logic = null;
			Ended();
		}

		if (logic != null && !game.Paused)
			logic.Step();
	}

	private void OnDisable()
	{
		if (logic != null)
		{
			logic.Terminate();
			logic = null;
			Ended();
		}
	}

	protected abstract void Started();

	protected abstract void Ended();

	protected abstract IEnumerator Logic();
}
