// Replacement for NGUI's UISprite: a widget that shows one named sprite of an atlas, filled to a
// part (fillAmount, 0..1).
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float f = Mathf.Clamp01(value);
			if (mFillAmount != f) { mFillAmount = f; MarkAsChanged(); }
		}
	}
}
