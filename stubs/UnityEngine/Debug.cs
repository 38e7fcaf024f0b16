// Stand-in for Unity's Debug: log lines go to standard error ("[log] ...", "[warning] ...",
// "[error] ...") and to the callback set with Application.RegisterLogCallback. Lines drawn for
// the editor's scene view are dropped.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static bool s_InCallback;

		public static bool isDebugBuild
		{
			// Always false in this stub, unlike Unity, where it is true in the editor and in
			// development builds.
			get { return false; }
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message, "");
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, "");
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, "");
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		public static void LogException(Exception exception, Object context)
		{
			// The context is ignored here, while Unity links the log entry to that object.
			LogException(exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "[log] " : type == LogType.Warning ? "[warning] " : "[error] ";
			Console.Error.WriteLine(prefix + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
			Application.LogCallback callback = Application.s_LogCallback;
			if (callback != null && !s_InCallback)
			{
				s_InCallback = true;
				try
				{
					callback(text, stackTrace, type);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[error] " + e);
				}
				finally
				{
					s_InCallback = false;
				}
			}
		}
	}
}
