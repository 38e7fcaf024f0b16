/*
 * Share prompt that pays a coin or bucks reward after a successful share on a social service.
 * Initialize sets the game, and Refresh shows the button with its reward and stores the sharing
 * handler. A click runs Share as a pooled fiber, which hands the chosen service to that handler,
 * waits for it and pays out if the handler reports a share.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    public GameObject facebookButton;
    public GameObject twitterButton;
    public GameObject googlePlusButton;
    public GameObject coinsPivot;
    public GameObject bucksPivot;

    public UILabel rewardLabel;
    
    private Game game;
    private bool isCoinReward;
    private bool isSharing;
    private int reward;
    private SharingHandler sharingCallback;

    /// <summary>
    /// The handler runs the share as a coroutine and reports through didShareCallback; if it never
    /// reports true, no reward is paid.
    /// </summary>
    public delegate IEnumerator SharingHandler(SocialSharingHelper.ServiceType service, Action<bool> didShareCallback);

    private void GooglePlusClicked(UIEvent e)
    {
        if (!isSharing)
            FiberCtrl.Pool.Run(this.Share(SocialSharingHelper.ServiceType.GooglePlus));
    }

    public void Initialize(Game game)
    {
        this.game = game;
        isSharing = false;
    }

    private void LoginClicked(UIEvent e)
    {
        game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);
    }
    
    private void OnDisable()
    {
        if (game == null)
            return;
    }
    
    private void OnEnable()
    {
        if (game == null)
            return;
    }

    public void Refresh(int reward, bool isCoinReward, SharingHandler sharingCallback, bool sharePrizeBoxOnTop = true)
    {
        // A reward of zero or less is raised to 1, so the button always offers something.
        if(reward <= 0)
            reward = 1;
        this.reward = reward;
        this.isCoinReward = isCoinReward;
        this.sharingCallback = sharingCallback;

        gameObject.SetActive(true);
        
        coinsPivot.SetActive(isCoinReward);
        bucksPivot.SetActive(!isCoinReward);
        rewardLabel.text = "+" + Language.FormatNumber(reward);

        facebookButton.SetActive(true);
        twitterButton.SetActive(false);
        // Google Plus takes Twitter's position, since the Twitter button is hidden.
        googlePlusButton.transform.localPosition = twitterButton.transform.localPosition;
        googlePlusButton.SetActive(true);
    }

    /// <summary>
    /// A share that went through pays the reward, in coins or bucks, and hides the button.
    /// </summary>
    private IEnumerator Share(SocialSharingHelper.ServiceType serviceType)
    {
        // Blocks further clicks from starting another share until the handler's routine finishes.
        isSharing = true;
        yield return sharingCallback(serviceType, delegate (bool didShare) {
            if (didShare)
            {
                CurrencyManager currency = game.Director.UserSettings.Currency;
                // isCoinReward selects coins; otherwise the reward is added to Diamonds, and the
                // settings are saved right away.
                if (isCoinReward)
                    currency.Coins += reward;
                else
                    currency.Diamonds += reward;
                game.Director.UserSettings.Save();
                gameObject.SetActive(false);
            }
        });
        isSharing = false;
    }

    private void ShareButtonClicked(UIEvent e)
    {
        // Ignored while a share is running.
        if (!isSharing)
            FiberCtrl.Pool.Run(this.Share(SocialSharingHelper.ServiceType.Facebook));
    }

    private void TweetButtonClicked(UIEvent e)
    {
        if (!isSharing)
            FiberCtrl.Pool.Run(this.Share(SocialSharingHelper.ServiceType.Twitter));
    }
}
