using UnityEngine;

/// <summary>
/// The backdrop of the celebration popups, with its "tap to continue" hint.
/// </summary>
public class CelebrationBackground : MonoBehaviour
{
	public enum TabToContinueState
	{
		Hidden,
		Left
	}

	public GameObject tapToContinueLeft;

	public void UpdateUI(TabToContinueState state)
	{
		if (tapToContinueLeft != null)
		{
			tapToContinueLeft.SetActive(state == TabToContinueState.Left);
		}
	}
}
