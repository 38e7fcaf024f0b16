using System.Collections.Generic;

/// <summary>
/// The missions a player is working on, with their saved progress. Which missions are active comes
/// from the handler given to Initialize: a mission it no longer offers is dropped, a new one is
/// added. Active missions count the events of EventManager.
/// </summary>
public class MissionManager
{
	public delegate void MissionCompleteHandler(MissionManager manager, Mission mission);
	public delegate IEnumerable<MissionDefinition> GetMissionsHandler();

	/// <summary>
	/// Raised once when progress completes a mission; not for a skipped one.
	/// </summary>
	public event MissionCompleteHandler MissionComplete;

	private GetMissionsHandler getMissionsHandler;

	public MissionManager()
	{
		ActiveMissions = new List<Mission>();
	}

	[JsonSerializable("active", JsonOption.Container, typeof(Mission))]
	public List<Mission> ActiveMissions { get; private set; }

	public GameEventManager EventManager { get; private set; }

	/// <summary>
	/// True when every active mission is complete.
	/// </summary>
	public bool IsCompleted
	{
		get
		{
			for (int i = 0; i < ActiveMissions.Count; i++)
			{
				if (!ActiveMissions[i].IsComplete)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// How many active missions have been claimed.
	/// </summary>
	public int MissionProgress
	{
		get
		{
			int claimed = 0;
			for (int i = 0; i < ActiveMissions.Count; i++)
			{
				if (ActiveMissions[i].IsClaimed)
				{
					claimed++;
				}
			}
			return claimed;
		}
	}

	/// <summary>
	/// Claims a completed mission, which stops it counting events.
	/// </summary>
	public void CompleteMission(Mission mission)
	{
		mission.IsClaimed = true;
		mission.Ended(this);
	}

	public void GameStarted(Game game)
	{
		for (int i = 0; i < ActiveMissions.Count; i++)
		{
			ActiveMissions[i].GameStarted(game);
		}
	}

	/// <summary>
	/// Links the saved missions to their definitions (dropping those the database no longer
	/// knows), then takes the active set from getMissions.
	/// </summary>
	public void Initialize(MissionDatabase database, GameEventManager eventManager, GetMissionsHandler getMissions)
	{
		this.EventManager = eventManager;
		this.getMissionsHandler = getMissions;

		List<Mission> saved = ActiveMissions;
		ActiveMissions = new List<Mission>();
		for (int i = 0; i < saved.Count; i++)
		{
			MissionDefinition definition = database.Get(saved[i].ID);
			if (definition != null)
			{
				saved[i].Definition = definition;
				Add(saved[i]);
			}
		}

		UpdateActiveMissions();
	}

	/// <summary>
	/// Makes the active missions the ones the handler offers now, keeping the progress of those
	/// already active.
	/// </summary>
	public void UpdateActiveMissions()
	{
		List<MissionDefinition> offered = new List<MissionDefinition>(getMissionsHandler());

		for (int i = ActiveMissions.Count - 1; i >= 0; i--)
		{
			if (!offered.Exists(d => d.ID == ActiveMissions[i].ID))
			{
				Remove(ActiveMissions[i]);
			}
		}

		for (int i = 0; i < offered.Count; i++)
		{
			if (!ActiveMissions.Exists(m => m.ID == offered[i].ID))
			{
				Mission mission = new Mission();
				mission.Definition = offered[i];
				Add(mission);
			}
		}
	}

	private void Add(Mission mission)
	{
		ActiveMissions.Add(mission);
		mission.ProgressChanged += HandleMissionProgressChanged;
		if (!mission.IsClaimed)
		{
			mission.Started(this);
		}
	}

	private void Remove(Mission mission)
	{
		ActiveMissions.Remove(mission);
		mission.ProgressChanged -= HandleMissionProgressChanged;
		mission.Ended(this);
	}

	private void HandleMissionProgressChanged(Mission mission)
	{
		if (mission.IsComplete && !mission.Skipped && !mission.IsClaimed && MissionComplete != null)
		{
			MissionComplete(this, mission);
		}
	}
}
