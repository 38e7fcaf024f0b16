/*
 * Holds the settings as read-only properties: the constructor puts in the numeric defaults and
 * empty collections, the JSON reading overwrites whatever keys it finds, and callers only read.
 * The two Find methods walk ShopItems front to back, so the list's order decides which entry wins
 * when several match.
 */
using System.Collections.Generic;

/// <summary>
/// The game's tunable settings, read from JSON under these keys. A key missing from the JSON keeps
/// the plain default set here.
/// </summary>
public class Configuration
{
	/// <summary>
	/// Both intervals default to 86400 seconds, one day, and the first ad waits 600 seconds, ten
	/// minutes; EnableSpecialEvent and TheoExpireDay are not set here, so they stay false and 0.
	/// </summary>
	public Configuration()
	{
		AskForReviewEveryNthRun = 5;
		AskForReviewMinInterval = 86400;
		LoginNagEveryNthRun = 3;
		LoginNagMinInterval = 86400;
		LoginNagMaxTimes = 3;
		StarterPackNagEveryNth = 5;
		RankRequiredForInterstitials = 2;
		MinSecondsBeforeFirstAd = 600;
		// Every list starts empty rather than null, so a configuration without these keys gives
		// zero loop passes in the Find methods instead of a null reference.
		Tokens = new List<TokenDefinition>();
		CharacterPrices = new List<PriceDefinition>();
		OutfitPrices = new List<PriceDefinition>();
		ThemePrices = new List<PriceDefinition>();
		TryOutOutfits = new List<TryOutOutfit>();
		ThemeAssetVersions = new List<ThemeAssetVersion>();
		SpinWheels = new List<SpinWheelDefinition>();
		ShopItems = new List<ShopItem>();
		LeaguePrizes = new List<CompetitionPrizes>();
		// This object's Tiers stays null until the JSON fills it, so GetPrizeTier on it returns
		// null for any participant count.
		TournamentPrizes = new CompetitionPrizes();
		LeagueParticipationRewards = new List<ParticipationRewardDefinition>();
		TournamentParticipationRewards = new List<ParticipationRewardDefinition>();
	}

	[JsonSerializable("askForReviewEveryNthRun")]
	public int AskForReviewEveryNthRun { get; private set; }

	/// <summary>
	/// Seconds.
	/// </summary>
	[JsonSerializable("askForReviewMinInterval")]
	public int AskForReviewMinInterval { get; private set; }

	[JsonSerializable("loginNagEveryNthRun")]
	public int LoginNagEveryNthRun { get; private set; }

	/// <summary>
	/// Seconds.
	/// </summary>
	[JsonSerializable("loginNagMinInterval")]
	public int LoginNagMinInterval { get; private set; }

	[JsonSerializable("loginNagMaxTimes")]
	public int LoginNagMaxTimes { get; private set; }

	[JsonSerializable("starterPackNagEveryNth")]
	public int StarterPackNagEveryNth { get; private set; }

	[JsonSerializable("enableSpecialEvent")]
	public bool EnableSpecialEvent { get; private set; }

	/// <summary>
	/// A DateHelper day ID.
	/// </summary>
	[JsonSerializable("theoExpireDay")]
	public int TheoExpireDay { get; private set; }

	[JsonSerializable("rankRequiredForInterstitials")]
	public int RankRequiredForInterstitials { get; private set; }

	[JsonSerializable("minSecondsBeforeFirstAd")]
	public int MinSecondsBeforeFirstAd { get; private set; }

	[JsonSerializable("tokens", JsonOption.Container, typeof(TokenDefinition))]
	public List<TokenDefinition> Tokens { get; private set; }

	[JsonSerializable("characterPrices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> CharacterPrices { get; private set; }

	[JsonSerializable("outfitPrices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> OutfitPrices { get; private set; }

	[JsonSerializable("themePrices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> ThemePrices { get; private set; }

	[JsonSerializable("tryOutOutfits", JsonOption.Container, typeof(TryOutOutfit))]
	public List<TryOutOutfit> TryOutOutfits { get; private set; }

	[JsonSerializable("themeAssetVersions", JsonOption.Container, typeof(ThemeAssetVersion))]
	public List<ThemeAssetVersion> ThemeAssetVersions { get; private set; }

	[JsonSerializable("spinWheels", JsonOption.Container, typeof(SpinWheelDefinition))]
	public List<SpinWheelDefinition> SpinWheels { get; private set; }

	[JsonSerializable("shopItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> ShopItems { get; private set; }

	/// <summary>
	/// One entry per league level.
	/// </summary>
	[JsonSerializable("leaguePrizes", JsonOption.Container, typeof(CompetitionPrizes))]
	public List<CompetitionPrizes> LeaguePrizes { get; private set; }

	[JsonSerializable("tournamentPrizes", JsonOption.Embedded)]
	public CompetitionPrizes TournamentPrizes { get; private set; }

	[JsonSerializable("leagueParticipationRewards", JsonOption.Container, typeof(ParticipationRewardDefinition))]
	public List<ParticipationRewardDefinition> LeagueParticipationRewards { get; private set; }

	[JsonSerializable("tournamentParticipationRewards", JsonOption.Container, typeof(ParticipationRewardDefinition))]
	public List<ParticipationRewardDefinition> TournamentParticipationRewards { get; private set; }

	/// <summary>
	/// The first shop item of the type, or null.
	/// </summary>
	public ShopItem FindShopItem(ShopItemType type)
	{
		// Returns the earliest match: with two items of type Coins, the second is never found. An
		// empty list falls through to null.
		for (int i = 0; i < ShopItems.Count; i++)
		{
			if (ShopItems[i].Type == type)
			{
				return ShopItems[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The first powerup shop item that sells this powerup, or null.
	/// </summary>
	public ShopItem FindShopItemWithPowerup(PowerupType powerupType)
	{
		for (int i = 0; i < ShopItems.Count; i++)
		{
			// Both tests are needed: an item of another type is skipped even if its Powerup field
			// equals powerupType.
			if (ShopItems[i].Type == ShopItemType.Powerup && ShopItems[i].Powerup == powerupType)
			{
				return ShopItems[i];
			}
		}
		// Also null when no item is a Powerup item, so callers must handle a powerup the shop does
		// not sell.
		return null;
	}
}
