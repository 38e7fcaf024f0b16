/// <summary>
/// Whether a view, or a part of one, fades in or out.
/// </summary>
public enum IViewFadeDirection
{
	In,
	Out
}
