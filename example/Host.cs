using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Unibill;
using Object = UnityEngine.Object;

/// <summary>
/// The engine host's part: loads the first scene, plays the frames, reads the typed commands (one a
/// line) and prints a plain text screen after each.
/// </summary>
public static class Host {

	public static void Main (string[] args) {
		Start (args.Length > 0 ? args[0] : "prefs.txt");
		Console.WriteLine (Screen ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Do (line);
			Console.WriteLine (Screen ());
		}
	}

	public static void Start (string prefsFile) {
		Engine.Reset ();
		PlayerPrefs.Open (prefsFile);
		Scenes.Register ();
		Engine.Load ("StartScene");
		Play (1);
	}

	public static void Do (string command) {
		string[] words = command.Trim ().Split (' ', 2);
		string argument = words.Length > 1 ? words[1] : string.Empty;
		int frames = 1;
		try {
			switch (words[0]) {
			case "tap":
				tk2dUIItem button = Buttons ().FirstOrDefault (b => b.gameObject.name == argument);
				if (button == null) {
					Console.WriteLine ("no button " + argument + " to tap");
				} else {
					button.Click ();
				}
				break;
			case "key":
				KeyboardButtonScript key = Object.FindObjectsOfType<KeyboardButtonScript> ().ElementAtOrDefault (int.Parse (argument));
				if (key == null || !OnScreen (key.transform)) {
					Console.WriteLine ("key " + argument + " cannot be touched");
				} else {
					Input.Touch (key.transform.position);
				}
				break;
			case "back":
				Input.Press (KeyCode.Escape);
				break;
			case "wait":
				frames = (int)Math.Round (float.Parse (argument, CultureInfo.InvariantCulture) * 60);
				break;
			case "buy":
				Unibiller.initiatePurchase (argument);
				break;
			default:
				Console.WriteLine ("commands: tap NAME, key N, back, wait S, buy ID");
				break;
			}
		} catch (Exception e) {
			Console.WriteLine ("error: " + e.Message);
		}
		Play (frames);
	}

	/// <summary>
	/// Plays the frames, and one more after each scene load, so that the new scene has started.
	/// </summary>
	static void Play (int frames) {
		bool loaded = false;
		for (int i = 0; (i < frames || loaded) && !Engine.quit; i++) {
			loaded = Engine.Frame ();
		}
	}

	public static string Screen () {
		StringBuilder screen = new StringBuilder ("scene: " + Engine.scene);
		screen.Append ("\nlabels:");
		foreach (tk2dTextMesh label in Object.FindObjectsOfType<tk2dTextMesh> ()) {
			if (!string.IsNullOrEmpty (label.text) && OnScreen (label.transform) && label.gameObject.name != "letter") {
				screen.Append (" " + label.gameObject.name + " " + label.text + " |");
			}
		}
		tk2dSprite progress = Object.FindObjectsOfType<tk2dSprite> ().FirstOrDefault (s => s.gameObject.name == "progress");
		if (progress != null) {
			screen.Append (" progress " + Math.Round (progress.transform.localScale.y * 100) + "%");
		}
		screen.Append ("\nbuttons: " + string.Join (" ", Buttons ().Select (b => b.gameObject.name)));
		TilesScript[] tiles = Object.FindObjectsOfType<TilesScript> ();
		string[] letters = tiles.Select (t => "_").ToArray ();
		screen.Append ("\nkeys:");
		int n = 0;
		foreach (KeyboardButtonScript key in Object.FindObjectsOfType<KeyboardButtonScript> ()) {
			Vector3 p = key.transform.position;
			int tile = Array.FindIndex (tiles, t => Math.Abs (t.transform.position.x - p.x) < 0.01f && Math.Abs (t.transform.position.y - p.y) < 0.01f);
			string letter = key.getCharacter ();
			if (tile >= 0) {
				letters[tile] = letter;
			}
			screen.Append (" " + n++ + " " + letter + " " + (tile >= 0 ? "tile " + (tile + 1) : OnScreen (key.transform) ? "keyboard" : "removed") + " |");
		}
		// The tiles in order: a wider step between two tiles is a gap between words, a lower one a new row.
		float step = Enumerable.Range (1, Math.Max (tiles.Length - 1, 0)).Select (i => tiles[i].transform.position.x - tiles[i - 1].transform.position.x).Where (d => d > 0).DefaultIfEmpty (0).Min ();
		screen.Append ("\ntiles:");
		for (int i = 0; i < tiles.Length; i++) {
			if (i > 0 && tiles[i].transform.position.y != tiles[i - 1].transform.position.y) {
				screen.Append (" /");
			} else if (i > 0 && tiles[i].transform.position.x - tiles[i - 1].transform.position.x > step * 1.5f) {
				screen.Append ("  ");
			}
			screen.Append (" " + letters[i]);
		}
		return screen.ToString ();
	}

	/// <summary>
	/// The buttons that can be tapped: active, enabled and on the screen.
	/// </summary>
	static tk2dUIItem[] Buttons () {
		return Object.FindObjectsOfType<tk2dUIItem> ().Where (b => b.enabled && OnScreen (b.transform)).ToArray ();
	}

	/// <summary>
	/// The screen shows x from -12 to 12 and y from -20 to 20.
	/// </summary>
	static bool OnScreen (Transform t) {
		return Math.Abs (t.position.x) <= 12 && Math.Abs (t.position.y) <= 20;
	}
}
