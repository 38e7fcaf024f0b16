using UnityEngine;

/// <summary>
/// Attach to a UILabel, UISprite, or any other object that has relevant UI.
/// </summary>

[AddComponentMenu("NGUI/UI/Input (Basic)")]
public class UIInputDirect : MonoBehaviour
{
	public enum KeyboardType
	{
		Default = 0,
		Email = 1,
	}

	/// <summary>
	/// Set only while the submit message is sent, so the receiver can tell which field submitted.
	/// Null at all other times.
	/// </summary>
	static public UIInputDirect current;

	/// <summary>
	/// Target label, sprite, or any other object containing the text.
	/// </summary>

	public UILabel label;
    public UILabel caretLabel;

	/// <summary>
	/// Maximum number of characters in this input field.
	/// </summary>

	public int maxChars;

	/// <summary>
	/// Whether the displayed characters are replaced with asterisks.
	/// </summary>
	public bool isPassword = false;

	public string caratChar = "|";

    public GameObject eventReceiver;

    /// <summary>
    /// Color of the label when the input field is active.
    /// </summary>

    public Color activeColor = Color.white;

    /// <summary>
    /// Color of the label when it's inactive.
    /// </summary>

    public Color inactiveColor = Color.white;

    /// <summary>
    /// Whether auto correction is going to be used when the input is submitted (if supported by OS).
    /// </summary>

    public bool autoCorrection = false;
    public KeyboardType keyboardType = KeyboardType.Default;

    /// <summary>
    /// The name of the function that gets called if "eventReceiver" isn't specified.
    /// </summary>

    public string functionName = "OnSubmit";

	public string defaultText = string.Empty;
	
	/// <summary>
	///  Color of the default text if no text has been input
	/// </summary>
    public Color defaultTextColor = new Color(1f, 1f, 1f, 0.5f);

    /// <summary>
    /// Whether tapping outside the input's collider area should submit it.
    /// </summary>

    public bool submitOnTapOutside = false;

    /// <summary>
    /// Holds the real text. label.text shows only the rendered form: asterisks, the placeholder, or
    /// empty.
    /// </summary>
    string mText = string.Empty;
	TouchScreenKeyboard mKeyboard;

    //===========================================================
    // our init
    //===========================================================
    void Awake()
    {
        Init();
    }

    //===========================================================
    // hide the on-screen keyboard
    //===========================================================
    public void HideKeyboard()
    {
        if (mKeyboard != null)
        {
            mKeyboard.active = false;
        }
    }

    //===========================================================
    // our init
    //===========================================================
    protected void Init()
    {
        // Falls back to the first UILabel in the children. A label must exist, because UpdateLabel
        // uses it without a check.
        if (label == null)
            label = GetComponentInChildren<UILabel>();

        if (label != null)
        {
            // Encoding off so typed brackets are not read as NGUI colour markup.
            label.supportEncoding = false;
            mText = label.text;
        }

        UpdateLabel();
    }

    /// <summary>
    /// Unfortunately, this is necessary. UICamera.selectedObject = null doesn't trigger OnSelect(false)
    /// because it OnSelect is only sent when the object is actually visible (that's the right thing to do)
    /// but if the object is not visible, we need to do this cleanup.
    /// </summary>

    void OnDisable() { if (UICamera.IsHighlighted(gameObject)) OnSelect(false); }
    void OnEnable() { if (UICamera.IsHighlighted(gameObject)) OnSelect(true); }

    /// <summary>
    /// Handle the specified input.
    /// </summary>

    void OnInput(string input)
    {
        // Desktop only. On iOS and Android, text arrives by polling TouchScreenKeyboard in Update.
        if (!selected || !enabled || !gameObject.active || 
			Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android 
			) return;

        for (int i = 0, imax = input.Length; i < imax; ++i)
        {
            char c = input[i];

            switch (c)
            {
                case '\b': // Backspace
					// Backspace on empty text is ignored.
					if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
                    break;
                case '\n': // Líne Feed
                case '\r': // Carriage Return
					// Not multiline
                    current = this;
                    // The fallback is stored, so later submits also go to this object.
                    if (eventReceiver == null) eventReceiver = gameObject;
                    eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
                    current = null;
					selected = false;
                    // Characters after the line break in the same input string are dropped, and
                    // the label is not refreshed here.
                    return;
                default:
					// Control characters below space are discarded.
					if (c >= 32) mText += c;
					break;
            }
        }

        // Update the label and call the change event
        UpdateLabel();
    }

    /// <summary>
    /// This function gets called when the input field gets selected or loses selection.
    /// </summary>

    void OnSelect(bool isSelected)
    {
        if (label != null && enabled && gameObject.active)
        {
            if (isSelected)
            {
                label.color = activeColor;
				
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
					// Hides the native text line shown above the keyboard.
					TouchScreenKeyboard.hideInput = true;
                    TouchScreenKeyboardType kt = keyboardType == KeyboardType.Default ?
                        TouchScreenKeyboardType.Default : TouchScreenKeyboardType.EmailAddress;

                    mKeyboard = TouchScreenKeyboard.Open(mText, kt, autoCorrection);
                }
                else
                {
                    Input.imeCompositionMode = IMECompositionMode.On;

                    Transform trans = label.cachedTransform;
                    Vector3 lp = label.pivotOffset;
                    lp.y += label.relativeSize.y;
                    Vector3 pos = trans.TransformPoint(lp);
                    // Places the IME composition window at a point derived from the label's pivot
                    // offset plus its height.
                    Input.compositionCursorPos = UICamera.currentCamera.WorldToScreenPoint(pos);
                }
				UpdateLabel(isSelected);
			}
			else if (mKeyboard != null)
			{
				// Closing the keyboard on deselect keeps whatever was typed in mText.
				mKeyboard.active = false;
				UpdateLabel(isSelected);
			}
			else
			{
                if (!string.IsNullOrEmpty(mText))
					label.text = mText;

                Input.imeCompositionMode = IMECompositionMode.Off;
                UpdateLabel(isSelected);
			}
		}

		// Runs even when the label is missing or the object is inactive.
		if (!isSelected) HideKeyboard();
	}

	void Update() 
	{
		UpdateCaret();
		
		if (mKeyboard != null)
		{
			// The keyboard text is polled every frame and overwrites mText while the keyboard is
			// open.
			string text = mKeyboard.text;
			
			if (mText != text)
			{
				mText = text;
				UpdateLabel();
			}

            if (mKeyboard.done)
            {
                // Cleared first so the done state is handled only once.
                mKeyboard = null;
                current = this;

                if (eventReceiver == null)
                    eventReceiver = gameObject;

                // A keyboard that finishes after the field lost selection submits only when
                // submitOnTapOutside is set.
                if (selected || submitOnTapOutside)
                    eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);

                current = null;
                selected = false;
            }
        }
    }

    void UpdateCaret()
    {
        if(selected)
        {
            // caretLabel must be assigned, since this runs every frame. Sin+1 spans 0 to 2 and
            // Lerp clamps at 1, so the caret stays black for half of each cycle of about 0.63 s.
            caretLabel.color = Color.Lerp(Color.clear, Color.black, Mathf.Sin( Time.timeSinceLevelLoad*10 ) +1 );
        }
        else
        {
            caretLabel.color = Color.clear;
        }
    }

	/// <summary>
	/// Update the label's text.
	/// </summary>
	void UpdateLabel () { UpdateLabel(selected); }

	/// <summary>
	/// Update the label's text.
	/// </summary>

	void UpdateLabel (bool selected)
	{
		// maxChars of 0 or less means no limit. Truncation is written back to mText, not just to
		// the display.
		if (maxChars > 0)
		{
			if (mText.Length > maxChars) mText = mText.Substring(0, maxChars);
		}

		// Color the label
		label.color = selected ? activeColor : inactiveColor;

		if (label.font != null)
		{
            string fill = mText;

            if (selected)
            {
                // While selected, the pending IME composition string is shown after the text.
                fill += Input.compositionString;
            }
            else if (string.IsNullOrEmpty(mText))
            {
                // The placeholder is used only when the field is unselected and empty.
                label.color = defaultTextColor;
                fill = defaultText;
            }
			
			// Replace all the characters with the specified character
			if(isPassword)
			{
				// One asterisk per displayed character, placeholder included.
				string replacement = string.Empty;
				for(int i = 0; i < fill.Length; i++)
				{
					replacement += "*";
				}
				
				fill = replacement;
			}
			
			if (label.multiLine)
			{
				fill = string.Empty;
			}
			else if (selected)
			{
                fill = string.Empty;
			}
			
			// Update the caret position
			if(selected)
			{
				Vector2 offset = Vector2.zero;

				Vector3 newPos = label.transform.localPosition;

				float pivotScalar = (label.pivot == UIWidget.Pivot.Center) ? 0.5f : 1.0f;
				newPos.x += offset.x * label.cachedTransform.localScale.x * pivotScalar;

				caretLabel.transform.localPosition = newPos;
			}
			
			// Output the final text
			label.text = fill;
		}
	}

    /// <summary>
    /// Whether this input field is currently selected.
    /// </summary>

    public bool selected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            // Clearing affects the selection only if this field holds it. Another selected object
            // is left alone.
            if (!value && (UICamera.selectedObject == gameObject))
            {
                UICamera.selectedObject = null;
            }
            else if (value)
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }

    /// <summary>
    /// Input field's current value.
    /// </summary>
	/// 
    public string text
    {
        get
        {
            return mText;
        }
        set
        {
            mText = value;

            if (label != null)
            {
                mText = value;
                UpdateLabel();
            }
        }
    }
}
