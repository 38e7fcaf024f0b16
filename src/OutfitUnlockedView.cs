/*
 * Runs the celebration screen shown when a character outfit unlocks. Show borrows the character's
 * skin model: it moves it under characterPivot and onto this view's layer, plays the claim and
 * idle animations, restarts the confetti and sets the share reward. CloseClicked puts the skin
 * back under its saved parent and layer with the menu idle animation. The skin, its old parent and
 * its old layer are state shared by the two methods, so Show must come before CloseClicked.
 * Initialize must run first because Show reads the game it stores.
 */
using System;
using System.Collections;
using UnityEngine;

public class OutfitUnlockedView : View, IGameView
{
    /// <summary>
    /// Show sets this to false and the first CloseClicked sets it to true, so a second close does
    /// nothing. Finished reads it.
    /// </summary>
    private bool finished;
    private Game game;
    private AnimationDatabase.AnimationEntry idle;
    public UILabel levelUpTitle;
    private Transform oldTransform;
    private GamePlayerSkin skin;
    private int skinLayer;
    public ParticleSystem confetti;
    public Instantiator2 shareButton;
    public Transform characterPivot;
    public Instantiator2 background;
    private AnimationDatabase.AnimationEntry yeah;

    private void CloseClicked(UIEvent e)
    {
        if (!this.finished)
        {
            this.finished = true;
            this.confetti.Stop();
            // Restores the parent saved by Show and resets the local transform, so the model sits
            // at the origin of its old parent again.
            this.skin.transform.parent = this.oldTransform;
            this.skin.transform.localScale = Vector3.one;
            this.skin.transform.localRotation = Quaternion.identity;
            this.skin.transform.localPosition = Vector3.zero;
            NGUITools.SetLayer(this.skin.gameObject, this.skinLayer);
            this.skin.animationPlayer.Play(this.skin.animationPlayer.GetAnimation("MainMenuIdle"), false, 0f, false);
            // Dropping both references leaves the view holding no skin until the next Show.
            this.oldTransform = null;
            this.skin = null;
        }
    }

    public void Initialize(GameMenu gameMenu)
    {
        this.game = gameMenu.Game;
        this.shareButton.DisableAutomaticInstanceCreation = true;
        this.shareButton.GetInstanceAs<ShareButton>().Initialize(this.game);
    }

    private IEnumerator ShareWithoutReward(SocialSharingHelper.ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public void Show(Character character, CharacterDefinition.Outfit outfit)
    {
        this.finished = false;
        this.levelUpTitle.text = outfit.Name;
        this.game.Director.Sounds.levelUp.Play();
        // Stopping, rewinding to zero and simulating a tiny step before Play restarts the confetti
        // from its start on every Show, even if it was still playing.
        this.confetti.Stop();
        this.confetti.time = 0f;
        this.confetti.Simulate(0.001f);
        this.confetti.Play();
        this.skin =  character.Definition.SkinModel;
        // The layer and parent are captured before anything changes them, because CloseClicked
        // needs them to restore the model.
        this.skinLayer = this.skin.gameObject.layer;
        this.oldTransform = this.skin.transform.parent;
        this.skin =  character.Definition.SkinModel;
        this.skin.transform.parent = this.characterPivot;
        this.skin.transform.localScale = Vector3.one;
        this.skin.transform.localPosition = Vector3.zero;
        this.skin.transform.localRotation = Quaternion.identity;
        this.skin.gameObject.SetActive(true);
        NGUITools.SetLayer(this.skin.gameObject, base.gameObject.layer);
        this.idle = this.skin.animationPlayer.GetAnimation("LevelUpIdle");
        this.yeah = this.skin.animationPlayer.GetAnimation("LevelUpClaim");
        this.skin.animationPlayer.Play(this.yeah, false, 0f, false);
        this.skin.animationPlayer.Play(this.idle, true, 0f, false);
        if (!string.IsNullOrEmpty(character.Definition.PartialIAPIdentifier))
        {
            // A character with a partial purchase identifier gets a fixed share amount of 10 with
            // the false flag, instead of an amount based on the outfit price.
            this.shareButton.GetInstanceAs<ShareButton>().Refresh(10, false, this.ShareWithoutReward, true);
        }
        else
        {
            bool priceIsCoin = outfit.Price.CoinPrice > 0;
            // The share reward is a tenth of the outfit price, rounded. It is paid in coins when a
            // coin price is set, otherwise in bucks. For example, a 250-coin outfit gives
            // RoundToInt(25.0) = 25 coins, and a 15-bucks outfit gives RoundToInt(1.5) = 2 bucks.
            int basePrice = priceIsCoin ? outfit.Price.CoinPrice : outfit.Price.BucksPrice;
            basePrice = Mathf.RoundToInt(basePrice * 0.1f);
            this.shareButton.GetInstanceAs<ShareButton>().Refresh(basePrice, priceIsCoin, this.ShareWithoutReward, true);
            ControllerInputManager.Instance.RefreshGroups();
        }
        this.background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
    }

    public bool Finished
    {
        get
        {
            return this.finished;
        }
    }
}
