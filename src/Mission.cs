/*
 * Tracks one player's progress on a mission described by a MissionDefinition. Started subscribes
 * to the manager's game events and Ended removes that subscription, so the two calls must be
 * paired. In between, matching events update Progress, whose setter raises ProgressChanged only
 * when the value really changes; IsClaimed raises IsClaimedChanged the same way. ID, IsClaimed,
 * Progress and Skipped carry JsonSerializable keys. Definition must be assigned before IsComplete,
 * FormattedProgress or event handling, because each of them reads it.
 */
using UnityEngine;
using System;

public class Mission
{
    private MissionDefinition definition;
    private bool isClaimed;
    private int progress;
    private string id;
    
    [JsonSerializable("id")]
    public string ID
    {
        get {return id;}
        set {id = value;}
    }
    
    [JsonSerializable("isClaimed")]
    public bool IsClaimed
    {
        get {return isClaimed;}
        set
        {
            if (isClaimed != value)
            {
                isClaimed = value;
                if (IsClaimedChanged != null)
                {
                    IsClaimedChanged(this);
                }
            }
        }
    }

    [JsonSerializable("progress")]
    public int Progress
    {
        get {return progress;}
        set
        {
            if (progress != value)
            {
                progress = value;
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }
    }
    
    public bool IsComplete
    {
        get {return Progress >= Definition.Goal;}
    }
    
    public MissionDefinition Definition
    {
        get { return definition; }
        set
        {
            // Setting a definition also copies its ID, so a null value throws here when
            // definition.ID is read.
            definition = value;
            ID = definition.ID;
        }
    }
    
    public float Percentage
    {
        get
        {
            return Mathf.Round(Progress / (float)(Definition.Goal));
        }
    }

    [JsonSerializable("skipped")]
    public bool Skipped { get; set; }
    
    public event Action<Mission> IsClaimedChanged;
    public event Action<Mission> ProgressChanged;

    public void Complete(bool skipped)
    {
        Skipped = skipped;
        Progress = Definition.Goal;
    }

    /// <summary>
    /// Sets the field directly, so unlike Complete it runs no ProgressChanged listener.
    /// </summary>
    public void CompleteSilently()
    {
        progress = Definition.Goal;
    }

    public void Ended(MissionManager manager)
    {
        manager.EventManager.OnEvent -= HandleManagerEventManagerOnEvent;
    }

    public string FormattedProgress(Game game)
    {
        if (Definition.Objective == GameEventType.BuyTheme)
        {
            return Language.Get("AMOUNT_TO_GO");
        }
        else if (Definition.Objective == GameEventType.BuyCharacter)
        {
            return Language.Get("AMOUNT_TO_GO");
        }
        else if (Definition.Objective == GameEventType.PickupAllPowerups)
        {
            // Progress is a bit mask here, with each of the five low bits marking one powerup
            // picked up, so progress 5 (bits 0 and 2) shows as 2/5.
            int enabled = 0;
            for (int i=0; i<5; i++)
            {
                if ((progress & (1 << i)) == (1 << i))
                {
                    enabled ++;
                }
            }

            return string.Format("{0}/{1}", enabled, 5);
        }
        else if (Definition.Objective == GameEventType.DieAt)
        {
            return string.Empty;
        }
        else
        {
            return string.Format("{0}/{1}", Language.FormatNumber(progress), Language.FormatNumber(Definition.Goal));
        }
    }
    
    /// <summary>
    /// Missions not kept across sessions restart from zero each game unless they are already
    /// complete or claimed. The field is written directly, so no ProgressChanged is raised.
    /// </summary>
    public void GameStarted(Game game)
    {
        if (!definition.acrossSessions && !IsComplete && !IsClaimed)
        {
            progress = 0;
        }
    }
    
    void HandleManagerEventManagerOnEvent (GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute, string data)
    {
        if (gameEvent == Definition.Objective && !IsComplete && !IsClaimed)
        {
            // A null Data on either side matches any event; otherwise the event data must equal
            // the definition's Data.
            if (definition.Data == null || data == null || definition.Data == data)
            {
                if (Definition.Objective == GameEventType.PickupAllPowerups)
                {
                    // 31 is the five low bits all set, so IsComplete holds once every bit counted
                    // by FormattedProgress has been ORed in.
                    Definition.Goal = 31;
                    Progress = Progress | amount;
                }
                else if (Definition.Objective == GameEventType.DieAt)
                {
                    // Only a value from Goal to Goal+100 counts. With Goal 500, an amount of 550
                    // sets Progress to 500 and completes the mission, while 650 resets it to 0.
                    Progress = (amount >= Definition.Goal && amount <= Definition.Goal + 100) ? Definition.Goal : 0;
                }
                else if (isAbsolute)
                {
                    Progress = amount;
                }
                else
                {
                    Progress += amount;
                }
            }
        }
    }
    
    public void Started(MissionManager manager)
    {
        manager.EventManager.OnEvent += HandleManagerEventManagerOnEvent;
    }
 
    
}
