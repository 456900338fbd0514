// Stand-in for the Unity engine, part one: objects, components and transforms. No renderer is
// rebuilt: an object is its name, its place and its components. The life cycle is in UnityPlayer.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// False for null and for a destroyed object, as in Unity.
		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			return ReferenceEquals (a, b) || (!a && !b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		// A copy of the original's object with its components and children, alive in the current scene.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = source.Copy (null);
			// The rotation argument is ignored and only the position is set, whereas Unity also
			// applies the rotation.
			copy.transform.position = position;
			Engine.Refresh (copy);
			if (original is GameObject) {
				return (T)(Object)copy;
			}
			return (T)(Object)copy.components[source.components.IndexOf ((Component)(Object)original)];
		}

		// The live objects' components of type T, active ones only, in the order they were made.
		public static T[] FindObjectsOfType<T> () where T : Component {
			List<T> found = new List<T> ();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					found.AddRange (go.components.OfType<T> ());
				}
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		bool isActive = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive (value); }
		}

		public void SetActive (bool value) {
			isActive = value;
			Engine.Refresh (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Engine.Refresh (this);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.Find (c => c is T) as T;
		}

		public T GetComponentInChildren<T> () where T : class {
			// Unlike Unity, which by default returns a component only from an active object, this
			// also searches inactive objects and their children.
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				found = found ?? child.gameObject.GetComponentInChildren<T> ();
			}
			return found;
		}

		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject (name);
			copy.isActive = isActive;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				if (c != transform) {
					copy.components.Add (c.CloneTo (copy));
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy (copy.transform);
			}
			return copy;
		}

		internal bool IsKept () {
			return kept || (transform.parent != null && transform.parent.gameObject.IsKept ());
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return gameObject.GetComponentInChildren<T> ();
		}

		internal Component CloneTo (GameObject owner) {
			// MemberwiseClone leaves fields that point into the original's hierarchy pointing
			// there, unlike Unity's Instantiate, which redirects them to the copies.
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			MonoBehaviour behaviour = copy as MonoBehaviour;
			if (behaviour != null) {
				behaviour.awoken = behaviour.onEnabled = behaviour.started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		// The world position is the parent's world position plus the local one.
		public Vector3 position {
			// The parent's scale and rotation are not applied here, whereas Unity's world position
			// includes them.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion (); }
		}
	}

	public class HideInInspector : Attribute {
	}
}
