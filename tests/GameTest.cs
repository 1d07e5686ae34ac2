using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's game in a copy of Assets/, on a fresh save, with http_proxy pointing at a loopback server
/// that answers the country code "UA".
/// </summary>
public abstract class GameTest {

	static readonly TextWriter console = Console.Out;

	static GameTest () {
		string repo = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(repo, "Assets"))) {
			repo = Path.GetDirectoryName(repo);
		}
		string work = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in Directory.GetFiles(Path.Combine(repo, "Assets"), "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(work, Path.GetRelativePath(repo, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		Directory.SetCurrentDirectory(work);

		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		new Thread(() => {
			while (true) {
				using (TcpClient client = server.AcceptTcpClient()) {
					StreamReader reader = new StreamReader(client.GetStream());
					while (reader.ReadLine() != "") { }
					byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nUA");
					client.GetStream().Write(answer, 0, answer.Length);
				}
			}
		}) { IsBackground = true }.Start();
		Program.Build();
	}

	protected GameTest () {
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Starts the game, types the commands and gives back what it printed.
	/// </summary>
	protected static string Play (params string[] commands) {
		return Printed(() => Program.Run(new StringReader(string.Join("\n", commands))));
	}

	protected static string Printed (Action action) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string[] Repeat (string command, int times) {
		return Enumerable.Repeat(command, times).ToArray();
	}

	protected static string[] Commands (params object[] commands) {
		return commands.SelectMany(c => c as string[] ?? new[] { (string)c }).ToArray();
	}

	/// <summary>
	/// Runs frames in real time until the text is printed, as a web answer takes.
	/// </summary>
	protected static string Until (string text) {
		return Printed(() => {
			for (int i = 0; i < 300 && !Console.Out.ToString().Contains(text); i++) {
				Thread.Sleep(10);
				Player.Frame();
			}
		});
	}

	/// <summary>
	/// The last printed line that starts with the prefix.
	/// </summary>
	protected static string Last (string output, string prefix) {
		return output.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(prefix));
	}

	protected static int Count (string output, string text) {
		return output.Split('\n').Count(l => l.Contains(text));
	}
}
