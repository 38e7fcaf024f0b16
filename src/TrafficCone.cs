
/*
 * Road cone obstacle. The first collision in each run plays the hit sound, makes the player
 * stumble and bursts the cone into a puff; GameEntered rearms the cone and shows it again.
 */
using UnityEngine;
 
public class TrafficCone : GameElementTraits, IEnemy
{
	public Transform conePivot;
	private GameObject conePivotGameObject;
	private Game game;
	private bool isTriggered;
	private void Awake ()
	{
		this.conePivotGameObject = conePivot.gameObject;
	}
	private void CollisionEnter (Collider collider)
	{
		if (!this.isTriggered) {
			this.isTriggered = true;
			this.game.Director.Sounds.hitCone.Play ();
			this.game.Player.Stumble (false);
			this.conePivotGameObject.SetActive (false);
			Explode ();
		}
	}
	public void Explode ()
	{
		// The puff sits 0.2 units above the cone's origin in its local space, converted to world
		// space.
		this.game.Director.ParticleEffects.enemiesPuff.Play (this.transform.TransformPoint (0f, 0.2f, 0f), true);
		this.conePivotGameObject.SetActive (false);
	}
	protected override void GameEntered (Game game, int moduleIndex)
	{
		this.isTriggered = false;
		this.game = game;
		this.conePivotGameObject.SetActive (true);
	}
}
