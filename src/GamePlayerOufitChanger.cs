using UnityEngine;

/// <summary>
/// Dresses a character model in an outfit: shows the outfit's visual (the child of outfitsPivot
/// named after it), hides the others, and attaches the outfit's props to their bones.
/// </summary>
public class GamePlayerOufitChanger : MonoBehaviour
{
	public Transform rootTransform;
	public Transform outfitsPivot;

	private CharacterDefinition.Outfit currentOutfit;
	private System.Collections.Generic.List<GameObject> props = new System.Collections.Generic.List<GameObject>();

	public CharacterDefinition.Outfit CurrentOutfit
	{
		get { return currentOutfit; }
	}

	/// <summary>
	/// Nothing changes when the outfit is already worn, unless forced.
	/// </summary>
	public void ApplyOutfit(CharacterDefinition.Outfit outfit, bool force)
	{
		if (outfit == null || (outfit == currentOutfit && !force))
			return;

		currentOutfit = outfit;

		if (outfitsPivot != null)
		{
			foreach (Transform child in outfitsPivot)
				child.gameObject.SetActive(child.name == outfit.Visual);
		}

		for (int i = 0; i < props.Count; i++)
		{
			if (props[i] != null)
				Destroy(props[i]);
		}
		props.Clear();

		string[] outfitProps = OutfitPropDatabase.GetDatabase().GetOutfitProps(outfit.Visual);
		if (outfitProps == null)
			return;

		for (int i = 0; i < outfitProps.Length; i++)
		{
			GameObject prop = (GameObject)Instantiate(Resources.Load<GameObject>("OutfitProps/" + outfitProps[i]));
			OutfitProp outfitProp = prop.GetComponent<OutfitProp>();

			Transform bone = FindTransform(rootTransform, outfitProp.BoneAttach);
			prop.transform.parent = bone != null ? bone : rootTransform;
			prop.transform.localPosition = Vector3.zero;
			prop.transform.localRotation = Quaternion.identity;
			prop.transform.localScale = Vector3.one;
			NGUITools.SetLayer(prop, prop.transform.parent.gameObject.layer);

			props.Add(prop);
		}
	}

	private Transform FindTransform(Transform t, string name)
	{
		if (t.name == name)
			return t;

		foreach (Transform child in t)
		{
			Transform found = FindTransform(child, name);
			if (found != null)
				return found;
		}

		return null;
	}
}
