// Stand-in for Unity's runtime services: Time, Debug, Application, PlayerPrefs, Input, Screen, Resources, RenderSettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameSeconds = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			// Each frame here lasts a fixed sixtieth of a second, scaled by timeScale, while Unity
			// measures the real time between frames.
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
		public static void LogError(object message) { Engine.Output("Error: " + message); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		/// <summary>
		/// This always reports Android, whatever machine runs it, unlike Unity, which reports the
		/// real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// GAME_DATA_DIR, or playerdata/ in the working folder.
		public static string dataRoot
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d != "" ? d : "playerdata"); }
		}
		public static string persistentDataPath { get { Directory.CreateDirectory(dataRoot); return dataRoot; } }
		/// SYSTEM_LANGUAGE names a SystemLanguage (default English).
		public static SystemLanguage systemLanguage
		{
			get
			{
				return Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE") ?? "", true, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}
		/// Reachable while the server at CONTENT_SERVER takes a connection (tried for at most 0.5 s).
		public static NetworkReachability internetReachability
		{
			get
			{
				var server = WWW.MapUrl("http://x/");
				if (server == null) return NetworkReachability.NotReachable;
				var uri = new Uri(server);
				try
				{
					using (var tcp = new System.Net.Sockets.TcpClient())
						if (tcp.ConnectAsync(uri.Host, uri.Port).Wait(500)) return NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				catch (AggregateException) { }
				return NetworkReachability.NotReachable;
			}
		}
		/// <summary>
		/// The address is only printed here, while Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Output("[OpenURL] " + url); }
		public static void Quit()
		{
			Engine.Output("[Application] Quit");
			Engine.Broadcast("OnApplicationQuit");
			Engine.UnloadScene();
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo { public static string deviceModel { get { return "StandIn Device"; } } }

	/// Kept in memory; Save() writes GAME_DATA_DIR/playerprefs.txt, which a new run reads.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Application.dataRoot, "playerprefs.txt"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split('\t');
						if (p.Length < 3) continue;
						var v = Uri.UnescapeDataString(p[2]);
						values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}
		/// Forgets the values in memory, so the next read takes the saved file (a new run).
		public static void Reload() { values = null; }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(k => k.Key, StringComparer.Ordinal); } }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.dataRoot);
			File.WriteAllLines(FilePath, Values.Select(k => Uri.EscapeDataString(k.Key) + "\t" + (k.Value is int ? "i" : k.Value is float ? "f" : "s")
				+ "\t" + Uri.EscapeDataString(Convert.ToString(k.Value, CultureInfo.InvariantCulture))));
		}
	}

	public enum KeyCode { Escape = 27 }

	/// The mouse (one finger) and keys; the player sets their state before each frame.
	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		public static void PointerDown(Vector3 position) { mousePosition = position; held = down = true; }
		public static void PointerMove(Vector3 position) { mousePosition = position; }
		public static void PointerUp() { held = false; up = true; }
		public static void KeyPress(KeyCode key) { keysUp.Add(key); }
		internal static void EndFrame() { down = up = false; keysUp.Clear(); }

		/// <summary>
		/// Only button 0 is ever reported as held, so buttons 1 and 2 always read false here,
		/// unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1136 by 640 here, while Unity reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public static class Resources
	{
		/// <summary>
		/// Nothing is unloaded here, and the operation returned is an empty one, while Unity frees
		/// assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
	public class AsyncOperation : YieldInstruction { }

	public static class RenderSettings
	{
		public static Color ambientLight = Color.gray;
		public static Material skybox;
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// Layer numbers are given out by name as the scenes ask for them (Unity's defaults first).
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets a new layer number here, while Unity's NameToLayer gives -1 for
			// a name it does not define.
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			names.Add(layerName);
			return names.Count - 1;
		}
	}
}
