using System.Collections.Generic;

/// <summary>
/// The saved attention badges: a group (a menu such as "WorldTournament") wants the player's
/// attention until it has been marked; the mark is saved at once.
/// </summary>
public class AttentionManager
{
	public AttentionManager()
	{
		Groups = new List<AttentionGroup>();
	}

	[JsonSerializable("groups", JsonOption.Container, typeof(AttentionGroup))]
	public List<AttentionGroup> Groups { get; private set; }

	public bool GroupNeedsAttention(Game game, string id)
	{
		return Groups.GetFromID(id) == null;
	}

	public void MarkAttention(Game game, string id)
	{
		if (Groups.GetFromID(id) == null)
		{
			AttentionGroup group = new AttentionGroup();
			group.ID = id;
			group.Runs = new List<int>();
			Groups.Add(group);
			game.SaveUserSettings();
		}
	}
}
