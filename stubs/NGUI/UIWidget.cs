// Replacement for NGUI's UIWidget: the base of every UI element (label, sprite, texture). It keeps
// colour, depth, pivot and texture; its size is the transform's scale times relativeSize, as in
// this NGUI version. Nothing is drawn: the widget's batch (drawCall) only keeps the render queue
// its depth gives it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Texture mTexture;

	protected Transform mTrans;
	protected bool mChanged = true;
	UIDrawCall mDrawCall;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public Pivot pivot
	{
		get { return mPivot; }
	}

	public virtual Texture mainTexture
	{
		get { return mTexture; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}

	public Transform cachedTransform
	{
		get { if (mTrans == null) mTrans = transform; return mTrans; }
	}

	/// <summary>
	/// The batch this widget is drawn in; null until the widget's first update.
	/// </summary>
	public UIDrawCall drawCall
	{
		get { return mDrawCall; }
	}

	/// <summary>
	/// Size in local units before the transform's scale; one unit square for a plain widget.
	/// </summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>
	/// Local position of the widget's top-left corner relative to its pivot, in the units of
	/// relativeSize (y grows upwards, so a bottom pivot gives a positive y).
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 size = relativeSize;
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f * size.x;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -size.x;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f * size.y;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = size.y;
			return v;
		}
	}

	/// <summary>
	/// Flags the widget for a refresh on its next update.
	/// </summary>
	public void MarkAsChanged()
	{
		mChanged = true;
	}

	/// <summary>
	/// Snaps the position and the scale (the size) to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		t.localPosition = pos;

		Vector3 scale = t.localScale;
		scale.x = Mathf.Max(1f, Mathf.Round(scale.x));
		scale.y = Mathf.Max(1f, Mathf.Round(scale.y));
		t.localScale = scale;
		MarkAsChanged();
	}

	protected virtual void Update()
	{
		if (mDrawCall == null) mDrawCall = new UIDrawCall();

		if (mChanged)
		{
			mDrawCall.renderQueue = UIDrawCall.startingRenderQueue + mDepth;
			mChanged = false;
		}
	}
}
