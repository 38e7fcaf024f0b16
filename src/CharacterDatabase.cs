using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
	/// <summary>
	/// How long a powerup lasts, in seconds: abilityValue while a character or board with its
	/// boosting ability is equipped, else value.
	/// </summary>
	[Serializable]
	public class PowerupValue
	{
		public PowerupType type;
		public float value;
		public SpecialAbility ability;
		public float abilityValue;
	}

	public List<PowerupValue> powerupValues = new List<PowerupValue>();


	// METHODS
	/// <summary>
	/// Matches on the loaded skin's type; null when no character has it.
	/// </summary>
	public CharacterDefinition GetCharacterFromType( CharacterType characterType )
	{
		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].SkinModel != null && entities[i].SkinModel.characterType == characterType )
			{
				return entities[i];
			}
		}

		return null;
	}


	/// <summary>
	/// 0 for a powerup with no entry.
	/// </summary>
	public float GetPowerupValue( PowerupType powerupType, Game game )
	{
		for ( int i = 0; i < powerupValues.Count; ++i )
		{
			PowerupValue powerupValue = powerupValues[i];

			if ( powerupValue.type == powerupType )
			{
				bool boosted = powerupValue.ability != SpecialAbility.None && game.IsSpecialAbilityActive( powerupValue.ability );
				return boosted ? powerupValue.abilityValue : powerupValue.value;
			}
		}

		return 0f;
	}
}
