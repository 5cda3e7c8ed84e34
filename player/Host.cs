// The host's part of the engine: registers the scene builders, runs frames and turns typed
// commands into input, printing what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Host
	{
		static readonly Vector3 Centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		public static void Start(string scene = "Title")
		{
			Engine.SceneBuilders["Title"] = TitleScene.Build;
			Engine.SceneBuilders["Tutorial"] = TutorialScene.Build;
			Engine.SceneBuilders["Main"] = MainScene.Build;
			Engine.SceneBuilders["Shop"] = ShopScene.Build;
			Engine.SceneBuilders["Zukan"] = ZukanScene.Build;
			Engine.QuitRequested = false;
			Engine.LoadSceneNow(scene);
		}

		/// Ends the run as the device would: the app quits, and PlayerPrefs are saved.
		public static void Quit()
		{
			if (!Engine.QuitRequested) Application.Quit();
		}

		public static void Execute(string line)
		{
			var parts = line.Trim().Split(' ', 2);
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0])
			{
				case "press": Press(arg); break;
				case "tap": Tap(arg); break;
				case "hold": Hold(F(words[0]), words.Length > 2 ? F(words[1]) : 0, words.Length > 2 ? F(words[2]) : 0); break;
				case "drag": Drag(words[0], F(words[1])); break;
				case "swipe": Swipe(arg); break;
				case "slide": Slide(words[0], F(words[1])); break;
				case "key": Key(arg); break;
				case "gui": Gui(arg); break;
				case "link": Link(arg); break;
				case "wait": Engine.Run(F(arg)); break;
				case "show": Show(); break;
				case "prefs": Prefs(); break;
				case "quit": Quit(); break;
				default: throw new ArgumentException("unknown command " + parts[0]);
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// The active object with this name or path (Parent/Child), the last one in hierarchy order.
		public static GameObject Find(string name)
		{
			return All(name).LastOrDefault() ?? throw new ArgumentException("no active object named " + name);
		}
		/// Every active object with this name or path, in hierarchy order.
		static IEnumerable<GameObject> All(string name)
		{
			var parts = name.Split('/');
			return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]
				&& PathEnds(g.transform, parts));
		}
		static bool PathEnds(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != parts[i]) return false;
			return true;
		}

		static void Send<T>(GameObject go, Action<T, PointerEventData> call, Vector3 position)
		{
			var data = new PointerEventData(EventSystem.current) { position = position, pointerPress = go };
			foreach (var h in go.GetComponents<MonoBehaviour>().OfType<T>().ToList())
				if (((MonoBehaviour)(object)h).isActiveAndEnabled) call(h, data);
		}

		/// A tap on a UI object: pointer down, a frame, pointer up and click, a frame.
		public static void Press(string name)
		{
			var go = Find(name);
			EventSystem.PointerOverUI = go;
			Input.PointerDown(Centre);
			Send<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d), Centre);
			Engine.Step();
			Input.PointerUp();
			Send<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d), Centre);
			Send<IPointerClickHandler>(go, (h, d) => h.OnPointerClick(d), Centre);
			Engine.Step();
			EventSystem.PointerOverUI = null;
		}

		/// A tap on the screen where the main camera shows the world object; the game's raycast decides.
		public static void Tap(string name)
		{
			var go = Find(name);
			var col = go.GetComponent<Collider>();
			var world = col != null ? col.bounds.center : go.transform.position;
			var cam = Camera.main ?? throw new InvalidOperationException("no main camera");
			var screen = cam.WorldToScreenPoint(world);
			if (screen.z <= 0) throw new InvalidOperationException(name + " is behind the camera");
			Input.PointerDown(new Vector3(screen.x, screen.y, 0));
			Engine.Step();
			Input.PointerUp();
			Engine.Step();
		}

		/// Press at the screen centre, stay (or drag by dx,dy pixels), release.
		public static void Hold(float seconds, float dx, float dy)
		{
			int frames = Math.Max(1, Mathf.RoundToInt(seconds * 60f));
			Input.PointerDown(Centre);
			for (int i = 1; i <= frames; i++)
			{
				Engine.Step();
				Input.PointerMove(Centre + new Vector3(dx, dy, 0) * i / frames);
			}
			Input.PointerUp();
			Engine.Step();
		}

		/// A flick on a UI object: begin drag, the move, end drag.
		public static void Drag(string name, float dx)
		{
			var go = Find(name);
			EventSystem.PointerOverUI = go;
			Input.PointerDown(Centre);
			Send<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d), Centre);
			Send<IBeginDragHandler>(go, (h, d) => h.OnBeginDrag(d), Centre);
			for (int i = 1; i <= 10; i++)
			{
				Engine.Step();
				Input.PointerMove(Centre + new Vector3(dx * i / 10f, 0, 0));
			}
			var end = Centre + new Vector3(dx, 0, 0);
			Send<IEndDragHandler>(go, (h, d) => h.OnEndDrag(d), end);
			Input.PointerUp();
			Send<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d), end);
			Engine.Step();
			EventSystem.PointerOverUI = null;
		}

		/// A finger pressed on the first active object of this name, slid onto each of the others
		/// (pointer enter, a frame each), then released.
		public static void Swipe(string name)
		{
			var all = All(name).ToList();
			if (all.Count == 0) throw new ArgumentException("no active object named " + name);
			EventSystem.PointerOverUI = all[0];
			Input.PointerDown(Centre);
			Send<IPointerDownHandler>(all[0], (h, d) => h.OnPointerDown(d), Centre);
			var at = Centre;
			foreach (var go in all.Skip(1))
			{
				Engine.Step();
				at += new Vector3(40, 0, 0);
				Input.PointerMove(at);
				EventSystem.PointerOverUI = go;
				Send<IPointerEnterHandler>(go, (h, d) => h.OnPointerEnter(d), at);
			}
			Engine.Step();
			Input.PointerUp();
			Send<IPointerUpHandler>(all[all.Count - 1], (h, d) => h.OnPointerUp(d), at);
			Engine.Step();
			EventSystem.PointerOverUI = null;
		}

		public static void Slide(string name, float value)
		{
			var slider = Find(name).GetComponent<Slider>() ?? throw new ArgumentException(name + " is no slider");
			slider.value = value;
			Engine.Step();
		}

		public static void Key(string key)
		{
			if (key != "escape") throw new ArgumentException("only the back key (escape) is on the device");
			Input.KeyPress(KeyCode.Escape);
			Engine.Step();
		}

		/// Clicks the OnGUI button with this label; "LABEL N" the Nth of several with the same label.
		public static void Gui(string label)
		{
			var p = label.Split(' ');
			if (p.Length > 1 && int.TryParse(p[p.Length - 1], out int nth)) GUI.Click(string.Join(" ", p, 0, p.Length - 1), nth);
			else GUI.Click(label);
			Engine.Step();
			if (!GUI.Hit) throw new ArgumentException("no gui button " + label);
		}

		/// A tap on a link of the shown web page, e.g. uniwebview://close.
		public static void Link(string link)
		{
			var view = UnityEngine.Object.FindObjectOfType<UniWebView>() ?? throw new ArgumentException("no web view is open");
			view.SendPageMessage(link);
			Engine.Step();
		}

		public static void Show()
		{
			var o = Engine.Output;
			o("scene " + Engine.ActiveScene.name + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (var go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
			{
				var text = go.GetComponent<Text>();
				if (text != null && text.enabled && text.text != "") o("  " + go.name + ": " + text.text.Replace("\n", "\\n"));
			}
			var buttons = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Button>() is Button b && b.enabled && b.interactable)
				.Select(g => g.name);
			o("  buttons: " + string.Join(", ", buttons));
			if (GUI.Labels.Count > 0) o("  gui: " + string.Join(", ", GUI.Labels.Select(l => l.Replace("\n", "\\n"))));
			var lights = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Light>() != null).ToList();
			if (lights.Count > 0) o("  lights: " + string.Join(", ", lights.Select(g => g.name + " " + Rgb(g.GetComponent<Light>().color)
				+ " x" + g.GetComponent<Light>().intensity.ToString("0.##", CultureInfo.InvariantCulture)))
				+ "; ambient " + Rgb(RenderSettings.ambientLight) + (RenderSettings.skybox ? "; sky " + RenderSettings.skybox.name : ""));
		}

		static string Rgb(Color c) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##})", c.r, c.g, c.b); }

		public static void Prefs()
		{
			foreach (var kv in PlayerPrefs.All) Engine.Output("  " + kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n"));
		}
	}
}
