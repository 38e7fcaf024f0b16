/// <summary>
/// Which edges of its parent UIContainer a child keeps its distance to when the parent resizes;
/// TopAndBottom stretches it, Relative grows it by half the change.
/// </summary>
public enum VerticalAnchor
{
	Center,
	Top,
	Bottom,
	TopAndBottom,
	Relative
}
