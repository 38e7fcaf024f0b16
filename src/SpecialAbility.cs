/// <summary>
/// A character's or board's ability: each one boosts one powerup while it is equipped.
/// </summary>
public enum SpecialAbility
{
	None,
	BoostMagnet,
	BoostShield,
	BoostScore2x,
	BoostRocket
}
