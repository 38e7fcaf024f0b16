/// <summary>
/// Serialized state of replace source and destination strings, a game-element filter, and fold-out
/// flags for each section.
/// </summary>
public class WindowModuleState
{
	[JsonSerializable("replaceFoldOut")]
	public bool replaceFoldOut { get; set; }

	[JsonSerializable("replaceSource")]
	public string replaceSource { get; set; }

	[JsonSerializable("replaceDest")]
	public string replaceDest { get; set; }

	[JsonSerializable("filterFoldOut")]
	public bool filterFoldOut { get; set; }

	[JsonSerializable("filterGameElement")]
	public string filterGameElement { get; set; }
	}
