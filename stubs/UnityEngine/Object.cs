// Stand-in for Unity's engine (UnityEngine), not the engine itself: objects, components and their messages, enough for the game's scripts to run.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? ReferenceEquals (a, b) : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Destruction is immediate here and sends no OnDestroy, unlike Unity, which destroys after
		/// the current Update loop and calls OnDestroy.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject g) {
				foreach (var x in g.Tree ().ToList ()) {
					x.destroyed = true;
					Engine.objects.Remove (x);
					foreach (var c in x.components) c.destroyed = true;
				}
			} else if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			}
		}

		public static void DontDestroyOnLoad (Object o) { ((o as Component)?.gameObject ?? (GameObject)o).kept = true; }

		public static T FindObjectOfType<T> () where T : Object {
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}

		// a copy of the whole object, whose references to the original or its parts point at the copy
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			var map = new Dictionary<Object, Object> ();
			var copy = ((original as GameObject) ?? ((Component)(object)original).gameObject).Copy (map);
			foreach (var o in map.Values) o.Remap (map);
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name += "(Clone)";
			foreach (var g in copy.Tree ().ToList ()) {
				Engine.objects.Add (g);
				// Awake goes to components of inactive objects too, unlike Unity, which waits
				// until the object is active.
				foreach (var c in g.components.ToList ()) Engine.Send (c, "Awake");
			}
			return (T)map [original];
		}

		internal Object Clone () { return (Object)MemberwiseClone (); }

		void Remap (Dictionary<Object, Object> map) {
			for (var t = GetType (); t != null; t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (this, Map (f.GetValue (this), map));
		}

		static object Map (object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue (o, out var c) ? c : o;
			if (!(v is IList list)) return v;
			var copy = v is System.Array a ? (IList)a.Clone () : (IList)System.Activator.CreateInstance (v.GetType ());
			for (int i = 0; i < list.Count; i++) {
				var x = Map (list [i], map);
				if (i < copy.Count) copy [i] = x; else copy.Add (x);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws on a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes here, whereas Unity also sends OnEnable or OnDisable.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (System.Type type) {
			var c = (Component)System.Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			Engine.Send (c, "Awake");
			return c;
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (var c in components.ToList ()) Engine.Send (c, methodName, value);
		}

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray (); }

		internal IEnumerable<GameObject> Tree () { return new [] { this }.Concat (transform.children.SelectMany (t => t.gameObject.Tree ())); }

		internal GameObject Root () { return transform.parent == null ? this : transform.parent.gameObject.Root (); }

		internal GameObject Copy (Dictionary<Object, Object> map) {
			map [this] = Clone ();
			foreach (var c in components) map [c] = c.Clone ();
			foreach (var t in transform.children) t.gameObject.Copy (map);
			return (GameObject)map [this];
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public void StopCoroutine (IEnumerator routine) { Engine.coroutines.RemoveAll (c => c.routine == routine); }
		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component {
		/// <summary>
		/// Children keep their own positions here when the parent moves, unlike Unity, where they
		/// move with it.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
