using System.Collections;
using UnityEngine;

/// <summary>
/// Show and Hide are coroutines, so callers can yield on them.
/// </summary>
public class AdProviderInputBlocker : IAdProviderInputBlocker
{
	private AdBlockView adBlockView;

	private Game game;

	public AdProviderInputBlocker(Game game)
	{
		this.game = game;
	}

	public IEnumerator Hide()
	{
		yield return null;
	}

	public IEnumerator Show()
	{
		yield return null;
	}
}
