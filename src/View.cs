using System.Collections;
using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Base of every screen and pop-up. A view is a container laid out to its manager's logical size;
/// it fades in and out through the IViewFader components under it, and while it is modal its
/// manager keeps it shown until EndModal gives the result.
/// </summary>
public class View : UIContainer
{
	#region Public Variables

	/// <summary>
	/// The colour the view's camera clears to.
	/// </summary>
	public Color backgroundColor = Color.clear;

	/// <summary>
	/// A pop-up keeps the view below it visible while it shows.
	/// </summary>
	public bool IsPopUp;

	/// <summary>
	/// Lets taps reach the views below; no modal background is put behind it.
	/// </summary>
	public bool CanClickThrough;

	/// <summary>
	/// No other overlay is shown while this one is.
	/// </summary>
	public bool BlockAllViews;

	/// <summary>
	/// Holds back a change of the view height adjust while this view is on top.
	/// </summary>
	public bool BlockViewHeightAdjust;

	public bool DisableFadeIn;
	public bool DisableFadeOut;

	/// <summary>
	/// Seconds the next view waits, when this one fades out, before it fades in.
	/// </summary>
	public float DelayBeforeNextViewFadeIn;

	#endregion

	#region Public Properties

	/// <summary>
	/// The manager that shows this view, or null.
	/// </summary>
	public ViewManager Manager { get; set; }

	public bool IsModal { get; private set; }

	/// <summary>
	/// The value given to EndModal; null until then.
	/// </summary>
	public object ModalResult { get; private set; }

	#endregion

	#region Public Methods

	/// <summary>
	/// Loads a view: the manager's prefab of that name, else the prefab at that path in Resources.
	/// The copy is told Initialize(initializeParameter) when a parameter is given.
	/// </summary>
	public static View Load(string viewName, object initializeParameter, ViewManager manager)
	{
		View prefab = manager != null ? manager.GetViewPrefab(viewName) : null;
		Object original = prefab != null ? (Object)prefab.gameObject : Resources.Load(viewName, typeof(GameObject));
		if (original == null)
		{
			Debug.LogError("View not found: " + viewName);
			return null;
		}

		GameObject go = (GameObject)Object.Instantiate(original);
		go.name = original.name;
		View view = go.GetComponent<View>();
		view.Manager = manager;
		if (initializeParameter != null)
			go.SendMessage("Initialize", initializeParameter, SendMessageOptions.DontRequireReceiver);
		return view;
	}

	public void BeginModal()
	{
		ModalResult = null;
		IsModal = true;
	}

	public void EndModal(object result)
	{
		ModalResult = result;
		IsModal = false;
	}

	/// <summary>
	/// Fades the view in or out: its faders step once a frame until none is fading any more.
	/// firstFrameEvent runs after the first frame, then OnFadeDone when the fade is over.
	/// </summary>
	public IEnumerator Fade(IViewFadeDirection direction, FirstFrameEvent firstFrameEvent)
	{
		IViewFader[] faders = GetComponentsInChildren<IViewFader>();
		for (int i = 0; i < faders.Length; i++)
			faders[i].FadeStarted(this, direction);

		bool fading = true;
		bool firstFrame = true;
		while (fading)
		{
			fading = false;
			for (int i = 0; i < faders.Length; i++)
			{
				if (faders[i].Fade(this, direction))
					fading = true;
			}
			yield return null;

			if (firstFrame && firstFrameEvent != null)
				firstFrameEvent();
			firstFrame = false;
		}

		for (int i = 0; i < faders.Length; i++)
			faders[i].FadeEnded(this, direction);
		OnFadeDone(direction);
	}

	/// <summary>
	/// A view shown by a manager takes the manager's logical size.
	/// </summary>
	public virtual void OnEnable()
	{
		if (Manager != null)
			SetSizeAndDoLayout(Manager.LogicalSize);
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// Called when the view has disappeared.
	/// </summary>
	protected virtual void OnExit()
	{
	}

	/// <summary>
	/// Called when a fade of the view has ended.
	/// </summary>
	protected virtual void OnFadeDone(IViewFadeDirection direction)
	{
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// The manager's (or the view stack's) last message when the view goes away.
	/// </summary>
	void ViewDisappear()
	{
		OnExit();
	}

	#endregion

	#region Delegates

	public delegate void FirstFrameEvent();

	#endregion
}
