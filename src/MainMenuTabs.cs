/*
 * Manages a row of main menu tabs, each pairing a content object with its button and an optional
 * MainMenuTab found on the content's first child. InitializePages must run first: it binds the
 * pages, marks tab 0's button active and creates the manually stepped fiber that SelectedTab uses.
 * Changing SelectedTab flips the button states and then either toggles the content objects
 * directly or starts a cross-fade on that fiber, which Update steps each frame. It then raises
 * TabChanged. Enter and Exit pass main menu entry and exit on to every bound page.
 */
using Fibers;
using System;
using System.Collections;
using UnityEngine;

public class MainMenuTabs : MonoBehaviour
{
	[Serializable]
	public class Tab
	{
		public GameObject tab;

		public MainMenuTabButton button;

		[NonSerialized]
		public MainMenuTab mainMenuTab;

		/// <summary>
		/// Only the button's state changes here; SelectedTab shows or hides the content object.
		/// </summary>
		public void SetActive(bool active)
		{
			if (button)
			{
				button.IsActive = active;
			}
		}
	}

	public string DefaultTab;

	public Tab[] tabs;

	private Fiber animateFiber;

	private Game game;

	private int selectedTab;

	public bool DisableFade { get; set; }

	public int SelectedTab
	{
		get
		{
			return selectedTab;
		}
		set
		{
			// Assigning the current index does nothing, so there is no fade and no TabChanged
			// event; an index outside the tabs array throws on the lookup below.
			if (selectedTab != value)
			{
				Tab old = tabs[selectedTab];
				selectedTab = value;
				Tab newTabValue = tabs[selectedTab];
				old.SetActive(false);
				newTabValue.SetActive(true);
				if (DisableFade)
				{
					old.tab.SetActive(false);
					newTabValue.tab.SetActive(true);
				}
				else
				{
					// The immediate Step advances the new animation in this frame instead of
					// waiting for the next Update.
					animateFiber.Start(AnimateViews(newTabValue.tab, old.tab));
					animateFiber.Step();
				}
				if (this.TabChanged != null)
				{
					this.TabChanged(this);
				}
			}
		}
	}

	public string SelectedTabName
	{
		get
		{
			// Returns an empty string when the stored index does not fall inside the tabs array.
			if (selectedTab >= 0 && selectedTab < tabs.Length)
			{
				return tabs[selectedTab].tab.name;
			}
			return string.Empty;
		}
	}

	public event Action<MainMenuTabs> TabChanged;

	private IEnumerator AnimateViews(GameObject fadeIn, GameObject fadeOut)
	{
		// Registered with the fiber as an exit action; the fades below never deactivate the
		// outgoing content themselves, so this is the only place it is hidden.
		yield return new Fiber.OnExit(delegate
		{
			if (fadeOut)
			{
				fadeOut.SetActive(false);
			}
		});
		if (fadeIn)
		{
			fadeIn.SetActive(true);
			// Each tab object needs a child here: GetChild(0) throws on an empty tab, which
			// InitializePages just skips.
			GameObject incomingPage = fadeIn.transform.GetChild(0).gameObject;
			if (incomingPage)
			{
				incomingPage.SendMessage("TabShown", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (fadeOut)
		{
			GameObject outgoingPage = fadeOut.transform.GetChild(0).gameObject;
			if (outgoingPage)
			{
				outgoingPage.SendMessage("TabHidden", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (fadeIn && fadeOut)
		{
			IEnumerator[] items = new IEnumerator[2]
			{
				Fade(fadeIn, IViewFadeDirection.In),
				Fade(fadeOut, IViewFadeDirection.Out)
			};
			// When both pages exist, only this cross-fade runs; a single page fades alone below.
			yield return FiberHelper.Compound(items);
		}
		else if (fadeIn)
		{
			yield return Fade(fadeIn, IViewFadeDirection.In);
		}
		else if (fadeOut)
		{
			yield return Fade(fadeOut, IViewFadeDirection.Out);
		}
	}

	public void CloseButtonClicked()
	{
		ShowTab(DefaultTab);
	}

	public void Enter()
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i].mainMenuTab)
			{
				tabs[i].mainMenuTab.InvokeMainMenuEnter();
			}
		}
	}

	public void Exit()
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i].mainMenuTab)
			{
				tabs[i].mainMenuTab.InvokeMainMenuExit();
			}
		}
	}

	public IEnumerator Fade(GameObject gameObject, IViewFadeDirection direction)
	{
		// Faders and button animation handlers are collected from everything under this menu
		// object, and each fader is driven with a null view and the chosen direction.
		IViewFader[] faders = base.gameObject.GetComponentsInChildren<IViewFader>();
		ButtonAnimationHandler[] buttonScales = base.gameObject.GetComponentsInChildren<ButtonAnimationHandler>();
		// With no faders the coroutine ends at once and leaves the button handlers untouched.
		if (faders.Length != 0)
		{
			for (int j = 0; j < buttonScales.Length; j++)
			{
				buttonScales[j].enabled = false;
			}
			for (int i = 0; i < faders.Length; i++)
			{
				faders[i].FadeStarted(null, direction);
			}
			// Each frame calls Fade on every fader; the loop ends on the first pass where none
			// returns true, so one fader still reporting work keeps all of them stepping.
			bool finished = false;
			while (!finished)
			{
				finished = true;
				for (int i = 0; i < faders.Length; i++)
				{
					if (faders[i].Fade(null, direction))
					{
						finished = false;
					}
				}
				yield return null;
			}
			for (int i = 0; i < faders.Length; i++)
			{
				faders[i].FadeEnded(null, direction);
			}
			// After a fade out the button handlers stay disabled; only a completed fade in turns
			// them back on.
			if (direction == IViewFadeDirection.In)
			{
				for (int j = 0; j < buttonScales.Length; j++)
				{
					buttonScales[j].enabled = true;
				}
			}
		}
	}

	public T GetTab<T>() where T : MonoBehaviour
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			T componentInChildren = tabs[i].tab.GetComponentInChildren<T>();
			// When no child component of type T is found, the bound MainMenuTab is tried; the
			// first tab in array order that yields a match is returned.
			if ((UnityEngine.Object)componentInChildren == null && tabs[i].mainMenuTab)
			{
				componentInChildren = (tabs[i].mainMenuTab as T);
			}
			if ((UnityEngine.Object)componentInChildren != null)
			{
				return componentInChildren;
			}
		}
		return null;
	}

	private MainMenuTabButton GetTabButton(string tabName)
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i].tab.name == tabName)
			{
				return tabs[i].button;
			}
		}
		return null;
	}

	public void InitializePages(Game game)
	{
		this.game = game;
		for (int i = 0; i < tabs.Length; i++)
		{
			// A tab without a child page gets no MainMenuTab, so Enter and Exit skip it and GetTab
			// can only find components under it.
			if (tabs[i].tab.transform.childCount == 0)
			{
				continue;
			}
			GameObject page = tabs[i].tab.transform.GetChild(0).gameObject;
			MainMenuTab mainMenuTab = page.GetComponent<MainMenuTab>();
			if (!(mainMenuTab == null))
			{
				mainMenuTab.Initialize(game, tabs[i].button);
				tabs[i].mainMenuTab = mainMenuTab;
			}
		}
		for (int j = 0; j < tabs.Length; j++)
		{
			// Only tab 0's button starts active, matching the default selectedTab of 0; content
			// visibility is left as it is.
			tabs[j].SetActive(j == 0);
		}
		animateFiber = new Fiber(FiberBucket.Manual);
		DisableFade = false;
	}

	public void InvokeTabShownOnActiveTab()
	{
		if (selectedTab >= 0 && selectedTab < tabs.Length)
		{
			// Uses the bound MainMenuTab, so the active tab must have one or this throws.
			tabs[selectedTab].mainMenuTab.gameObject.SendMessage("TabShown", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetTabButtonEnableDisable(string tabName, System.Action onEnable, System.Action onDisable)
	{
		MainMenuTabButton tabButton = GetTabButton(tabName);
		if (tabButton)
		{
			tabButton.OnEnableHandler = onEnable;
			tabButton.OnDisableHandler = onDisable;
		}
	}

	public void ShowTab(string tabName)
	{
		// Matching ignores case. An unknown name leaves the selection unchanged, and a null name
		// throws here.
		tabName = tabName.ToLowerInvariant();
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i].tab.name.ToLowerInvariant() == tabName)
			{
				SelectedTab = i;
				break;
			}
		}
	}

	private void TabButtonClicked(UIEvent e)
	{
		// The event payload must be a boxed int tab index, or the cast throws.
		SelectedTab = (int)e.payload;
	}

	public void CharactersTabButtonClicked()
	{
		// These handlers select fixed indexes, so they depend on the order of the tabs array.
		SelectedTab = 1;
	}

	public void BoardsTabButtonClicked()
	{
		SelectedTab = 5;
	}

	public void ShopTabButtonClicked()
	{
		SelectedTab = 3;
	}

	public void DailyEventTabButtonClicked()
	{
		SelectedTab = 2;
	}

	/// <summary>
	/// Advances a running tab fade once per frame; the fiber exists only after InitializePages.
	/// </summary>
	private void Update()
	{
		if (animateFiber != null)
		{
			animateFiber.Step();
		}
	}
}
