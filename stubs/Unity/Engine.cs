// Stand-in for the Unity player loop: the life cycle of the scripts (Awake, OnEnable, Start, Update,
// OnDisable), coroutines, Invoke, Destroy at the end of the frame, input, triggers and quitting,
// run frame by frame in simulated time by the player (stubs/Player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<AudioSource> audios = new List<AudioSource>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, MethodInfo method, float at)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int lastId;
		static bool quitRequested;

		/// True while the scene is laid out: nothing runs until Boot.
		public static bool Laying { get; private set; } = true;
		public static int FrameCount { get; private set; }
		public static bool Ended { get; private set; }

		/// Raised every frame after the audio has advanced and before any script's Update.
		internal static event Action EarlyUpdate;

		internal static int NextId() => ++lastId;

		/// Marks a laid-out object and its children as a template (prefab): it never runs, only its copies do.
		public static void MarkTemplate(GameObject root)
		{
			root.template = true;
			foreach (var c in root.transform.children) MarkTemplate(c.gameObject);
		}

		/// Ends the layout: every active object, in creation order, gets Awake then OnEnable.
		public static void Boot()
		{
			Laying = false;
			foreach (var g in objects.ToArray())
				if (!g.template && g.activeInHierarchy)
					foreach (var c in g.components.ToArray()) Sync(c);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (c is Collider2D col) colliders.Add(col);
			if (c is AudioSource a) audios.Add(a);
			if (c is Camera cam && Camera.main == null) Camera.main = cam;
		}

		internal static void Sync(GameObject g)
		{
			if (Laying || g.template || !g.activeInHierarchy) return;
			foreach (var c in g.components.ToArray()) Sync(c);
			foreach (var ch in g.transform.children.ToArray()) Sync(ch.gameObject);
		}

		internal static void Sync(Component c)
		{
			var g = c.gameObject;
			if (Laying || g.template || c.destroyed) return;
			if (g.activeInHierarchy && !c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour m) Call(m, "Awake");
			}
			if (!(c is Behaviour b)) return;
			bool want = g.activeInHierarchy && b.enabledField && !b.destroyed;
			if (want && !b.live)
			{
				b.live = true;
				if (b is MonoBehaviour m) Call(m, "OnEnable");
			}
			else if (!want && b.live) Disable(b);
		}

		static void Disable(Behaviour b)
		{
			b.live = false;
			if (b is MonoBehaviour m) Call(m, "OnDisable");
			if (b is AudioSource a) a.Stop();
		}

		/// The object (and its children) stopped being active: OnDisable, and their coroutines and Invokes end.
		internal static void Deactivated(GameObject g, bool destroying)
		{
			foreach (var c in g.components.ToArray())
			{
				if (destroying) c.destroyed = true;
				if (c is Behaviour b && b.live) Disable(b);
				if (c is MonoBehaviour mb) StopRoutines(mb);
			}
			foreach (var ch in g.transform.children.ToArray())
			{
				if (destroying) ch.gameObject.destroyed = true;
				Deactivated(ch.gameObject, destroying);
			}
		}

		internal static void ComponentGone(Component c)
		{
			if (c is Behaviour b && b.live) Disable(b);
			if (c is MonoBehaviour mb) StopRoutines(mb);
		}

		internal static void StopRoutines(MonoBehaviour mb)
		{
			foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true;
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		internal static MethodInfo FindMethod(Type t, string name, int paramCount)
		{
			if (methods.TryGetValue((t, name, paramCount), out var found)) return found;
			MethodInfo m = null;
			for (Type x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == paramCount);
			return methods[(t, name, paramCount)] = m;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e) => Console.WriteLine("Exception: " + e);

		internal static void Call(MonoBehaviour b, string message, params object[] args)
		{
			var m = FindMethod(b.GetType(), message, args.Length);
			if (m != null) Invoke(b, m, args.Length == 0 ? null : args);
		}

		/// Sends a message to every running script of the object.
		internal static void Broadcast(GameObject g, string message, params object[] args)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.live) Call(mb, message, args);
		}

		/// Runs one frame of 1/60 s of game time.
		public static void Frame()
		{
			FrameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			foreach (var a in audios.ToArray()) if (a.live) a.Advance(FrameTime);
			Physics2D.StepTriggers();
			Input.Dispatch();
			EarlyUpdate?.Invoke();
			var bs = behaviours.ToArray();
			foreach (var b in bs)
				if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in bs)
				if (b.live && b.started) Call(b, "Update");
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.Ready(false)) co.Step();
			foreach (var inv in invokes.ToArray())
				if (inv.at <= Time.time && invokes.Remove(inv)) Invoke(inv.owner, inv.method, null);
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.Ready(true)) co.Step();
			coroutines.RemoveAll(co => co.done);
			DestroyPending();
			Input.EndFrame();
			if (quitRequested) Shutdown();
		}

		static void DestroyPending()
		{
			if (pendingDestroy.Count == 0) return;
			foreach (var o in pendingDestroy)
			{
				if (o is GameObject g) { g.transform.SetParentRaw(null); }
				else if (o is Component c) c.gameObject.components.Remove(c);
			}
			pendingDestroy.Clear();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(b => b.destroyed);
			audios.RemoveAll(b => b.destroyed);
		}

		internal static void RequestQuit() => quitRequested = true;

		/// OnApplicationPause to every running script.
		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToArray()) if (b.live) Call(b, "OnApplicationPause", paused);
		}

		/// Quits as Application.Quit does: OnApplicationQuit to every running script, then the prefs are saved.
		public static void Shutdown()
		{
			if (Ended) return;
			foreach (var b in behaviours.ToArray()) if (b.live) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			Ended = true;
		}
	}
}
