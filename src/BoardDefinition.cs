using System;
using UnityEngine;

/// <summary>
/// A board of the BoardDatabase. It belongs to one category (a theme name or a non-theme group)
/// and gives a bonus of its boardType's kind, startingValue percent when bought plus levelValue
/// per level.
/// </summary>
[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>, ITokenizable
{
	public enum BoardClass
	{
		Skateboard,
		Scooter
	}

	[Serializable]
	public class BoardType
	{
		public string Name;
		public ModifierPackage.ModifierType ModifierType;
	}

	// FIELDS
	public string Name;
	public string category;
	public BoardClass boardClass;
	public BoardType boardType;
	public int rarity;
	public float startingValue;
	public float levelValue;
	public SpecialAbility ability;
	public GameObject prefab;
	public int OriginalCoinPrice;
	public int OriginalBucksPrice;
	public string PartialIAPIdentifier;
	public string tokenID;

	[NonSerialized]
	private PriceDefinition price;


	// GETTERS | SETTERS
	/// <summary>
	/// Made from the original prices on first use and kept, so a change to it (such as setting
	/// IAP) is seen by every later reader.
	/// </summary>
	public PriceDefinition Price
	{
		get
		{
			if ( price == null )
			{
				price = new PriceDefinition();
				price.ID = Name;
				price.NormalCoinPrice = OriginalCoinPrice;
				price.NormalBucksPrice = OriginalBucksPrice;
			}

			return price;
		}
	}

	public string TokenID
	{
		get { return tokenID; }
	}


	// METHODS
	/// <summary>
	/// The bonus in percent at a level, e.g. startingValue 10 and levelValue 2.5 give 15 at level 2.
	/// </summary>
	public float GetModifierValue( Game game, int level )
	{
		return startingValue + level * levelValue;
	}
}
