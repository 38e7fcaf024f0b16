/// <summary>
/// A view of the game's menu. GameMenu initializes it once when it loads it; a stack takes the
/// view away once Finished turns true.
/// </summary>
public interface IGameView
{
	void Initialize(GameMenu gameMenu);

	bool Finished { get; }
}
