/// <summary>
/// What a shop item sells; a Collection bundles several of the others, each with an amount.
/// </summary>
public enum ShopItemType
{
	Coins,
	Bucks,
	Powerup,
	SuperBox,
	Skateboard,
	Collection
}
