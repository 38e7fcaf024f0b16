using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of the game's menu. It loads each view once, by its type name, and shows views on
/// three stacks: the main views in place, the overlays and the notifications on the layers and
/// cameras of the ViewManager beside it.
/// </summary>
public class GameMenu : MonoBehaviour
{
	private Dictionary<Type, View> views = new Dictionary<Type, View>();
	private ViewManager viewManager;

	public Game Game { get; private set; }

	public ViewStack MainViews { get; private set; }

	public ViewStack OverlayViews { get; private set; }

	public ViewStack Notification { get; private set; }

	void Awake()
	{
		viewManager = GetComponent<ViewManager>();
		Director.ViewManager = viewManager;
		MainViews = new ViewStack(this, null, false);
		OverlayViews = new ViewStack(this, viewManager, false);
		Notification = new ViewStack(this, viewManager, true);
	}

	public void Initialize(Game game)
	{
		Game = game;
	}

	/// <summary>
	/// The menu's view of type T, loaded from Views/ in Resources and initialized on first use; it
	/// stays inactive under the menu while no stack shows it.
	/// </summary>
	public T GetView<T>() where T : View
	{
		View view;
		if (!views.TryGetValue(typeof(T), out view) || view == null)
		{
			view = View.Load("Views/" + typeof(T).Name, this, viewManager);
			view.transform.parent = transform;
			view.gameObject.SetActive(false);
			views[typeof(T)] = view;
		}
		return (T)view;
	}
}
