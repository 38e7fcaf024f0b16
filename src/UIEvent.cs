/// <summary>
/// What a button sends its receiver's handler when it is clicked (see UIEventSender).
/// </summary>
public class UIEvent
{
	/// <summary>
	/// The value the button carries, e.g. a tab button's boxed int index.
	/// </summary>
	public object payload;
}
