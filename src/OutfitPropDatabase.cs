/*
 * Maps outfit names to prop name lists set on a prefab loaded from Resources. GetDatabase loads
 * and caches the component in a static field on first call, and each lookup then scans the outfits
 * array in order.
 */
using System;
using UnityEngine;

public class OutfitPropDatabase : MonoBehaviour
{
    public Outfit[] outfits;
    private static OutfitPropDatabase instance;

    public static OutfitPropDatabase GetDatabase()
    {
        if (instance == null)
        {
            instance = (Resources.Load("Databases/OutfitPropDatabase", typeof(GameObject)) as GameObject).GetComponent<OutfitPropDatabase>();
        }
        return instance;
    }

    public string[] GetOutfitProps(string name)
    {
        for (int i = 0; i < this.outfits.Length; i++)
        {
            if (this.outfits[i].name == name)
            {
                return this.outfits[i].props;
            }
        }
        // An unknown name gives null, not an empty array. When names repeat, the first matching
        // entry wins.
        return null;
    }

    [Serializable]
    public class Outfit
    {
        public string name;
        public string[] props;
    }
}
