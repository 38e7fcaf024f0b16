// Replacement for NGUI's inventory example UIItemStorage: a bag of maxItemCount numbered places
// for items.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	/// <summary>
	/// Puts the item (null empties) in the place; returns the one that was there. A place beyond
	/// maxItemCount takes nothing and gives the item back.
	/// </summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);

		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
