/*
 * Fills one scoreboard row: the user's name, score (0 without one), profile picture when the user
 * has a Facebook ID, rank, local-user highlight and prize. With a rank label the name is written
 * in Initialize and the rank goes in its own label; without one, SetRank writes both into the
 * name, e.g. "3. Name", or just the name when the user has no score.
 */
using UnityEngine;

public class MainMenuScoreBoardItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public ProfilePictureLoader pictureLoader;
    public GameObject backgroundYou;
    public GameObject backgroundNormal;
    public GameObject prizePivot;
    public UILabel prizeLabel;
    public GameObject prizeCoinsIcon;
    public GameObject prizeBucksIcon;
    public UILabel rankLabel;
    public Transform rightPivot;

    public CloudScore Score { get; private set; }
    public CloudUser User { get; private set; }

    private Game game;

    /// <summary>
    /// Acts only while the prize pivot is active, so repeated calls do not move rightPivot again;
    /// hiding slides rightPivot right by the container's width to close the gap.
    /// </summary>
    public void HidePrizeUI()
    {
        if (prizePivot.activeSelf == true)
        {
            prizePivot.SetActive(false);

            UIContainer container = prizePivot.GetComponent<UIContainer>();
            if(container != null && rightPivot != null)
            {
                Vector3 pos = rightPivot.localPosition;
                pos.x += container.size.x;

                rightPivot.localPosition = pos;
            }
        }
    }

    public void Initialize(Game game, CloudUser user, CloudScore score, FacebookClient facebookClient, bool allowVideoButton)
    {
        this.game = game;

        User = user;
        Score = score;

        scoreLabel.text = score == null ? "0" : Language.FormatNumber(score.Score);

        if (rankLabel != null)
        {
            nameLabel.text = User.GetFirstName(20);
        }

        if (string.IsNullOrEmpty(user.FacebookId) == false)
        {
            pictureLoader.UpdateUI(facebookClient, user);
        }
        else
        {
            pictureLoader.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// backgroundNormal shows only on odd ranks of other users, e.g. rank 3 on and rank 4 off; the
    /// local user gets backgroundYou and a 3-degree tilt of the picture instead.
    /// </summary>
    public void SetRank(int rankIndex, bool isLocalUser)
    {
        if (rankLabel == null)
        {
            if (Score == null)
            {
                nameLabel.text = User.GetFirstName(20);
            }
            else
            {
                nameLabel.text = string.Format("{0}. {1}", rankIndex, User.GetFirstName(20));
            }
        }
        else
        {
            rankLabel.text = rankIndex.ToString();
        }

        if (backgroundYou != null)
        {
            backgroundYou.SetActive(isLocalUser);
        }

        if (backgroundNormal != null)
        {
            backgroundNormal.SetActive(rankIndex % 2 == 1 && isLocalUser == false);
        }

        pictureLoader.transform.localRotation = Quaternion.Euler(0, 0, isLocalUser ? 3 : 0);
    }

    public void ShowVideo(UIEvent e)
    {

    }

    /// <summary>
    /// Shown only with both a prize and a score. Bucks take precedence over Coins, e.g. 0 bucks and
    /// 500 coins shows the coin icon with 500 formatted, and a prize with neither leaves both icons
    /// off and the label empty.
    /// </summary>
    public void UpdatePrizeUI(CompetitionPlacementPrize prize)
    {
        if (prizePivot != null)
        {
            bool showPrizeUI = prize != null && Score != null;

            prizePivot.SetActive(showPrizeUI);

            if (showPrizeUI == true)
            {
                if (prize.Bucks > 0)
                {
                    prizeBucksIcon.SetActive(true);
                    prizeCoinsIcon.SetActive(false);
                    prizeLabel.text = Language.FormatNumber(prize.Bucks);
                }
                else if (prize.Coins > 0)
                {
                    prizeBucksIcon.SetActive(false);
                    prizeCoinsIcon.SetActive(true);
                    prizeLabel.text = Language.FormatNumber(prize.Coins);
                }
                else
                {
                    prizeBucksIcon.SetActive(false);
                    prizeCoinsIcon.SetActive(false);
                    prizeLabel.text = string.Empty;
                }
            }
        }
    }
}
