/*
 * Holds definitions of one kind. Initialize passes the configuration manager to each definition
 * before the subclass hook runs.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EntityDatabase<T> : MonoBehaviour where T : EntityDefinition<T>
{
    public List<T> entities;

    protected EntityDatabase()
	{
        entities = new List<T>();
	}

    public T Get(string id)
    {
        foreach (var entity in entities)
        {
            if (entity.ID == id)
                return entity;
        }
        // An unknown id falls back to the first entity, and null comes back only when the list is
        // empty.
        return entities.Count == 0 ? null : entities[0];
    }

    public void Initialize(ConfigurationManager configurationManager)
    {
        for (var i = 0; i < entities.Count; i++)
        {
            var entity = entities[i];    
            entity.Initialize(configurationManager);
        }
        OnInitialize(configurationManager);
    }

    protected virtual void OnInitialize(ConfigurationManager configurationManager)
    {
    }
}
