// Stand-in for UnityEngine.Debug: logs go to standard error so that standard output keeps the screens.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly List<string> errors = new List<string>();
		public static bool quiet = Environment.GetEnvironmentVariable("GAME_LOG") == "0";

		public static void Log(object message)
		{
			if (!quiet) Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			if (!quiet) Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			errors.Add(Convert.ToString(message));
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			LogError(e);
		}
	}
}
