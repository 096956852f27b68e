// The start program's player: loads the first scene, runs frames and takes typed commands
// (tap NAME, hold NAME SECONDS, slide NAME VALUE, escape, background, foreground, wait SECONDS, show, quit).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Player
{
	/// <summary>Runs the frames of a time: this phone's, or, while the start program has two, both phones' side by side.</summary>
	public static Action<float> run = Engine.Run;

	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Scenes.Register();
		new GameObject("AndroidMessage", typeof(AndroidMessage));
		Engine.Load(Scenes.First);
		Engine.Run(0.1f);
	}

	/// <summary>Runs one command; false when it was quit.</summary>
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "tap":
			if (!Tap(argument)) output.WriteLine("no active object " + argument);
			break;
		case "slide":
			if (!IsNumber(argument.Substring(argument.LastIndexOf(' ') + 1))) goto default;
			if (!Slide(argument)) output.WriteLine("no active slider " + argument);
			break;
		case "hold":
			int space = argument.LastIndexOf(' ');
			if (!IsNumber(argument.Substring(space + 1))) goto default;
			if (space < 0 || !Hold(argument.Substring(0, space), float.Parse(argument.Substring(space + 1), CultureInfo.InvariantCulture)))
				output.WriteLine("no active object " + argument);
			break;
		case "escape":
			Engine.Press(KeyCode.Escape);
			Engine.Run(0.1f);
			break;
		case "background":
			Device(true);
			break;
		case "foreground":
			Device(false);
			break;
		case "wait":
			if (!IsNumber(argument)) goto default;
			run(float.Parse(argument, CultureInfo.InvariantCulture));
			break;
		case "show":
			output.Write(Show());
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("commands: tap NAME, hold NAME SECONDS, slide NAME VALUE, escape, background, foreground, wait SECONDS, show, phone 1|2, quit");
			break;
		}
		return true;
	}

	/// <summary>A number as wait, hold and slide take it.</summary>
	private static bool IsNumber(string text)
	{
		float value;
		return float.TryParse(text, out value);
	}

	/// <summary>An active object by name or path that takes touches: NGUI finds none whose collider is off.</summary>
	private static GameObject Touchable(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && (go.collider == null || go.collider.enabled) ? go : null;
	}

	/// <summary>Taps an object by name or path, as NGUI does: OnPress(true), OnPress(false), then OnClick.</summary>
	public static bool Tap(string name)
	{
		GameObject go = Touchable(name);
		if (go == null) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Engine.Run(0.1f);
		return true;
	}

	/// <summary>Drags a slider by name or path to a value from 0 to 1, as NGUI does from the touch.</summary>
	public static bool Slide(string argument)
	{
		int space = argument.LastIndexOf(' ');
		GameObject go = space > 0 ? Touchable(argument.Substring(0, space)) : null;
		if (go == null || go.GetComponent<UISlider>() == null) return false;
		go.GetComponent<UISlider>().sliderValue = float.Parse(argument.Substring(space + 1), CultureInfo.InvariantCulture);
		Engine.Run(0.1f);
		return true;
	}

	/// <summary>Holds an object pressed for the time, as a finger on a button: OnPress(true), the frames, OnPress(false).</summary>
	public static bool Hold(string name, float seconds)
	{
		GameObject go = Touchable(name);
		if (go == null) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		run(seconds);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Engine.Run(0.1f);
		return true;
	}

	/// <summary>The app goes to the background (or comes back): Unity tells every object by OnApplicationPause, and the
	/// Android side sends its OnPause message to the AndroidMessage object.</summary>
	public static void Device(bool pause)
	{
		Engine.Broadcast("OnApplicationPause", pause);
		GameObject android = GameObject.Find("AndroidMessage");
		if (android != null) android.SendMessage("OnPause", pause ? "true" : "false");
		Engine.Run(0.1f);
	}

	/// <summary>The screen as text: the scene's active objects, indented, with the text of their labels.</summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (GameObject root in Engine.SceneRoots())
			Show(root.transform, 0, text);
		return text.ToString();
	}

	private static void Show(Transform t, int depth, StringBuilder text)
	{
		if (!t.gameObject.activeInHierarchy) return;
		text.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
		foreach (UILabel label in t.GetComponents<UILabel>())
			if (label.enabled) text.Append(" \"").Append(label.text).Append('"');
		foreach (UISysFontLabel label in t.GetComponents<UISysFontLabel>())
			if (label.enabled) text.Append(" \"").Append(label.Text).Append('"');
		foreach (Unit unit in t.GetComponents<Unit>())
			text.Append(" hp ").Append(unit.Hp).Append(" at ").Append((int)unit.UnitTransform.position.x);
		text.Append('\n');
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, text);
	}
}
