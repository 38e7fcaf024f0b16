/*
 * JSON-mapped pairs of character ID and outfit ID. GetOutfit returns the outfit of the first entry
 * for a character, or null when the list is null or has no match.
 */
using System.Collections.Generic;

public class TryOutOutfit {
	[JsonSerializable("characterID")]
	public string CharacterID { get; private set; }
	
	[JsonSerializable("outfitID")]
	public string OutfitID { get; private set; }
}

public static class TryOutOutfitExtensions {
	public static string GetOutfit(this List<TryOutOutfit> list, string characterID) {
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				if (list[i].CharacterID == characterID) {
					return list[i].OutfitID;
				}
			}
		}
		return null;
	}
}
