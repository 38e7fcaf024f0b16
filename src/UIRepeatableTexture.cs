/*
 * Draws a texture tiled across the widget. `OnFill` emits a unit quad whose UVs span lossyScale
 * divided by `repeatSize`, so the texture repeats every `repeatSize` units, shifted by
 * `repeatOffset`. `Update` sets that offset from `scrollSpeed`, and `MakePixelPerfect` sets scale
 * and `repeatSize` to the texture's pixel size.
 */
using UnityEngine;

/// <summary>
/// UI Texture -- a texture that is tiled across the widget and can scroll over time
/// </summary>


[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Texture")]
public class UIRepeatableTexture : UIWidget 
{
	[SerializeField][HideInInspector]
	Vector2 mRepeatSize;
	
	[SerializeField][HideInInspector]
	Vector2 mRepeatOffset;
	
	
	public Vector2 scrollSpeed = Vector2.zero;
	
		
	public bool keepMaterial { get { return true; } } // We don't want to create new instances, the shader doesn't change
	
	public Vector2 repeatOffset
	{
		get
		{
			return mRepeatOffset;
		}
		set
		{
			mRepeatOffset = value;
		}
	}

	public Vector2 repeatSize
	{
		get
		{
			return mRepeatSize;
		}
		set
		{
			mRepeatSize = value;
		}
	}
	
	
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		
		if (tex != null)
		{
			Vector3 scale = cachedTransform.lossyScale;
			scale.x = tex.width;
			scale.y = tex.height;
			scale.z = 1f;

			mRepeatSize.x = tex.width;
			mRepeatSize.y = tex.height;
			
			
			cachedTransform.localScale = scale;
		}
			
		base.MakePixelPerfect();
	}
		 
	// Some custom fill code
	public void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		verts.Add(new Vector3(1, 0, 0));
		verts.Add(new Vector3(1, -1, 0));
		verts.Add(new Vector3(0, -1, 0));
		verts.Add(new Vector3(0, 0, 0));

		Vector3 scale = cachedTransform.lossyScale;
		// For example, a lossyScale x of 256 with a repeatSize x of 64 gives u from 0 to 4, which
		// is four tiles.
		float x = scale.x/repeatSize.x, y = scale.y/repeatSize.y;

		uvs.Add(new Vector2(x, y) + repeatOffset);
		uvs.Add(new Vector2(x, 0f) + repeatOffset);
		uvs.Add(Vector2.zero + repeatOffset);
		uvs.Add(new Vector2(0f, y) + repeatOffset);
				
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);	
	}
	
	protected void Update()
	{
		// Update scrolling
		if(scrollSpeed != Vector2.zero)
		{
			// The offset is recomputed from total real time rather than accumulated, so it does
			// not depend on frame rate.
			mRepeatOffset = scrollSpeed*Time.realtimeSinceStartup;
		}
		
		base.Update();
	}
}
