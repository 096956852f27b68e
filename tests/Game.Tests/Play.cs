// Runs the game as the start program joins it, on a PlayerPrefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A new player on a new save file: the first scene is up.</summary>
	public static void NewGame()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json"));
		Debug.quiet = true;
		Player.Start();
	}

	/// <summary>Quits and starts the program again on the same save file.</summary>
	public static void Restart()
	{
		Player.Start();
	}

	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	public static void Tap(string name)
	{
		Assert.True(Player.Tap(name), "no active object " + name);
	}

	public static T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		Assert.NotNull(go);
		return go.GetComponent<T>();
	}

	/// <summary>Waits through the loading screen until the scene is up.</summary>
	public static void Reach(string scene)
	{
		for (int i = 0; i < 100 && Application.loadedLevelName != scene; i++) Engine.Run(0.1f);
		Assert.Equal(scene, Application.loadedLevelName);
		Engine.Run(0.1f);
	}
}
