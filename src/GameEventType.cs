/// <summary>
/// What a game event reports. Missions count the events whose type is their Objective.
/// </summary>
public enum GameEventType
{
	BeatOwnHighScore,
	BuyBoard,
	BuyCharacter,
	BuySuperBox,
	BuyTheme,
	CollectLetterFromRocket,
	CompleteMission,
	DieAt,
	GrindOnAirplane,
	HitSpyCam,
	LevelUpBoard,
	LevelUpCharacter,
	LevelUpPowerup,
	LevelUpSpecificPowerup,
	MultiplePowerupsActivated,
	PickupAllPowerups,
	PickupCloud,
	PickupCoinsWithMagnet,
	PickupMagnet,
	PickupRocket,
	PickupScoreDoubler,
	PickupShield,
	SkateMetersWithMagnet,
	SkateMetersWithRocket,
	SkateMetersWithScoreDoubler,
	SkateMetersWithShield,
	SpinTheWheel,
	SwitchMainMenuTabFast,
	UnlockEveryBoard,
	UnlockEveryCharacter,
	WinTournament
}
