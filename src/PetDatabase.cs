/// <summary>
/// Holds the PetDefinition entries, adding nothing to EntityDatabase.
/// </summary>
public class PetDatabase : EntityDatabase<PetDefinition>
{
}
