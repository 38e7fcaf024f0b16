// Stand-in for Unity's TouchScreenKeyboard: the on-screen keyboard. Open shows one; whoever
// plays the user (the host, a test) finds it in TouchScreenKeyboard.Current, types into text
// and sets done as the keyboard's Done key would.
namespace UnityEngine
{
	public sealed class TouchScreenKeyboard
	{
		private string m_Text;
		private bool m_Active;
		private bool m_Done;

		/// <summary>Stand-in hook: the keyboard opened last, or null before any.</summary>
		public static TouchScreenKeyboard Current;

		public static bool hideInput;

		private TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType)
		{
			m_Text = text ?? string.Empty;
			m_Active = true;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			return Open(text, keyboardType, autocorrection, false, false, false, string.Empty);
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			Current = new TouchScreenKeyboard(text, keyboardType);
			return Current;
		}

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public bool active
		{
			get { return m_Active; }
			set { m_Active = value; }
		}

		/// <summary>Set by the user's Done key; hides the keyboard.</summary>
		public bool done
		{
			get { return m_Done; }
			set
			{
				m_Done = value;
				if (value)
				{
					m_Active = false;
				}
			}
		}
	}
}
