/// <summary>
/// Welcome view that stays unfinished until close sets exit code 1; Show resets it to -1.
/// </summary>
public class WelcomeView : View, IGameView
{
	private Game game;
	private int exit = -1;

	private void CloseClicked( UIEvent e )
	{
		if ( exit == -1 )
			exit = 1;
	}

	public void Initialize( GameMenu gameMenu )
	{
		game = gameMenu.Game;
	}

	public void Show()
	{
		exit = -1;
	}

	public int ExitCode { get { return exit; } }
	public bool Finished { get { return exit != -1; } }
}
