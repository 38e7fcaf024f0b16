using System.Collections.Generic;

public static class SpinWheelDefinitionExtensions
{
	/// <summary>
	/// Returns the first wheel of this category. A null list or no match gives null.
	/// </summary>
	public static SpinWheelDefinition GetWheelFromCategory( this List<SpinWheelDefinition> list, string category )
	{
		if ( list != null )
		{
			for ( int i = 0; i < list.Count; i++ )
			{
				if ( list[i].Category == category )
				{
					return list[i];
				}
			}
		}

		return null;
	}
}
