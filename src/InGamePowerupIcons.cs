using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of icons of the powerups running in a run. A powerup the player uses gets an icon that
/// flies from the pick-up point into the next free slot and stays until the powerup ends; its name
/// is shown as an in-game message.
/// </summary>
public class InGamePowerupIcons : MonoBehaviour
{
	public InGamePowerupIcon iconPrefab;
	public Transform source;
	public float spacing = 90f;

	Game game;
	InGameMessages messages;
	GamePlayer player;
	List<InGamePowerupIcon> icons = new List<InGamePowerupIcon>();

	public void Initialize(Game game, InGameMessages messages)
	{
		this.game = game;
		this.messages = messages;
	}

	public void SetActive(bool active)
	{
		if (!active)
		{
			Clear();
		}
		gameObject.SetActive(active);
	}

	void Clear()
	{
		for (int i = 0; i < icons.Count; i++)
		{
			Destroy(icons[i].gameObject);
		}
		icons.Clear();
	}

	void HandlePowerupUsed(GamePlayer player, Powerup powerup)
	{
		string name = powerup.powerupType.ToString();
		messages.ShowMessage(string.Format(Language.Get("POWERUP_ACTIVATED"), Language.Get(name.ToUpperInvariant())), 2f);

		GameObject go = (GameObject)Instantiate(iconPrefab.gameObject);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(icons.Count * spacing, 0f, 0f);
		go.SetActive(true);

		InGamePowerupIcon icon = go.GetComponent<InGamePowerupIcon>();
		icons.Add(icon);
		// The icon stays lit for as long as the powerup runs.
		icon.Initialize(game, name, 0f, source.position, go.transform.position, delegate(InGamePowerupIcon i)
		{
			return powerup.IsFinished ? PowerupState.Finished : PowerupState.Activating;
		});
	}

	void Update()
	{
		if (game == null)
		{
			return;
		}

		// The player is made after the view; a new one is listened to once it is there.
		if (player != game.Player)
		{
			if (player != null)
			{
				player.PowerupUsed -= HandlePowerupUsed;
			}
			player = game.Player;
			if (player != null)
			{
				player.PowerupUsed += HandlePowerupUsed;
			}
		}

		bool removed = false;
		for (int i = icons.Count - 1; i >= 0; i--)
		{
			if (!icons[i].Step())
			{
				Destroy(icons[i].gameObject);
				icons.RemoveAt(i);
				removed = true;
			}
		}

		if (removed)
		{
			for (int i = 0; i < icons.Count; i++)
			{
				icons[i].transform.localPosition = new Vector3(i * spacing, 0f, 0f);
			}
		}
	}
}
