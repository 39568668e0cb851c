// Stand-in for Unity's Application, PlayerPrefs and WWW on the Android build these scripts target.
// Data lives in the folder named by the setting GAME_DATA_DIR (default ./data); PlayerPrefs are kept
// there in prefs.txt, one key a line; WWW makes a real GET through HttpClient (HTTP_PROXY is followed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Application
	{
		// A 1x1 transparent PNG: there is no renderer, so screenshots are blank.
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath { get; }
		public static string temporaryCachePath { get; }

		static Application()
		{
			persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d != "" ? d : "data");
			temporaryCachePath = Path.Combine(persistentDataPath, "cache");
			Directory.CreateDirectory(temporaryCachePath);
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() => Engine.RequestQuit();

		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, BlankPng);
			Console.WriteLine("Screenshot: " + path);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File => Path.Combine(Application.persistentDataPath, "prefs.txt");

		// Each line: key=type:value, type i (int), f (float) or s (string).
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}

		static string Get(string key, char type) =>
			Values.TryGetValue(key, out var v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => Values[key] = "s:" + value;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			System.IO.File.WriteAllLines(File, lines);
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		public bool isDone { get; }
		public string error { get; }
		public string text { get; } = "";

		/// A GET finished when it is made, so simulated time cannot outrun it.
		public WWW(string url)
		{
			try
			{
				using var response = client.GetAsync(url).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
			isDone = true;
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
