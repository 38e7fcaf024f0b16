using System;

/// <summary>
/// An owned pet.
/// </summary>
[Serializable]
public class Pet : Entity<Pet, PetDefinition>
{
}
