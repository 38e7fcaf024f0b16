using UnityEngine;

/// <summary>
/// Simple example of how Item script can be attached to objects. Attach to any object with a collider.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    private void OnClick()
    {
        if (equipment == null) return;

        // Randomly chosen item for simplicity
        var db = InvDatabase.list[0].items;

        if (db.Count == 0) return;

        // Maximum number of qualities to choose from
        int maxQualities = 12;

        // The integer range excludes Count, so index runs from 0 to Count-1. The list position
        // also serves as the item id.
        int index = Random.Range(0, db.Count);
        InvBaseItem bi = db[index];
        InvGameItem item = new InvGameItem(index, bi);

        // Give it a random quality
        item.quality = (InvGameItem.Quality)Random.Range(0, maxQualities);

        // Give it a random item level
        item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

        // Equip it
        equipment.Equip(item);
    }
}
