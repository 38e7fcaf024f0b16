/*
 * Covers the screen with an AdBlockView while waiting for an ad. Show pushes the view; Hide closes
 * it and waits until its object is inactive. Hide does nothing if Show was never called.
 */
using System.Collections;
using UnityEngine;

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
		if (this.adBlockView == null)
		{
			yield break;
		}
		this.adBlockView.Close();
		while (this.adBlockView.gameObject.activeSelf)
		{
			yield return null;
		}
		this.adBlockView = null;
	}

	public IEnumerator Show()
	{
		this.adBlockView = this.game.GameMenu.OverlayViews.PushView<AdBlockView>();
		this.adBlockView.Show();
		yield return null;
	}
}
