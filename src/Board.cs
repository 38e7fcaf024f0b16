using System;

/// <summary>
/// An owned board. Level starts at 0 and is shown one-based.
/// </summary>
[Serializable]
public class Board : Entity<Board, BoardDefinition>
{
	[JsonSerializable( "level" )]
	public int Level { get; set; }
}
