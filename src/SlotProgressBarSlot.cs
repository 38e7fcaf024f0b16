/*
 * Pairs one slot's on and off objects. IsOn reads On alone and sets the two opposite.
 */
using UnityEngine;

public class SlotProgressBarSlot : MonoBehaviour
{
    public GameObject On;
    public GameObject Off;

    public bool IsOn
    {
        get
        {
            return On.activeSelf;
        }
        set
        {
            On.SetActive(value);
            Off.SetActive(!value);
        }
    }
}
