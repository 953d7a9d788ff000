// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): only the members that src/ and the example call. A name that the scene does
// not hold is answered with a blank placeholder of that name, made once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Takes a GameObject out at once and does nothing for a component, unlike Unity, which
		/// removes a destroyed component and destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.transform.SetParent(null);
				Engine.Unload(go);
			}
		}

		/// <summary>
		/// A deep copy with children and components; fields of the copied scripts that point inside the
		/// original's hierarchy are pointed at the copy's own.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			var map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)(Object)original).Copy(map);
			copy.name += "(Clone)";
			foreach (var script in map.Values.OfType<MonoBehaviour>()) script.Remap(map);
			copy.transform.SetParent(parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Load(copy);
			return (T)(Object)copy;
		}

		public static T[] FindObjectsOfType<T>() {
			return Engine.objects.SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
			foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
		}

		GameObject() { }

		/// <summary>By name anywhere in the scene, or by a parent/child path.</summary>
		public static GameObject Find(string path) {
			string[] parts = path.Split('/');
			// Inactive objects are found too, unlike Unity, whose Find answers only active ones.
			var found = Engine.objects.FirstOrDefault(go => go.Is(parts, parts.Length - 1));
			if (found != null) return found;
			var placeholder = new GameObject(parts[parts.Length - 1]);
			if (parts.Length > 1)
				placeholder.transform.SetParent(Find(path.Substring(0, path.LastIndexOf('/'))).transform);
			return placeholder;
		}

		bool Is(string[] parts, int i) {
			if (name != parts[i]) return false;
			if (i == 0) return true;
			return transform.parent != null && transform.parent.gameObject.Is(parts, i - 1);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(go => go.tag == tag).ToArray();
		}

		/// <summary>
		/// Only the flag changes: the scripts keep getting Update, unlike Unity, where an inactive
		/// object's scripts stop.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// An engine component that the object lacks is added blank; a script the object lacks is null.
		/// </summary>
		public T GetComponent<T>() {
			if (transform is T t) return t;
			foreach (var c in components)
				if (c is T found) return found;
			if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) || typeof(Transform).IsAssignableFrom(typeof(T)))
				return default(T);
			// Unity answers null here instead.
			return (T)(object)AddComponent(typeof(T));
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour script && Engine.objects.Contains(this)) Engine.Add(script);
			return c;
		}

		internal GameObject Copy(Dictionary<Object, Object> map) {
			var copy = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
			copy.transform = (Transform)transform.Clone(copy);
			copy.transform.children = new List<Transform>();
			copy.components = components.Select(c => c.Clone(copy)).ToList();
			map[this] = copy;
			map[transform] = copy.transform;
			for (int i = 0; i < components.Count; i++) map[components[i]] = copy.components[i];
			foreach (var child in transform.children) child.gameObject.Copy(map).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Clone(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		internal void Remap(Dictionary<Object, Object> map) {
			started = false;
			foreach (var f in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)) {
				object value = f.GetValue(this);
				if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(this, mapped);
				else if (value is GameObject[] array)
					f.SetValue(this, array.Select(go => go != null && map.TryGetValue(go, out var m) ? (GameObject)m : go).ToArray());
			}
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get { return parentT; } }

		public void SetParent(Transform p) {
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 position {
			// Rotation is ignored, unlike Unity, which rotates the local offset by the parent's
			// rotation.
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) localPosition = value;
				else {
					Vector3 s = parentT.lossyScale, d = value - parentT.position;
					localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		public Transform Find(string n) {
			return children.FirstOrDefault(c => c.name == n);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
	}
}
