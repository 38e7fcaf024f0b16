public static class PowerupTypeHelper
{
	// METHODS
	public static bool TryGetFromString( string name, out PowerupType powerupType )
	{
		// Magnet is only a placeholder value for the out parameter when there is no match.
		powerupType = PowerupType.Magnet;

		string[] powerupNames = System.Enum.GetNames( typeof( PowerupType ) );

		for ( int i = 0; i < powerupNames.Length; ++i )
		{
			if ( powerupNames[i] == name )
			{
				powerupType = (PowerupType)i;
				return true;
			}
		}

		return false;
	}
}
