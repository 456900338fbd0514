// Stand-in for the Unity engine, part two: the life cycle. Scenes are built by the host's builders and
// loaded by name; frames run at 60 a second and call Awake, OnEnable, Start, Update, OnDisable and the
// methods that Invoke names, on a game clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, started;

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invocations.Add (new Invocation { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName) {
			Engine.invocations.RemoveAll (i => ReferenceEquals (i.owner, this) && i.method == methodName);
		}

		public bool IsInvoking (string methodName) {
			return Engine.invocations.Exists (i => ReferenceEquals (i.owner, this) && i.method == methodName);
		}
	}

	class Invocation {
		public MonoBehaviour owner;
		public string method;
		public double due, rate;
	}

	// The host's side of the engine: it registers the scenes, loads the first and plays the frames.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Invocation> invocations = new List<Invocation> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> (StringComparer.OrdinalIgnoreCase);
		static bool loading;
		static string nextScene;
		static int frames;
		public static string scene;
		public static bool quit;

		internal static double time {
			get { return frames / 60.0; }
		}

		public static void Register (string name, Action build) {
			scenes[name] = build;
		}

		// A new run of the game: nothing is left of the last one.
		public static void Reset () {
			foreach (GameObject go in objects) {
				Destroy (go);
			}
			objects.Clear ();
			invocations.Clear ();
			nextScene = null;
			frames = 0;
			quit = false;
			Unibill.Unibiller.Reset ();
		}

		// The object becomes an asset: it never gets Awake, Start or Update itself, only its copies.
		public static void Prefab (GameObject go) {
			objects.Remove (go);
			foreach (Transform child in go.transform.children) {
				Prefab (child.gameObject);
			}
		}

		internal static void LoadLater (string name) {
			nextScene = name;
		}

		// The old scene's objects, but the kept ones, are disabled and destroyed; then the new scene is
		// built whole before its objects get Awake and OnEnable.
		public static void Load (string name) {
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.IsKept ()) {
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ()) {
						if (b.onEnabled) {
							b.onEnabled = false;
							Call (b, "OnDisable");
						}
					}
					Destroy (go);
					objects.Remove (go);
				}
			}
			invocations.RemoveAll (i => i.owner.destroyed);
			scene = scenes.Keys.First (registered => string.Equals (registered, name, StringComparison.OrdinalIgnoreCase));
			int first = objects.Count;
			loading = true;
			scenes[name] ();
			loading = false;
			foreach (GameObject go in objects.GetRange (first, objects.Count - first)) {
				if (go.transform.parent == null) {
					Refresh (go);
				}
			}
		}

		// One frame: Start for the behaviours that have not started, Update, the invocations that are
		// due (a repeating one at most once a frame), then a scene load that was asked for. Tells
		// whether a scene was loaded.
		public static bool Frame () {
			frames++;
			bool more = true;
			while (more) {
				more = false;
				foreach (MonoBehaviour b in Behaviours ()) {
					if (b.onEnabled && b.enabled && !b.started) {
						b.started = more = true;
						Call (b, "Start");
					}
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.onEnabled && b.enabled && b.started) {
					Call (b, "Update");
				}
			}
			foreach (Invocation i in invocations.ToArray ()) {
				if (invocations.Contains (i) && i.due <= time && i.owner) {
					if (i.rate > 0) {
						i.due += i.rate;
					} else {
						invocations.Remove (i);
					}
					Call (i.owner, i.method);
				}
			}
			Input.Clear ();
			if (nextScene == null) {
				return false;
			}
			string name = nextScene;
			nextScene = null;
			Load (name);
			return true;
		}

		// Brings the behaviours of an object and its children up to date with their active state:
		// Awake once when first active, then OnEnable or OnDisable when that state changes.
		internal static void Refresh (GameObject go) {
			if (loading || !objects.Contains (go)) {
				return;
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (go.activeInHierarchy && !b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
				bool on = go.activeInHierarchy && b.enabled;
				if (b.awoken && on != b.onEnabled) {
					b.onEnabled = on;
					Call (b, on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				Refresh (child.gameObject);
			}
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> all = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ()) {
				all.AddRange (go.components.OfType<MonoBehaviour> ());
			}
			return all;
		}

		static void Destroy (GameObject go) {
			go.destroyed = true;
			go.components.ForEach (c => c.destroyed = true);
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		static void Call (MonoBehaviour b, string method) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (m != null && b) {
					m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			} catch (Exception e) {
				Debug.LogError (e.GetType ().Name + " in " + b.GetType ().Name + "." + method + ": " + e.Message);
			}
		}
	}

	public enum RuntimePlatform {
		Android
	}

	public static class Application {
		// The stand-in stands in for the phone.
		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static void LoadLevel (string name) {
			Engine.LoadLater (name);
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (string sceneName) {
			Engine.LoadLater (sceneName);
		}
	}
}
