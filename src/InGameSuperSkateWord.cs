using UnityEngine;

/// <summary>
/// The letters of the super skate word at the top of a run: each letter lights up as the player
/// collects it.
/// </summary>
public class InGameSuperSkateWord : MonoBehaviour
{
	/// <summary>
	/// The letters in the order they are collected.
	/// </summary>
	public UISprite[] letters;
	public Color collectedColor = Color.white;
	public Color missingColor = new Color(1f, 1f, 1f, 0.25f);

	Game game;
	GameSessionSuperSkate superSkate;

	public void Initialize(Game game)
	{
		this.game = game;
	}

	public void Clear()
	{
		if (superSkate != null)
		{
			superSkate.LetterIndexChanged -= HandleLetterIndexChanged;
			superSkate = null;
		}
		Show(0);
	}

	public void GameStarted(Game game)
	{
		this.game = game;
		superSkate = game.Session.SuperSkate;
		superSkate.LetterIndexChanged += HandleLetterIndexChanged;
		Show(superSkate.LetterIndex);
	}

	void HandleLetterIndexChanged(GameSessionSuperSkate superSkate)
	{
		if (superSkate.LetterIndex > 0)
		{
			game.Director.Sounds.superSkateLetterPickup.Play();
		}
		Show(superSkate.LetterIndex);
	}

	/// <summary>
	/// Lights the first count letters.
	/// </summary>
	void Show(int count)
	{
		for (int i = 0; i < letters.Length; i++)
		{
			letters[i].color = i < count ? collectedColor : missingColor;
		}
	}
}
