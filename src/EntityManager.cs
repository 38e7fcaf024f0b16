/*
 * Owns created entities of one kind plus a current selection that is persisted as an index.
 * Initialize must run before Create, because it sets Database. It resolves each loaded entity's
 * definition from its stored ID, runs the subclass hook, then restores Current from CurrentID.
 * Create adds through the abstract Entities property while other members read the entities field,
 * so a subclass's Entities has to be backed by that field for them to agree.
 */
using System;
using System.Collections.Generic;

public abstract class EntityManager<D,T> where D : EntityDefinition<D>, new() where T : Entity<T, D>, new() {
    public event Action OnCurrentChanged;
    public event Action<EntityManager<D,T>, T> OnEntityCreated;

    public abstract List<T> Entities { set; get; }

    private T current;
    public T Current {
        set {
            T oldCurrent = current;
            current = value;
            // CurrentID is the index in entities, or -1 for null or for an entity not in the list.
            // The events fire only when the reference changes.
            CurrentID = current == null ? -1 : entities.IndexOf(current);
            if (oldCurrent != current) {
                CurrentChanged(current, oldCurrent);
                if (OnCurrentChanged != null) {
                    OnCurrentChanged();
                }
            }
        }
        get {
            return current;
        }
    }

    protected List<T> entities;

    public EntityManager() {
        Entities = new List<T>();
    }

    [JsonSerializable("current")]
    public int CurrentID { set; get; }

    public EntityDatabase<D> Database { private set; get; }

    public virtual bool AllEntitiesCreated() {
        if(Database == null) {
            return false;
        }
        return Database.entities.Count == entities.Count;
    }

    public void Clear() {
        entities.Clear();
        Current = null;
    }


    public T Create(D definition) {
        T entity = new T();
        entity.Definition = Database.Get(definition.ID);
        Entities.Add(entity);
        EntityCreated(entity);
        // The first entity created becomes current.
        if (Current == null) {
            Current = entity;
        }
        if (OnEntityCreated != null) {
            OnEntityCreated(this, entity);
        }
        return entity;
    }

    protected virtual void CurrentChanged(T current, T old) {
    }

    protected virtual void EntityCreated(T entity) {
    }

    public T GetEntityFromDefinition(D definition) {
        foreach (var entity in entities) {
            if (entity.Definition == definition)
                return entity;
        }
        return null;
    }

    public void Initialize(EntityDatabase<D> database) {
        Database = database;
        foreach (var instance in entities) {
            instance.Definition = database.Get(instance.DefinitionID);
        }
        OnInitialize(database);
        int i = 0;
        foreach (var instance in entities) {
            // A CurrentID of -1 or beyond the end of the list matches nothing, so Current stays as
            // it was.
            if (i == CurrentID) {
                Current = instance;
                break;
            }
            i++;
        }
    }

    protected virtual void OnInitialize(EntityDatabase<D> database) {
    }
}
