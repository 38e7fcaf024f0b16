// The scenes of the build and the typed commands of the start; the tests boot the game through here too.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Boot
{
	public static bool QuitRequested
	{
		get { return Player.QuitRequested; }
	}

	// Registers the build's scenes by name and loads the first, as the Unity player does.
	public static void Start()
	{
		Player.Reset();
		Player.RegisterScene("LoadingFirst", delegate { new GameObject("LoadingFirst").AddComponent<LoadingFirst>(); });
		Player.RegisterScene("LoadingScene", delegate { UnityEngine.Object.Instantiate(Resources.Load("LoadingScene")).name = "LoadingScene"; });
		Player.LoadScene("LoadingFirst");
	}

	// Runs one typed command; returns false on an unknown one.
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "wait":
			Player.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
			return true;
		case "tap":
			// "tap NAME N" takes the Nth active object of that name (1 is the first).
			int nth;
			int space = argument.LastIndexOf(' ');
			if (space > 0 && int.TryParse(argument.Substring(space + 1), out nth))
				argument = argument.Substring(0, space);
			else
				nth = 1;
			GameObject target = FindActive(argument, nth);
			if (target == null)
			{
				output.WriteLine("nothing named " + argument + " on the screen");
				return false;
			}
			UICamera.Tap(target);
			Player.Frame();
			return true;
		case "press":
			Player.Press(new Vector2(Screen.width / 2f, Screen.height / 2f));
			Player.Frame();
			return true;
		case "release":
			Player.Release();
			Player.Frame();
			return true;
		case "key":
			Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
			Player.Frame();
			return true;
		case "screen":
			PrintScreen(output);
			return true;
		case "quit":
			Application.Quit();
			return true;
		}
		output.WriteLine("unknown command: " + words[0]);
		return false;
	}

	static GameObject FindActive(string name, int nth)
	{
		return Roots().SelectMany(root => root.GetComponentsInChildren<Transform>())
			.Select(t => t.gameObject).Where(go => go.name == name).Skip(nth - 1).FirstOrDefault();
	}

	static GameObject[] Roots()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => t.parent == null && t.gameObject.activeInHierarchy).Select(t => t.gameObject).ToArray();
	}

	// What a person would see: each active view, with its labels' text and its sprites' names.
	static void PrintScreen(TextWriter output)
	{
		output.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (GameObject root in Roots())
		{
			foreach (View view in root.GetComponentsInChildren<View>())
			{
				output.WriteLine(view.GetType().Name);
				foreach (UIWidget widget in view.GetComponentsInChildren<UIWidget>())
				{
					UILabel label = widget as UILabel;
					UISprite sprite = widget as UISprite;
					if (widget.GetComponentInParent<View>() != view)
						continue;
					if (label != null)
						output.WriteLine("  " + widget.name + ": \"" + label.text + "\"");
					else if (sprite != null)
						output.WriteLine("  " + widget.name + ": [" + sprite.spriteName + "]");
				}
			}
		}
	}
}
