// Replacement for NGUI's UILabel: a widget that shows a text in a font. It keeps the text,
// colour and flags; its size is measured with a plain metric (a character is half a line high in
// width), as no glyphs are drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] bool mEncoding = true;
	[SerializeField] bool mMultiline = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText != value) { mText = value; MarkAsChanged(); }
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; MarkAsChanged(); } }
	}

	/// <summary>
	/// Whether [RRGGBB] colour codes in the text are read as markup.
	/// </summary>
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { if (mEncoding != value) { mEncoding = value; MarkAsChanged(); } }
	}

	public bool multiLine
	{
		get { return mMultiline; }
	}

	/// <summary>
	/// Size of the text in lines: the longest line's width by the number of lines.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			for (int i = 0; i < lines.Length; ++i)
				if (lines[i].Length > longest) longest = lines[i].Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}
