using UnityEngine;

/// <summary>
/// Passes the keys pressed to the game view (Escape: back or pause).
/// </summary>
public class GameKeyCommandForwarder : MonoBehaviour
{
	public GameView GameView;

	void Update()
	{
		if (GameView != null && Input.GetKeyDown(KeyCode.Escape))
		{
			GameView.KeyCommand(KeyCode.Escape);
		}
	}
}
