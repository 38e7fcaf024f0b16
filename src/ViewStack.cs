using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of GameMenu's stacks of views. A view pushed on it is shown until it is popped, cleared or
/// reports Finished; then it fades out and goes back, inactive, under the menu. Without a
/// ViewManager the views are shown in place; with one, as its modal overlays, or one after the
/// other on its notification layer.
/// </summary>
public class ViewStack
{
	private GameMenu menu;
	private ViewManager manager;
	private bool notification;

	/// <summary>
	/// The views shown or still fading out, bottom first.
	/// </summary>
	private List<View> views = new List<View>();

	/// <summary>
	/// The views that are fading out.
	/// </summary>
	private List<View> closing = new List<View>();

	public ViewStack(GameMenu menu, ViewManager manager, bool notification)
	{
		this.menu = menu;
		this.manager = manager;
		this.notification = notification;
	}

	/// <summary>
	/// The top view that is not on its way out, or null.
	/// </summary>
	public View ActiveView
	{
		get
		{
			for (int i = views.Count - 1; i >= 0; i--)
			{
				if (!closing.Contains(views[i]))
					return views[i];
			}
			return null;
		}
	}

	public bool NoViewShown
	{
		get { return ActiveView == null; }
	}

	/// <summary>
	/// Shows the view of type T on top of the others; a view already shown stays where it is.
	/// </summary>
	public T PushView<T>() where T : View
	{
		T view = menu.GetView<T>();
		if (!views.Contains(view) || closing.Contains(view))
			FiberCtrl.Pool.Run(ShowViewCr(view), true);
		return view;
	}

	/// <summary>
	/// Shows the view of type T in place of all the others.
	/// </summary>
	public T ShowView<T>() where T : View
	{
		T view = menu.GetView<T>();
		foreach (View v in views)
		{
			if (v != view)
				Close(v);
		}
		return PushView<T>();
	}

	public void PopView()
	{
		View top = ActiveView;
		if (top != null)
			Close(top);
	}

	public void ClearViews()
	{
		foreach (View v in views)
			Close(v);
	}

	void Close(View view)
	{
		if (!closing.Contains(view))
			closing.Add(view);
		if (view.IsModal)
			view.EndModal(null);
	}

	/// <summary>
	/// Ends the view once it has been closed or reports Finished.
	/// </summary>
	void CheckClose(View view)
	{
		IGameView gameView = view as IGameView;
		if (closing.Contains(view) || gameView != null && gameView.Finished)
			Close(view);
	}

	IEnumerator ShowViewCr(View view)
	{
		// A view pushed again while it fades out is shown again once it is gone.
		while (views.Contains(view))
			yield return null;

		views.Add(view);
		view.Manager = manager;
		view.gameObject.SetActive(true);

		if (manager == null)
		{
			view.BeginModal();
			if (!view.DisableFadeIn)
				yield return view.Fade(IViewFadeDirection.In, null);
			while (view.IsModal)
			{
				CheckClose(view);
				if (view.IsModal)
					yield return null;
			}
			if (!view.DisableFadeOut)
				yield return view.Fade(IViewFadeDirection.Out, null);
			view.SendMessage("ViewDisappear", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// The notification layer holds one view at a time.
			while (notification && views[0] != view)
				yield return null;

			IEnumerator show = notification ? manager.ShowNotificationCr(view) : manager.ShowModalOverlayCr(view, null);
			while (show.MoveNext())
			{
				yield return show.Current;
				CheckClose(view);
			}
		}

		// The manager destroys the view's layer root at the end of the frame; the view is kept.
		view.transform.parent = menu.transform;
		view.gameObject.SetActive(false);
		views.Remove(view);
		closing.Remove(view);
	}
}
