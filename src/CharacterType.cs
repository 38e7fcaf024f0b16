/// <summary>
/// The playable skaters. CharacterTypeHelper parses names by their index, so the values run 0, 1,
/// 2... in declaration order.
/// </summary>
public enum CharacterType
{
	Matt,
	Nick,
	Christy,
	Kuro,
	Elvis,
	Theo
}
