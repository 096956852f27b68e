// The start: does the engine's part and no more. Reads commands from standard input until its end.
using System;

public static class Program
{
	public static void Main()
	{
		Player.Start();
		string line;
		while ((line = Console.ReadLine()) != null && Player.Command(line, Console.Out))
		{
		}
		UnityEngine.PlayerPrefs.Save();
	}
}
