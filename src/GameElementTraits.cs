using System;
using UnityEngine;

/// <summary>
/// Base of every element a module places in the level (coins, rails, zones, enemies, props). The
/// spawner takes an element from its pool, loads its saved floats, enters it into the game, steps
/// it once a frame while it is spawned and lets it decide when it spawns and despawns.
/// </summary>
public class GameElementTraits : MonoBehaviour
{
	private Action<GameElementTraits, Game> enterGameHandlers;

	/// <summary>
	/// Fired after GameEntered, every time the element enters the game.
	/// </summary>
	public event Action<GameElementTraits, Game> OnEnterGame
	{
		add
		{
			enterGameHandlers += value;
		}

		remove
		{
			enterGameHandlers -= value;
		}
	}

	/// <summary>
	/// Set by the element itself to be returned to its pool on the spawner's next update.
	/// </summary>
	public bool WantsToBeDespawned { get; set; }

	/// <summary>
	/// The frame the element was last spawned in; a pooled element that is reused gets a new one.
	/// </summary>
	public int SpawnFrameID { get; private set; }

	public void EnterGame(Game game, int moduleIndex)
	{
		WantsToBeDespawned = false;
		SpawnFrameID = Time.frameCount;

		GameEntered(game, moduleIndex);

		if (enterGameHandlers != null)
			enterGameHandlers(this, game);
	}

	protected virtual void GameEntered(Game game, int moduleIndex)
	{
	}

	public virtual void GameExited(Game game)
	{
	}

	public virtual void GameUpdated()
	{
	}

	public virtual void HandleDrawGizmo()
	{
	}

	public virtual void HandleDrawGizmoSelected()
	{
	}

	/// <summary>
	/// Reads the element's own saved values, in the order they were saved.
	/// </summary>
	public virtual void Load(SerializerHelper serializer)
	{
	}

	/// <summary>
	/// Called once the element's instance holds its loaded values, before it enters the game.
	/// </summary>
	public virtual void PrefabCreated()
	{
	}

	/// <summary>
	/// minMax is the spawn window in world x; an element spawns once its x is inside it.
	/// </summary>
	public virtual bool ShouldSpawn(ref Vector2 minMax, float position)
	{
		return position >= minMax.x && position <= minMax.y;
	}

	/// <summary>
	/// An element despawns once its x has fallen behind the window.
	/// </summary>
	public virtual bool ShouldDespawn(ref Vector2 minMax, float position)
	{
		return position < minMax.x;
	}

	private void OnDrawGizmos()
	{
		HandleDrawGizmo();
	}

	private void OnDrawGizmosSelected()
	{
		HandleDrawGizmoSelected();
	}
}
