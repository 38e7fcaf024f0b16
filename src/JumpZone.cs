using UnityEngine;

/// <summary>
/// Lets the player be jumped once per game entry, on the first trigger contact.
/// </summary>
public class JumpZone : GameElementTraits {

	private Game game;
	private bool isHit;

	#region GameElementTraits overrides

	/// <summary>
	/// Note that the name of this method is slightly misleading - it is called *every* time the game is entered
	/// It is not, however, called between modules so this is as close as we can get to GameModuleEntered
	/// </summary>
	protected override void GameEntered(Game game, int moduleIndex) {
		this.game = game;
		// Clear the flag on every game entry so the zone can fire again after a restart.
		this.isHit = false;
	}

	#endregion

	//---- [UnityEvent Handlers] -------------------------------------------------------------------

	/// <summary>
	/// This handler is registered for the following UnityEvent: 
	/// - Collider.OnTriggerEnter
	/// </summary>
	private void PlayerHitTrigger(Collider collider) {	
		// Later contacts in the same game are ignored, so the player is jumped at most once.
		if (!isHit) {
			isHit = true;
			game.Player.Jump (true);
		}
	}

}
