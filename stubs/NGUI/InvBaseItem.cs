// Replacement for NGUI's inventory example InvBaseItem: the kind of an item as a database lists
// it (icon, the equipment slot it goes in, the range of levels it comes in).
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Head,
		Body,
		Hands,
		Feet,
		Weapon,
		Shield,
		Trinket,
	}

	public string iconName;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}
