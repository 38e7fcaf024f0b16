/*
 * Fills a scoreboard entry with the user's first name, their score or "0" when there is none, and
 * a profile picture only when they have a Facebook id; otherwise the picture object is hidden.
 */
using UnityEngine;


public class ScoreBoardNextPlayerToBeat : MonoBehaviour
{
    public UILabel nameLabel;
    public ProfilePictureLoader pictureLoader;
    public UILabel scoreLabel;

    public void UpdateUI(CloudUser user, CloudScore score, FacebookClient facebookClient)
    {
        nameLabel.text = user.GetFirstName(20);
        scoreLabel.text = score == null ? "0" : Language.FormatNumber(score.Score);

        if (!string.IsNullOrEmpty(user.FacebookId))
        {
            pictureLoader.UpdateUI(facebookClient, user);
        }
        else
        {
            pictureLoader.gameObject.SetActive(false);
        }
    }
}
