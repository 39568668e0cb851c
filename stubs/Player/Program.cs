// Stand-in for the Unity player: lays out the scene (Scene.cs), starts the scripts and runs the
// frame loop on commands read from standard input, one a line:
//   wait SECONDS | tap NAME | key escape | pause | resume | show NAME
// End of input quits as Application.Quit does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		Scene.Lay();
		Engine.Boot();
		string line;
		while (!Engine.Ended && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			string[] w = line.Split(' ', 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0])
			{
				case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime)); break;
				case "tap": Tap(arg); break;
				case "key": Input.KeyDown(KeyCode.Escape); Frames(1); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "show": Show(arg); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		Engine.Shutdown();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.Ended; i++) Engine.Frame();
	}

	// The frontmost (smallest z) active object of that name with an enabled collider.
	static void Tap(string name)
	{
		var target = Engine.colliders.Where(c => c.live && c.name == name).OrderBy(c => c.transform.position.z).FirstOrDefault();
		if (target == null) { Console.WriteLine("tap: no active " + name); return; }
		var box = target.Box;
		Input.Press(Camera.main.WorldToScreenPoint(new Vector3(box.x, box.y, 0)));
		Frames(1);
		Input.Release();
		Frames(1);
	}

	static void Show(string name)
	{
		var g = Engine.objects.Where(o => o.name == name && !o.template && !o.destroyed)
			.OrderBy(o => o.activeInHierarchy ? 0 : 1).ThenBy(o => o.transform.position.z).FirstOrDefault();
		if (g == null) { Console.WriteLine(name + ": not found"); return; }
		var s = new StringBuilder(name + ": active=" + g.activeInHierarchy + " position=" + g.transform.position);
		foreach (var c in g.components)
		{
			if (c is SpriteRenderer r)
			{
				Color32 rgb = r.color;
				s.Append(" renderer=" + (r.enabled ? "on" : "off") + " sprite=" + (r.sprite ? r.sprite.name : "none") + " alpha=" + r.material.color.a.ToString("F2", CultureInfo.InvariantCulture)
					+ " color=" + rgb.r.ToString("X2") + rgb.g.ToString("X2") + rgb.b.ToString("X2"));
			}
			if (c is Collider2D col) s.Append(" collider=" + (col.enabled ? "on" : "off"));
			if (c is Text t) s.Append(" text=\"" + t.text.Replace("\n", "\\n") + "\"");
			if (c is AudioSource a) s.Append(" sound=" + (a.isPlaying ? "playing" : "stopped") + " clip=" + (a.clip ? a.clip.name : "none") + " volume=" + a.volume.ToString("F2", CultureInfo.InvariantCulture));
		}
		Console.WriteLine(s);
	}
}
