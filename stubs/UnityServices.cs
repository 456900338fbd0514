// Stand-in for the Unity engine, part three: touches and the phone's back key, the camera's rays onto
// colliders, resources read from files, PlayerPrefs kept in a file, sounds printed as lines (no audio
// device is rebuilt), random numbers and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode {
		Escape
	}

	// Each touch and key the host gives holds for one frame.
	public static class Input {
		static bool touched;
		static KeyCode? released;
		public static Vector3 mousePosition;

		public static bool GetButtonDown (string buttonName) {
			return touched && buttonName == "Fire1";
		}

		public static bool GetKeyUp (KeyCode key) {
			return released == key;
		}

		public static void Touch (Vector3 position) {
			mousePosition = position;
			touched = true;
		}

		public static void Press (KeyCode key) {
			released = key;
		}

		internal static void Clear () {
			touched = false;
			released = null;
		}
	}

	// It looks along +z.
	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public class Collider : Component {
	}

	// Screen x, y are world x, y.
	public class Camera : Behaviour {
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera> ().FirstOrDefault (); }
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray { origin = new Vector3 (position.x, position.y, transform.position.z) };
		}
	}

	public static class Physics {
		// Hits the active collider nearest the camera whose unit square, scaled by its transform,
		// holds the ray's x, y.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			foreach (Collider c in Object.FindObjectsOfType<Collider> ()) {
				Vector3 p = c.transform.position, s = c.transform.localScale;
				if (Math.Abs (ray.origin.x - p.x) <= s.x / 2 && Math.Abs (ray.origin.y - p.y) <= s.y / 2
					&& (hitInfo.transform == null || p.z < hitInfo.transform.position.z)) {
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	public static class Resources {
		// The file of that name, with any extension, in the Resources folder beside the binaries.
		public static Object Load (string path) {
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, path + ".*").FirstOrDefault () : null;
			if (file == null) {
				return null;
			}
			if (Path.GetExtension (file) == ".wav") {
				return new AudioClip { name = path };
			}
			return new TextAsset { name = path, text = File.ReadAllText (file) };
		}
	}

	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) {
			Debug.Log ("sound: " + clip.name);
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		// The host names the file that keeps the values from one run to the next.
		public static void Open (string path) {
			file = path;
			values = new Dictionary<string, int> ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					string[] pair = line.Split ('=');
					values[pair[0]] = int.Parse (pair[1]);
				}
			}
		}

		public static int GetInt (string key) {
			int value;
			values.TryGetValue (key, out value);
			return value;
		}

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
			if (file != null) {
				File.WriteAllLines (file, values.Select (pair => pair.Key + "=" + pair.Value));
			}
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("error: " + message);
		}
	}
}
