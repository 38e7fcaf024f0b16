// Replacement for the UserVoice plugin's UserVoiceCommon: opens the help portal. There is no
// portal on this machine, so the portal "opened" is logged with the number of its parameters.
using System.Collections.Generic;
using UnityEngine;

public static class UserVoiceCommon
{
	public static void showPortal(Dictionary<string, string> parameters)
	{
		Debug.Log("UserVoice portal opened (" + (parameters == null ? 0 : parameters.Count) + " parameters)");
	}
}
