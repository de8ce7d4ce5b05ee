// Stand-in for the Unity player loop: object registry, Awake / Start / FixedUpdate / Update order,
// coroutines, end-of-frame Destroy, scene loading from src/Scenes/NAME.json and Instantiate as a deep
// copy of serialized fields. Not Unity's code; `Engine` itself is the host's handle on the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Folder that holds Scenes/ and Resources/ (the build output by default).</summary>
		public static string DataPath = AppContext.BaseDirectory;
		public const float FrameTime = 1f / 60f;
		/// <summary>Exceptions thrown by game code, as Unity would log them.</summary>
		public static readonly List<string> Errors = new List<string>();

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static HashSet<GameObject> kept = new HashSet<GameObject>();
		static List<Object> destroyQueue = new List<Object>();
		static List<CoroutineState> coroutines = new List<CoroutineState>();
		static string pendingScene;
		static AsyncOperation pendingOp;
		static float fixedAcc;

		public static string SceneName { get; private set; }

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			kept = new HashSet<GameObject>();
			destroyQueue = new List<Object>();
			coroutines = new List<CoroutineState>();
			pendingScene = null;
			fixedAcc = 0f;
			Errors.Clear();
			Time.ResetClock();
			Input.Reset();
			AudioSource.lastOneShot = null;
			PlayerPrefs.Reload();
		}

		/// <summary>Starts the player on its first scene, as Unity does on launch.</summary>
		public static void Boot(string scene)
		{
			Reset();
			LoadSceneNow(scene);
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			// Every frame advances exactly 1/60 s of unscaled time, whatever real time it took;
			// Unity measures the time that actually passed.
			Time.unscaledDeltaTime = FrameTime;
			fixedAcc += FrameTime * Time.timeScale;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				RunStarts();
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			ProcessDestroys();
			if (pendingScene != null) LoadSceneNow(pendingScene);
			PlayerPrefs.Flush();
			Time.frameCount++;
		}

		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null && !o.destroyed);

		// ---- registry -------------------------------------------------------------------------

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			foreach (var c in go.components) RegisterComponent(c);
		}

		internal static void RegisterComponent(Component c)
		{
			if (c.go.isAsset) return;
			if (c is MonoBehaviour m) behaviours.Add(m);
		}

		static void RegisterTree(GameObject go)
		{
			go.isAsset = false;
			Register(go);
			foreach (var t in go.transform.children) RegisterTree(t.gameObject);
		}

		internal static void Keep(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) kept.Add(go);
		}

		internal static IEnumerable<Component> LiveComponents(Type t) =>
			objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.Where(c => !c.destroyed && t.IsInstanceOfType(c)));

		internal static GameObject Find(string path)
		{
			var parts = path.Split('/');
			foreach (var o in objects)
			{
				if (o.destroyed || !o.activeInHierarchy || o.name != parts[^1]) continue;
				var t = o.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok) return o;
			}
			return null;
		}

		// ---- messages -------------------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Finds an instance method by name, public or not, declared anywhere up the chain.</summary>
		public static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[(type, name)] = m;
		}

		internal static bool Call(Component c, string method, object arg = null)
		{
			var m = FindMethod(c.GetType(), method);
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogError(e.InnerException);
			}
			return true;
		}

		internal static void LogError(Exception e)
		{
			Errors.Add(e.ToString());
			Console.Error.WriteLine("Exception: " + e);
		}

		internal static void SendMessage(GameObject go, string method, object arg)
		{
			bool any = false;
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed) any |= Call(c, method, arg);
			if (!any) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static void Broadcast(string method)
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.started && b.enabled && b.go.activeInHierarchy) Call(b, method);
		}

		static void RunStarts()
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.awoken && !b.started && b.enabled && b.go.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		/// <summary>Awake for every component that has not had it, once its object is active.</summary>
		internal static void Activate(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList())
				if (!c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
			foreach (var t in go.transform.children.ToList()) Activate(t.gameObject);
		}

		// ---- destroy --------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj)
		{
			if (obj.destroyQueued) return;
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue;
				destroyQueue = new List<Object>();
				foreach (var o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var t in go.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (var c in go.components.Skip(1).ToList()) DestroyNow(c);
				go.destroyed = go.transform.destroyed = true;
				go.transform.parentT?.children.Remove(go.transform);
				objects.Remove(go);
				kept.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole object; Unity refuses to destroy
				// a Transform and logs an error instead.
				if (c is Transform && !c.go.destroyed) { DestroyNow(c.go); return; }
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				if (c is MonoBehaviour m) behaviours.Remove(m);
			}
		}

		// ---- scenes ---------------------------------------------------------------------------

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingScene = name;
			return pendingOp = new AsyncOperation();
		}

		static void LoadSceneNow(string name)
		{
			pendingScene = null;
			foreach (var root in Roots.ToList())
				if (!kept.Contains(root)) DestroyNow(root);
			var roots = SceneFile.LoadScene(name);
			foreach (var r in roots) RegisterTree(r);
			SceneName = name;
			foreach (var r in roots) Activate(r);
			if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
		}

		// ---- instantiate ----------------------------------------------------------------------

		internal static Object Instantiate(Object original)
		{
			if (original is Component comp) return ((GameObject)Instantiate(comp.gameObject)).GetComponent(comp.GetType());
			var src = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc && !(sc is Transform))
					Serial.CopyFields(sc, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			RegisterTree(copy);
			if (copy.activeSelf) Activate(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, true) { tag = src.tag, activeSelfValue = src.activeSelf };
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (var c in src.components.Skip(1))
				map[c] = dst.AddInternal((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var t in src.transform.children)
			{
				var child = CloneTree(t.gameObject, map);
				child.transform.parentT = dst.transform;
				dst.transform.children.Add(child.transform);
			}
			return dst;
		}

		// ---- coroutines -----------------------------------------------------------------------

		class CoroutineState
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
			public Coroutine handle = new Coroutine();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var s = new CoroutineState { owner = owner };
			s.stack.Push(routine);
			Step(s);
			if (!s.handle.done) coroutines.Add(s);
			return s.handle;
		}

		static void Step(CoroutineState s)
		{
			s.frame = Time.frameCount;
			while (s.stack.Count > 0)
			{
				var top = s.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogError(e); s.handle.done = true; return; }
				if (!more) { s.stack.Pop(); continue; }
				if (top.Current is IEnumerator inner) { s.stack.Push(inner); continue; }
				s.wait = top.Current;
				if (s.wait is WaitForSeconds w) s.until = Time.time + w.seconds;
				return;
			}
			s.handle.done = true;
		}

		static bool Ready(CoroutineState s)
		{
			switch (s.wait)
			{
				case WaitForSeconds _: return Time.time >= s.until;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				case Coroutine c: return c.done;
				default: return s.frame != Time.frameCount;
			}
		}

		static void RunCoroutines()
		{
			foreach (var s in coroutines.ToList())
			{
				if (s.handle.done || s.owner.destroyed || !s.owner.go.activeInHierarchy) s.handle.done = true;
				else if (Ready(s)) Step(s);
			}
			coroutines.RemoveAll(s => s.handle.done);
		}
	}
}
