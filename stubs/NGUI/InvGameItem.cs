// Replacement for NGUI's inventory example InvGameItem: one item a player holds, made from a
// database item (its id and kind) with its own quality and level.
using System;

[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Poor,
		Worn,
		Common,
		Sturdy,
		Fine,
		Superior,
		Rare,
		Enchanted,
		Epic,
		Legendary,
		Mythic,
	}

	public int baseItemID;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		baseItemID = id;
		baseItem = bi;
	}
}
