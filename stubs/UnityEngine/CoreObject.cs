// Part of the engine stand-in (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string nm = "";

		public virtual string name { get { return nm; } set { nm = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.nm = nm + "(Clone)"; return o; }

		public static void Destroy(Object obj) { if (!Dead(obj)) Engine.pendingDestroy.Add(obj); }
		public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else Engine.later.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (var go in Engine.scene.ToArray()) {
				if (!Engine.Active(go)) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (var c in go.comps) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool act = true, prefab, keep;
		/// <summary>
		/// Any string can be set as the tag here, where Unity throws for a tag not defined in its
		/// tag list.
		/// </summary>
		string tg = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.scene.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tg; } set { tg = value; } }
		public int layer { get; set; }
		public bool active { get { return act; } set { Engine.SetActive(this, value); } }
		public bool activeInHierarchy { get { return Engine.Active(this); } }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var t in tr.kids.ToArray()) t.gameObject.SetActiveRecursively(state);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return comps.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component GetComponentInChildren(Type type)
		{
			var a = GetComponentsInChildren(type, false);
			return a.Length > 0 ? a[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var r = new List<Component>();
			Collect(this, type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		static void Collect(GameObject g, Type type, bool all, List<Component> r)
		{
			// Only each object's own active flag is checked, so an active child under an inactive
			// parent is still collected, unlike Unity, which skips objects not active in the
			// hierarchy.
			if (all || g.act) r.AddRange(g.GetComponents(type));
			foreach (var t in g.tr.kids) Collect(t.gameObject, type, all, r);
		}

		public Component AddComponent(Type type) { return Engine.Add(this, type); }
		public T AddComponent<T>() where T : Component { return (T)Engine.Add(this, typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// The options argument is ignored here; in Unity, RequireReceiver logs an error when no
		/// component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Active(this)) return;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call((MonoBehaviour)c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (var go in Engine.scene) if (Engine.Active(go) && Engine.PathIs(go.tr, name)) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.FindAll(go => Engine.Active(go) && go.tg == tag).ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			var a = FindGameObjectsWithTag(tag);
			return a.Length > 0 ? a[0] : null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get { return on; } set { Engine.SetEnabled(this, value); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var e = Engine.Invoke(this, methodName, value) as IEnumerator;
			return e == null ? new Coroutine { done = true } : Engine.StartRoutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.routines) if (c.owner == (object)this && c.name == methodName) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Timer { owner = this, name = methodName, next = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.ForEach(t => { if (t.owner == (object)this && t.name == methodName) t.dead = true; }); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
