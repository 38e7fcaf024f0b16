using UnityEngine;

/// <summary>
/// Lets the player fly: no gravity, steered up or down towards a point each frame, and lands him
/// again on End.
/// </summary>
public class FlyLogic
{
	private const float Steering = 6f;

	private Game game;
	private GamePlayer player;

	private bool active;
	private bool setFlying;
	private bool disableGrinding;

	public FlyLogic(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
	}

	/// <summary>
	/// setFlying marks the player as flying (IsFlying) for the duration; disableGrinding keeps him
	/// off the rails he passes.
	/// </summary>
	public void Begin(Vector3 position, float duration, bool setFlying, bool disableGrinding)
	{
		active = true;
		this.setFlying = setFlying;
		this.disableGrinding = disableGrinding;

		player.GravityMultiplier = 0f;
		player.ResetStumble();
		player.StandingStillDisabled = true;
		player.Movement = new Vector3(player.Movement.x, 0f, 0f);

		if (setFlying)
			player.IsFlying = true;

		if (disableGrinding)
		{
			player.StopGrinding();
			player.GrindingDisabled = true;
		}
	}

	/// <summary>
	/// The vertical speed is set so the player closes the height difference smoothly; forward
	/// speed stays the run's.
	/// </summary>
	public void FlyTowards(Vector3 position)
	{
		if (!active)
			return;

		Vector3 movement = player.Movement;
		movement.y = (position.y - player.transform.position.y) * Steering;
		player.Movement = movement;
	}

	/// <summary>
	/// True when there is ground below the player to land on.
	/// </summary>
	public bool IsAboveGround()
	{
		RaycastHit hit;
		return Physics.Raycast(new Ray(player.transform.position + new Vector3(0f, 0.5f, 0f), Vector3.down), out hit, 100f);
	}

	public void End()
	{
		if (!active)
			return;

		active = false;

		player.GravityMultiplier = 1f;

		if (setFlying)
			player.IsFlying = false;

		if (disableGrinding)
			player.GrindingDisabled = false;

		player.StandingStillDisabled = false;
	}
}
