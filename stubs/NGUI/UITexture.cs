// Replacement for NGUI's UITexture: a widget that shows a whole texture, kept in its mainTexture
// (the member UIWidget holds for every widget).
public class UITexture : UIWidget
{
}
