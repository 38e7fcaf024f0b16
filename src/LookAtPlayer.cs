/*
 * Turns a pivot toward a point just ahead of and above the player, easing the rotation each game
 * update. GameEntered must cache the player first.
 */
using UnityEngine;

public class LookAtPlayer : GameElementTraits
{

	
	public Transform pivotToRotate;
	public float lookAtSpeed;
	
	private GamePlayer player;
	
	protected override void GameEntered (Game game, int moduleIndex)
	{
		this.player = game.Player;
	}
	
	public override void GameUpdated(){
		
		// Aims 1 unit along x and 0.4 up from the player's position.
		Vector3 playerPos = player._transform.position + new Vector3(1, .4f, 0);
		Vector3 delta =  playerPos - pivotToRotate.position;
		Quaternion targetRotation = Quaternion.LookRotation(delta, Vector3.up);
		
		// With lookAtSpeed 5 at 0.02 s per frame, each frame covers 10% of the remaining angle.
		pivotToRotate.rotation = Quaternion.Slerp(pivotToRotate.rotation, targetRotation, lookAtSpeed * Time.deltaTime);	
	}
}
