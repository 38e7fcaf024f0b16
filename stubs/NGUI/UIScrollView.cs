// Replacement for NGUI's UIScrollView: the panel a list scrolls in. Its one caller
// (MainMenuOutfits) only holds a reference to it; the game scrolls its lists itself.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
