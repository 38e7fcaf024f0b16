/*
 * Share button that runs a sharing coroutine supplied through Refresh and, when sharing succeeds,
 * credits 2000 coins, saves user settings and hides itself. Initialize stores the game and
 * subscribes UpdateUI to the FacebookLogin event, and OnEnable and OnDisable keep that
 * subscription in step with the object's active state. A click starts Share on the fiber pool, and
 * isSharing refuses further clicks until Share finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EveryPlayShareButton : MonoBehaviour
{
    // Fields
    public GameObject enabledPivot;
    private Game game;
    private bool isSharing;
    private SharingHandler sharingCallback;

    // Methods
    public void Initialize(Game game)
    {
        this.game = game;
        this.isSharing = false;
        this.game.Director.FacebookClient.FacebookLogin += new Action(this.UpdateUI);
    }

    private void LoginClicked(UIEvent e)
    {
        this.game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);
    }

    private void OnDisable()
    {
        // OnEnable and OnDisable can run before Initialize, while game is still null.
        if (this.game != null)
        {
            this.game.Director.FacebookClient.FacebookLogin -= new Action(this.UpdateUI);
        }
    }

    private void OnEnable()
    {
        if (this.game != null)
        {
            // Removing first leaves exactly one subscription even if Initialize already added one.
            this.game.Director.FacebookClient.FacebookLogin -= new Action(this.UpdateUI);
            this.game.Director.FacebookClient.FacebookLogin += new Action(this.UpdateUI);
            this.UpdateUI();
        }
    }

    public void Refresh(SharingHandler sharingCallback)
    {
        this.sharingCallback = sharingCallback;
        this.UpdateUI();
    }

    private IEnumerator Share()
    {
        // isSharing is cleared only when the fiber resumes Share after this yield, whether or not
        // sharing succeeded.
        yield return sharingCallback(delegate (bool didShare) {
            if (didShare)
            {
                CurrencyManager currency = this.game.Director.UserSettings.Currency;
                // The coins are saved immediately after crediting.
                currency.Coins += 2000;
                this.game.Director.UserSettings.Save();
                // Hiding the button stops a second reward from the same share.
                this.gameObject.SetActive(false);
            }
        });
        this.isSharing = false;
    }

    private void ShareButtonClicked(UIEvent e)
    {
        if (!this.isSharing)
        {
            this.isSharing = true;
            FiberCtrl.Pool.Run(this.Share(), false);
        }
    }

    private void UpdateUI()
    {
        // Every caller, whether the login event, OnEnable or Refresh, ends with the pivot hidden.
        this.enabledPivot.SetActive(false);
    }

    // Nested Types
    public delegate IEnumerator SharingHandler(Action<bool> didShareCallback);
}
