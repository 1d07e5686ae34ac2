// Stand-in for the Unity engine (UnityEngine): application, input, time, saved settings, resources, web requests and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum SystemLanguage { English, Russian, Ukrainian, Belarusian }

	public enum KeyCode { Minus }

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// A release build on a desktop player.
		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ru") ? SystemLanguage.Russian : lang.StartsWith("uk") ? SystemLanguage.Ukrainian : lang.StartsWith("be") ? SystemLanguage.Belarusian : SystemLanguage.English;
			}
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Player.loading = Player.SceneIndex(name); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step, whereas Unity measures deltaTime from each real frame.
		/// </summary>
		public const float deltaTime = 1 / 60f;
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, whereas Unity reports the actual screen or window.
		/// </summary>
		public const int width = 480, height = 800;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down, held, up;

		/// <summary>
		/// The button argument is ignored, so every button reports the one simulated pointer. Unity
		/// tracks each button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return up; }
		/// <summary>
		/// No key ever reads as pressed here.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	// Kept in memory; written to a file in the working directory by Save, read at first use.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null) prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return HasKey(key) ? int.Parse(Prefs[key]) : 0; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static string GetString(string key) { return HasKey(key) ? Prefs[key] : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Resources
	{
		// Reads Assets/Resources/<path> below the working directory, as the editor does.
		public static Object Load(string path, Type type)
		{
			foreach (string extension in new[] { ".xml", ".txt", ".bytes" })
			{
				string file = Path.Combine("Assets", "Resources", path + extension);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			}
			return null;
		}

		// Components of the prefabs that the host registered under the path.
		public static T[] LoadAll<T>(string path) where T : Component
		{
			List<GameObject> prefabs;
			return Player.resources.TryGetValue(path, out prefabs) ? prefabs.Select(p => p.GetComponent<T>()).Where(c => c != null).ToArray() : new T[0];
		}
	}

	// A real HTTP GET; http_proxy can point it at another server.
	public class WWW
	{
		readonly Task<string> request;

		public WWW(string url) { request = new HttpClient().GetStringAsync(url); }

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "canceled" : null; } }
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowLeaderboardUI(string board, TimeScope timeScope) { Debug.Log("Game Center: leaderboard " + board); }
	}
}
