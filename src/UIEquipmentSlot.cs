using UnityEngine;

/// <summary>
/// Simple example of how Item script can be attached to objects. Attach to any object with a collider.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    // Returns the item this slot observes
    override protected InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

    // Convenience function that returns the item back into its source
    override protected InvGameItem Replace(InvGameItem item)
    {
        // Without equipment the item is handed straight back, so nothing is stored or swapped.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}
