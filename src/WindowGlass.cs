/*
 * Breaks the window on the first player hit after each GameEntered: plays the glass sound, hides
 * the glass and shows the particle effect. GameEntered restores the intact state.
 */
using UnityEngine;

public class WindowGlass : GameElementTraits
{
	public GameObject glassPivot;
	public GameObject particleEffect;

	private bool isHit;
	private Game game;

	protected override void GameEntered( Game game, int moduleIndex )
	{
		this.game = game;

		isHit = false;

		glassPivot.SetActive( true );
		particleEffect.SetActive( false );
	}

	private void PlayerHitTrigger( Collider collider )
	{
		if ( !isHit )
		{
			isHit = true;

			game.Director.Sounds.glassBreak.Play();

			glassPivot.SetActive( false );
			particleEffect.SetActive( true );
		}
	}
}
