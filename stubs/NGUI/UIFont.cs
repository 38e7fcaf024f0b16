// Replacement for NGUI's UIFont: the font a label's text is set in. The callers only hold it and
// test it for null (Game, UILabel.font, UIInputDirect); no glyphs are read, as nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
