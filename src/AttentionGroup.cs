/*
 * JSON-mapped group holding an id string and a list of run numbers.
 */
using System.Collections.Generic;

public class AttentionGroup
{
	[JsonSerializable("id")]
	public string ID { get; set; }

	[JsonSerializable("runs", JsonOption.Container, typeof(int))]
	public List<int> Runs { get; set; }
}
