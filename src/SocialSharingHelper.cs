using System.Collections;
using System.Security.Cryptography;
using System;
using UnityEngine;

/// <summary>
/// Every method here yields a single null and returns, so a coroutine waiting on one resumes a
/// frame later, and none of them invokes didShareCallback.
/// </summary>
public static class SocialSharingHelper
{
    public enum ServiceType
    {
        Facebook,
        Twitter,
        GooglePlus
    }

    public static IEnumerator PostSkateNewYorkSkylineStory(Game game, int highScore, int distance, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostGetNewHighscoreStory(Game game, int highScore, int distance, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostWeeklyLeagueResult(Game game, int score, int placement, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostWeeklyTournamentResult(Game game, int score, int placement, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostBeatFriendStory(Game game, int highScore, string friendName, int friendScore, string friendId, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostRankUpSkaterStory(Game game, int rank, Character character, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostUpgradePowerupStory(Game game, string powerupName, CharacterDatabase.PowerupValue powerup, int newLevel, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostUnlockPowerupStory(Game game, string powerupName, CharacterDatabase.PowerupValue powerup, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostUnlockedThemeStory(Game game, ThemeTypes theme, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostPurchaseBoardStory(Game game, Board board, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostUpgradeBoardStory(Game game, Board board, ServiceType service, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator TweetScreenShotToTwitter(Game game, string message, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostToGooglePlus(Game game, string message, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator ShowEveryPlayReplay(Game game, Action<bool> didShareCallback){
        yield return null;
    }

    private static IEnumerator ShowMessageBox(Game game, string message, Func<Action<object>, IEnumerator> doShareCallback, Action<bool> didShareCallback)
    {
        yield return null;
    }


    #region SocialTVPost

    public static IEnumerator PostReplayToFacebook(Game game, int videoId, Hashtable metaData, Action<bool> didShareCallback)
    {
        yield return null;
    }

    public static IEnumerator PostReplayToTwitter(Game game, int videoId, Hashtable metaData, Action<bool> didShareCallback)
    {
        yield return null;
    }
    #endregion

    #region helpers

    /// <summary>
    /// Placements 1, 2 and 3 give gold, silver and bronze; any other value, including zero and
    /// negatives, gives the diploma text.
    /// </summary>
    private static string GetMedalTitleFromPlacement(int placement)
    {
    if (placement == 1)
        {
            return Language.Get("GOLD_MEDAL");
        }
        else if (placement == 2)
        {
            return Language.Get("SILVER_MEDAL");
        }
        else if (placement == 3)
        {
            return Language.Get("BRONZE_MEDAL");
        }
        else
        {
            return Language.Get("DIPLOMA");
        }
    }
    #endregion
}
