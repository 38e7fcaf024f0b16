/*
 * Makes a level piece act as a grind rail. When Enter or Exit runs with a collider, it tells the
 * game's player to start or stop grinding, keyed by this object's instance ID, and raises
 * OnGrinding for subscribers. The game reference is only set in GameEntered, so Enter and Exit do
 * nothing before that. The rail's shape comes from the Boundable's bounds: Load reads those bounds
 * from the serializer, and Refresh, run from PrefabCreated, lays out the pivot, collider,
 * cylinder, end caps and legs from them.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Rail: GameElementTraits
{
	public float cylinderRadius = 0.1f;
	public Boundable boundable;
	public Transform Pivot;
	public CapsuleCollider collider;
	public Transform cylinder;
	public Transform leftEnd;
	public Transform rightEnd;
	public Transform leftLeg;
	public Transform rightLeg;


	private Game game;
	private Fibers.Fiber grindFiber;
	private System.Action<Rail, bool> grindingHandlers;

	public event System.Action<Rail, bool> OnGrinding
	{
		add
		{
			grindingHandlers += value;
		}
		
		remove
		{
			grindingHandlers -= value;
		}
	}
	
	private void Enter(Collider collider)
	{
		if (game != null)
		{
			game.Player.SetGrinding(GetInstanceID(), true);

			if (grindingHandlers != null)
				grindingHandlers (this, true);
		}
	}

	private void Exit(Collider collider)
	{
		if (game != null)
		{
			game.Player.SetGrinding(GetInstanceID(), false);

			if (grindingHandlers != null)
				grindingHandlers (this, false);
		}
	}

	protected override void GameEntered(Game game, int moduleIndex)
	{
		this.game = game;
	}

	public override void HandleDrawGizmo()
	{
		base.HandleDrawGizmo();

		if (boundable != null)
			boundable.DrawGizmos();
	}
	
	public override void HandleDrawGizmoSelected()
	{
		base.HandleDrawGizmoSelected();

		if (boundable != null)
			boundable.DrawGizmosSelected();
	}
	
	public override void Load(SerializerHelper serializer)
	{
		if (boundable != null)
		{
			boundable.Bounds = serializer.LoadBounds();
		}
	}
	
	public override void PrefabCreated()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (boundable != null)
		{
			Vector3 refreshCenter = boundable.Bounds.center;
			// The bounds center is flattened to z = 0 and written back, so the rail and every part
			// placed below sit on the same plane.
			refreshCenter.z = 0;
			boundable.Bounds.center = refreshCenter;
			
			Vector3 refreshSize = boundable.Bounds.size;
			Pivot.transform.localPosition = refreshCenter;
			Pivot.localScale = refreshSize;
			if (collider != null)
			{
				// The capsule runs along the rail's width and its radius is half the bounds
				// height. For example, a size of (4, 0.5, z) gives a height of 4 and a radius of
				// 0.25.
				collider.height = refreshSize.x;
				collider.radius = refreshSize.y * 0.5f;
				collider.center = refreshCenter;
			}
			
			Bounds bounds = boundable.Bounds;
			cylinder.localPosition = refreshCenter;
			// The y scale is half the bounds width, so a rail 4 wide gets a cylinder scale of (r,
			// 2, r).
			cylinder.localScale = new Vector3(cylinderRadius, bounds.size.x * 0.5f, cylinderRadius);
			// The end caps sit at the left and right edges of the bounds, at mid height.
			leftEnd.localPosition = new Vector3(bounds.min.x, bounds.center.y, 0);
			rightEnd.localPosition = new Vector3(bounds.max.x, bounds.center.y, 0);

			// Legs are scaled against a half-height of 0.25. An extents.y of 0.5 gives a leg y
			// scale of 2, and 0.25 leaves it at 1.
			float legScale = bounds.extents.y / 0.25f;
			Vector3 legs = new Vector3(1, legScale, 1);
			leftLeg.localScale = legs;
			rightLeg.localScale = legs;
		}
	}
}
