// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Instantiate, Destroy, SendMessage and the life cycle the Engine drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject copy = CloneTree(src, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			copy.transform.localPosition = src.transform.position;
			Engine.Sync(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var dst = new GameObject(src.name);
			dst.activeSelf = src.activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.eulerAngles = src.transform.eulerAngles;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var child in src.transform.children)
				CloneTree(child.gameObject, map, pairs).transform.SetParentRaw(dst.transform);
			return dst;
		}

		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			// Every instance field declared below Behaviour is copied, private ones included, and
			// references outside the cloned tree, other than arrays, generic lists and Materials,
			// stay shared, while Unity copies only serialized fields and gives serializable class
			// values their own copies.
			for (Type t = s.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(d, Remap(f.GetValue(s), map));
			if (s is Behaviour sb) ((Behaviour)d).enabledField = sb.enabledField;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Material mat) return new Material(mat);
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		public static void Destroy(Object o)
		{
			if (!o) return;
			// The object turns false and equal to null at once, and OnDisable runs now, while
			// Unity keeps a destroyed object non-null until the end of the frame; no OnDestroy is
			// sent in this stub, unlike Unity.
			o.destroyed = true;
			if (o is GameObject g) Engine.Deactivated(g, true);
			else if (o is Component c) Engine.ComponentGone(c);
			Engine.pendingDestroy.Add(o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal int id;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			id = Engine.NextId();
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			c.id = Engine.NextId();
			components.Add(c);
			Engine.Register(c);
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !activeInHierarchy) Engine.Deactivated(this, false);
			else if (!was && activeInHierarchy) Engine.Sync(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components) if (!c.destroyed && c is T t) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> list, bool inactive) where T : class
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (var ch in g.transform.children) Collect(ch.gameObject, list, inactive);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			Engine.Sync(c);
			return c;
		}

		/// Calls the named method on every MonoBehaviour of the object; an IEnumerator result runs as a coroutine.
		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (var c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				var m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(c.GetType(), methodName, value == null ? 1 : 0);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				var r = Engine.Invoke(mb, m, args);
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			// A missing receiver only gives a warning here, while Unity's default SendMessage logs
			// an error.
			if (!found) Debug.LogWarning("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (var g in Engine.objects) if (g.name == name && !g.template && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal int id;
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public new string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		public override string ToString() => gameObject.name + " (" + GetType().FullName + ")";
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool live;
		public bool enabled
		{
			get => enabledField;
			set { enabledField = value; if (gameObject != null) Engine.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy || destroyed)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			return StartCoroutine((IEnumerator)Engine.Invoke(this, m, value == null ? null : new[] { value }));
		}

		public void Invoke(string methodName, float time) =>
			Engine.invokes.Add((this, Engine.FindMethod(GetType(), methodName, 0), Time.time + time));

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Vector3 local = Vector3.zero, scale = Vector3.one, euler = Vector3.zero;
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => local; set => local = value; }
		public Vector3 localScale { get => scale; set => scale = value; }
		public Vector3 eulerAngles { get => euler; set => euler = value; }
		internal Vector3 lossyScale => parentField == null ? scale : Mul(parentField.lossyScale, scale);

		public Vector3 position
		{
			// Rotation (eulerAngles) plays no part in world position here, unlike Unity, where a
			// rotated parent also turns its children's offsets.
			get => parentField == null ? local : parentField.position + Mul(local, parentField.lossyScale);
			set => local = parentField == null ? value : Div(value - parentField.position, parentField.lossyScale);
		}

		public Transform parent
		{
			get => parentField;
			set
			{
				bool was = gameObject.activeInHierarchy;
				Vector3 world = position, worldScale = lossyScale;
				SetParentRaw(value);
				position = world;
				scale = parentField == null ? worldScale : Div(worldScale, parentField.lossyScale);
				if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject, false);
				else if (!was && gameObject.activeInHierarchy) Engine.Sync(gameObject);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			parentField?.children.Remove(this);
			parentField = p;
			p?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string n) => children.Find(c => c.gameObject.name == n);

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float D(float a, float b) => b == 0 ? a : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int waitFrame;
		internal float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			waitFrame = Engine.FrameCount;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}

		// Whether the coroutine resumes now; endOfFrame is true in the end-of-frame phase.
		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			return waitFrame < Engine.FrameCount;
		}
	}
}
