// Part of the stand-in for the Unity engine (no rendering or physics): the frame loop, object lifetimes, callbacks, coroutines, and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool deferring, suspended;
		internal static bool quitPending;
		static string dataPath;

		internal static int frameCount, pendingLevel = -1, loadedLevel, width = 480, height = 800;
		internal static string loadedLevelName = "";
		internal static float time, deltaTime, timeScale = 1, realtime;
		internal static Vector3 mouse, accel;
		internal static bool held, downEdge, upEdge;
		static bool pendDown, pendUp, mouseUpCall, mouseDownCall;
		internal static HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>(), lastKeys = new HashSet<string>();
		static HashSet<string> pendKeys = new HashSet<string>();

		// ---------------- host API ----------------

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		public static void LoadLevel(string name)
		{
			foreach (var s in scenes) if (s.Value.Key == name) { LoadLevel(s.Key); return; }
			throw new ArgumentException("Level '" + name + "' is not registered");
		}

		public static void LoadLevel(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene)) throw new ArgumentException("Level " + index + " is not registered");
			DestroyAll();
			loadedLevel = index;
			loadedLevelName = scene.Key;
			deferring = true;
			try { scene.Value(); }
			finally { deferring = false; }
			for (int i = 0; i < comps.Count; i++) { var mb = comps[i] as MonoBehaviour; if (mb != null) Wake(mb); }
		}

		public static void Frame(float dt)
		{
			// as on a device, a paused application runs no frames until it resumes
			if (suspended) return;
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtime += dt;
			keysUp = new HashSet<string>(lastKeys.Except(pendKeys));
			keysDown = new HashSet<string>(pendKeys.Except(lastKeys));
			lastKeys = new HashSet<string>(pendKeys);
			downEdge = pendDown; upEdge = pendUp;
			pendDown = pendUp = false;
			if (mouseDownCall || mouseUpCall)
			{
				var name = mouseDownCall ? "OnMouseDown" : "OnMouseUp";
				mouseDownCall = mouseUpCall = false;
				// The host-set PointerTarget gets the event with no raycast from the pointer;
				// Unity raycasts against colliders under the pointer and sends OnMouseUp to the
				// object that got OnMouseDown.
				var t = PointerTarget;
				if (t && t.activeInHierarchy && t.GetComponent(typeof(Collider)))
					foreach (var c in t.comps.ToArray()) if (Alive(c)) Call((MonoBehaviour)c, name);
			}
			foreach (var c in comps.ToArray())
				if (Alive(c) && !((MonoBehaviour)c).started) { ((MonoBehaviour)c).started = true; Call((MonoBehaviour)c, "Start"); }
			// FixedUpdate runs exactly once per frame, just before Update; Unity runs it on a
			// fixed timestep, zero or several times per frame.
			Each("FixedUpdate");
			Each("Update");
			foreach (var inv in invokes.ToArray())
				if (inv.Item1.destroyed || time >= inv.Item3)
				{
					invokes.Remove(inv);
					if (!inv.Item1.destroyed) Call(inv.Item1, inv.Item2);
				}
			RunCoroutines();
			Each("LateUpdate");
			GUI.BeginPass();
			// Each started, enabled script's OnGUI runs once per frame; Unity calls OnGUI several
			// times per frame, once for each GUI event such as layout and repaint.
			foreach (var c in comps.ToArray())
				if (Alive(c) && ((MonoBehaviour)c).started) { GUI.ResetOffset(); Call((MonoBehaviour)c, "OnGUI"); }
			Drawn = GUI.EndPass();
			while (doomed.Count > 0)
			{
				var list = doomed.ToArray();
				doomed.Clear();
				foreach (var o in list) Kill(o);
			}
			// as in Unity, a quit asked for during the frame happens when the frame ends
			if (quitPending) { quitPending = false; Quit(); }
			if (pendingLevel >= 0)
			{
				var l = pendingLevel;
				pendingLevel = -1;
				if (scenes.ContainsKey(l)) LoadLevel(l);
				else Debug.LogError("Level '" + l + "' couldn't be loaded because it has not been added to the build settings.");
			}
			keysDown = new HashSet<string>();
			keysUp = new HashSet<string>();
			downEdge = upEdge = false;
		}

		public static void Reset()
		{
			DestroyAll();
			time = deltaTime = realtime = 0;
			timeScale = 1;
			frameCount = 0;
			pendingLevel = -1;
			loadedLevel = 0;
			loadedLevelName = "";
			width = 480; height = 800;
			Screen.orientation = ScreenOrientation.Portrait;
			mouse = accel = Vector3.zero;
			held = downEdge = upEdge = pendDown = pendUp = mouseUpCall = mouseDownCall = false;
			keysDown = new HashSet<string>(); keysUp = new HashSet<string>();
			pendKeys = new HashSet<string>(); lastKeys = new HashSet<string>();
			GUI.Clear();
			Drawn = new List<string>();
			PlayerPrefs.cache = null;
			Resources.cache.Clear();
			Random.Reset();
			AudioListener.volume = 1;
			PointerTarget = null;
			Quitting = quitPending = false;
			suspended = false;
		}

		public static string DataPath
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				var p = Path.GetFullPath(dataPath ?? (string.IsNullOrEmpty(env) ? "./data" : env));
				Directory.CreateDirectory(p);
				return p;
			}
			set { dataPath = value; }
		}

		public static GameObject PointerTarget { get; set; }

		// what the host puts on the blank models that Resources.Load and asset bundles hand out
		public static Action<GameObject> Furnish;

		internal static Vector3 pressedAt;
		public static void SetPointer(float x, float y, bool down)
		{
			mouse = new Vector3(x, y, 0);
			if (down && !held) { pendDown = mouseDownCall = true; pressedAt = mouse; }
			if (!down && held) pendUp = mouseUpCall = true;
			held = down;
		}

		// a key pressed between frames goes down in the next frame and stays held until it is let go
		public static void SetKey(string key, bool down) { if (down) pendKeys.Add(KeyName(key)); else pendKeys.Remove(KeyName(key)); }
		internal static string KeyName(string key) { key = key.Trim().ToLowerInvariant(); return key.EndsWith("arrow") ? key.Substring(0, key.Length - 5) : key; }
		public static void SetAcceleration(Vector3 a) { accel = a; }
		public static void SetScreen(int width, int height) { Engine.width = width; Engine.height = height; }
		public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }
		public static void Press(string text) { GUI.press = text; }
		public static void Type(int field, string text) { GUI.typed[field] = text; }
		public static List<string> Drawn { get; private set; } = new List<string>();
		public static IEnumerable<GameObject> AllObjects { get { return objects.ToArray(); } }
		public static GameObject FindAny(string nameOrPath) { return Find(nameOrPath, false); }

		public static void Pause(bool paused)
		{
			suspended = paused;
			foreach (var c in comps.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy) continue;
				var m = FindMethod(mb.GetType(), "OnApplicationPause", 1);
				if (m != null) Invoke(mb, m, paused);
			}
		}

		public static void Quit()
		{
			// Only OnApplicationQuit is sent and no object is destroyed; on a player Unity then
			// disables and destroys every object, sending OnDisable and OnDestroy.
			foreach (var c in comps.ToArray()) if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, "OnApplicationQuit");
			Quitting = true;
		}

		public static bool Quitting { get; internal set; }
		public static int Layer(GameObject go) { return go.layer; }
		public static void SetLayer(GameObject go, int layer) { go.layer = layer; }

		// ---------------- callbacks ----------------

		static bool Alive(Component c)
		{
			var mb = c as MonoBehaviour;
			return mb != null && !mb.destroyed && mb.awoken && mb.on && mb.go.activeInHierarchy;
		}

		static void Each(string callback)
		{
			foreach (var c in comps.ToArray()) if (Alive(c) && ((MonoBehaviour)c).started) Call((MonoBehaviour)c, callback);
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			var e = Invoke(mb, m, null) as IEnumerator;
			if (e != null) StartCoroutine(mb, e, null);
		}

		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			var key = Tuple.Create(t, name, args);
			MethodInfo m = null, other = null;
			if (methods.TryGetValue(key, out m)) return m;
			for (var k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
				foreach (var x in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (x.Name != name || x.IsGenericMethodDefinition) continue;
					int n = x.GetParameters().Length;
					if (n == args) { m = x; break; }
					if (n <= 1 && other == null) other = x;
				}
			return methods[key] = m ?? other;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) return m.Invoke(target, null);
				var pt = ps[0].ParameterType;
				if (arg is IConvertible && !pt.IsInstanceOfType(arg) && pt.IsPrimitive) arg = Convert.ChangeType(arg, pt);
				return m.Invoke(target, new[] { arg });
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (Exception e) { Debug.LogError(e); }
			return null;
		}

		internal static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in targets.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.comps.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					var m = FindMethod(mb.GetType(), method, value == null ? 0 : 1);
					if (m == null) continue;
					any = true;
					var e = Invoke(mb, m, value) as IEnumerator;
					if (e != null) StartCoroutine(mb, e, null);
				}
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Awake (then OnEnable) once the object is active; deferred while a scene builder runs
		internal static void Wake(MonoBehaviour mb)
		{
			if (deferring || mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.on && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static List<GameObject> Subtree(GameObject g)
		{
			var list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++) foreach (var t in list[i].transform.children) list.Add(t.go);
			return list;
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			return Subtree(root).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}

		internal static void ActivationChanged(List<KeyValuePair<GameObject, bool>> was)
		{
			foreach (var kv in was)
			{
				var g = kv.Key;
				bool now = g.activeInHierarchy;
				if (now == kv.Value) continue;
				foreach (var c in g.comps.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (now) { if (!mb.awoken) Wake(mb); else if (mb.on) Call(mb, "OnEnable"); }
					else { if (mb.awoken && mb.on) Call(mb, "OnDisable"); StopCoroutines(mb, null); }
				}
			}
		}

		internal static GameObject Find(string name, bool activeOnly)
		{
			var parts = name.Split('/');
			foreach (var g in objects)
			{
				if (g.name != parts[parts.Length - 1] || (activeOnly && !g.activeInHierarchy)) continue;
				var t = g.transform.parentT;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					if (parts[i].Length == 0) { ok = i == 0 && t == null; break; }
					ok = t != null && t.go.name == parts[i];
					if (t != null) t = t.parentT;
				}
				if (ok) return g;
			}
			return null;
		}

		internal static Type TypeByName(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) break;
			}
			if (t == null) throw new ArgumentException("AddComponent: class '" + name + "' not found");
			return types[name] = t;
		}

		// ---------------- lifetimes ----------------

		internal static void Destroy(Object o, bool now)
		{
			if (o == null) return;
			if (now) Kill(o);
			else if (!doomed.Contains(o)) doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			var c = o as Component;
			if (g != null)
			{
				var was = ActiveStates(g);
				g.self = false;
				ActivationChanged(was);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				// No OnDestroy is sent to the removed scripts; Unity calls OnDestroy, after
				// OnDisable, on each script that had been awoken.
				foreach (var x in was.Select(kv => kv.Key))
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (var k in x.comps) { k.destroyed = true; comps.Remove(k); if (k is MonoBehaviour) StopCoroutines((MonoBehaviour)k, null); }
				}
			}
			else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null)
			{
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					// OnDestroy is never sent here either, unlike Unity, which calls it after
					// OnDisable.
					if (mb.awoken && mb.on && mb.go.activeInHierarchy) Call(mb, "OnDisable");
					StopCoroutines(mb, null);
				}
				c.go.comps.Remove(c);
				comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void DestroyAll()
		{
			// Every root object goes, with nothing kept across level loads; Unity keeps objects
			// marked DontDestroyOnLoad.
			foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) Kill(g);
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
		}

		internal static Object Clone(Object orig, Vector3? pos, Quaternion? rot)
		{
			if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var comp = orig as Component;
			var src = orig as GameObject ?? (comp != null ? comp.go : null);
			if (src == null) return orig.Copy();
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.position = pos ?? src.transform.position;
			root.transform.rotation = rot ?? src.transform.rotation;
			foreach (var kv in map)
			{
				if (!(kv.Key is Component) || kv.Key is Transform) continue;
				for (var t = kv.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(kv.Value, Remap(f.GetValue(kv.Key), map));
				var b = kv.Key as Behaviour;
				if (b != null) ((Behaviour)kv.Value).on = b.on;
			}
			foreach (var g in Subtree(root)) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			return map[orig];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { self = src.self, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			g.transform.SetParentRaw(parent);
			foreach (var c in src.comps) if (!(c is Transform)) map[c] = g.AddRaw(c.GetType());
			foreach (var t in src.transform.children) CloneTree(t.go, g.transform, map);
			return g;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			var o = v as Object;
			if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			var a = v as Array;
			if (a != null)
			{
				var b = (Array)a.Clone();
				if (b.Rank == 1 && !b.GetType().GetElementType().IsValueType)
					for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			var s = v as AnimationState;
			return s != null ? s.Copy() : v;
		}

		// ---------------- coroutines and Invoke ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string name)
		{
			var co = new Coroutine { owner = mb, name = name };
			if (!mb.go.activeInHierarchy || mb.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(e);
			// as in Unity, the first step runs before the coroutine can be stopped by name
			Step(co);
			if (!co.done) routines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex); co.done = true; break; }
				if (co.done) break;
				if (!more) { co.stack.Pop(); co.done = co.stack.Count == 0; continue; }
				var y = e.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				// Anything else yielded, null included, resumes in the next frame's coroutine pass
				// after Update; Unity resumes WaitForEndOfFrame at the end of the current frame
				// and WaitForFixedUpdate after the next physics step.
				co.frame = frameCount + 1;
				if (y is WaitForSeconds) co.until = time + ((WaitForSeconds)y).seconds;
				break;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return false; }
			if (frameCount < co.frame) return false;
			if (co.wait is WaitForSeconds) return time >= co.until;
			if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
			if (co.wait is WWW) return ((WWW)co.wait).isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (var co in routines.ToArray()) if (!co.done && Ready(co)) Step(co);
			routines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (var co in routines) if (co.owner == mb && (name == null || co.name == name)) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
		{
			invokes.Add(Tuple.Create(mb, name, time + delay));
		}
	}
}
