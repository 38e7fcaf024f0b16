// Replacement for NGUI's UIAtlas: the sprite sheet a sprite's name refers to. The callers only
// hold it (Game); nothing reads its sprites, as nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
