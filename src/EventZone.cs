/*
 * Trigger volume that emits one game event the first time any collider enters it and then flags
 * itself for despawn. GameEntered supplies the game and re-arms the zone, Load reads its bounds,
 * and PrefabCreated fits Pivot to those bounds.
 */
using UnityEngine;

public class EventZone : GameElementTraits
{
    // Fields
    public Boundable boundable;
    public Transform Pivot;
    private Game game;
    /// <summary>
    /// Keeps later trigger entries from emitting again until GameEntered resets it.
    /// </summary>
    private bool hasEmitted;

    // Methods
    protected override void GameEntered(Game game, int moduleIndex)
    {
        // OnTriggerEnter dereferences this, so GameEntered must run before any collider enters.
        this.game = game;
        this.hasEmitted = false;
    }

    public override void HandleDrawGizmo()
    {
        this.boundable.DrawGizmos();
        // The bounds are local, so drawing through the object's matrix makes the cube follow its
        // position, rotation and scale; resetting to identity keeps later gizmos unaffected.
        Gizmos.matrix = base.transform.localToWorldMatrix;
        Gizmos.color = new Color(0f, 1f, 0f, 0.06f);
        Gizmos.DrawCube(this.boundable.Bounds.center, this.boundable.Bounds.size);
        Gizmos.matrix = Matrix4x4.identity;
    }

    public override void HandleDrawGizmoSelected()
    {
        this.boundable.DrawGizmosSelected();
    }

    public override void Load(SerializerHelper serializer)
    {
        this.boundable.Bounds = serializer.LoadBounds();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (!this.hasEmitted)
        {
            this.hasEmitted = true;
            this.game.EmitGameEvent();
            this.WantsToBeDespawned = true;
        }
    }

    public override void PrefabCreated()
    {
        this.Refresh();
    }

    private void Refresh()
    {
        Vector3 center = this.boundable.Bounds.center;
        // Pivot copies both values; bounds centred at (0,1,0) with size (4,2,4) give those as its
        // local position and scale.
        this.Pivot.localPosition = center;
        this.Pivot.localScale = this.boundable.Bounds.size;
    }

    public override bool ShouldSpawn(ref Vector2 minMax, float position)
    {
        // Ignores the range and position passed in.
        return true;
    }
}
