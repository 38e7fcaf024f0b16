/*
 * Finds the first group in a list with a matching ID, or null if none.
 */
using System.Collections.Generic;

public static class AttentionGroupExtensions
{
	public static AttentionGroup GetFromID(this List<AttentionGroup> items, string id)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].ID == id)
			{
				return items[i];
			}
		}
		return null;
	}
}
