/// <summary>
/// The five powerups; the pick-up-all mission counts one progress bit per value, so they stay 0 to 4.
/// </summary>
public enum PowerupType
{
	Magnet,
	Shield,
	Score2x,
	Rocket,
	Cloud
}
