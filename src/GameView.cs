using System;
using UnityEngine;

/// <summary>
/// The object the second loader (LoadingUI) loads the game through: LoadSync loads the game's
/// menu in one go, reporting progress, ContinueLoading hands it to the game. Renderer is the object
/// the backgrounds are put under; key commands from GameKeyCommandForwarder arrive here. The Game
/// prefab carries one with its forwarder, so the keys reach it whichever loader started the game.
/// </summary>
public class GameView : MonoBehaviour
{
	public GameObject Renderer;

	GameMenu menu;

	public void LoadSync(Action<float> progress)
	{
		progress(0f);
		Game game = GetComponent<Game>();
		GameObject menuObject = (GameObject)Instantiate(game.menuPrefab);
		menuObject.name = game.menuPrefab.name;
		DontDestroyOnLoad(menuObject);
		menu = menuObject.GetComponent<GameMenu>();
		progress(0.3f);
	}

	public void ContinueLoading()
	{
		menu.Initialize(GetComponent<Game>());
	}

	/// <summary>
	/// Escape during a run opens the pause menu; not while the run waits on its continue, which has
	/// no pause button either.
	/// </summary>
	public void KeyCommand(KeyCode key)
	{
		Game game = GameDirector.Instance.Game;
		if (key == KeyCode.Escape && game.CurrentState == Game.State.Playing && !game.Paused && !game.Player.IsDead)
		{
			game.GameMenu.GetView<InGameUI>().PauseButtonClicked();
		}
	}
}
