/*
 * Pulls spawned coins toward a point. FindCoins adds coins within range, measured on x and y only,
 * to a dictionary keyed by element. Magnetize or InterpolateCoins then moves each tracked coin
 * every frame, raises PickedUpCoin once per coin as it becomes picked up, and returns true when
 * all are picked up. Each of these calls first runs ValidateCoins, which drops entries whose
 * element has a new SpawnFrameID.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagnetLogic
{

	public System.Action PickedUpCoin;
	
	/// <summary>
	/// Speed is used by Magnetize, and position and interpolation by InterpolateCoins. The pickedup
	/// field makes PickedUpCoin fire only once per coin.
	/// </summary>
	private class MagnetizedCoin {
		public Coin Coin;
		public float Speed;
		public int sessionID;
		public bool pickedup;
		public Vector3 position;
		public float interpolation;
	}
	
	private float acceleration;
	private Game game;
	
	/// <summary>
	/// Reused scratch list, so removals happen after the dictionary enumeration ends.
	/// </summary>
	private List<GameElementTraits> invalidElements;
	
	private Dictionary<GameElementTraits, MagnetizedCoin> magnetizedCoins;
	
	private float range;	
	/// <summary>
	/// Kept in step with range by the Range setter, so distances compare without a square root.
	/// </summary>
	private float rangeSquared;
	
	public MagnetLogic(Game game, float range, float acceleration)
	{
		this.game = game;
		
		this.magnetizedCoins = new Dictionary<GameElementTraits,MagnetizedCoin>();
		// Set through the property so rangeSquared is filled too.
		this.Range = range;
		this.acceleration = acceleration;
		
		this.invalidElements = new List<GameElementTraits>();
	}
	
	public void CollectAllInRange() 
	{	
		ValidateCoins();

		foreach(var item in magnetizedCoins) {
			item.Value.Coin.Pickup(true);
		}

		// Cleared after the loop, because a Dictionary cannot change while it is enumerated.
		magnetizedCoins.Clear();
	}

	/// <summary>
	/// Finds the coins that are within range and adds them to our internal tracker.
	/// We do this because once we start magnetizing them, they aren't in the "range" though we might want to suck them in anyways.
	/// </summary>
	public void FindCoins(Vector3 attractPoint) 
	{
		BetterList<GameElementTraits> elements = this.game.LevelSpawner.GameElementSpawner.SpawnedElements;

		for(int i= 0; i < elements.size; i++) {
			var element = elements[i];
			
			// Coins already tracked are skipped, so their speed and start position are not reset.
			if(magnetizedCoins.ContainsKey(element) == true) {
				continue;
			}
			
			Coin coin = element as Coin;
			
			if(coin == null) {
				continue;
			}
			
			// Check if it's within magnetizing distance
			var diff = element.transform.position - attractPoint;
			// With range 3, rangeSquared is 9. A coin 2 right and 2 up gives 8 and is tracked; one
			// 3 right gives 9 and is not.
			diff.z = 0;
			if(diff.sqrMagnitude >= rangeSquared) {
				continue;
			}
			
			// Mark this coin as magnetized so we don't rediscover it and start suction again
			var mc = new MagnetizedCoin();
			mc.Coin = coin;
			// The SpawnFrameID is recorded so ValidateCoins can tell when this element has been
			// spawned again.
			mc.sessionID = element.SpawnFrameID;
			mc.position = coin.transform.position;
			magnetizedCoins.Add(element, mc);
		}
	}
		
	public bool InterpolateCoins(Vector3 attractPoint, float speed) 
	{	
		ValidateCoins();
		
		// Stays true when nothing is tracked.
		bool pickedEverything = true;
		
		foreach(var entry in magnetizedCoins) {
			var element = entry.Key;
			var coin = entry.Value;

			if(!coin.pickedup && coin.Coin.IsPickedUp) {
				coin.pickedup = true;
				if(PickedUpCoin != null) {
					PickedUpCoin();
				}
			}
			
			if(coin.Coin.IsPickedUp == false) {
				pickedEverything = false;
			}
			
			// Interpolation runs from the coin's start position. At speed 2 it reaches 1 after 0.5
			// s and is clamped there, so the coin then sits on the moving attractPoint.
			coin.interpolation += Time.deltaTime*speed;

			if(coin.interpolation > 1){
				coin.interpolation = 1;
			}

			element.transform.position = Vector3.Lerp(coin.position, attractPoint, coin.interpolation);
		}
		
		return pickedEverything;
	}
	
	public bool Magnetize(Vector3 attractPoint, float maxCoinSpeed = 80f) 
	{
		ValidateCoins();
		
		bool pickedEverything = true;
		
		foreach(var entry in magnetizedCoins) {
			var element = entry.Key;
			var magnetizedCoin = entry.Value;
			
			var direction = attractPoint - element.transform.position;
			// When the coin is exactly on attractPoint, Unity's Normalize gives a zero vector, so
			// the coin stays put.
			direction.Normalize();
			
			// Speed grows by acceleration each second up to maxCoinSpeed. With acceleration 15 and
			// the default cap of 80, the cap is reached after about 5.3 s.
			magnetizedCoin.Speed += Time.deltaTime * this.acceleration;
			
			if(!magnetizedCoin.pickedup && magnetizedCoin.Coin.IsPickedUp) {
				magnetizedCoin.pickedup = true;
				if(PickedUpCoin != null) {
					PickedUpCoin();
				}
			}
			
			if(magnetizedCoin.Coin.IsPickedUp == false) {
				pickedEverything = false;
			}
			
			if(magnetizedCoin.Speed > maxCoinSpeed){
			   magnetizedCoin.Speed = maxCoinSpeed;
			}
			element.transform.position += direction * magnetizedCoin.Speed * Time.deltaTime;
			
		}
		
		return pickedEverything;
	}
	
	private void ValidateCoins() 
	{
		foreach(var item in magnetizedCoins) {
			// Check our session
			if(item.Key.SpawnFrameID != item.Value.sessionID) {
				invalidElements.Add(item.Key);
			}
		}
		
		// Removed here, outside the enumeration above.
		for(var i=0;i<invalidElements.Count;i++){
			var element = invalidElements[i];
			this.magnetizedCoins.Remove(element);	
		}
		
		invalidElements.Clear();
	}
	
	#region PROPERTIES
	
	public float Acceleration {
		get { return this.acceleration; }
		set { this.acceleration = value; }
	}
	
	public float Range { 
		get { return this.range; }
		set {
			this.range = value;
			this.rangeSquared = (this.range * this.range);
		}
	}

	#endregion // PROPERTIES
}
