using UnityEngine;

/// <summary>
/// One run: its score, distance, coins, streaks, grind bonus, super skate letters and how it
/// ended. GameStatePlaying makes a new one for every run and steps it each frame.
/// </summary>
public class GameSession
{
    public enum GameDeathType
    {
        None,
        Collision,
        Falling,
        Drowning,
        Stumble,
        Spycam
    }

    public delegate void GameSessionHandler(GameSession session);
    public delegate void GrindBonusCompletedHandler(GameSession session, int grindScore);
    public delegate void StreakCompletedHandler(GameSession session, int bonusCoins, bool isCoinStreak);

    public event GameSessionHandler GrindBonusActiveChanged;
    public event GrindBonusCompletedHandler GrindBonusCompleted;
    public event StreakCompletedHandler StreakCompleted;

    /// <summary>
    /// Points for each meter run, for each coin and for each power-up picked up.
    /// </summary>
    public const int PointsPerMeter = 1;
    public const int PointsPerCoin = 5;
    public const int PointsPerPowerup = 50;

    /// <summary>
    /// Grinding gives this many points a second, growing the longer the grind lasts.
    /// </summary>
    public const float GrindPointsPerSecond = 20f;

    /// <summary>
    /// Coins picked up less than CoinStreakGap seconds apart make a streak; a streak of at least
    /// CoinStreakLength coins pays one bonus coin for every CoinStreakLength coins. Power-ups
    /// picked up one after another, while no coin streak breaks them, make a power-up streak.
    /// </summary>
    public const float CoinStreakGap = 0.5f;
    public const int CoinStreakLength = 10;

    private float score;
    private float startX;
    private float distance;
    private int coinStreak;
    private float lastCoinTime;
    private int powerupStreak;
    private bool grindBonusActive;
    private float grindTime;

    public GameSession(Game game)
    {
        // The running character's rank gives a score bonus of 10% a rank, as the rank-up view
        // tells; the score powerups double and halve on top of it.
        ScoreMultiplier = 1f + game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase) * 0.1f;
        SuperSkate = new GameSessionSuperSkate();
        DeathType = GameDeathType.None;
        startX = game.Player.transform.position.x;
        lastCoinTime = -CoinStreakGap;
    }

    public int Coins { get; private set; }

    public float CurrentGrindBonus { get; private set; }

    public GameDeathType DeathType { get; private set; }

    /// <summary>
    /// The score shown after the game over view, once the run has ended; 0 before.
    /// </summary>
    public int FinalScoreAfterGameOverView { get; set; }

    public bool GrindBonusActive
    {
        get { return grindBonusActive; }
        private set
        {
            if (grindBonusActive != value)
            {
                grindBonusActive = value;

                if (GrindBonusActiveChanged != null)
                    GrindBonusActiveChanged(this);
            }
        }
    }

    public int ScoreDisplayValue
    {
        get { return Mathf.FloorToInt(score); }
    }

    public float ScoreMultiplier { get; set; }

    public int SkateDistanceDisplayValue
    {
        get { return Mathf.FloorToInt(distance) + Game.StartingMeters; }
    }

    public GameSessionSuperSkate SuperSkate { get; private set; }

    public void CollectCoin(Coin coin)
    {
        Coins++;
        GiveScore(PointsPerCoin);

        if (Time.time - lastCoinTime > CoinStreakGap)
            CompleteCoinStreak();

        lastCoinTime = Time.time;
        coinStreak++;
        powerupStreak = 0;
    }

    public void GiveScore(int points)
    {
        score += points * ScoreMultiplier;
    }

    public void NotifyPowerupPickedUp(PowerupType powerupType, Game game)
    {
        GiveScore(PointsPerPowerup);
        // The pick-up-all mission ORs in one bit a powerup type.
        game.Director.GameEventManager.FireEvent(GameEventType.PickupAllPowerups, 1 << (int)powerupType);

        // The second power-up in a row and every one after it pays its streak in coins.
        powerupStreak++;
        if (powerupStreak > 1)
        {
            Coins += powerupStreak;

            if (StreakCompleted != null)
                StreakCompleted(this, powerupStreak, false);
        }
    }

    /// <summary>
    /// Records how the run ended. Only the first death counts; returns false when one is already
    /// recorded.
    /// </summary>
    public bool TrySetDeathType(GameDeathType deathType, Vector3 position)
    {
        if (DeathType != GameDeathType.None)
            return false;

        DeathType = deathType;
        return true;
    }

    /// <summary>
    /// Clears the recorded death, for a run that goes on after a revive.
    /// </summary>
    public void ClearDeathType()
    {
        DeathType = GameDeathType.None;
    }

    /// <summary>
    /// Steps the session once a frame while the player runs: distance, its points, the grind
    /// bonus and the coin streak.
    /// </summary>
    public void Update(GamePlayer player)
    {
        var newDistance = Mathf.Max(distance, player.transform.position.x - startX);
        var meters = Mathf.FloorToInt(newDistance) - Mathf.FloorToInt(distance);
        distance = newDistance;

        if (meters > 0)
        {
            GiveScore(meters * PointsPerMeter);

            for (int i = 0; i < player.ActivePowerups.Count; i++)
                player.ActivePowerups[i].SkateDistanceChanged(meters);
        }

        if (player.IsGrinding)
        {
            grindTime += Time.deltaTime;
            CurrentGrindBonus += GrindPointsPerSecond * grindTime * Time.deltaTime;
            GrindBonusActive = true;
        }
        else if (GrindBonusActive)
        {
            EndGrind();
        }

        if (Time.time - lastCoinTime > CoinStreakGap)
            CompleteCoinStreak();
    }

    /// <summary>
    /// Ends the run: pays an open grind bonus and coin streak, and keeps the final score.
    /// </summary>
    public void End()
    {
        if (GrindBonusActive)
            EndGrind();

        CompleteCoinStreak();

        FinalScoreAfterGameOverView = ScoreDisplayValue;
    }

    private void EndGrind()
    {
        var grindScore = Mathf.CeilToInt(CurrentGrindBonus);
        GiveScore(grindScore);

        CurrentGrindBonus = 0f;
        grindTime = 0f;
        GrindBonusActive = false;

        if (GrindBonusCompleted != null)
            GrindBonusCompleted(this, grindScore);
    }

    private void CompleteCoinStreak()
    {
        if (coinStreak >= CoinStreakLength)
        {
            var bonusCoins = coinStreak / CoinStreakLength;
            Coins += bonusCoins;

            if (StreakCompleted != null)
                StreakCompleted(this, bonusCoins, true);
        }

        coinStreak = 0;
    }
}
