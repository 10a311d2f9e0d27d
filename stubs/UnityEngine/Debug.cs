// Stand-in for UnityEngine.Debug: writes to the console.
using System;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + Text(exception)); }
		/// <summary>
		/// Draws nothing; Unity shows the line only in the editor's views.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
