using System;
using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// A powerup the player uses in a run. Game.UsePowerup creates one from the PowerupDatabase and
/// GamePlayer steps it every frame until its Logic ends; then it is ended and destroyed.
/// </summary>
public abstract class Powerup : MonoBehaviour
{
	public PowerupType powerupType;

	protected Game game;
	protected GamePlayer player;

	private Fiber logic;
	private bool ended;

	public event Action<Powerup> OnEnded;

	public bool IsFinished
	{
		get { return logic == null || logic.IsTerminated; }
	}

	public void Begin(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
		ended = false;

		gameObject.SetActive(true);
		transform.position = player.transform.position;

		logic = new Fiber(Logic(), FiberBucket.Manual);

		Started();
	}

	/// <summary>
	/// Ends the powerup once; a later call (the player ending a finished powerup) does nothing.
	/// </summary>
	public void End()
	{
		if (ended)
			return;

		ended = true;

		if (logic != null)
			logic.Terminate();

		Ended();

		if (OnEnded != null)
			OnEnded(this);
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	public void Step()
	{
		if (logic != null && !logic.IsTerminated)
			logic.Step();
	}

	/// <summary>
	/// Told the meters skated while this powerup is active, for the skate-with missions.
	/// </summary>
	public virtual void SkateDistanceChanged(int delta)
	{
	}

	protected abstract void Started();

	protected abstract void Ended();

	protected abstract IEnumerator Logic();
}
