// Runs the game through the player's scene builders and input calls, one scene at a time, on a
// fresh data folder, and keeps what it printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Game : IDisposable
	{
		public readonly List<string> Log = new List<string>();
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		/// Sets the saved values, then loads the scene (Title by default) as a new launch would.
		public Game(string scene = "Title", params (string key, object value)[] prefs)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
			PlayerPrefs.Reload();
			PlayerPrefs.DeleteAll();
			foreach (var (key, value) in prefs) Set(key, value);
			Engine.Output = Log.Add;
			Engine.LastException = null;
			Time.timeScale = 1f;
			Host.Start(scene);
		}

		public static void Set(string key, object value)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else if (value is float f) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, (string)value);
		}

		public void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
		public string Scene { get { return Engine.ActiveScene.name; } }
		public GameObject Find(string name) { return Host.Find(name); }
		public T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
		public bool Printed(string part) { return Log.Any(l => l.Contains(part)); }
		/// The text of the active object with this name.
		public string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

		public void Dispose()
		{
			Engine.UnloadScene();
			Engine.Output = Console.WriteLine;
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}
	}
}
