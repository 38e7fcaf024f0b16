using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A toast on the notification layer: a title, a line of text and the icon of its kind, shown for
/// a while. Notifications asked for while one shows wait their turn; the view reports Finished
/// when none is left.
/// </summary>
public class NotificationView : View, IGameView
{
	public enum MessageType
	{
		Mission,
		Achievement,
		DailyEvent,
		Coins,
		Bucks
	}

	class Notification
	{
		public string title;
		public string text;
		public MessageType type;
		public float duration;
		public Action finished;
	}

	public UILabel titleLabel;
	public UILabel textLabel;

	/// <summary>
	/// One icon a MessageType, in the order of the enum; only the shown kind's icon is active.
	/// </summary>
	public GameObject[] icons;

	Queue<Notification> queue = new Queue<Notification>();
	Notification current;
	float timer;
	Game game;

	public bool Finished
	{
		get { return current == null && queue.Count == 0; }
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void ShowNotification(string title, string text, MessageType type = MessageType.Mission, float duration = 3.5f, Action finished = null)
	{
		Notification notification = new Notification();
		notification.title = title;
		notification.text = text;
		notification.type = type;
		notification.duration = duration;
		notification.finished = finished;
		queue.Enqueue(notification);

		if (current == null)
		{
			Next();
		}
	}

	void Next()
	{
		current = queue.Dequeue();
		timer = current.duration;

		titleLabel.text = current.title;
		textLabel.text = current.text;
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].SetActive(i == (int)current.type);
		}

		// Currency toasts come with every pick-up, so only the other kinds make a sound.
		if (current.type != MessageType.Coins && current.type != MessageType.Bucks && game != null)
		{
			game.Director.Sounds.notification.Play();
		}
	}

	void Update()
	{
		if (current == null)
		{
			return;
		}

		// Real time, so a toast also goes away while the game is paused.
		timer -= FiberAnimations.DeltaRealTime;
		if (timer <= 0f)
		{
			Notification done = current;
			current = null;
			if (queue.Count > 0)
			{
				Next();
			}
			if (done.finished != null)
			{
				done.finished();
			}
		}
	}
}
