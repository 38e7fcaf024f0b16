using UnityEngine;

/// <summary>
/// The animations of one character: the menu animations, always loaded, and the game animations,
/// loaded only for the character that plays (Resources/Animations/&lt;type&gt;/Menu and Game).
/// </summary>
public class CharacterAnimationDatabase : MonoBehaviour
{
	private string databaseType;

	[SerializeField]
	private AnimationDatabase menuAnimationDatabase;

	public AnimationDatabase MenuAnimationDatabase
	{
		get { return menuAnimationDatabase; }
		private set { menuAnimationDatabase = value; }
	}

	public AnimationDatabase GameAnimationDatabase { get; private set; }

	/// <summary>
	/// Forgets the loaded databases, before the animations of another type are loaded.
	/// </summary>
	public void Initialize()
	{
		MenuAnimationDatabase = null;
		GameAnimationDatabase = null;
	}

	public AnimationDatabase.AnimationEntry GetAnimation(string animName)
	{
		AnimationDatabase.AnimationEntry entry = null;

		if (MenuAnimationDatabase != null)
			entry = MenuAnimationDatabase.GetAnimation(animName);

		if (entry == null && GameAnimationDatabase != null)
			entry = GameAnimationDatabase.GetAnimation(animName);

		return entry;
	}

	/// <summary>
	/// Loads the menu animations of the type and attaches them.
	/// </summary>
	public void LoadAndAttachMenuAnimations(string databaseType, Animation animation, bool force)
	{
		this.databaseType = databaseType;
		MenuAnimationDatabase = Load("Menu");

		MenuAnimationDatabase.AttachToAnimation(animation);
	}

	public void LoadGameAnimationDatabaseAndAttachToAnimation(Animation animation)
	{
		GameAnimationDatabase = Load("Game");
		GameAnimationDatabase.AttachToAnimation(animation);
	}

	public void UnloadGameAnimationDatabaseAndDetachFromAnimation(Animation animation)
	{
		GameAnimationDatabase.DetachFromAnimation(animation);
		GameAnimationDatabase = null;
	}

	private AnimationDatabase Load(string part)
	{
		string path = "Animations/" + databaseType + "/" + part;
		AnimationDatabase database = Resources.Load(path, typeof(AnimationDatabase)) as AnimationDatabase;

		if (database == null)
			throw new System.InvalidOperationException("Missing animation database " + path);

		return database;
	}
}
