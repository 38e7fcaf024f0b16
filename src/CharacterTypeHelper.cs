/// <summary>
/// Finds the CharacterType whose enum name equals id exactly and casts that name's position to the
/// enum; when nothing matches it returns false with Matt.
/// </summary>
public static class CharacterTypeHelper
{
	// METHODS
	public static bool TryGetFromID( string id, out CharacterType characterType )
	{
		characterType = CharacterType.Matt;

		string[] characterNames = System.Enum.GetNames( typeof( CharacterType ) );

		for ( int i = 0; i < characterNames.Length; ++i )
		{
			if ( characterNames[i] == id )
			{
				characterType = (CharacterType)i;
				return true;
			}
		}

		return false;
	}
}
