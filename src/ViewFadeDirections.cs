/// <summary>
/// The directions a view's OnFadeDone reports once a fade has ended.
/// </summary>
public static class ViewFadeDirections
{
	public const IViewFadeDirection FadeInEnd = IViewFadeDirection.In;
}
