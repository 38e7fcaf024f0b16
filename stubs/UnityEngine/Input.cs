// Stand-in for Unity's Input on a touch device: one finger (also seen as mouse button 0) and
// key presses, fed by UnityEngine.Player.Press/Release/Key. A Down or Up lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static readonly Queue<Vector2?> s_Pending = new Queue<Vector2?>();
		static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
		static List<KeyCode> s_KeysDown = new List<KeyCode>();
		static List<KeyCode> s_KeysUp = new List<KeyCode>();
		static bool s_Pressed;
		static bool s_Down;
		static bool s_Up;
		static Vector2 s_Position;
		static Vector2 s_LastPosition;
		static bool s_MultiTouch = true;
		static IMECompositionMode s_ImeMode = IMECompositionMode.Auto;
		static Vector2 s_CompositionCursorPos;

		public static Vector3 mousePosition
		{
			get { return new Vector3(s_Position.x, s_Position.y, 0f); }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Pressed;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Up;
		}

		public static int touchCount
		{
			get { return s_Pressed || s_Up ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
		}

		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			Touch t = new Touch();
			t.m_FingerId = 0;
			t.m_Position = s_Position;
			t.m_Phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : s_Position != s_LastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
			return t;
		}

		public static bool multiTouchEnabled
		{
			get { return s_MultiTouch; }
			set { s_MultiTouch = value; }
		}

		public static bool anyKeyDown
		{
			get { return s_Down || s_KeysDown.Count > 0; }
		}

		/// <summary>
		/// A key fed through Player.Key is in s_KeysDown only for the frame it goes down, so GetKey
		/// matches GetKeyDown for keys here, unlike Unity, where GetKey stays true while the key is
		/// held. GetKeyUp then reports the key in the following frame.
		/// </summary>
		public static bool GetKey(KeyCode key)
		{
			return s_KeysDown.Contains(key) || (key == KeyCode.Mouse0 && s_Pressed);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key) || (key == KeyCode.Mouse0 && s_Down);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_KeysUp.Contains(key) || (key == KeyCode.Mouse0 && s_Up);
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		// Unity's key names: "escape", "a", "1", "left shift", "joystick button 1", "mouse 0".
		static KeyCode KeyFromName(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0]))
			{
				n = "alpha" + n;
			}
			else if (n.StartsWith("mouse "))
			{
				n = "mouse" + n.Substring(6);
			}
			KeyCode key;
			// Names become KeyCode members once spaces are removed, so Unity's arrow names "up",
			// "down", "left" and "right" match no member and throw here, while Unity accepts them.
			if (Enum.TryParse<KeyCode>(n.Replace(" ", ""), true, out key))
			{
				return key;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// There is no input method editor: nothing is ever being composed.
		public static IMECompositionMode imeCompositionMode
		{
			get { return s_ImeMode; }
			set { s_ImeMode = value; }
		}

		public static string compositionString
		{
			get { return ""; }
		}

		public static Vector2 compositionCursorPos
		{
			get { return s_CompositionCursorPos; }
			set { s_CompositionCursorPos = value; }
		}

		internal static void Press(Vector2 position)
		{
			s_Pending.Enqueue(position);
		}

		internal static void Release()
		{
			s_Pending.Enqueue(null);
		}

		internal static void Key(KeyCode key)
		{
			s_PendingKeys.Add(key);
		}

		// Applies what was fed since the last frame: at most one press or release per frame.
		internal static void BeginFrame()
		{
			s_Down = false;
			s_Up = false;
			s_LastPosition = s_Position;
			while (s_Pending.Count > 0)
			{
				Vector2? next = s_Pending.Peek();
				if (next.HasValue && s_Pressed)
				{
					s_Position = next.Value;
					s_Pending.Dequeue();
					continue;
				}
				if (!next.HasValue && !s_Pressed)
				{
					s_Pending.Dequeue();
					continue;
				}
				s_Pending.Dequeue();
				s_Pressed = next.HasValue;
				s_Down = s_Pressed;
				s_Up = !s_Pressed;
				if (next.HasValue)
				{
					s_Position = next.Value;
					s_LastPosition = s_Position;
				}
				break;
			}
			s_KeysUp = s_KeysDown;
			s_KeysDown = new List<KeyCode>(s_PendingKeys);
			s_PendingKeys.Clear();
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_PendingKeys.Clear();
			s_KeysDown = new List<KeyCode>();
			s_KeysUp = new List<KeyCode>();
			s_Pressed = false;
			s_Down = false;
			s_Up = false;
			s_Position = Vector2.zero;
			s_LastPosition = Vector2.zero;
			s_MultiTouch = true;
			s_ImeMode = IMECompositionMode.Auto;
			s_CompositionCursorPos = Vector2.zero;
		}
	}
}
