using UnityEngine;

/// <summary>
/// A prop an outfit wears (hat, glasses...), attached to the bone named BoneAttach.
/// </summary>
public class OutfitProp : MonoBehaviour
{
	public string BoneAttach;
}
