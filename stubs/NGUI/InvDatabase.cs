// Replacement for NGUI's inventory example InvDatabase: a list of item kinds. Every enabled
// database is in `list`; an item's id is its database's id in the upper 16 bits and its position
// in the database in the lower 16 (so in database 0 the id is the position).
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static public List<InvDatabase> list = new List<InvDatabase>();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// The item kind with the id, or null.
	/// </summary>
	static public InvBaseItem FindByID(int id)
	{
		int dbID = id >> 16;
		int index = id & 0xFFFF;

		for (int i = 0; i < list.Count; ++i)
		{
			InvDatabase db = list[i];
			if (db.databaseID == dbID)
				return (index < db.items.Count) ? db.items[index] : null;
		}
		return null;
	}
}
