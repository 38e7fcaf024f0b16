using UnityEngine;

/// <summary>
/// Puts a character's model (its definition's SkinModel, loaded from Resources/Characters on first
/// use; the prefab is kept as its OutfitSkin, which outfit cards copy) under this object, so it
/// follows the player or a view.
/// </summary>
public class GamePlayerSkinner : MonoBehaviour
{
	public GamePlayerSkin skin;

	public void CreateSkin(CharacterDefinition definition)
	{
		if (definition.SkinModel == null)
		{
			GameObject prefab = Resources.Load("Characters/" + definition.SkinName, typeof(GameObject)) as GameObject;
			GameObject model = (GameObject)Instantiate(prefab);
			model.name = definition.SkinName;
			definition.SkinModel = model.GetComponent<GamePlayerSkin>();
			definition.OutfitSkin = prefab;
			definition.SkinModel.animationPlayer.Initialize(definition.SkinModel.animationType, definition.SkinModel.animation);
		}

		skin = definition.SkinModel;

		skin.transform.parent = transform;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		skin.gameObject.SetActive(true);
	}

	public void SetBoardVisible(bool visible)
	{
		if (skin != null && skin.boardPivot != null)
			skin.boardPivot.SetActive(visible);
	}
}
