using UnityEngine;

/// <summary>
/// Lets a sprite follow the layout of its parent UIContainer: it is moved by its anchors and
/// resized through its scale.
/// </summary>
public class UISpriteContainer : MonoBehaviour
{
	public HorizontalAnchor HorizontalAnchor;
	public VerticalAnchor VerticalAnchor;

	/// <summary>
	/// Keeps the ratio of width to height when resized.
	/// </summary>
	public bool MaintainAspect;

	/// <summary>
	/// Keeps width and height equal, at the smaller of the two.
	/// </summary>
	public bool Square;
}
