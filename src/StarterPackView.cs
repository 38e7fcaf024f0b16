/*
 * A starter-pack pop-up. Initialize finds the collection shop item and shows its price. Show fills
 * the labels with the pack's amounts, loads the textures and hides the celebration prompt.
 * Finished reports the exit flag, which Hide sets.
 */
using System;
using UnityEngine;
using Fibers;

public class StarterPackView : View, IGameView
{
	[Serializable]
	public class TextLabel
	{
		public UILabel label;
		public string localizationKey;
		public ShopItemType type;

		public void Refresh(ShopItem item)
		{
			// A null collection leaves the label unchanged.
			if(item.Collection != null)
			{
				for(int i = 0; i < item.Collection.Count; ++i)
				{
					if(item.Collection[i].Type == type)
					{
						label.gameObject.SetActive(true);
						label.text = Language.FormatNumber(item.Collection[i].Amount) + " " + Language.Get(localizationKey);
						return;
					}
				}
				// The label is hidden when the pack holds no entry of its type.
				label.gameObject.SetActive(false);
			}
		}
	}
	[Serializable]
	public class TextureToLoad
	{
		public string TextureFileName;
		public TextureQuad quad;
	}

	public TextLabel[] textLabels;
	public TextureToLoad[] texturesToLoad;
	public UILabel iapPriceLabel;

	public Instantiator2 background;

	private bool exit = false;
	private GameMenu gameMenu;
	private bool isBuying;
	
	private ShopItem shopItem;
	public void BuyClicked()
	{
		// While a purchase runs, isBuying blocks repeat buys and cancelling.
		if(isBuying == false)
		{
			isBuying = true;
			FiberCtrl.Pool.Run(shopItem.Purchase(gameMenu.Game, success =>
			{
				if(success)
				{
					// An owned pack ends the pop-up (MainMenuView.ShowStarterPack).
					gameMenu.Game.Director.UserSettings.PackNumber++;
					gameMenu.Game.SaveUserSettings();
					Hide();
				}
				// The flag clears after both success and failure, so a failed purchase can be
				// retried.
				isBuying = false;
			}), false);
		}
	}
	public void CancelClicked()
	{
		if(isBuying == false)
		{
			Hide();
		}
	}
	private void Hide()
	{
		exit = true;
		for(int i = 0; i < texturesToLoad.Length; ++i)
		{
			// The textures loaded in Show are unloaded and the quads cleared.
			Resources.UnloadAsset(texturesToLoad[i].quad.Texture);
			texturesToLoad[i].quad.SetTexture(null);
		}

	}
	
	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
		this.shopItem = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.Collection);
		if(this.shopItem != null) {
			this.iapPriceLabel.text = this.shopItem.GetFormattedPrice(gameMenu.Game.Director.InAppPurchaseManager, gameMenu.Game);
        }
	}
	
	public void Show(ShopItem item)
	{
		// The given item replaces the one found in Initialize.
		this.shopItem = item;
		Show();
	}

	public void Show()
	{
		isBuying = false;
		if(shopItem == null || shopItem.Collection == null)
		{
			// With nothing to show, the view counts as finished at once.
			exit = true;
		}
		else
		{
			exit = false;
			for(int i = 0; i < textLabels.Length; ++i)
			{
				textLabels[i].Refresh(shopItem);
			}
			for(int i = 0; i < texturesToLoad.Length; ++i)
			{
				texturesToLoad[i].quad.SetTexture(
					Resources.Load<Texture2D>(texturesToLoad[i].TextureFileName));
			}
			background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Hidden);
		}
	}
	
	public bool Finished {
		get { return this.exit; }
	}
}
