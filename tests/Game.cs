using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Runs the built player as a separate process with its own data folder, feeds it commands and
/// reads what it prints and the prefs file it saved.
/// </summary>
public sealed class Game
{
	public readonly string Dir = Directory.CreateTempSubdirectory("stairway").FullName;
	public string Output = "";
	public string Lang = "C.UTF-8";
	public string Proxy = "";
	Process server;

	/// Starts the studio-server stand-in on a free port and has the player reach it through HTTP_PROXY;
	/// edit changes its Property.json text.
	public Game WithServer(string country = "JP", Func<string, string> edit = null)
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "stubs", "adserver.py"))) root = Path.GetDirectoryName(root);
		string property = Path.Combine(Dir, "Property.json");
		File.WriteAllText(property, (edit ?? (t => t))(File.ReadAllText(Path.Combine(root, "stubs", "adserver", "Property.json"))));
		var psi = new ProcessStartInfo("python3") { RedirectStandardOutput = true, UseShellExecute = false };
		psi.ArgumentList.Add(Path.Combine(root, "stubs", "adserver.py"));
		psi.ArgumentList.Add(port.ToString());
		psi.ArgumentList.Add(property);
		psi.Environment["ADSERVER_COUNTRY"] = country;
		server = Process.Start(psi);
		server.StandardOutput.ReadLine();	// listening
		Proxy = "http://127.0.0.1:" + port;
		return this;
	}

	/// Saved data the player finds at launch, one key a line (key=type:value).
	public Game Seed(params string[] prefs)
	{
		File.WriteAllLines(Path.Combine(Dir, "prefs.txt"), prefs);
		return this;
	}

	/// Changes one saved key between launches.
	public void Edit(string key, string value)
	{
		string file = Path.Combine(Dir, "prefs.txt");
		File.WriteAllLines(file, File.ReadAllLines(file).Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value));
	}

	public string Run(IEnumerable<string> commands)
	{
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			StandardOutputEncoding = Encoding.UTF8,
			UseShellExecute = false,
		};
		psi.Environment["GAME_DATA_DIR"] = Dir;
		psi.Environment["LANG"] = Lang;
		foreach (var v in new[] { "HTTP_PROXY", "http_proxy", "HTTPS_PROXY", "https_proxy", "ALL_PROXY", "all_proxy" }) psi.Environment[v] = "";
		psi.Environment["HTTP_PROXY"] = Proxy;
		using var p = Process.Start(psi);
		p.StandardInput.Write(string.Join("\n", commands) + "\n");
		p.StandardInput.Close();
		Output = p.StandardOutput.ReadToEnd();
		if (!p.WaitForExit(180000)) p.Kill();
		server?.Kill();
		return Output;
	}

	public string Run(params string[] commands) => Run((IEnumerable<string>)commands);

	/// The saved prefs: key to value.
	public Dictionary<string, string> Prefs =>
		File.ReadAllLines(Path.Combine(Dir, "prefs.txt")).Select(l => l.Split('=', 2)).ToDictionary(a => a[0], a => a[1].Substring(2));

	/// What each "show NAME" printed, in order.
	public List<string> Shows(string name) =>
		Output.Split('\n').Where(l => l.StartsWith(name + ": ")).ToList();

	public string Show(string name) => Shows(name).Last();

	public static string Wait(double seconds) => "wait " + seconds.ToString("F6", CultureInfo.InvariantCulture);
}
