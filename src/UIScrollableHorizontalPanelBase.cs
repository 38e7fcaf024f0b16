using System;
using UnityEngine;

/// <summary>
/// A UIContainer whose content, parented to ScrollRoot, is dragged around inside it. The content
/// lies from (0,0) to the total content size in ScrollRoot space; the scroll is where ScrollRoot
/// sits relative to the panel's lower-left corner, so (0,0) shows the content's lower-left corner
/// and a scroll of -(content - size) shows its upper-right one. OnUpdated runs after every scroll.
/// </summary>
public class UIScrollableHorizontalPanelBase : UIContainer
{
	public Transform scrollRoot;

	public Action OnUpdated;

	private Vector2 contentSize;

	private Vector2 scroll;

	public Transform ScrollRoot
	{
		get
		{
			if (scrollRoot == null)
			{
				scrollRoot = new GameObject("ScrollRoot").transform;
				scrollRoot.parent = transform;
				scrollRoot.localRotation = Quaternion.identity;
				scrollRoot.localScale = Vector3.one;
				ApplyScroll();
			}
			return scrollRoot;
		}
	}

	public Vector2 Scroll
	{
		get { return scroll; }
	}

	/// <summary>
	/// Keeps the scroll inside the new content without telling OnUpdated, so a list can finish
	/// its own setup before it is filled.
	/// </summary>
	public void SetTotalContentSize(float width, float height)
	{
		contentSize = new Vector2(width, height);
		scroll = Clamp(scroll);
		ApplyScroll();
	}

	public void SetScroll(Vector2 position)
	{
		scroll = Clamp(position);
		ApplyScroll();
		if (OnUpdated != null)
		{
			OnUpdated();
		}
	}

	private void ApplyScroll()
	{
		Transform root = ScrollRoot;
		root.localPosition = new Vector3(scroll.x - size.x * 0.5f, scroll.y - size.y * 0.5f, root.localPosition.z);
	}

	// Content smaller than the panel does not scroll on that axis.
	private Vector2 Clamp(Vector2 position)
	{
		return new Vector2(Mathf.Clamp(position.x, Mathf.Min(0f, size.x - contentSize.x), 0f), Mathf.Clamp(position.y, Mathf.Min(0f, size.y - contentSize.y), 0f));
	}

	private void OnDrag(Vector2 delta)
	{
		UICamera uiCamera = UICamera.FindCameraForLayer(gameObject.layer);
		Camera cam = (uiCamera != null) ? uiCamera.camera : UICamera.currentCamera;
		if (cam == null)
		{
			return;
		}
		// Pixels to world units, then to the panel's own units.
		Vector3 world = cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
		Vector3 scale = transform.lossyScale;
		SetScroll(scroll + new Vector2(world.x / scale.x, world.y / scale.y));
	}
}
