using System;
using UnityEngine;

/// <summary>
/// A pet of the PetDatabase, bought for CoinPrice coins; Prefab is the model that follows the
/// player.
/// </summary>
[Serializable]
public class PetDefinition : EntityDefinition<PetDefinition>
{
	// FIELDS
	public int CoinPrice;
	public GameObject Prefab;
}
