// The start: does the engine's part and no more. Reads commands from standard input until its end. `phone 2` sends the
// commands that follow to a second phone, started on first use: a second copy of the game and its stand-ins, loaded
// beside the first in a context of its own, that shares only the Photon stand-in, so that both meet on its server;
// `phone 1` goes back. While there are two, `wait` and `hold` run both phones' frames side by side in small steps.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public static class Program
{
	public static void Main()
	{
		Func<string, TextWriter, bool> first = Start(""), second = null, current = first;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "phone" && (words[1] == "1" || words[1] == "2"))
			{
				if (words[1] == "2" && second == null) second = SecondPhone();
				current = words[1] == "2" ? second : first;
			}
			else if (!current(line, Console.Out))
			{
				break;
			}
		}
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>Starts this copy of the game as the phone of that number ("" the first); its commands follow.</summary>
	public static Func<string, TextWriter, bool> Start(string phone)
	{
		UnityEngine.Engine.phone = phone;
		Player.Start();
		return Player.Command;
	}

	private static Func<string, TextWriter, bool> SecondPhone()
	{
		Assembly program = new Phone().LoadFromAssemblyName(typeof(Program).Assembly.GetName());
		Func<string, TextWriter, bool> command = (Func<string, TextWriter, bool>)program.GetType("Program").GetMethod("Start").Invoke(null, new object[] { "2" });
		FieldInfo secondRun = program.GetType("Player").GetField("run");
		Action<float> first = Player.run, second = (Action<float>)secondRun.GetValue(null);
		Player.run = seconds =>
		{
			for (int step = 0; step < Math.Max(1, (int)Math.Round(seconds / 0.1f)); step++)
			{
				first(0.1f);
				second(0.1f);
			}
		};
		secondRun.SetValue(null, Player.run);
		return command;
	}

	/// <summary>The second phone's context: this program, the game and the stand-ins loaded again from the program's
	/// folder, but the Photon stand-in and the framework from the first's.</summary>
	private class Phone : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name != "Photon" && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}
}
