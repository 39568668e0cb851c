// Stand-in for Unity's drawing, camera, UI, audio and 2D physics components. Nothing is drawn:
// renderers keep their sprite, colour and material colour; sprites, textures and clips are blank
// placeholders with a name and a size; colliders are boxes used for taps, OverlapPoint and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = "Texture2D"; }
		/// <summary>
		/// Any non-null data counts as loaded here, and width and height stay as constructed, while
		/// Unity decodes PNG or JPG data, resizes the texture to the image and returns false on
		/// data it cannot decode.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Sprite(string name, float width = 100, float height = 100) { this.name = name; rect = new Rect(0, 0, width, height); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite(texture.name, rect.width, rect.height) { rect = rect };
	}

	public class Camera : Behaviour
	{
		public static Camera main { get; internal set; }
		public float orthographicSize = 5f;
		float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width,
				((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
	}

	public class Canvas : Behaviour { }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0;
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0;
		}

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (time >= clip.length) Stop();
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal abstract Vector2 Size { get; }

		// World-space box: centre and half extents.
		internal (float x, float y, float hw, float hh) Box
		{
			// Transform rotation is ignored and a CircleCollider2D is tested as its bounding
			// square, unlike Unity, which rotates colliders with their transform and tests circles
			// as circles.
			get
			{
				var p = transform.position;
				var s = transform.lossyScale;
				float sx = Math.Abs(s.x), sy = Math.Abs(s.y);
				return (p.x + offset.x * sx, p.y + offset.y * sy, Size.x * sx / 2, Size.y * sy / 2);
			}
		}

		internal bool Contains(Vector2 point)
		{
			var b = Box;
			return Math.Abs(point.x - b.x) <= b.hw && Math.Abs(point.y - b.y) <= b.hh;
		}

		internal bool Overlaps(Collider2D other)
		{
			var a = Box;
			var b = other.Box;
			return Math.Abs(a.x - b.x) < a.hw + b.hw && Math.Abs(a.y - b.y) < a.hh + b.hh;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
	}

	public static class Physics2D
	{
		static readonly Dictionary<Collider2D, HashSet<Collider2D>> touching = new Dictionary<Collider2D, HashSet<Collider2D>>();
		static readonly Dictionary<Type, bool> listens = new Dictionary<Type, bool>();

		/// The nearest (smallest z) active, enabled collider containing the point.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (var c in Engine.colliders)
				if (c.live && c.Contains(point) && (best == null || c.transform.position.z < best.transform.position.z))
					best = c;
			return best;
		}

		static bool Listens(GameObject g)
		{
			foreach (var c in g.components)
			{
				if (!(c is MonoBehaviour)) continue;
				var t = c.GetType();
				if (!listens.TryGetValue(t, out bool l))
					listens[t] = l = Engine.FindMethod(t, "OnTriggerEnter2D", 1) != null || Engine.FindMethod(t, "OnTriggerExit2D", 1) != null;
				if (l) return true;
			}
			return false;
		}

		/// OnTriggerEnter2D / OnTriggerExit2D for the objects whose scripts have them.
		internal static void StepTriggers()
		{
			// Any overlap between two colliders fires these messages, with no isTrigger flag or
			// Rigidbody2D needed, unlike Unity, which sends trigger messages only when one
			// collider is a trigger and a Rigidbody2D is involved.
			foreach (var me in Engine.colliders.ToArray())
			{
				if (!me.live || !Listens(me.gameObject)) { touching.Remove(me); continue; }
				if (!touching.TryGetValue(me, out var before)) touching[me] = before = new HashSet<Collider2D>();
				var now = new HashSet<Collider2D>();
				foreach (var other in Engine.colliders)
					if (other.live && other.gameObject != me.gameObject && me.Overlaps(other)) now.Add(other);
				foreach (var o in now) if (!before.Contains(o)) Engine.Broadcast(me.gameObject, "OnTriggerEnter2D", o);
				foreach (var o in before) if (!now.Contains(o)) Engine.Broadcast(me.gameObject, "OnTriggerExit2D", o);
				touching[me] = now;
			}
		}
	}

	public static class Input
	{
		static Vector3? press;
		static bool release;
		static GameObject pressed;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		/// The player's pointer: a press at a screen point, handled at the next frame.
		public static void Press(Vector3 screen) { press = screen; mousePosition = screen; }
		public static void Release() => release = true;
		public static void KeyDown(KeyCode key) => keys.Add(key);

		internal static void Dispatch()
		{
			if (press != null)
			{
				press = null;
				var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(mousePosition));
				pressed = hit ? hit.gameObject : null;
				if (pressed) Engine.Broadcast(pressed, "OnMouseDown");
			}
			if (release)
			{
				release = false;
				if (pressed) Engine.Broadcast(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		internal static void EndFrame() => keys.Clear();
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : Behaviour { public Vector2 referenceResolution; }
	public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Empty in this stub, unlike Unity's SceneManager, which loads and queries scenes.
	/// </summary>
	public static class SceneManager { }
}
