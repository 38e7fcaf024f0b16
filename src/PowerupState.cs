/// <summary>
/// What an in-game powerup icon's finished handler answers: waiting, running, or done.
/// </summary>
public static class PowerupState
{
	public const int Inactive = 0;
	public const int Activating = 1;
	public const int Finished = 2;
}
