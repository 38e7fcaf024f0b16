using UnityEngine;

/// <summary>
/// A powerup lying in the level. Picking it up (the player running through it, a pet or the
/// rocket's vacuum) uses the powerup of PowerupGUID from the PowerupDatabase.
/// </summary>
public class PowerupItem : GameElementTraits
{
	public string PowerupGUID;

	public GameObject pivot;

	private Game game;
	private bool isPickedUp;

	public bool IsPickedUp
	{
		get { return isPickedUp; }
	}

	protected override void GameEntered(Game game, int moduleIndex)
	{
		this.game = game;
		isPickedUp = false;

		if (pivot != null)
			pivot.SetActive(true);
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (game != null && collider.gameObject == game.Player.gameObject)
			PickUp();
	}

	public void PickUp()
	{
		if (isPickedUp || game == null)
			return;

		isPickedUp = true;

		if (pivot != null)
			pivot.SetActive(false);

		game.UsePowerup(PowerupGUID, game.Player);
	}
}
