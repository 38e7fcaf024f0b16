// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: a Java object on a plain device.
// Calls do nothing and answer nothing (a Java object where one is asked for, so calls can chain, and
// an empty string where a string is asked for), but a plugin class that a stand-in plays (Plugins)
// gets its calls; the one thing a bare device answers is its display metrics.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>
		/// The plugin classes that stand-ins play, by Java class name: given a call's method name and
		/// arguments (each stand-in in the Servers namespace claims its classes when a Java object is
		/// first made).
		/// </summary>
		public static readonly Dictionary<string, Action<string, object[]>> Plugins = new Dictionary<string, Action<string, object[]>>();

		private string m_ClassName;

		static AndroidJavaObject()
		{
			foreach (Type type in typeof(AndroidJavaObject).Assembly.GetTypes())
			{
				if (type.Namespace == "Servers")
				{
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				}
			}
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Action<string, object[]> plugin;
			if (Plugins.TryGetValue(m_ClassName, out plugin))
			{
				plugin(methodName, args);
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Nothing<ReturnType>();
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Field<FieldType>(fieldName);
		}

		/// <summary>android.util.DisplayMetrics of the Screen; nothing for other fields.</summary>
		private T Field<T>(string fieldName)
		{
			if (m_ClassName == "android.util.DisplayMetrics")
			{
				switch (fieldName)
				{
					case "density": return (T)Convert.ChangeType(Screen.dpi / 160f, typeof(T));
					case "densityDpi": return (T)Convert.ChangeType((int)Screen.dpi, typeof(T));
					case "xdpi":
					case "ydpi": return (T)Convert.ChangeType(Screen.dpi, typeof(T));
					case "widthPixels": return (T)Convert.ChangeType(Screen.width, typeof(T));
					case "heightPixels": return (T)Convert.ChangeType(Screen.height, typeof(T));
				}
			}
			return Nothing<T>();
		}

		private static T Nothing<T>()
		{
			if (typeof(T) == typeof(string))
			{
				return (T)(object)string.Empty;
			}
			if (typeof(T) == typeof(AndroidJavaClass))
			{
				return (T)(object)new AndroidJavaClass("java.lang.Object");
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
