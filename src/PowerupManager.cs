using System.Collections.Generic;

/// <summary>
/// The levels of the player's powerups (0 until levelled up in the shop, at most MaxLevel).
/// </summary>
public class PowerupManager
{
	public const int MaxLevel = 5;

	public PowerupManager()
	{
		Levels = new List<int>();
	}

	/// <summary>
	/// Indexed by PowerupType; a powerup past the end of the list is at level 0.
	/// </summary>
	[JsonSerializable( "levels", JsonOption.Container, typeof( int ) )]
	public List<int> Levels { get; set; }

	public int GetLevel( PowerupType powerupType )
	{
		int index = (int)powerupType;
		return index < Levels.Count ? Levels[index] : 0;
	}

	/// <summary>
	/// The powerup with the lowest level below MaxLevel (the first on ties); false when all are
	/// maxed out.
	/// </summary>
	public bool TryFindUpgradablePowerup( out PowerupType powerupType, out int currentLevel )
	{
		powerupType = PowerupType.Magnet;
		currentLevel = MaxLevel;
		bool found = false;

		foreach ( PowerupType type in System.Enum.GetValues( typeof( PowerupType ) ) )
		{
			int level = GetLevel( type );

			if ( level < currentLevel )
			{
				powerupType = type;
				currentLevel = level;
				found = true;
			}
		}

		return found;
	}
}
