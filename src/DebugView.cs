/// <summary>
/// The debug switches of the developer tools: which level layers are streamed, and whether the
/// player and its animations update or the player flies. A normal run has every layer on, the
/// updates on and flying off.
/// </summary>
public static class DebugView
{
	public enum Layer
	{
		Level,
		MiddleGround,
		Background,
		Cloud
	}

	public static bool[] layers = { true, true, true, true };

	public static bool UpdateAnimations = true;
	public static bool UpdatePlayer = true;
	public static bool FlyPlayer;
}
