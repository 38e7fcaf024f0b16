/*
 * Shows one board in the list: a 3D copy of the board's prefab that is greyed out by a shader when
 * the board is not owned and scaled up when selected. Initialize builds the mesh and records the
 * original shader. It must come before UpdateUI, which sets IsOwned and through it replaces the
 * renderers' material. For scooters, the vertices of the "Steer" child mesh are reshaped once at
 * creation. Clicks are passed on through the Clicked delegate to the owning list.
 */
using System;
using UnityEngine;

public class MainMenuBoardsListItem : MonoBehaviour
{
	public BoardDefinition BoardDefinition
	{
		get
		{
			return this.boardDefinition;
		}
	}

	public bool IsOwned
	{
		get
		{
			return this.isOwned;
		}
		set
		{
			this.isOwned = value;
			this.UpdateIsOwned();
		}
	}

	public bool IsSelected
	{
		get
		{
			return this.isSelected;
		}
		set
		{
			this.isSelected = value;
			// A selected item is shown at 1.2 times its normal scale.
			this.selectedScalePivot.localScale = ((!this.isSelected) ? Vector3.one : (Vector3.one * 1.2f));
		}
	}

	private void CreateBoardMesh()
	{
		this.boardObject = UnityEngine.Object.Instantiate<GameObject>(this.boardDefinition.prefab);
		this.boardObject.transform.parent = ((this.boardDefinition.boardClass != BoardDefinition.BoardClass.Skateboard) ? this.scooterPivot : this.boardPivot);
		this.boardObject.transform.localPosition = Vector3.zero;
		this.boardObject.transform.localRotation = Quaternion.identity;
		this.boardObject.transform.localScale = Vector3.one;
		NGUITools.SetLayer(this.boardObject, base.gameObject.layer);
		MeshRenderer[] componentsInChildren = this.boardObject.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Only the first renderer's shader is recorded. UpdateIsOwned uses it to restore the
			// owned look.
			this.originalShader = componentsInChildren[i].sharedMaterial.shader;
			break;
		}
		if (this.boardDefinition.boardClass == BoardDefinition.BoardClass.Scooter)
		{
			this.ModifyScooterObject(this.boardObject);
		}
	}

	private Transform FindTransform(Transform t, string name)
	{
		// The search is depth-first through the children and returns the first transform with that
		// name, or null if none has it.
		foreach (object childObject in t)
		{
			Transform child = (Transform)childObject;
			if (child.name == name)
			{
				return child;
			}
			Transform found = this.FindTransform(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public void Initialize(Game game, BoardDefinition boardDefinition)
	{
		this.game = game;
		this.boardDefinition = boardDefinition;
		this.CreateBoardMesh();
	}

	private void ModifyScooterObject(GameObject scooter)
	{
		Transform steer = this.FindTransform(scooter.transform, "Steer");
		if (steer != null)
		{
			MeshFilter meshFilter = steer.gameObject.GetComponent<MeshFilter>();
			if (meshFilter != null)
			{
				// Reading mesh gives this object its own mesh copy, so the shared asset is not
				// changed; the copy is destroyed with the item.
				Mesh mesh = meshFilter.mesh;
				this.steerMesh = mesh;
				Vector3[] vertices = mesh.vertices;
				float zLimit = 0.170457f;
				float radius = 0.02112871f;
				for (int i = 0; i < vertices.Length; i++)
				{
					Vector3 vertex = vertices[i];
					// A vertex at or past zLimit is moved back to zLimit and placed on a circle of
					// the given radius around the z axis. For example, (0.03, 0.04, 0.2) has the
					// direction (0.6, 0.8) and becomes about (0.0127, 0.0169, 0.170457).
					if (vertex.z >= zLimit)
					{
						vertex.z = zLimit;
						Vector2 radial = new Vector2(vertex.x, vertex.y);
						radial.Normalize();
						radial *= radius;
						vertex.x = radial.x;
						vertex.y = radial.y;
						vertices[i] = vertex;
					}
				}
				// The edited array must be assigned back, because mesh.vertices returns a copy.
				mesh.vertices = vertices;
				meshFilter.mesh = mesh;
			}
		}
	}

	private void OnDestroy()
	{
		// The per-item material and the steer mesh copy are created at run time, so they are
		// destroyed with the item.
		UnityEngine.Object.Destroy(this.material);
		UnityEngine.Object.Destroy(this.steerMesh);
	}

	public void OnClicked()
	{
		if (this.Clicked != null)
		{
			this.Clicked(this);
		}
	}

	private void UpdateIsOwned()
	{
		if (this.material != null)
		{
			UnityEngine.Object.Destroy(this.material);
			this.material = null;
		}
		// Each call replaces the material, even when ownership has not changed. notOwnedShader is
		// used for unowned boards, and the shader from CreateBoardMesh for owned ones.
		this.material = new Material((!this.isOwned) ? this.notOwnedShader : this.originalShader);
		NGUITools.SetLayer(this.boardObject, base.gameObject.layer);
		MeshRenderer[] componentsInChildren = this.boardObject.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Properties and texture are copied from the first renderer only, and the loop breaks
			// after one pass.
			this.material.CopyPropertiesFromMaterial(componentsInChildren[i].sharedMaterial);
			this.material.mainTexture = componentsInChildren[i].sharedMaterial.mainTexture;
			break;
		}
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			componentsInChildren[j].sharedMaterial = this.material;
		}
	}

	public void UpdateUI()
	{
		this.board = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(this.boardDefinition);
		// Going through the setter rebuilds the material on every refresh.
		this.IsOwned = (this.board != null);
		// The "active board" marker shows when this board's entity is the one currently equipped.
		this.isActiveBoardPivot.SetActive(this.board == this.game.Director.UserSettings.Boards.Current);
	}

	public Transform boardPivot;

	public Transform scooterPivot;

	public GameObject ownedPivot;

	public GameObject isActiveBoardPivot;

	public Shader notOwnedShader;

	public Transform selectedScalePivot;

	private Board board;

	private Shader originalShader;

	private bool isOwned;

	private bool isSelected;

	private Game game;

	private GameObject boardObject;

	private BoardDefinition boardDefinition;

	private Material material;

	private Mesh steerMesh;

	public Action<MainMenuBoardsListItem> Clicked;
}
