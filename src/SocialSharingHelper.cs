/*
 * Each public Post method composes a localized message from an event's values, plus a callback
 * that posts the matching Facebook story, and hands both to Share, which picks the route by
 * service. All methods return IEnumerators and do nothing until run as coroutines. Their result
 * arrives only through didShareCallback. On the Facebook route, success means the post reported a
 * null error.
 */
using System.Collections;
using System.Security.Cryptography;
using System;
using UnityEngine;

/// <summary>
/// Shares the player's moments: on Facebook as an Open Graph story (logging in first when needed),
/// on Twitter and Google+ as a message. didShareCallback gets whether it was shared.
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
        // The message is the localized SHARE_SKYLINE text, a space and the formatted score.
        // Distance reaches only the Facebook story.
        return Share(game, service, Language.Get("SHARE_SKYLINE") + " " + Language.FormatNumber(highScore), cb => game.Director.FacebookOpenGraphManager.PostSkateSkylineStory(highScore, distance, cb), didShareCallback);
    }

    public static IEnumerator PostGetNewHighscoreStory(Game game, int highScore, int distance, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, Language.Get("SHARE_HIGHSCORE") + " " + Language.FormatNumber(highScore), cb => game.Director.FacebookOpenGraphManager.PostGetNewHighscoreStory(highScore, distance, cb), didShareCallback);
    }

    public static IEnumerator PostWeeklyLeagueResult(Game game, int score, int placement, ServiceType service, Action<bool> didShareCallback)
    {
        // League and tournament results build the same message and the same medal story. Only the
        // entry point differs.
        return Share(game, service, GetMedalTitleFromPlacement(placement) + " " + Language.FormatNumber(score), cb => game.Director.FacebookOpenGraphManager.PostWinMedalStory(score, placement, cb), didShareCallback);
    }

    public static IEnumerator PostWeeklyTournamentResult(Game game, int score, int placement, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, GetMedalTitleFromPlacement(placement) + " " + Language.FormatNumber(score), cb => game.Director.FacebookOpenGraphManager.PostWinMedalStory(score, placement, cb), didShareCallback);
    }

    public static IEnumerator PostBeatFriendStory(Game game, int highScore, string friendName, int friendScore, string friendId, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, Language.Get("SHARE_BEAT_FRIEND") + " " + friendName + " " + Language.FormatNumber(highScore), cb => game.Director.FacebookOpenGraphManager.PostBeatFriendStory(highScore, friendScore, friendId, cb), didShareCallback);
    }

    public static IEnumerator PostRankUpSkaterStory(Game game, int rank, Character character, ServiceType service, Action<bool> didShareCallback)
    {
        // The rank is appended unformatted after the character's name. The story receives the
        // character's Open Graph object id.
        return Share(game, service, Language.Get("SHARE_RANK_UP") + " " + character.Definition.Name + " " + rank, cb => game.Director.FacebookOpenGraphManager.PostRankUpSkaterStory(rank, character.Definition.GetOpenGraphObjectId(), cb), didShareCallback);
    }

    public static IEnumerator PostUpgradePowerupStory(Game game, string powerupName, CharacterDatabase.PowerupValue powerup, int newLevel, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, Language.Get("SHARE_UPGRADE_POWERUP") + " " + powerupName + " " + newLevel, cb => game.Director.FacebookOpenGraphManager.PostUpgradePowerupStory(newLevel, powerup.type.ToString(), cb), didShareCallback);
    }

    public static IEnumerator PostUnlockPowerupStory(Game game, string powerupName, CharacterDatabase.PowerupValue powerup, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, Language.Get("SHARE_UNLOCK_POWERUP") + " " + powerupName, cb => game.Director.FacebookOpenGraphManager.PostUnlockPowerupStory(powerup.type.ToString(), cb), didShareCallback);
    }

    public static IEnumerator PostUnlockedThemeStory(Game game, ThemeTypes theme, ServiceType service, Action<bool> didShareCallback)
    {
        // Themes get no Open Graph story. The Facebook route posts to the feed with the theme name
        // as its only field.
        Hashtable fields = new Hashtable();
        fields["theme"] = theme.ToString();
        return Share(game, service, Language.Get("SHARE_THEME") + " " + theme, cb => game.Director.FacebookClient.PostCr("feed", fields, cb), didShareCallback);
    }

    public static IEnumerator PostPurchaseBoardStory(Game game, Board board, ServiceType service, Action<bool> didShareCallback)
    {
        // The boolean passed to the story is true only for boards of the scooter class.
        return Share(game, service, Language.Get("SHARE_BOARD") + " " + board.Definition.Name, cb => game.Director.FacebookOpenGraphManager.PostPurchaseBoardStory(board.Definition.ID, board.Definition.boardClass == BoardDefinition.BoardClass.Scooter, cb), didShareCallback);
    }

    public static IEnumerator PostUpgradeBoardStory(Game game, Board board, ServiceType service, Action<bool> didShareCallback)
    {
        return Share(game, service, Language.Get("SHARE_BOARD_UPGRADE") + " " + board.Definition.Name + " " + board.Level, cb => game.Director.FacebookOpenGraphManager.PostUpgradeBoardStory(board.Level, board.Definition.ID, board.Definition.boardClass == BoardDefinition.BoardClass.Scooter, cb), didShareCallback);
    }

    public static IEnumerator TweetScreenShotToTwitter(Game game, string message, Action<bool> didShareCallback)
    {
        // The share happens one frame after the coroutine starts. The boolean the service returns
        // becomes the share result.
        yield return null;
        didShareCallback(Servers.SocialShareService.Tweet(message));
    }

    public static IEnumerator PostToGooglePlus(Game game, string message, Action<bool> didShareCallback)
    {
        yield return null;
        didShareCallback(Servers.SocialShareService.ShareOnGooglePlus(message));
    }

    public static IEnumerator ShowEveryPlayReplay(Game game, Action<bool> didShareCallback)
    {
        // Whatever the caller wants, this path always asks the player first and then posts an
        // empty feed entry to Facebook.
        return ShowMessageBox(game, Language.Get("SHARE_REPLAY"), cb => game.Director.FacebookClient.PostCr("feed", new Hashtable(), cb), didShareCallback);
    }

    private static IEnumerator ShowMessageBox(Game game, string message, Func<Action<object>, IEnumerator> doShareCallback, Action<bool> didShareCallback)
    {
        // Asks first; the first button shares.
        MessageBoxView view = game.GameMenu.OverlayViews.PushView<MessageBoxView>();
        view.ShowMessage(message, Language.Get("SHARE_BTN"), Language.Get("NOT_NOW_BTN"));
        // Waits until the view reports Finished or is deactivated. Any exit code other than 0, the
        // first button, reports false without posting.
        while (!view.Finished && view.gameObject.activeSelf)
        {
            yield return null;
        }
        if (view.ExitCode != 0)
        {
            didShareCallback(false);
            yield break;
        }
        yield return Share(game, ServiceType.Facebook, message, doShareCallback, didShareCallback);
    }


    #region SocialTVPost

    public static IEnumerator PostReplayToFacebook(Game game, int videoId, Hashtable metaData, Action<bool> didShareCallback)
    {
        // metaData is copied into a new table, so adding the video field leaves the caller's table
        // unchanged. A "video" key already in metaData is overwritten.
        Hashtable fields = new Hashtable(metaData);
        fields["video"] = videoId;
        return Share(game, ServiceType.Facebook, Language.Get("SHARE_REPLAY"), cb => game.Director.FacebookClient.PostCr("feed", fields, cb), didShareCallback);
    }

    public static IEnumerator PostReplayToTwitter(Game game, int videoId, Hashtable metaData, Action<bool> didShareCallback)
    {
        // Twitter gets only the replay text followed by the video id number.
        return TweetScreenShotToTwitter(game, Language.Get("SHARE_REPLAY") + " " + videoId, didShareCallback);
    }
    #endregion

    #region helpers

    /// <summary>
    /// Facebook posts the story, once the player is logged in; Twitter and Google+ post the message.
    /// </summary>
    private static IEnumerator Share(Game game, ServiceType service, string message, Func<Action<object>, IEnumerator> facebookPost, Action<bool> didShareCallback)
    {
        // Any service other than Twitter and Google+ takes the Facebook route.
        if (service == ServiceType.Twitter)
        {
            yield return TweetScreenShotToTwitter(game, message, didShareCallback);
        }
        else if (service == ServiceType.GooglePlus)
        {
            yield return PostToGooglePlus(game, message, didShareCallback);
        }
        else
        {
            FacebookClient facebookClient = game.Director.FacebookClient;
            // The session is checked again after the login flow, because login or registration can
            // end without a valid session.
            if (!facebookClient.IsSessionValid)
            {
                yield return FacebookUtils.EnsureLoggedInAndUserRegistered(game, facebookClient, game.Director.CloudClient);
            }
            // error starts non-null, so no session, or a post that never calls back, reports
            // false. The callback overwrites it, and only a null error counts as shared.
            object error = "not logged in";
            if (facebookClient.IsSessionValid)
            {
                yield return facebookPost(delegate(object err) { error = err; });
            }
            didShareCallback(error == null);
        }
    }

    private static string GetMedalTitleFromPlacement(int placement)
    {
    // Placements 1 to 3 map to gold, silver and bronze. Every other value, including 0 or
    // negatives, gets the diploma title.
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
