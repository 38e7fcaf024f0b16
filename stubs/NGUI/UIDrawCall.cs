// Replacement for NGUI's UIDrawCall: the batch a widget is drawn in; nothing is drawn, the
// batch keeps the render queue other renderers order themselves against.
public class UIDrawCall
{
	/// <summary>
	/// Queue of the first UI batch; a widget's batch comes after it by the widget's depth.
	/// </summary>
	public const int startingRenderQueue = 3000;

	public int renderQueue = startingRenderQueue;
}
