/// <summary>
/// Passes each game event on to its listeners. An event counts 1 unless an amount is given; an
/// absolute event reports a total instead of an increase; data names what the event is about (a
/// theme, a board category...).
/// </summary>
public class GameEventManager
{
	public delegate void GameEventHandler(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute, string data);
	public event GameEventHandler OnEvent;

	public void FireEvent(GameEventType gameEvent)
	{
		FireEvent(gameEvent, 1, false, null);
	}

	public void FireEvent(GameEventType gameEvent, int amount)
	{
		FireEvent(gameEvent, amount, false, null);
	}

	public void FireEvent(GameEventType gameEvent, int amount, bool isAbsolute)
	{
		FireEvent(gameEvent, amount, isAbsolute, null);
	}

	public void FireEvent(GameEventType gameEvent, int amount, bool isAbsolute, string data)
	{
		if (OnEvent != null)
		{
			OnEvent(this, gameEvent, amount, isAbsolute, data);
		}
	}
}
