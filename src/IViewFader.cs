/// <summary>
/// A component that animates part of a view as it fades in or out. The view (or a tab) calls
/// FadeStarted, then Fade once a frame while it returns true, then FadeEnded.
/// </summary>
public interface IViewFader
{
	void FadeStarted(View view, IViewFadeDirection direction);

	/// <summary>
	/// Advances the fade by one frame; returns true while the fader is still fading.
	/// </summary>
	bool Fade(View view, IViewFadeDirection direction);

	void FadeEnded(View view, IViewFadeDirection direction);
}
