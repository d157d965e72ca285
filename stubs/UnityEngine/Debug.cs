// Part of the engine stand-in: Debug, whose log lines go to standard output, one line each.
using System;

namespace UnityEngine
{
	public static partial class Debug
	{
		/// <summary>
		/// This is fixed at false; Unity gives true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		private static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			// Line breaks become spaces, so each call prints one line; Unity keeps the line breaks
			// in the message.
			Console.WriteLine(prefix + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

		public static void LogException(Exception exception)
		{
			string where = "";
			if (exception.StackTrace != null)
			{
				foreach (string line in exception.StackTrace.Split('\n'))
				{
					string l = line.Trim();
					// The first frame of the program's own code says where it went wrong.
					if (l.Length > 0 && (where.Length == 0 || !l.StartsWith("at System."))) where = " " + l;
					if (where.Length > 0 && !where.StartsWith(" at System.")) break;
				}
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}

		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", ""); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}
}
