// Replacement for NGUI's inventory example UIItemSlot: a clickable place that shows the item its
// subclass observes (an equipment slot, a storage place). A click swaps that item with the one
// in hand: the hand takes what the place gives back.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem mHeldItem;

	/// <summary>
	/// Shows the observed item's icon (blank while empty).
	/// </summary>
	public UISprite icon;

	abstract protected InvGameItem observedItem { get; }

	/// <summary>
	/// Puts the item in the place; returns what the place gives back.
	/// </summary>
	abstract protected InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		mHeldItem = Replace(mHeldItem);
	}

	void Update()
	{
		if (icon == null) return;
		InvGameItem item = observedItem;
		icon.spriteName = (item != null && item.baseItem != null) ? item.baseItem.iconName : "";
	}
}
