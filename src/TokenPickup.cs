using UnityEngine;

/// <summary>
/// The run's token, placed ahead of the player when the TokenManager lets it spawn. Running
/// through it, or the rocket's vacuum flying over it, picks it up for the TokenManager.
/// </summary>
public class TokenPickup : GameElementTraits
{
	public GameObject pivot;

	private Game game;

	protected override void GameEntered(Game game, int moduleIndex)
	{
		this.game = game;
		pivot.SetActive(true);
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (game != null && collider.gameObject == game.Player.gameObject)
			PickUp();
	}

	public void PickUp()
	{
		if (game != null && pivot.activeSelf)
		{
			pivot.SetActive(false);
			game.Director.UserSettings.Tokens.PickupToken();
		}
	}
}
