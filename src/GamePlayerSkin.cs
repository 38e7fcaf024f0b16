using UnityEngine;

/// <summary>
/// A character's model: its bones, its Animation and AnimationPlayer, the board it stands on and
/// its shadow. One model per character is shared by the menu and the run, moved between them.
/// </summary>
public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;

	/// <summary>
	/// The animation set of the character (Resources/Animations/&lt;animationType&gt;).
	/// </summary>
	public string animationType = "Scooter";

	public Transform rootTransform;
	public Transform headTransform;
	public new Animation animation;
	public AnimationPlayer animationPlayer;
	public GamePlayerOufitChanger outfitChanger;
	public GameObject boardPivot;
	public GameObject dynamicShadow;

	public bool DynamicShadow
	{
		get { return dynamicShadow != null && dynamicShadow.activeSelf; }
		set
		{
			if (dynamicShadow != null)
				dynamicShadow.SetActive(value);
		}
	}

	public void ApplyOutfit(CharacterDefinition.Outfit outfit)
	{
		outfitChanger.ApplyOutfit(outfit, false);
	}

	/// <summary>
	/// Loads the menu and game animations of the given set (the skin's own when null).
	/// </summary>
	public void LoadAnimations(string databaseType)
	{
		animationPlayer.Initialize(databaseType != null ? databaseType : animationType, animation);
		animationPlayer.LoadGameAnimations();
	}
}
