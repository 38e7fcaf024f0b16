using System.Collections;

/// <summary>
/// Blocks the player's input while an ad is being fetched. Show and Hide are coroutines.
/// </summary>
public interface IAdProviderInputBlocker
{
	IEnumerator Hide();

	IEnumerator Show();
}
