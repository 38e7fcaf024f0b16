/*
 * Looks up mission definitions by ID. It searches missions first, then travelMissions, then asks
 * an optional custom delegate, and returns null when none of them yields a match.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDatabase : MonoBehaviour
{
    public List<MissionDefinition> missions = new List<MissionDefinition>();

    public List<MissionDefinition> travelMissions = new List<MissionDefinition>();

    public delegate MissionDefinition CustomMissionDefinitionLogicDelegate(string id);
    public CustomMissionDefinitionLogicDelegate CustomMissionDefinitionLogic;

	/// <summary>
	/// The first matching entry wins, so an ID that also appears in missions is never looked up in
	/// travelMissions. Whatever the delegate returns, including null, is passed straight through.
	/// </summary>
	public MissionDefinition Get(string id)
    {
        for (int i=0; i<missions.Count; i++)
        {
            MissionDefinition mission = missions[i];
            
            if (mission.ID == id)
            {
                return mission;
            }
        }
        
        for (int i=0; i<travelMissions.Count; i++)
        {
            MissionDefinition mission = travelMissions[i];
            
            if (mission.ID == id)
            {
                return mission;
            }
        }

        if (CustomMissionDefinitionLogic != null)
        {
            return CustomMissionDefinitionLogic(id);
        }

        return null;
	}
}
