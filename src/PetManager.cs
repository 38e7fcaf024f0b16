using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Owned pets; Current is the pet that comes along, or null when the player deselected it.
/// </summary>
public class PetManager : EntityManager<PetDefinition, Pet>
{
	private GameObject currentPet;


	// GETTERS | SETTERS
	/// <summary>
	/// The current pet's model, made from its prefab when first asked for; null without a current
	/// pet.
	/// </summary>
	public GameObject CurrentPet
	{
		get
		{
			if ( currentPet == null && Current != null )
			{
				currentPet = (GameObject)Object.Instantiate( Current.Definition.Prefab );
			}

			return currentPet;
		}
	}

	[JsonSerializable( "entities", JsonOption.Container, typeof( Pet ) )]
	public override List<Pet> Entities
	{
		get { return entities; }
		set { entities = value; }
	}


	// METHODS
	protected override void CurrentChanged( Pet current, Pet old )
	{
		// The old pet's model goes; the new one is made when next asked for.
		if ( currentPet != null )
		{
			Object.Destroy( currentPet );
			currentPet = null;
		}
	}
}
