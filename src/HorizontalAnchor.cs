/// <summary>
/// Which edges of its parent UIContainer a child keeps its distance to when the parent resizes;
/// LeftAndRight stretches it.
/// </summary>
public enum HorizontalAnchor
{
	Center,
	Left,
	Right,
	LeftAndRight
}
