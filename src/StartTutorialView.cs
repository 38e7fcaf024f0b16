/*
 * A tutorial start screen that never reports itself finished. Any key press switches the game to
 * Playing, so Initialize must run first.
 */
using UnityEngine;

public class StartTutorialView : View, IGameView {

	private Game game;
	
	public void Initialize(GameMenu gameMenu) {
		this.game = gameMenu.Game;
	}

	public bool Finished {
		get { return false; }
	}

	private void StartClicked(UIEvent e) {
		this.game.CurrentState = Game.State.Playing;
	}

	private void Update() {
		if(Input.anyKeyDown){
			StartClicked(new UIEvent());
		}
	}
}
