// Stands in for the iTween tweening plug-in the scripts call (iTween.Hash, ColorTo, MoveTo, ScaleTo,
// RotateTo, AudioTo): a running tween is an iTween component on its target that moves one property
// a little every frame, then calls back through SendMessage. Written from the scripts' calls; only
// what they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	enum Kind { Color, Move, Scale, Rotate, Audio }

	Kind kind;
	Dictionary<string, object> args;
	float time, delay, elapsed;
	string easeType;
	LoopType loopType;
	Action<float> apply;	// sets the property a fraction (0..1) of the way; null until the tween starts

	const float Slack = 1e-4f;	// so that summed frame times end a 1 s tween on its 60th frame

	/// <summary>Key, value, key, value, ... as a Hashtable of tween arguments.</summary>
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) Debug.LogWarning("iTween.Hash: a key without a value");
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>renderer.material.color of the target (and its children unless includechildren is false):
	/// r, g, b, a, color.</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }
	/// <summary>World position: x, y, z.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	/// <summary>localScale: x, y, z.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	/// <summary>eulerAngles: x, y, z (the short way round).</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	/// <summary>volume of the target's AudioSource.</summary>
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, Kind.Audio, args); }

	static void Launch(GameObject target, Kind kind, Hashtable hash)
	{
		if (!target) {
			Debug.LogWarning("iTween." + kind + "To: no target");
			return;
		}
		Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in hash) args[e.Key.ToString()] = e.Value;
		float time = Num(args, "time", 1f), delay = Num(args, "delay", 0f);

		// No time and no delay: done inside the call, no component left behind.
		if (time <= 0f && delay <= 0f) {
			Begin(target, kind, args, null)(1f);
			Complete(target, args);
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = time;
		tween.delay = delay;
		tween.easeType = Get(args, "easetype") as string ?? "linear";
		tween.loopType = Loop(Get(args, "looptype"));
		if (delay <= 0f) tween.apply = Begin(target, kind, args, tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay - Slack) return;
		if (apply == null) apply = Begin(gameObject, kind, args, this);
		float p = time > 0f ? (elapsed - delay) / time + Slack : 1f;

		if (loopType == LoopType.none) {
			if (p < 1f) {
				apply(Ease(p));
				return;
			}
			apply(1f);
			Destroy(this);
			Complete(gameObject, args);
			return;
		}
		// Loops run until the component is destroyed; pingPong runs every other lap backwards.
		float lap = (float)Math.Floor(p), f = p - lap;
		if (loopType == LoopType.pingPong && lap % 2f == 1f) f = 1f - f;
		apply(Ease(f));
	}

	float Ease(float t)
	{
		if (string.Equals(easeType, "easeInQuad", StringComparison.OrdinalIgnoreCase)) return t * t;
		return t;	// linear (and anything else)
	}

	/// <summary>
	/// Starts changing the property: running tweens of the same kind on the target stop (the newest
	/// one wins), the start values are read now, and the returned action sets the property a
	/// fraction of the way from them to the end values.
	/// </summary>
	static Action<float> Begin(GameObject target, Kind kind, Dictionary<string, object> a, iTween self)
	{
		foreach (iTween other in target.GetComponentsInChildren<iTween>(true)) {
			if (other && !ReferenceEquals(other, self) && other.gameObject == target && other.kind == kind && other.apply != null)
				Destroy(other);
		}

		Transform t = target.transform;
		switch (kind) {
		case Kind.Color: {
			Renderer[] all = Bool(a, "includechildren", true)
				? target.GetComponentsInChildren<Renderer>(true)
				: new Renderer[] { target.GetComponent<Renderer>() };
			List<Renderer> rs = new List<Renderer>();
			foreach (Renderer r in all) if (r && r.material != null) rs.Add(r);
			object whole = Get(a, "color");
			if (whole is Color32) whole = (Color)(Color32)whole;
			Color[] from = new Color[rs.Count], to = new Color[rs.Count];
			for (int i = 0; i < rs.Count; i++) {
				from[i] = rs[i].material.color;
				Color c = whole is Color ? (Color)whole : from[i];
				to[i] = new Color(Num(a, "r", c.r), Num(a, "g", c.g), Num(a, "b", c.b), Num(a, "a", c.a));
			}
			return f => {
				for (int i = 0; i < rs.Count; i++) {
					if (!rs[i]) continue;
					Color x = from[i], y = to[i];
					rs[i].material.color = new Color(Mix(x.r, y.r, f), Mix(x.g, y.g, f), Mix(x.b, y.b, f), Mix(x.a, y.a, f));
				}
			};
		}
		case Kind.Move: {
			Vector3 from = t.position, to = Axes(a, from);
			return f => t.position = Mix(from, to, f);
		}
		case Kind.Scale: {
			Vector3 from = t.localScale, to = Axes(a, from);
			return f => t.localScale = Mix(from, to, f);
		}
		case Kind.Rotate: {
			Vector3 from = t.eulerAngles, to = Axes(a, from);
			Vector3 via = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
			return f => t.eulerAngles = f < 1f ? Mix(from, via, f) : to;
		}
		default: {
			AudioSource source = target.GetComponent<AudioSource>();
			if (!source) {
				Debug.LogWarning("iTween.AudioTo: " + target.name + " has no AudioSource");
				return f => { };
			}
			float from = source.volume, to = Num(a, "volume", from);
			return f => { if (source) source.volume = Mix(from, to, f); };
		}
		}
	}

	/// <summary>target.SendMessage(oncomplete, oncompleteparams), the target being oncompletetarget if given.</summary>
	static void Complete(GameObject target, Dictionary<string, object> a)
	{
		string method = Get(a, "oncomplete") as string;
		if (string.IsNullOrEmpty(method)) return;
		object to = Get(a, "oncompletetarget");
		GameObject receiver = to is Component ? ((Component)to).gameObject : to as GameObject ?? target;
		if (receiver) receiver.SendMessage(method, Get(a, "oncompleteparams"));
	}

	static object Get(Dictionary<string, object> a, string key)
	{
		object v;
		return a.TryGetValue(key, out v) ? v : null;
	}

	static float Num(Dictionary<string, object> a, string key, float otherwise)
	{
		object v = Get(a, key);
		return v == null ? otherwise : Convert.ToSingle(v, CultureInfo.InvariantCulture);
	}

	static bool Bool(Dictionary<string, object> a, string key, bool otherwise)
	{
		object v = Get(a, key);
		return v == null ? otherwise : Convert.ToBoolean(v, CultureInfo.InvariantCulture);
	}

	static LoopType Loop(object v)
	{
		LoopType loop;
		if (v is LoopType) return (LoopType)v;
		return v != null && Enum.TryParse(v.ToString(), true, out loop) ? loop : LoopType.none;
	}

	/// <summary>The vector with the axes given as x, y, z replaced.</summary>
	static Vector3 Axes(Dictionary<string, object> a, Vector3 v)
	{
		return new Vector3(Num(a, "x", v.x), Num(a, "y", v.y), Num(a, "z", v.z));
	}

	/// <summary>The signed angle (-180..180) to turn from one angle to another.</summary>
	static float Turn(float from, float to)
	{
		return ((to - from) % 360f + 540f) % 360f - 180f;
	}

	static float Mix(float x, float y, float f) { return f >= 1f ? y : x + (y - x) * f; }

	static Vector3 Mix(Vector3 x, Vector3 y, float f)
	{
		return new Vector3(Mix(x.x, y.x, f), Mix(x.y, y.y, f), Mix(x.z, y.z, f));
	}
}
