using UnityEngine;

/// <summary>
/// Simple example of how Item script can be attached to objects. Attach to any object with a collider.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
    public UIItemStorage storage;
    public int slot;

    // Returns the item this slot observes
    override protected InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }

    // Convenience function that returns the item back into its source
    override protected InvGameItem Replace(InvGameItem item)
    {
        // Without storage the item goes straight back, so the slot keeps nothing.
        return (storage != null) ? storage.Replace(slot, item) : item;
    }
}
