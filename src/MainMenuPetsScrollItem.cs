/*
 * Stores the pet definition and places a new instance of its prefab under parent with identity
 * local position, rotation and scale, on this item's layer so it renders alongside the item.
 */
using UnityEngine;

public class MainMenuPetsScrollItem : MonoBehaviour
{
    public Transform parent;
    public Transform pivot;

    public PetDefinition PetDefinition { get; private set; }

    public void Initialize(PetDefinition petDefinition)
    {
        PetDefinition = petDefinition;

        GameObject instance = (GameObject)Instantiate(petDefinition.Prefab);
        instance.transform.parent = parent;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.transform.localScale = Vector3.one;

        NGUITools.SetLayer(instance, gameObject.layer);
    }
}
