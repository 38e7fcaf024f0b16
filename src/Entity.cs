/*
 * Base for an entity tied to a definition. Setting Definition also stores its ID, the value
 * serialized under "id", and a null value throws.
 */
using System;

[Serializable]
public abstract class Entity<T, D> where D: EntityDefinition<D>
{
    private D definition;

    public D Definition
    {
        get
        {
            return definition;
        }
        set
        {
            definition = value;
            DefinitionID = definition.ID;
        }
    }

    [JsonSerializable("id")]
    public string DefinitionID { set; get;}
}
