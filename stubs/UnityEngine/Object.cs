// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components and transforms.
// Plain: no rendering. What it does is Unity's behaviour the scripts rely on: the object tree,
// components, SendMessage, Instantiate and "== null" for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// Unity の == : 破棄済みのオブジェクトは null と等しい
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllObjects(false)) {
				foreach (Component c in go.components) {
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				Transform p = ownTransform.parent;
				return active && (p == null ? !isAsset : p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Engine.behaviours.Add(mb);
				if (activeInHierarchy) Engine.Awaken(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Tree(this, false)) {
				foreach (Component c in go.components) {
					if (!c.destroyed && c is T) list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, value == null ? 0 : 1);
				if (m == null) m = Engine.FindMethod(mb.GetType(), methodName, value == null ? 1 : 0);
				if (m == null) continue;
				received = true;
				Engine.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllObjects(false)) {
				if (go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0; i--) {
					t = t.parent;
					if (t == null || t.name != path[i]) break;
				}
				if (i < 0) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllObjects(false)) {
				if (go.tag == tag) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) Engine.EnabledChanged(mb);
			}
		}
		internal void CopyEnabled(Behaviour from) { isEnabled = from.isEnabled; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		/// <summary>
		/// World position here is only the parent's position plus localPosition; Unity also applies
		/// each parent's rotation and scale, and localScale plays no part in it in this stub.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
			set { localPos = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent { get { return parentTransform; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			Engine.ActiveChanged(gameObject, was);
		}

		// 非アクティブな子も探す
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (!c.destroyed && c.name == part) { next = c; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal List<Transform> Children { get { return children; } }
		internal void CopyFrom(Transform from) { localPos = from.localPos; localScale = from.localScale; }
	}
}
