// Replacement for NGUI's UILocalize: sets the label on its object to the localized text of `key`
// when it starts and each time it is enabled again. The lookup is the game's localization, which
// its start hands over in `localize` (a key stays as it is while none is set).
using System;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>
	/// The game's text lookup, key to text.
	/// </summary>
	static public Func<string, string> localize;

	public string key;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Localize();
	}

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null || string.IsNullOrEmpty(key) || localize == null) return;
		label.text = localize(key);
	}
}
