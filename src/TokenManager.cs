/*
 * Tracks per-token progress and decides when a token appears in a run or a gearbox and when it
 * unlocks a character or board. Initialize must supply the configuration, character and board
 * managers before the methods that read them. BeginRun rolls this run's token, picks its tier and
 * a spawn distance; ShouldTokenSpawn then gates the spawn, MarkTokenAsSpawned stops repeats and
 * PickupToken records the gain. Levels live in the serialized tokenLevels map, and CheckForPrizes
 * turns levels that reach a token's Amount into newly created entities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TokenManager
{
    /// <summary>
    /// Saved progress for one token: Level is the running total, DayLevelCounter counts what was
    /// added on the day held in DayLeveledUp, and HourLeveledUp is the hour ID of the last
    /// increment.
    /// </summary>
    public class TokenData
    {
        [JsonSerializable("dayLevel")]
        public int DayLevelCounter { get; set; }
        
        [JsonSerializable("dlu")]
        public int DayLeveledUp { get; set; }
        
        [JsonSerializable("hlu")]
        public int HourLeveledUp { get; set; }
        
        [JsonSerializable("level")]
        public int Level { get; set; }
    }

    const string MIA_TOKEN_ID = "MiaToken";

    /// <summary>
    /// Pulls a display name out of an entity definition for TryGetEntityNameFromTokenID.
    /// </summary>
    delegate string GetNameCallback<D>(D entityDefinition) where D : EntityDefinition<D>, new();

    /// <summary>
    /// Keyed by token ID; a missing entry reads as level 0 and is created by IncrementToken.
    /// </summary>
    [JsonSerializable("tokenLevels", JsonOption.Container, typeof(TokenData))]
    Dictionary<string, TokenData> tokenLevels { get; set; }

    BoardManager boards;
    bool canTokenSpawnThisRun;
    CharacterManager characters;
    ConfigurationManager configurationManager;
    TokenDefinition tokenPickedUp;
    TokenProbabilityTier tokenProbabilityTier;
    float tokenSpawnDistance;
    TokenDefinition tokenThisRun;

    public TokenDefinition TokenPickedUp
    {
        get { return tokenPickedUp; }
    }

    public TokenDefinition TokenThisRun
    {
        get { return tokenThisRun; }
    }

    public TokenManager()
    {
        tokenLevels = new Dictionary<string, TokenData>();
    }

    /// <summary>
    /// Clears the previous pickup and rolls this run's token; with no token both the token and the
    /// tier are null, which makes ShouldTokenSpawn return false.
    /// </summary>
    public void BeginRun(Game game)
    {
        tokenPickedUp = null;

        var tokensThisRun = GetTokensThisRun();

        if (tokensThisRun.Count == 0)
        {
            tokenThisRun = null;
            tokenProbabilityTier = null;
        }
        else
        {
            tokenThisRun = tokensThisRun[0];

            // The tier depends on how many of this token are already collected.
            tokenProbabilityTier = tokenThisRun.GetProbabilityTier(GetTokenLevel(tokenThisRun.ID));

            // Random.value lies between 0 and 1, so the distance falls within the tier's bounds:
            // MinDistance 200, MaxDistance 600 and a roll of 0.25 give 300.
            if (tokenProbabilityTier != null)
                tokenSpawnDistance = UnityEngine.Mathf.Lerp(tokenProbabilityTier.MinDistance, tokenProbabilityTier.MaxDistance, UnityEngine.Random.value);
            else
                tokenSpawnDistance = 500;
            
            canTokenSpawnThisRun = true;
        }
    }

    /// <summary>
    /// Creates every entity whose definition has no entity yet and whose token is unlocked, making
    /// each new one Current before calling success so the callback can read it; returns whether any
    /// was created.
    /// </summary>
    bool CheckEntity<D, E>(EntityManager<D, E> entityManager, Action success)
        where D : EntityDefinition<D>, new()
        where E : Entity<E, D>, new()
    {
        bool successTriggered = false;

        for (int i = 0; i < entityManager.Database.entities.Count; i++)
        {
            D entityDefinition = entityManager.Database.entities[i];

            if (entityManager.GetEntityFromDefinition(entityDefinition) == null)
            {
                var tokenizable = entityDefinition as ITokenizable;

                if (tokenizable != null)
                {
                    TokenDefinition tokenDefinition = GetTokenDefinition(tokenizable.TokenID);
                    if (tokenDefinition != null && IsTokenUnlocked(tokenDefinition))
                    {
                        entityManager.Current = entityManager.Create(entityDefinition);
                        successTriggered = true;
                        success();
                    }
                }
            }
        }

        return successTriggered;
    }

    /// <summary>
    /// Saves user settings only when at least one character or board was created.
    /// </summary>
    public bool CheckForPrizes(Game game)
    {
        // With |, boards are checked even when a character was unlocked in this call.
        bool result = CheckEntity(characters, () => {
            game.Director.Analytics.LogCharacterUnlockedUsingTokens(game.Director.UserSettings.Characters.Current.Definition.Name);
            game.Director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);

            FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterBoughtView(game, game.Director.UserSettings.Characters.Current), false);

            game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(game.Director.UserSettings.Characters.Current.Definition);
        }) | CheckEntity(boards, () => {
            BoardDefinition bd = game.Director.UserSettings.Boards.Current.Definition;

            game.Director.Analytics.LogBoardPurchased(bd.Name, bd.boardType.Name, bd.boardClass.ToString());
            game.Director.GameEventManager.FireEvent(GameEventType.LevelUpBoard);
            game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
            FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(game, game.Director.UserSettings.Boards.Current), false);
        });

        if (result)
        {
            game.SaveUserSettings();
        }
        
        return result;
    }

    public void EndRun(Game game)
    {
    }

    /// <summary>
    /// Returns null when no gearbox token was rolled; with more than one, the list is sorted with a
    /// comparison that returns a random result and the first entry is taken.
    /// </summary>
    public TokenDefinition FindRandomGearboxToken()
    {
        List<TokenDefinition> tokensInGearbox = GetTokensInGearbox();

        if (tokensInGearbox == null)
            return null;

        if (tokensInGearbox.Count == 0)
            return null;

        if (tokensInGearbox.Count > 1)
        {
            tokensInGearbox.Sort(delegate(TokenDefinition a, TokenDefinition b) {
                        return UnityEngine.Random.value.CompareTo(0.5f);
            });
        }

        return tokensInGearbox[0];
    }

    /// <summary>
    /// Linear search of the configured tokens by ID; a null ID, missing configuration or no match
    /// all give null.
    /// </summary>
    public TokenDefinition GetTokenDefinition(string tokenID)
    {
        if (tokenID != null)
        {
            if (configurationManager.Config == null)
                return null;

            if (configurationManager.Config.Tokens == null)
                return null;

            for (int i = 0; i < configurationManager.Config.Tokens.Count; i++)
            {
                if (configurationManager.Config.Tokens[i].ID == tokenID)
                    return configurationManager.Config.Tokens[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Characters are searched before boards, so if both reference the token the character's name
    /// is returned; null when neither does.
    /// </summary>
    public string GetTokenEntityName(TokenDefinition token)
    {
        string name;

        if (TryGetEntityNameFromTokenID(characters, token, out name, (character) => {
            return character.Name;
        }))
        {
            return name;
        }
        else if (TryGetEntityNameFromTokenID(boards, token, out name, (board) => {
            return board.Name;
        }))
        {
            return name;
        }

        return null;
    }

    public int GetTokenLevel(string tokenID)
    {
        TokenData tokenData;
        if (!tokenLevels.TryGetValue(tokenID, out tokenData))
            return 0;

        return tokenData.Level;
    }

    /// <summary>
    /// Each locked token gets its own roll against its tier's gearbox chance, forced to 1 once the
    /// guarantee window has passed, so several tokens or none may be returned.
    /// </summary>
    List<TokenDefinition> GetTokensInGearbox()
    {
        List<TokenDefinition> tokenList = new List<TokenDefinition>();


        for (int i = 0; i < configurationManager.Config.Tokens.Count; i++)
        {
            TokenDefinition tD = configurationManager.Config.Tokens[i];
            if (!IsTokenUnlocked(tD))
            {
                float itemChance = tD.GetChanceOfTokenInGearbox(GetTokenLevel(tD.ID));
               
                if (IsTokenGuaranteed(tD))
                {
                    itemChance = 1;
                }

                // A chance of 0 never passes, even when Random.value returns exactly 0.
                if (itemChance > 0 && UnityEngine.Random.value <= itemChance)
                {
                    tokenList.Add(tD);
                }
            }
        }

        return tokenList;
    }

    /// <summary>
    /// Same roll as GetTokensInGearbox but with the spawn chance; only the token with MIA_TOKEN_ID
    /// is considered, and it is skipped once today's limit is reached.
    /// </summary>
    List<TokenDefinition> GetTokensThisRun()
    {
        List<TokenDefinition> tokenList = new List<TokenDefinition>();


        for (int i = 0; i < configurationManager.Config.Tokens.Count; i++)
        {
            TokenDefinition tD = configurationManager.Config.Tokens[i];
            if (tD.ID != MIA_TOKEN_ID)
            {
                continue;
            }
          
            if (!IsTokenUnlocked(tD) && !IsTokenDayLimitReached(tD))
            {
                float itemChance = tD.GetChanceOfSpawningTokenNextRun(GetTokenLevel(tD.ID));
           
                if (IsTokenGuaranteed(tD))
                {
                    itemChance = 1;
                }

                if (itemChance > 0 && UnityEngine.Random.value <= itemChance)
                {
                    tokenList.Add(tD);
                }
            }
        }

        return tokenList;
    }

    /// <summary>
    /// Adds amount to the total and to the daily counter, starting a new daily count when the
    /// stored day differs from today: a token last raised on another day with counter 3 ends at 1
    /// after adding 1. The hour stamp feeds IsTokenGuaranteed.
    /// </summary>
    public void IncrementToken(string tokenID, int amount)
    {
        TokenData tokenData;
        if (!tokenLevels.TryGetValue(tokenID, out tokenData))
        {
            tokenData = new TokenData();
            tokenLevels.Add(tokenID, tokenData);
        }

        tokenData.Level += amount;

        var dayID = DateHelper.GetDayID();

        if (tokenData.DayLeveledUp != dayID)
        {
            tokenData.DayLevelCounter = 0;
            tokenData.DayLeveledUp = dayID;
        }

        tokenData.DayLevelCounter += amount;
        tokenData.HourLeveledUp = DateHelper.GetHourID();
    }

    /// <summary>
    /// Must run before BeginRun, the gearbox roll or any entity lookup, as those read these
    /// managers without null checks.
    /// </summary>
    public void Initialize(ConfigurationManager configurationManager, CharacterManager characters, BoardManager boards)
    {
        this.configurationManager = configurationManager;
        this.characters = characters;
        this.boards = boards;
    }

    /// <summary>
    /// Only entities the player already owns count, unlike TryGetEntityNameFromTokenID, which
    /// matches any definition.
    /// </summary>
    bool IsEntityUnlockedWithTokenID<D, E>(EntityManager<D, E> entityManager, TokenDefinition token)
        where D : EntityDefinition<D>, new()
        where E : Entity<E, D>, new()
    {
        for (int i = 0; i < entityManager.Database.entities.Count; i++)
        {
            D entityDefinition = entityManager.Database.entities[i];

            if (entityManager.GetEntityFromDefinition(entityDefinition) != null)
            {
                var tokenizable = entityDefinition as ITokenizable;

                if (tokenizable != null && tokenizable.TokenID == token.ID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A limit applies only on the day of the last increment; with no record or a different day the
    /// token may roll again.
    /// </summary>
    bool IsTokenDayLimitReached(TokenDefinition tokenDefinition)
    {
        if (tokenDefinition == null)
            return false;

        TokenData tokenData;
        if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData))
            return false;

        if (DateHelper.GetDayID() != tokenData.DayLeveledUp)
            return false;

        return tokenData.DayLevelCounter >= tokenDefinition.MaxTokensPerDay;
    }

    bool IsTokenEntityUnlocked(TokenDefinition token)
    {
        return IsEntityUnlockedWithTokenID(characters, token) || IsEntityUnlockedWithTokenID(boards, token);
    }

    /// <summary>
    /// True once GuaranteedTokenAfterHours hours have passed since the last increment: last raised
    /// at hour 100, now 130, with a limit of 24, gives a difference of 30 and a guarantee. A token
    /// never raised has no record and is not guaranteed.
    /// </summary>
    bool IsTokenGuaranteed(TokenDefinition tokenDefinition)
    {
        if (tokenDefinition == null)
            return false;

        TokenData tokenData;
        if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData))
            return false;

        int diff = DateHelper.GetHourID() - tokenData.HourLeveledUp;

        return diff >= tokenDefinition.GuaranteedTokenAfterHours;
    }

    /// <summary>
    /// Unlocked when the collected level reaches Amount or when an owned character or board already
    /// uses this token.
    /// </summary>
    public bool IsTokenUnlocked(TokenDefinition tokenDefinition)
    {
        if (tokenDefinition == null)
            return false;

        TokenData tokenData;
        if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData))
            return IsTokenEntityUnlocked(tokenDefinition);

        return tokenData.Level >= tokenDefinition.Amount || IsTokenEntityUnlocked(tokenDefinition);
    }

    /// <summary>
    /// Called once the token is placed, so ShouldTokenSpawn stays false for the rest of the run.
    /// </summary>
    public void MarkTokenAsSpawned()
    {
        canTokenSpawnThisRun = false;
    }

    /// <summary>
    /// Clearing tokenThisRun makes a second call do nothing and stops further spawns.
    /// </summary>
    public void PickupToken()
    {
        if (tokenThisRun != null)
        {
            IncrementToken(tokenThisRun.ID, 1);
            tokenPickedUp = tokenThisRun;
            tokenThisRun = null;
        }
    }

    /// <summary>
    /// skateDistance is compared with the distance rolled in BeginRun.
    /// </summary>
    public bool ShouldTokenSpawn(int skateDistance)
    {
        if (tokenThisRun == null)
            return false;

        if (tokenProbabilityTier == null)
            return false;

        return canTokenSpawnThisRun && skateDistance >= tokenSpawnDistance;
    }

    /// <summary>
    /// Returns the first definition that references the token, owned or not; name is null when none
    /// matches.
    /// </summary>
    bool TryGetEntityNameFromTokenID<D, E>(EntityManager<D, E> entityManager, TokenDefinition token, out string name, GetNameCallback<D> callback)
        where D : EntityDefinition<D>, new()
        where E : Entity<E, D>, new()
    {
        for (int i = 0; i < entityManager.Database.entities.Count; i++)
        {
            D entityDefinition = entityManager.Database.entities[i];

            var tokenizable = entityDefinition as ITokenizable;

            if (tokenizable != null && tokenizable.TokenID == token.ID)
            {
                name = callback(entityDefinition);
                return true;
            }
        }

        name = null;

        return false;
    }

    /// <summary>
    /// Adds each token's full Amount to its level, then checks prizes once for all of them.
    /// </summary>
    public void UnlockAllTokens(Game game)
    {
        for (int i = 0; i < configurationManager.Config.Tokens.Count; i++)
        {
            TokenDefinition tD = configurationManager.Config.Tokens[i];
            IncrementToken(tD.ID, tD.Amount);
        }

        CheckForPrizes(game);
    }

    /// <summary>
    /// Only the first token with a matching ID is raised; an unknown ID changes nothing and skips
    /// the prize check.
    /// </summary>
    public void UnlockToken(Game game, string tokenID)
    {
        for (int i = 0; i < configurationManager.Config.Tokens.Count; i++)
        {
            TokenDefinition tD = configurationManager.Config.Tokens[i];
            if (tD.ID == tokenID)
            {
                IncrementToken(tD.ID, tD.Amount);
                CheckForPrizes(game);
                break;
            }
        }
    }
}
