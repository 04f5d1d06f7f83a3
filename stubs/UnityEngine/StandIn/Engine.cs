// Part of the engine stand-in (not Unity): the player loop, messages, coroutines, Instantiate, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	/// <summary>
	/// Runs frames on a fixed 0.02-second step with exactly one FixedUpdate and one physics step
	/// per frame. Unity's frame time varies, and it may run several fixed steps in a frame or none.
	/// </summary>
	public static class Engine
	{
		internal sealed class Timer { public MonoBehaviour owner; public string name; public float next, rate; public bool dead; }
		internal sealed class Load { public int index, after; public bool additive; public AsyncOperation op; }

		internal static readonly List<GameObject> scene = new List<GameObject>(), prefabs = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> later = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly List<Load> loads = new List<Load>();
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static int building;
		static bool inFrame, loading;
		const float Eps = 1e-4f;

		/// <summary>Exceptions thrown by script callbacks (logged to stderr, as Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Quitting { get; set; }
		/// <summary>
		/// Platform and Language are fixed defaults, unlike Unity, which reports the running
		/// platform and the system language.
		/// </summary>
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.IPhonePlayer;
		public static SystemLanguage Language { get; set; } = SystemLanguage.English;
		public static List<GameObject> Objects { get { return scene.FindAll(g => !g.destroyed); } }

		public static void Reset()
		{
			foreach (var g in scene) Kill(g);
			foreach (var g in prefabs) Kill(g);
			scene.Clear(); prefabs.Clear(); pendingDestroy.Clear(); later.Clear(); routines.Clear(); invokes.Clear();
			scenes.Clear(); loads.Clear(); awakeQueue.Clear(); Errors.Clear();
			building = 0; inFrame = loading = Quitting = false;
			Application.level = -1;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			PhysicsWorld.Reset();
		}
		static void Kill(GameObject g) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
		public static void LoadScene(string nameOrIndex)
		{
			int i;
			if (!int.TryParse(nameOrIndex, out i)) i = IndexOf(nameOrIndex);
			if (!scenes.ContainsKey(i)) throw new ArgumentException("no scene " + nameOrIndex);
			RequestLoad(i, false);
		}
		internal static int IndexOf(string name)
		{
			foreach (var s in scenes) if (s.Value.Key == name) return s.Key;
			return -1;
		}

		/// <summary>Turns a built object into a prefab asset: inactive, outside the scene, kept across loads.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.act = false;
			foreach (var t in go.GetComponentsInChildren<Transform>(true)) {
				scene.Remove(t.gameObject);
				prefabs.Add(t.gameObject);
				t.gameObject.prefab = true;
			}
			return go;
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !Quitting; i++) Step(); }
		public static void Step()
		{
			if (Quitting) return;
			inFrame = true;
			try { RunFrame(); } finally { inFrame = false; }
			FlushDestroys();
			FlushLoads();
		}
		static void RunFrame()
		{
			Time.frames++;
			Time.now += 0.02 * Time.timeScale;
			Input.NextFrame();
			Starts();
			Phase("FixedUpdate");
			PhysicsWorld.Step();
			Starts();
			Phase("Update");
			for (int i = 0; i < routines.Count; i++) {
				var co = routines[i];
				if (!co.done && !Alive(co.owner)) co.done = true;
				if (!co.done && co.frame != Time.frames && Ready(co)) Advance(co);
			}
			routines.RemoveAll(c => c.done);
			for (int i = 0; i < invokes.Count; i++) {
				var t = invokes[i];
				if (t.dead || Time.time < t.next - Eps) continue;
				if (Object.Dead(t.owner)) { t.dead = true; continue; }
				if (t.rate > 0) t.next += t.rate; else t.dead = true;
				if (Active(t.owner.go)) Call(t.owner, t.name, null);
			}
			invokes.RemoveAll(t => t.dead);
			foreach (var d in later.FindAll(d => Time.time >= d.Key - Eps)) { later.Remove(d); Object.Destroy(d.Value); }
			Phase("LateUpdate");
			Phase("OnGUI");
		}

		internal static bool Active(GameObject g) { return !Object.Dead(g) && g.act && !g.prefab; }
		static bool Alive(MonoBehaviour mb) { return !Object.Dead(mb) && Active(mb.go); }
		internal static List<MonoBehaviour> Behaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (var g in scene.ToArray())
				if (Active(g)) foreach (var c in g.comps) if (c is MonoBehaviour && !c.destroyed) r.Add((MonoBehaviour)c);
			return r;
		}
		static void Starts()
		{
			foreach (var mb in Behaviours())
				if (mb.awoken && !mb.started && mb.on && Alive(mb)) { mb.started = true; Call(mb, "Start", null); }
		}
		static void Phase(string message)
		{
			foreach (var mb in Behaviours()) if (mb.started && mb.on && Alive(mb)) Call(mb, message, null);
		}

		// ---- messages ----
		static MethodInfo[] Find(Type t, string name)
		{
			var key = new KeyValuePair<Type, string>(t, name);
			MethodInfo[] r;
			if (methods.TryGetValue(key, out r)) return r;
			r = new MethodInfo[0];
			for (var k = t; k != null && k != typeof(MonoBehaviour) && r.Length == 0; k = k.BaseType)
				r = Array.FindAll(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			return methods[key] = r;
		}
		/// <summary>Calls a message by name (private included, with or without its one parameter); returns the method's result.</summary>
		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			var ms = Find(mb.GetType(), name);
			if (ms.Length == 0) return null;
			var m = ms[0];
			foreach (var c in ms) if ((c.GetParameters().Length == 1) == (arg != null)) { m = c; break; }
			var ps = m.GetParameters();
			object[] a = null;
			if (ps.Length == 1) {
				var pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg) && arg is IConvertible && pt.IsPrimitive) arg = Convert.ChangeType(arg, pt);
				a = new[] { arg };
			}
			try { return m.Invoke(mb, a); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}
		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			var e = Invoke(mb, name, arg) as IEnumerator;
			if (e != null) StartRoutine(mb, e, null);
		}
		static void Report(Exception e) { Errors.Add(e); Console.Error.WriteLine(e); }

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string name)
		{
			var co = new Coroutine { owner = mb, routine = e, name = name };
			if (!Alive(mb)) { co.done = true; return co; }
			routines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co)
		{
			co.frame = Time.frames;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) {
				co.done = true;
				foreach (var w in routines.ToArray()) if (w.wait == (object)co && !w.done && w.frame != Time.frames && Alive(w.owner)) Advance(w);
				return;
			}
			var y = co.routine.Current;
			if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) y = StartRoutine(co.owner, (IEnumerator)y, null);
			co.wait = y;
		}
		static bool Ready(Coroutine co)
		{
			var w = co.wait;
			if (w is WaitForSeconds) return Time.time >= co.until - Eps;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Anything else yielded, null included, resumes in the next frame's pass after Update.
			// Unity resumes some yield instructions at other points, such as WaitForEndOfFrame at
			// the end of the same frame.
			return true;
		}

		// ---- components, activation ----
		internal static Component Add(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) Wake(mb);
			return c;
		}
		static void Wake(MonoBehaviour mb)
		{
			if (building > 0) { awakeQueue.Add(mb); return; }
			if (mb.awoken || !Alive(mb)) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.on && Alive(mb)) Call(mb, "OnEnable", null);
		}
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.act == value) return;
			go.act = value;
			if (!Active(go) && value) return;
			foreach (var c in go.comps.ToArray()) {
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (value) { if (!mb.awoken) Wake(mb); else if (mb.on) Call(mb, "OnEnable", null); }
				else {
					foreach (var co in routines) if (co.owner == (object)mb) co.done = true;
					if (mb.awoken && mb.on) Call(mb, "OnDisable", null);
				}
			}
		}
		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.on == value) return;
			b.on = value;
			var mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && Alive(mb)) Call(mb, value ? "OnEnable" : "OnDisable", null);
		}

		// ---- destroy ----
		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0) {
				var a = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in a) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null) {
				foreach (var t in go.tr.kids.ToArray()) DestroyNow(t.gameObject);
				foreach (var c in go.comps.ToArray()) Farewell(c);
				foreach (var c in go.comps) c.destroyed = true;
				go.destroyed = true;
				if (go.tr.par != null) go.tr.par.kids.Remove(go.tr);
				scene.Remove(go);
				prefabs.Remove(go);
				return;
			}
			var comp = o as Component;
			// Destroying a Transform silently does nothing here, whereas Unity logs an error.
			if (comp is Transform) return;
			if (comp != null) { Farewell(comp); comp.go.comps.Remove(comp); }
			o.destroyed = true;
		}
		static void Farewell(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed) return;
			if (mb.on && Alive(mb)) Call(mb, "OnDisable", null);
			Call(mb, "OnDestroy", null);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) return original.CloneShallow();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(src, map);
			copy.name = src.name + "(Clone)";
			if (src.prefab) copy.act = true;
			copy.tr.lp = place ? pos : src.tr.position;
			copy.tr.lr = place ? rot : src.tr.rotation;
			foreach (var kv in new List<KeyValuePair<object, object>>(map)) {
				var c = kv.Key as Component;
				if (c == null || c is Transform) continue;
				var stop = c is MonoBehaviour ? typeof(MonoBehaviour) : c is Behaviour ? typeof(Behaviour) : typeof(Component);
				CopyFields(c, kv.Value, c.GetType(), stop, map);
				if (c is Behaviour) ((Behaviour)kv.Value).on = ((Behaviour)c).on;
			}
			foreach (var t in copy.GetComponentsInChildren<MonoBehaviour>(true)) Wake(t);
			return (Object)map[original];
		}
		static GameObject Copy(GameObject s, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { act = s.act, tag = s.tag, layer = s.layer };
			map[s] = g;
			map[s.tr] = g.tr;
			g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
			foreach (var c in s.comps) {
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var k in s.tr.kids) {
				var kc = Copy(k.go, map);
				kc.tr.par = g.tr;
				g.tr.kids.Add(kc.tr);
			}
			return g;
		}
		static void CopyFields(object src, object dst, Type t, Type stop, Dictionary<object, object> map)
		{
			for (var k = t; k != null && k != stop && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Copies every instance field, private ones included, except readonly and
					// NonSerialized ones. Unity's Instantiate copies only serialized fields
					// (public or marked SerializeField) and leaves the rest as a new instance sets
					// them.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
		}
		static bool CopyValue(object v, Dictionary<object, object> map, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object m;
			if (map.TryGetValue(v, out m)) { r = m; return true; }
			if (v is Object) return true;
			var t = v.GetType();
			if (t.IsArray) {
				var a = (Array)v;
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = r = n;
				for (int i = 0; i < a.Length; i++) { object e; n.SetValue(CopyValue(a.GetValue(i), map, out e) ? e : a.GetValue(i), i); }
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				map[v] = r = l;
				foreach (var x in (IList)v) { object e; l.Add(CopyValue(x, map, out e) ? e : x); }
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System")) {
				var n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = r = n;
				CopyFields(v, n, t, typeof(object), map);
				return true;
			}
			return false;
		}

		// ---- find ----
		internal static bool PathIs(Transform t, string path)
		{
			var parts = path.Trim('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.par)
				if (t == null || t.go.name != parts[i]) return false;
			return !path.StartsWith("/") || t == null;
		}

		// ---- scene loads ----
		// An async load takes effect at the end of the frame after the request (loads keep their order).
		internal static AsyncOperation RequestLoad(int index, bool additive, bool async = false)
		{
			var l = new Load { index = index, additive = additive, op = new AsyncOperation(), after = async ? Time.frames + 1 : 0 };
			loads.Add(l);
			if (!inFrame && !loading) FlushLoads();
			return l.op;
		}
		static void FlushLoads()
		{
			loading = true;
			try {
				while (loads.Count > 0) {
					var l = loads[0];
					if (l.after > Time.frames) break;
					KeyValuePair<string, Action> s;
					if (!scenes.TryGetValue(l.index, out s)) {
						loads.RemoveAt(0);
						Console.Error.WriteLine("Level " + l.index + " couldn't be loaded");
						continue;
					}
					if (!l.additive)
						foreach (var g in scene.ToArray()) if (!g.destroyed && !g.tr.root.go.keep) DestroyNow(g);
					bool first = Application.level < 0;
					Application.level = l.index;
					Build(s.Value);
					loads.RemoveAt(0);
					l.op.done = true;
					if (!l.additive && !first) foreach (var mb in Behaviours()) if (mb.awoken) Call(mb, "OnLevelWasLoaded", l.index);
					FlushDestroys();
				}
			} finally { loading = false; }
		}
		/// <summary>Runs a builder the way a scene loads: every Awake after all its objects exist and their fields are set.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			var q = awakeQueue.ToArray();
			awakeQueue.Clear();
			foreach (var mb in q) Wake(mb);
		}
	}
}
