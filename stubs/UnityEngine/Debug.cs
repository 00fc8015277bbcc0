// Stand-in for the Unity engine: the log, written to the console and handed to Application's log listeners.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		/// <summary>
		/// Internal here, while Unity's LogException is public.
		/// </summary>
		internal static void LogException(Exception exception)
		{
			Console.Error.WriteLine("[Exception] " + exception);
			Application.Notify(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		private static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.WriteLine(text);
			else Console.Error.WriteLine("[" + type + "] " + text);
			Application.Notify(text, string.Empty, type);
		}
	}
}
