/*
 * Builds and owns a one-quad mesh on its GameObject that shows a single cell of a texture sheet,
 * tinted by one colour or a vertical two-colour gradient. Awake finds or adds the MeshFilter and
 * MeshRenderer, creates a fresh mesh and fills it through Rebuild, which calls the overridable
 * RebuildGeometry. Colour and gradient changes patch the mesh's vertex colours in place, and
 * index, row and UV-scale changes patch its UVs. Mesh-size and column changes go through
 * MarkAsDirty, which rebuilds at once outside play mode and otherwise waits for the next Update.
 * OnDestroy destroys the mesh.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TextureQuad : MonoBehaviour
{
	[HideInInspector, SerializeField]
	private int mIndexInSheet;

	[HideInInspector, SerializeField]
	private bool mEnableGradient;

	/// <summary>
	/// Set by MarkAsDirty during play; Update then rebuilds, and Rebuild clears it.
	/// </summary>
	protected bool dirty;

	private Color lastColor;

	private Color lastColor2;

	protected Mesh mesh;

	private MeshFilter meshFilter;

	private MeshRenderer meshRender;

	[HideInInspector, SerializeField]
	private int mSheetRows = 1;

	[HideInInspector, SerializeField]
	private int mSheetColumns = 1;

	[HideInInspector, SerializeField]
	private Vector2 mMeshScale = new Vector2(1f, 1f);

	[HideInInspector, SerializeField]
	private Vector2 mUvScale = new Vector2(1f, 1f);

	[HideInInspector, SerializeField]
	private Color mTint = Color.white;

	[HideInInspector, SerializeField]
	private Color mTint2 = Color.white;

	/// <summary>
	/// Scratch lists reused by every RebuildGeometry call and cleared at its start.
	/// </summary>
	private UIGeometry geom = new UIGeometry();
	
	public Color color
	{
		get
		{
			return this.mTint;
		}
		set
		{
			if (value != this.mTint)
			{
				this.mTint = value;
				this.UpdateColors();
			}
		}
	}

	public Color color2
	{
		get
		{
			return this.mTint2;
		}
		set
		{
			if (value != this.mTint2)
			{
				this.mTint2 = value;
				this.UpdateColors();
			}
		}
	}

	public bool enableGradient
	{
		get
		{
			return this.mEnableGradient;
		}
		set
		{
			if (value != this.mEnableGradient)
			{
				this.mEnableGradient = value;
				this.UpdateColors();
			}
		}
	}

	public int indexInSheet
	{
		get
		{
			return this.mIndexInSheet;
		}
		set
		{
			if (value != this.mIndexInSheet)
			{
				// Clamped to the last cell, so with 2 rows and 3 columns a value of 9 becomes 5.
				this.mIndexInSheet = Mathf.Clamp(value, 0, this.NumImagesInSheet - 1);
				this.UpdateUVs();
			}
		}
	}

	public Vector2 meshScale
	{
		get
		{
			return this.mMeshScale;
		}
		set
		{
			if (value != this.mMeshScale)
			{
				this.mMeshScale = value;
				this.MarkAsDirty();
			}
		}
	}

	public int NumImagesInSheet
	{
		get
		{
			return this.mSheetRows * this.mSheetColumns;
		}
	}

	public int sheetColumns
	{
		get
		{
			return this.mSheetColumns;
		}
		set
		{
			if (value != this.mSheetColumns)
			{
				// Clamped to 1..256, so 0 becomes 1 and the cell width 1/columns never divides by
				// zero.
				this.mSheetColumns = Mathf.Clamp(value, 1, 256);
				this.MarkAsDirty();
			}
		}
	}

	public int sheetRows
	{
		get
		{
			return this.mSheetRows;
		}
		set
		{
			if (value != this.mSheetRows)
			{
				this.mSheetRows = Mathf.Clamp(value, 1, 256);
				this.UpdateUVs();
			}
		}
	}

	public Texture2D Texture
	{
		get
		{
			return this.renderer.material.mainTexture as Texture2D;
		}
	}

	public Vector2 uvScale
	{
		get
		{
			return this.mUvScale;
		}
		set
		{
			if (value != this.mUvScale)
			{
				this.mUvScale = value;
				this.UpdateUVs();
			}
		}
	}

	private void Awake()
	{
		this.EnsureRenderObjects();
		this.Rebuild();
	}

	private void CleanUp()
	{
		if (this.mesh != null)
		{
			// Edit mode needs DestroyImmediate; in play mode the deferred destroy is used.
			if (Application.isEditor && !Application.isPlaying)
			{
				UnityEngine.Object.DestroyImmediate(this.mesh);
			}
			else
			{
				UnityEngine.Object.DestroyObject(this.mesh);
			}
			// With the mesh null, Rebuild, UpdateColors and UpdateUVs all skip their work.
			this.mesh = null;
		}
	}

	/// <summary>
	/// Keeps the X scale and derives Y from the texture's aspect: a 512x256 texture with X scale 2
	/// gives Y scale 1. Z is reset to 1, and nothing changes without a material and texture.
	/// </summary>
	public void CorrectSizeX()
	{
		if (this.meshRender != null && this.meshRender.sharedMaterial != null)
		{
			Texture mainTexture = this.meshRender.sharedMaterial.mainTexture;
			Vector3 localScale = base.transform.localScale;
			if (mainTexture != null)
			{
				localScale.y = localScale.x * ((float)mainTexture.height / mainTexture.width);
				localScale.z = 1f;
				base.transform.localScale = localScale;
			}
		}
	}

	/// <summary>
	/// Mirror of CorrectSizeX: keeps Y and derives X, so a 512x256 texture with Y scale 1 gives X
	/// scale 2.
	/// </summary>
	public void CorrectSizeY()
	{
		if (this.meshRender != null && this.meshRender.sharedMaterial != null)
		{
			Texture mainTexture = this.meshRender.sharedMaterial.mainTexture;
			Vector3 localScale = base.transform.localScale;
			if (mainTexture != null)
			{
				localScale.x = localScale.y * ((float)mainTexture.width / mainTexture.height);
				localScale.z = 1f;
				base.transform.localScale = localScale;
			}
		}
	}

	private void EnsureRenderObjects()
	{
		this.meshFilter = base.GetComponent<MeshFilter>();
		if (this.meshFilter == null)
		{
			this.meshFilter = base.gameObject.AddComponent<MeshFilter>();
		}
		this.meshRender = base.GetComponent<MeshRenderer>();
		if (this.meshRender == null)
		{
			this.meshRender = base.gameObject.AddComponent<MeshRenderer>();
			// Shadows are switched off only on a renderer added here; an existing renderer keeps
			// its settings.
			this.meshRender.castShadows = false;
			this.meshRender.receiveShadows = false;
		}
		// A new mesh is created on every call and becomes the one CleanUp destroys.
		this.mesh = new Mesh();
		this.meshFilter.sharedMesh = this.mesh;
	}

	public void MarkAsDirty()
	{
		if (!Application.isPlaying)
		{
			this.Rebuild();
		}
		else
		{
			this.dirty = true;
		}
	}

	private void OnDestroy()
	{
		this.CleanUp();
	}

	public void Rebuild()
	{
		// The mesh is null before Awake and after CleanUp; dirty is cleared either way.
		if (this.mesh != null)
		{
			this.RebuildGeometry(this.mesh);
			this.mesh.RecalculateBounds();
		}
		this.dirty = false;
	}

	protected virtual void RebuildGeometry(Mesh mesh)
	{
		int rows = this.sheetRows;
		int columns = this.sheetColumns;
		int numImagesInSheet = this.NumImagesInSheet;
		// The index is limited again because rows or columns may have shrunk after it was set.
		int index = Mathf.Min(this.mIndexInSheet, numImagesInSheet - 1);
		int column = index % columns;
		// Cells count left to right from the top row while V grows upward, so the row is flipped:
		// with 4 columns and 3 rows, index 6 gives column 2 and row 3-1-1 = 1.
		int row = rows - 1 - index / columns;
		Vector2 cellSize = new Vector2(1f / columns, 1f / rows);
		// With 4 columns, 2 rows and uvScale (1,1) the cell is (0.25, 0.5), so the corner at
		// column 2, row 1 maps to UV (0.5, 0.5).
		cellSize.Scale(this.mUvScale);
		this.geom.Clear();
		// UV order bottom-left, bottom-right, top-left, top-right matches the vertex order below.
		this.geom.uvs.Add(Vector2.Scale(new Vector2(column, row), cellSize));
		this.geom.uvs.Add(Vector2.Scale(new Vector2(column + 1, row), cellSize));
		this.geom.uvs.Add(Vector2.Scale(new Vector2(column, row + 1), cellSize));
		this.geom.uvs.Add(Vector2.Scale(new Vector2(column + 1, row + 1), cellSize));
		Vector2 halfSize = this.meshScale * 0.5f;
		this.geom.verts.Add(new Vector3(-halfSize.x, -halfSize.y, 0f));
		this.geom.verts.Add(new Vector3(halfSize.x, -halfSize.y, 0f));
		this.geom.verts.Add(new Vector3(-halfSize.x, halfSize.y, 0f));
		this.geom.verts.Add(new Vector3(halfSize.x, halfSize.y, 0f));
		// Triangles 0-2-1 and 1-2-3 run clockwise when seen from negative Z, which Unity treats as
		// the front face.
		this.geom.indices.Add(0);
		this.geom.indices.Add(2);
		this.geom.indices.Add(1);
		this.geom.indices.Add(1);
		this.geom.indices.Add(2);
		this.geom.indices.Add(3);
		// With the gradient on, the two bottom vertices take color2 and the two top vertices take
		// color, in the same order UpdateColors writes.
		if (!this.enableGradient)
		{
			for (int i = 0; i < 4; i++)
			{
				this.geom.cols.Add(this.color);
			}
		}
		else
		{
			this.geom.cols.Add(this.color2);
			this.geom.cols.Add(this.color2);
			this.geom.cols.Add(this.color);
			this.geom.cols.Add(this.color);
		}
		// Clearing first keeps the new vertex arrays from being checked against the old triangle
		// list.
		mesh.Clear();
		mesh.vertices = this.geom.verts.ToArray();
		mesh.uv = this.geom.uvs.ToArray();
		mesh.triangles = this.geom.indices.ToArray();
		mesh.colors = this.GetMcolor(this.geom.cols.ToArray());
		mesh.RecalculateNormals();
		// Each rebuild also overwrites the transform's Z scale.
		Vector3 localScale = base.transform.localScale;
		localScale.z = 0.123f;
		base.transform.localScale = localScale;
	}

	/// <summary>
	/// Converts each Color32 to Color through Unity's implicit conversion, which maps 0..255 to
	/// 0..1.
	/// </summary>
	private Color[] GetMcolor(Color32[] colors)
	{
		int count = colors.Length;
		Color[] result = new Color[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = colors[i];
		}
		return result;
	}

	public void SetMaterial(Material mat)
	{
		base.renderer.material = mat;
	}

	public void SetTexture(Texture2D tex)
	{
		base.renderer.material.mainTexture = tex;
	}

	private void Update()
	{
		if (this.dirty)
		{
			this.Rebuild();
		}
	}

	/// <summary>
	/// Expects the four colours written by RebuildGeometry; only the colour array is replaced, and
	/// vertices and UVs stay untouched.
	/// </summary>
	private void UpdateColors()
	{
		if (this.mesh != null && this.mesh.colors != null)
		{
			Color[] colors = this.mesh.colors;
			if (!this.enableGradient)
			{
				for (int i = 0; i < 4; i++)
				{
					colors[i] = this.color;
				}
			}
			else
			{
				colors[0] = this.color2;
				colors[1] = this.color2;
				colors[2] = this.color;
				colors[3] = this.color;
			}
			this.mesh.colors = colors;
		}
	}

	/// <summary>
	/// Repeats the cell maths of RebuildGeometry but writes only into the existing UV array.
	/// </summary>
	private void UpdateUVs()
	{
		if (this.mesh != null && this.mesh.uv != null)
		{
			int rows = this.sheetRows;
			int columns = this.sheetColumns;
			int numImagesInSheet = this.NumImagesInSheet;
			int index = Mathf.Min(this.mIndexInSheet, numImagesInSheet - 1);
			int column = index % columns;
			int row = rows - 1 - index / columns;
			Vector2 cellSize = new Vector2(1f / columns, 1f / rows);
			cellSize.Scale(this.mUvScale);
			Vector2[] uv = this.mesh.uv;
			uv[0] = Vector2.Scale(new Vector2(column, row), cellSize);
			uv[1] = Vector2.Scale(new Vector2(column + 1, row), cellSize);
			uv[2] = Vector2.Scale(new Vector2(column, row + 1), cellSize);
			uv[3] = Vector2.Scale(new Vector2(column + 1, row + 1), cellSize);
			this.mesh.uv = uv;
		}
	}
}
