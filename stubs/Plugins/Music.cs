// Stands in for the "Music" beat-timing plug-in the scripts call (Music.Play, Music.Just, ...):
// a component on the object "MusicMng" that plays its AudioSource and turns the source's time into
// bar / beat / unit positions of one section of fixed tempo. Written from the scripts' calls.
using System;
using UnityEngine;

public class Music : MonoBehaviour
{
	/// <summary>A stretch of the piece at one tempo (beats per minute).</summary>
	public class Section
	{
		public string Name;
		public double Tempo;

		public Section(string name, double tempo)
		{
			Name = name;
			Tempo = tempo;
		}
	}

	/// <summary>A position in the music: bar, beat in the bar (0-3), unit in the beat (0-3).</summary>
	public struct Timing
	{
		public int Bar, Beat, Unit;

		public Timing(int bar, int beat, int unit)
		{
			Bar = bar;
			Beat = beat;
			Unit = unit;
		}

		public Timing(int units) : this(units / UnitsPerBar, units / UnitsPerBeat % BeatsPerBar, units % UnitsPerBeat) { }

		public int Units { get { return Bar * UnitsPerBar + Beat * UnitsPerBeat + Unit; } }

		public override string ToString() { return Bar + ":" + Beat + ":" + Unit; }
	}

	public const int UnitsPerBeat = 4, BeatsPerBar = 4, UnitsPerBar = UnitsPerBeat * BeatsPerBar;

	/// <summary>Set by the scene; the first one is current until Play selects another.</summary>
	public Section[] Sections = new Section[0];

	public static AudioSource CurrentSource { get; private set; }
	public static Section CurrentSection { get; private set; }
	public static Timing Just { get; private set; }
	public static Timing Near { get; private set; }
	public static bool IsJustChanged { get; private set; }
	public static bool IsNearChanged { get; private set; }

	static int lastJust = -1, lastNear = -1, prevJust = -1;
	static bool hooked;

	/// <summary>Seconds of one unit (a quarter of a beat) at the current section's tempo.</summary>
	public static double MusicTimeUnit { get { return 60.0 / (CurrentSection.Tempo * UnitsPerBeat); } }
	public static float AudioTimeSec { get { return CurrentSource ? CurrentSource.time : 0f; } }
	public static bool IsPlaying { get { return CurrentSource && CurrentSource.isPlaying; } }

	public static bool IsJustChangedBeat() { return IsJustChanged && Just.Unit == 0; }

	/// <summary>True on the frame the music reaches (or passes) the given position.</summary>
	public static bool IsJustChangedAt(int bar, int beat = 0, int unit = 0)
	{
		int at = new Timing(bar, beat, unit).Units;
		return IsJustChanged && prevJust < at && at <= lastJust;
	}

	void Awake()
	{
		if (CurrentSection == null) {
			CurrentSource = GetComponent<AudioSource>();
			CurrentSection = FindSection("");
		}
		if (!hooked) {
			hooked = true;
			Engine.EarlyUpdate += Tick;
		}
	}

	Section FindSection(string name)
	{
		foreach (Section s in Sections)
			if (s != null && s.Name == name) return s;
		return Sections.Length > 0 ? Sections[0] : CurrentSection;
	}

	/// <summary>Plays the AudioSource of the Music object of that name from 0 in the named section.</summary>
	public static void Play(string musicName, string sectionName = "")
	{
		GameObject go = GameObject.Find(musicName);
		Music music = go ? go.GetComponent<Music>() : null;
		AudioSource source = music ? music.GetComponent<AudioSource>() : null;
		if (!source) {
			Debug.LogWarning("Music.Play: no Music with an AudioSource named " + musicName);
			return;
		}
		CurrentSource = source;
		CurrentSection = music.FindSection(sectionName);
		ClearTiming();	// the first frame of play counts as a change to 0/0/0
		source.Play();
	}

	public static void Stop()
	{
		if (CurrentSource) CurrentSource.Stop();
		ClearTiming();
	}

	static void ClearTiming()
	{
		lastJust = lastNear = prevJust = -1;
		Just = Near = new Timing(0, 0, 0);
		IsJustChanged = IsNearChanged = false;
	}

	// Runs every frame after audio time advances and before any script's Update.
	static void Tick()
	{
		if (!IsPlaying || CurrentSection == null) {
			IsJustChanged = IsNearChanged = false;
			return;
		}
		double units = CurrentSource.time / MusicTimeUnit + 1e-4;	// summed frame times fall a hair short
		int just = (int)Math.Floor(units), near = (int)Math.Floor(units + 0.5);
		IsJustChanged = just != lastJust;
		IsNearChanged = near != lastNear;
		prevJust = lastJust;
		lastJust = just;
		lastNear = near;
		Just = new Timing(just);
		Near = new Timing(near);
	}
}
