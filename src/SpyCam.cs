/*
 * A level enemy that stays lowered until the player comes within a horizontal distance, then plays
 * its activation sound and up animation. Entering the game resets it, starts its Logic fiber and
 * subscribes to the player's collisions. The fiber is advanced only by GameUpdated. A touch on its
 * collider box is handled once: a player above the camera breaks it, scores and bounces, while any
 * other touch hurts the player.
 */
using System.Collections.Generic;
using UnityEngine;
using Fibers;
using System.Collections;


public class SpyCam : GameElementTraits, IEnemy {		
	public GameObject pivot;	
	public Animation spyCamAnimation;
	public string upAnimation = "up";
	public string hitAnimation = "hit";
	public Collider colliderBox;
	public ParticleSystem breakEffect;

	private GamePlayer.CollisionEventHandler collisionEventHandler;
	private Fiber fiber;
	private Game game;
	private bool isHit;
	/// <summary>
	/// The activation range defaults to 4 units and is replaced by the value read in Load.
	/// </summary>
	private float distanceToPlayer = 4f;

	// Properties
	
	[ShowInPrefab]
	public float DistanceToPlayer {
		get {
			return distanceToPlayer;
		}
		set {
			distanceToPlayer = value;
		}
	}
		
	// Methods
	
	void Awake () {
		fiber	  = new Fiber(FiberBucket.Manual);
		// The delegate is cached so the same instance can be added to and removed from
		// OnCollision.
		collisionEventHandler = HandleGamePlayerOnCollision;
	}
	
	public void Explode() {
		colliderBox.gameObject.SetActive(false);
		pivot.SetActive(false);
		game.Director.ParticleEffects.enemiesPuff.Play(this.transform.TransformPoint(0,0.3f,0), true);
	}
	
	override protected void GameEntered(Game game, int moduleIndex) {
		this.game = game;
		
		isHit = false;
		
		pivot.SetActive(true);
		fiber.Start(Logic());					
		game.Player.OnCollision += collisionEventHandler;
		
		if (colliderBox != null) {
			colliderBox.gameObject.SetActive(true);
		}

		// Playing, sampling and stopping poses the camera at the start of the up animation without
		// running it.
		spyCamAnimation.Play(upAnimation);
		spyCamAnimation.Sample();
		spyCamAnimation.Stop();
	}
	
	override public void GameExited(Game game) {
		game.Player.OnCollision -= collisionEventHandler;
	}
	
	override public void GameUpdated() {		
		if (fiber != null) {
			fiber.Step();
		}
	}	

	override public void HandleDrawGizmoSelected() {
		base.HandleDrawGizmoSelected();
		Vector3 position = this.transform.position;
		
		Gizmos.color = Color.white;
		// The line marks the x offset to the left at which the camera activates.
		Gizmos.DrawLine(position + new Vector3(-distanceToPlayer, -5, 0), position + new Vector3(-distanceToPlayer, 5, 0));
	}
	
	private void HandleGamePlayerOnCollision(GamePlayer player, ControllerColliderHit collision) {
		if (collision.collider == colliderBox) {
			OnCollision(collision);
		}
	}
	
	override public void Load(SerializerHelper serializer) {
		this.distanceToPlayer = serializer.LoadFloat();
	}
	
	/*
	 * Fiber methods
	 */
	private IEnumerator Logic() {		
		while (true) {
			Vector3 toPlayer = game.Player.transform.position - this.transform.position;
			// Only the x distance counts. With a range of 4, a player 3 units away on x triggers
			// it at any height.
			if (Mathf.Abs(toPlayer.x) < distanceToPlayer){
				game.Director.Sounds.cameraActivate.Play();
				spyCamAnimation.Play(upAnimation);
				break;
			}
			yield return null;
		}
		// After activation the fiber idles, yielding on every step.
		while (true){
			yield return null;
		}
	}
	
	private void OnCollision(ControllerColliderHit collision) {
		if (game != null && !isHit) {
			isHit = true;

			game.Player.OnCollision -= HandleGamePlayerOnCollision;

			// The player's position is taken into the camera's local space. A local height above
			// 0.2 means the player came down on top.
			bool killedCam = this.transform.InverseTransformPoint(game.Player.transform.position).y > 0.2f;

			breakEffect.Play();
			spyCamAnimation.Play(hitAnimation);
			game.Director.Sounds.cameraDestroyed.Play();
			
			if (killedCam) {
				game.Director.GameEventManager.FireEvent(GameEventType.HitSpyCam);
				game.Session.GiveScore (game.settings.PointsPerEnemy);
				game.Player.Jump(true);
			} else {
				game.Player.Hit(GameSession.GameDeathType.Spycam);

				// The camera breaks apart only if the player survives the hit.
				if (! game.Player.IsDead) {
					Explode ();
				}
			}
		}
	}
}
