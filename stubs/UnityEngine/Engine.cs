// Stand-in for the Unity engine (UnityEngine.dll): the player loop. Lifecycle callbacks in Unity's order,
// coroutines, Invoke, Destroy at the end of the frame, scene changes and simulated time (1/60 s a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int lastStep;
		internal bool done;
	}

	public static class Time
	{
		internal static int frames;
		public static float time { get { return (float)(frames / 60.0); } }
		/// <summary>
		/// Every frame lasts exactly 1/60 s in this stub, unlike Unity, where deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		/// <summary>
		/// Counted in frames in this stub, unlike Unity, where realtimeSinceStartup is wall-clock
		/// time independent of how many frames have run.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)(System.Threading.Volatile.Read(ref frames) / 60.0); } }
		public static int frameCount { get { return frames; } }
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingScene;

		#region 検索
		internal static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
		{
			if (go.destroyed || (!includeInactive && !go.activeSelf)) yield break;
			yield return go;
			foreach (Transform c in go.transform.Children.ToArray()) {
				foreach (GameObject g in Tree(c.gameObject, includeInactive)) yield return g;
			}
		}

		internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			foreach (GameObject root in roots.ToArray()) {
				foreach (GameObject g in Tree(root, includeInactive)) yield return g;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod) { found = m; break; }
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}
		#endregion

		#region 呼び出し
		// スクリプトの例外は Unity と同じくログに出してフレームを続ける
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try {
				m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, null);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enableCalled) return;
			mb.enableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Awaken(mb); else Disable(mb);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Tree(go, false)) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour mb in list) {
				if (now) Awaken(mb); else Disable(mb);
			}
			if (!now) coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}
		#endregion

		#region コルーチンと Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.lastStep = Time.frames;
			while (true) {
				IEnumerator top = co.stack.Peek();
				bool moved = false;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
				}
				if (!moved) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.resumeAt = Time.frames / 60.0 + w.seconds - 1e-6;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				bool ready;
				if (endOfFrame) ready = co.wait is WaitForEndOfFrame;
				else if (co.wait is WaitForEndOfFrame) ready = false;
				else if (co.wait is WaitForSeconds) ready = Time.frames / 60.0 >= co.resumeAt;
				else ready = co.lastStep < Time.frames;
				if (ready) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>(mb, new KeyValuePair<string, double>(name, Time.frames / 60.0 + time - 1e-6)));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray()) {
				if (inv.Value.Value > Time.frames / 60.0) continue;
				invokes.Remove(inv);
				if (inv.Key == null) continue;
				Call(inv.Key, inv.Value.Key);
			}
		}
		#endregion

		#region 破棄とシーン
		internal static void Destroy(Object obj)
		{
			if (obj == null || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go == null) return;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			keep.Add(go);
		}

		// 先に全部の OnDestroy を呼び、それから破棄済みにする
		static void DestroyNow(List<Object> targets)
		{
			List<Component> comps = new List<Component>();
			List<GameObject> objects = new List<GameObject>();
			foreach (Object o in targets) {
				if (o.destroyed) continue;
				GameObject go = o as GameObject;
				if (go == null) { comps.Add((Component)o); continue; }
				foreach (GameObject g in Tree(go, true)) {
					objects.Add(g);
					comps.AddRange(g.components);
				}
			}
			foreach (Component c in comps) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || c.destroyed) continue;
				Disable(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			foreach (Component c in comps) {
				c.destroyed = true;
				c.owner.components.Remove(c);
				if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			}
			foreach (GameObject g in objects) {
				g.destroyed = true;
				Transform p = g.transform.parent;
				if (p != null && !p.destroyed) p.Children.Remove(g.transform);
				roots.Remove(g);
				keep.Remove(g);
			}
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0) {
				List<Object> list = new List<Object>(pendingDestroy);
				pendingDestroy.Clear();
				DestroyNow(list);
			}
		}

		static void ProcessSceneLoad()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			List<Object> old = new List<Object>();
			foreach (GameObject root in roots) {
				if (!keep.Contains(root)) old.Add(root);
			}
			DestroyNow(old);
			invokes.RemoveAll(i => i.Key == null);
			SceneManager.Activate(name);
			ProcessDestroys();
		}

		internal static void ResetAll()
		{
			pendingDestroy.Clear();
			DestroyNow(new List<Object>(roots.ToArray()));
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			keep.Clear();
			pendingScene = null;
			Time.frames = 0;
		}
		#endregion

		#region Instantiate
		internal static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			if (copy.activeInHierarchy) {
				foreach (GameObject g in Tree(copy, false)) {
					foreach (Component c in g.components.ToArray()) {
						if (c is MonoBehaviour) Awaken((MonoBehaviour)c);
					}
				}
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.transform.CopyFrom(source.transform);
			if (parent != null) copy.transform.SetParent(parent, false);
			if (!source.activeSelf) copy.SetActive(false);
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = copy;
				copy.components.Add(n);
				if (n is MonoBehaviour) behaviours.Add((MonoBehaviour)n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.Children) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// エンジンの部品は全部、スクリプトはシリアライズされるフィールドだけ写す
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			if (from is Behaviour) ((Behaviour)to).CopyEnabled((Behaviour)from);
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = t.Assembly == engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false));
					if (!serialized) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					Object mapped;
					if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) v = mapped;
					f.SetValue(to, v);
				}
			}
		}
		#endregion

		#region フレーム
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started || !mb.awoken || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Call(mb, "Start");
			}
		}

		static void RunPhase(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				Call(mb, name);
			}
		}

		internal static void RunFrame()
		{
			System.Threading.Volatile.Write(ref Time.frames, Time.frames + 1);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate is called exactly once per frame in this stub; Unity calls it on its own
			// fixed timestep, which can be zero or several times in one frame.
			RunPhase("FixedUpdate");
			RunStarts();
			RunPhase("Update");
			RunInvokes();
			RunCoroutines(false);
			RunPhase("LateUpdate");
			RunCoroutines(true);
			ProcessDestroys();
			ProcessSceneLoad();
		}
		#endregion
	}
}
