/// <summary>
/// Holds the kinds of bonus (modifier) a board type can give.
/// </summary>
public class ModifierPackage
{
	public enum ModifierType
	{
		MultMoney
	}
}
