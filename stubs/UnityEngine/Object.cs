// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	[Flags]
	public enum HideFlags { None = 0, HideAndDontSave = 13 }

	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				if (o is Component) ((Component)o).CopyFieldsFrom(map);
			}
			copy.Enter();
			return original is GameObject ? copy : map[original];
		}

		// Takes effect after the frame's Update pass.
		public static void Destroy(Object o) {
			if (o != null) Engine.toDestroy.Add(o);
		}
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool kept, inScene;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) {
			this.name = name;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			inScene = true;
			Engine.objects.Add(this);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return c as T;
			}
			return null;
		}
		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type && !c.destroyed) return c;
			}
			return null;
		}
		public Component[] GetComponents() { return components.ToArray(); }
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (inScene && Engine.awakeAtOnce) c.Awake();
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && !go.destroyed) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(go => go.tag == tag && !go.destroyed).ToArray();
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children) {
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
			}
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			for (int i = 1; i < components.Count; i++) {
				Component c = components[i].CopyTo(copy);
				copy.components.Add(c);
				map[components[i]] = c;
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}

		// A new object enters the running scene: its scripts wake at once.
		internal void Enter() {
			foreach (GameObject go in new List<GameObject>(Tree())) {
				foreach (Component c in go.components.ToArray()) c.Awake();
			}
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		internal virtual void Awake() { }
		internal virtual Component CopyTo(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.go = owner;
			return c;
		}
		internal virtual void CopyFieldsFrom(Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal MonoBehaviour source;

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { owner = this, routine = routine };
			if (co.Step()) Engine.coroutines.Add(co);
			return co;
		}

		internal override void Awake() {
			if (awoken) return;
			awoken = true;
			Engine.Send(this, "Awake");
		}

		internal override Component CopyTo(GameObject owner) {
			var c = (MonoBehaviour)Activator.CreateInstance(GetType());
			c.go = owner;
			c.enabled = enabled;
			c.source = this;
			return c;
		}

		// Copies what the engine would have saved with the object: public and [SerializeField] fields,
		// pointing references into the copied hierarchy at the copy.
		internal override void CopyFieldsFrom(Dictionary<Object, Object> map) {
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(source);
					if (v is IList && f.FieldType.IsGenericType) {
						var list = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in (IList)v) list.Add(Remap(e, map));
						v = list;
					} else if (v is Array) {
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
						v = a;
					} else if (v != null && f.FieldType.IsGenericType) {
						continue;
					}
					f.SetValue(this, Remap(v, map));
				}
			}
			source = null;
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			return !ReferenceEquals(o, null) && map.ContainsKey(o) ? map[o] : v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 euler) { Rotate(euler.x, euler.y, euler.z); }
		public void LookAt(Vector3 target) {
			if (target != position) rotation = Quaternion.LookRotation(target - position);
		}

		public Transform FindChild(string childName) {
			return children.Find(c => c.gameObject.name == childName && !c.destroyed);
		}
	}
}
