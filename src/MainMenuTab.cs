using UnityEngine;

/// <summary>
/// Base of a main menu page. MainMenuTabs initializes it with its tab button and tells it when the
/// main menu is entered and left; the page decides whether the button shows its badge.
/// </summary>
public abstract class MainMenuTab : MonoBehaviour
{
	private MainMenuTabButton button;

	public void Initialize(Game game, MainMenuTabButton button)
	{
		this.button = button;
		OnInitialize(game);
	}

	public void InvokeMainMenuEnter()
	{
		MainMenuEnter();
		UpdateBadge();
	}

	public void InvokeMainMenuExit()
	{
		MainMenuExit();
	}

	protected virtual bool BadgeShouldBeShown()
	{
		return false;
	}

	protected virtual void MainMenuEnter()
	{
	}

	protected virtual void MainMenuExit()
	{
	}

	protected abstract void OnInitialize(Game game);

	protected void UpdateBadge()
	{
		if (button)
		{
			button.BadgeVisible = BadgeShouldBeShown();
		}
	}
}
