// The start: registers the layouts, loads the first scene and reads commands, one a line, from standard
// input (scene, click, key, tap, wait, show). After each it prints what the game logged.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Layouts.Register();
		Application.LoadLevel(0);
		Application.Frame();
		print_log();
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			run(line);
			print_log();
		}
		PlayerPrefs.Save();
	}

	static void run(string line)
	{
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "scene":
			Application.LoadLevel(arg);
			Application.Frame();
			break;
		case "click":
			Click(arg);
			Application.Frame();
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, out key)) { Console.WriteLine("unknown key " + arg); return; }
			Input.PressKey(key);
			Application.Frame();
			break;
		case "tap":
			string[] xy = arg.Split(' ');
			Input.Tap(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			Application.Frame();
			break;
		case "wait":
			Application.Step(float.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.WriteLine(Show());
			break;
		default:
			Console.WriteLine("commands: scene NAME, click NAME, key NAME, tap X Y, wait SECONDS, show");
			break;
		}
	}

	// The newest active button of that name whose collider is on; else the scene's buttons send the
	// controller OnClickButtonUp with their name.
	public static void Click(string name)
	{
		UIEventListener target = null;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIEventListener)))
		{
			UIEventListener listener = (UIEventListener)o;
			Collider collider = listener.collider;
			if (listener.name == name && collider != null && collider.enabled && listener.onClick != null) target = listener;
		}
		if (target != null)
		{
			target.SendMessage("OnClick");
			return;
		}
		GameObject state = GameObject.FindWithTag("GameState");
		if (state != null) state.SendMessage("OnClickButtonUp", name, SendMessageOptions.DontRequireReceiver);
	}

	// The scene's name, then every active label with text.
	public static string Show()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder("scene: " + Application.loadedLevelName);
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			string text = o is UILabel ? ((UILabel)o).text : o is UISysFontLabel ? ((UISysFontLabel)o).Text : null;
			if (!string.IsNullOrEmpty(text)) sb.Append('\n').Append(o.name).Append(": ").Append(text.Replace("\n", " / "));
		}
		return sb.ToString();
	}

	static void print_log()
	{
		foreach (string entry in Debug.TakeLog()) Console.WriteLine("log: " + entry);
	}
}
