/*
 * Drives a tab button's look: IsActive switches the on and off objects of a
 * MainMenuTabButtonVisual read from visualInstantiator, BadgeVisible shows or hides its badge, and
 * Unity's enable and disable callbacks go to handlers that other code assigns.
 */
using UnityEngine;

public class MainMenuTabButton : MonoBehaviour
{
	public GameObject visualInstantiator;

	public System.Action OnEnableHandler;

	public System.Action OnDisableHandler;

	private GameObject badge
	{
		get
		{
			CheckVisuals();
			return visual.badge;
		}
	}

	public bool BadgeVisible
	{
		get
		{
			return badge.activeSelf;
		}
		set
		{
			badge.SetActive(value);
		}
	}

	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
			UpdateUI();
		}
	}

	private bool isActive { get; set; }

	private MainMenuTabButtonVisual visual { get; set; }

	private void Awake()
	{
		CheckVisuals();
		BadgeVisible = false;
		if (visual.badge)
		{
			visual.badge.SetActive(false);
		}
	}

	private void CheckVisuals()
	{
		if (visual == null)
		{
			visual = visualInstantiator.GetComponent<MainMenuTabButtonVisual>();
		}
	}

	private void OnDisable()
	{
		if (OnDisableHandler != null)
		{
			OnDisableHandler();
		}
	}

	private void OnEnable()
	{
		if (OnEnableHandler != null)
		{
			OnEnableHandler();
		}
	}

	private void UpdateUI()
	{
		// If IsActive is set before the visual has been fetched by Awake or a badge access, only
		// the stored flag changes and the objects stay as they are.
		if (visual != null)
		{
			visual.on.SetActive(IsActive);
			visual.off.SetActive(!IsActive);
		}
	}
}
