using System.Collections;
using Fibers;

/// <summary>
/// A boost active for a whole run (Rebound, RainbowAbility). GamePlayer.ActivateBoost begins it
/// and steps it every frame until its Logic ends or the run is cleared.
/// </summary>
public abstract class BoostBehaviour
{
	protected Game game;
	protected GamePlayer player;

	private Fiber logic;
	private bool ended;

	public bool IsFinished
	{
		get { return logic == null || logic.IsTerminated; }
	}

	public void Begin(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
		ended = false;

		logic = new Fiber(Logic(), FiberBucket.Manual);

		Started();
	}

	public void End()
	{
		if (ended)
			return;

		ended = true;

		if (logic != null)
			logic.Terminate();

		Ended();
	}

	/// <summary>
	/// Drops what the boost holds; it is not used again after this.
	/// </summary>
	public void Destroy()
	{
		logic = null;
	}

	public void Step()
	{
		if (logic != null && !logic.IsTerminated)
			logic.Step();
	}

	/// <summary>
	/// Asked when the run is about to end; a boost may cancel the game over. Boosts with a higher
	/// priority are asked first.
	/// </summary>
	public virtual void OnGameOver(ref bool cancelGameover)
	{
	}

	public virtual int OnGameOverPriority()
	{
		return 0;
	}

	protected abstract void Started();

	protected abstract void Ended();

	protected abstract IEnumerator Logic();
}
