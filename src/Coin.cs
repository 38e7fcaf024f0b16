using UnityEngine;

/// <summary>
/// A coin of the level. The player picks it up by running through it (or a magnet or pet brings
/// it to him); the coins of one module row form a streak.
/// </summary>
public class Coin : GameElementTraits
{
	/// <summary>
	/// Seconds between two pickup sparkles; powerups that pull in many coins raise it so the
	/// screen does not fill with sparkles.
	/// </summary>
	public static float ParticleEffectEvery = 0.05f;

	private static float lastParticleEffectTime = float.MinValue;

	public GameObject pivot;

	/// <summary>
	/// The streak (row of coins) of its module this coin belongs to.
	/// </summary>
	public int ModuleStreakIndex;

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
		if (game != null && (collider.gameObject == game.Player.gameObject || collider.GetComponentInParent<PetBehaviour>() != null))
			Pickup(false);
	}

	/// <summary>
	/// Collects the coin once; magnetized tells it was pulled in rather than run through.
	/// </summary>
	public void Pickup(bool magnetized)
	{
		if (isPickedUp || game == null)
			return;

		isPickedUp = true;

		if (pivot != null)
			pivot.SetActive(false);

		game.Director.Sounds.coin.Play();

		if (Time.time - lastParticleEffectTime >= ParticleEffectEvery)
		{
			lastParticleEffectTime = Time.time;
			game.Director.ParticleEffects.coinPickup.Play(transform.position, true);
		}

		game.Session.CollectCoin(this);
	}
}
