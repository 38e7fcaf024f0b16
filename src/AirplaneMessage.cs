/*
 * Sets the message label to a first name when this element enters the game. It prefers a random
 * cached friend of a different gender, then any cached friend, then a name from two fixed lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirplaneMessage : GameElementTraits
{
	public UILabel label;

	public Transform pivot;

	private static string[] femaleNames = new string[] { 
		"Emma",
		"Lola",
		"Camille",
		"Louise",
		"Lilou",
		"Clara",
		"Lisa",
		"Anna",
	};
	
	private static string[] maleNames = new string[] { 
		"Louis",
		"Marc",
		"Pascal",
		"Paul",
		"Richard",
		"Serge",
		"Vincent",
		"Antoine",
	};
	

	protected override void GameEntered (Game game, int moduleIndex)
	{
		label.text = GetMessage (game);
	}

	public override bool ShouldDespawn (ref Vector2 minMax, float position)
	{
		// Despawns once position is more than 10 units below minMax.x: with minMax.x = 100, it
		// despawns at 89.9 but not at 90.
		return position < minMax.x - 10f;
	}

	public override bool ShouldSpawn (ref Vector2 minMax, float position)
	{
		return true;
	}

	public override void GameExited (Game game)
	{
	}

	private string GetMessage (Game game)
	{
		var me = game.Director.FacebookClient.CachedMe;
		if (me != null && game.Director.FacebookClient.CachedFriends != null && game.Director.FacebookClient.CachedFriends.Count > 0) {
			var friends = game.Director.FacebookClient.CachedFriends;
			var candidates = new List<FacebookUser> ();
			// The reference comparison leaves out the user's own entry whatever equality the type
			// defines; gender is compared as strings.
			for (int i = 0; i < friends.Count; i++)
				if ((object)friends[i] != (object)me && friends[i].Gender != me.Gender)
					candidates.Add (friends [i]);
			// If no friend has a different gender, every friend but the user becomes a candidate.
			if (candidates.Count == 0) {
				for (int i = 0; i < friends.Count; i++)
					if ((object)friends[i] != (object)me)
						candidates.Add (friends [i]);
			}
			if (candidates.Count > 0) {
				return candidates [Random.Range (0, candidates.Count)].FirstName;
			}
		}
		// With no candidates, no user gives a 50/50 choice between the lists, "male" gives a
		// female name, and any other gender value, null included, gives a male name.
		if (me == null) {
			return Random.value < 0.5f ? femaleNames[Random.Range (0, femaleNames.Length)] : maleNames[Random.Range (0, maleNames.Length)];
		} else if (me.Gender == "male") {
			return femaleNames[Random.Range (0, femaleNames.Length)];
		} else {
			return maleNames[Random.Range (0, maleNames.Length)];
		}
	}
}
