// Stand-in for the Unity engine's player loop: scenes, frames, messages, coroutines, Invoke and Destroy.
// The player program drives it (Engine.LoadSceneNow, Engine.Step) in place of Unity's runtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Scene
	{
		internal readonly List<GameObject> roots = new List<GameObject>();
		public string name { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	public static class Engine
	{
		/// The scene builders: a scene name and the function that fills the freshly created scene.
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		/// While true, new GameObjects are assets (prefabs): outside the scene, never updated or found.
		public static bool BuildingAssets;
		/// Each log line the game writes goes here (the player prints it).
		public static Action<string> Output = Console.WriteLine;
		/// Set by Application.Quit.
		public static bool QuitRequested;

		public static Scene ActiveScene = new Scene { name = "" };
		static string pendingScene;
		static bool loading;
		static readonly List<Component> registry = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();

		public static IEnumerable<Component> SceneComponents()
		{
			return registry.Where(c => !c.destroyed && !c.gameObject.isAsset && c.gameObject.scene == ActiveScene).ToList();
		}
		public static IEnumerable<GameObject> SceneObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in ActiveScene.roots.ToArray()) Walk(r, list);
			return list;
		}
		static void Walk(GameObject go, List<GameObject> list)
		{
			if (go.destroyed) return;
			list.Add(go);
			foreach (var c in go.transform.children.ToArray()) Walk(c.gameObject, list);
		}

		/// Loads the named scene now: builds it, then Awake and OnEnable for its active objects.
		public static void LoadSceneNow(string name)
		{
			if (!SceneBuilders.TryGetValue(name, out var build)) throw new ArgumentException("no scene named " + name);
			UnloadScene();
			ActiveScene = new Scene { name = name };
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (var go in SceneObjects().ToList())
				if (go.activeInHierarchy) foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			Output("[Scene] " + name + " loaded");
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// Unloads the active scene: OnDisable, then OnDestroy for each behaviour that woke; its objects are gone.
		public static void UnloadScene()
		{
			foreach (var mb in Behaviours()) Messages.Send(mb, "OnDisable");
			foreach (var mb in registry.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed && !m.gameObject.isAsset).ToList())
				Messages.Send(mb, "OnDestroy");
			foreach (var c in registry.ToArray()) if (!c.gameObject.isAsset) { c.destroyed = true; c.gameObject.destroyed = true; }
			registry.Clear();
			coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			Physics.Reset();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return registry.OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.scene == ActiveScene).ToList();
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed) Messages.Send(mb, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			registry.Add(c);
			if (!loading && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (loading) return;
			foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (!ActiveBetween(mb.gameObject, go)) continue;
				if (active && mb.gameObject.activeInHierarchy) Wake(mb);
				else if (!active && mb.awoken && mb.enabled)
				{
					Messages.Send(mb, "OnDisable");
					coroutines.RemoveAll(co => co.owner == mb);
				}
			}
		}

		static bool ActiveBetween(GameObject inner, GameObject outer)
		{
			for (var t = inner.transform; t != null && t.gameObject != outer; t = t.parent) if (!t.gameObject.activeSelf) return false;
			return true;
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (loading) return;
			if (enabled) Wake(mb);
			else if (mb.awoken) Messages.Send(mb, "OnDisable");
		}

		internal static void SetAssetFlag(GameObject go, bool asset)
		{
			if (go.isAsset == asset) return;
			go.isAsset = asset;
			go.scene = asset ? null : ActiveScene;
			foreach (var c in go.transform.children) SetAssetFlag(c.gameObject, asset);
		}

		/// Runs a message, printing an exception as Unity's console would, without stopping the frame.
		internal static void Guard(Action action, Object context, string what)
		{
			try { action(); }
			catch (Exception e) when (!(e is QuitException))
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + context.name + "." + what + ")\n" + e.StackTrace);
				LastException = e;
			}
		}
		/// The last exception a message threw (tests check that none did).
		public static Exception LastException;

		// ---- frames ----
		/// Runs one frame of 1/60 game second.
		public static void Step()
		{
			Time.Advance();
			var list = Behaviours();
			foreach (var mb in list) if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Messages.Send(mb, "Start"); }
			Physics.Simulate();
			foreach (var mb in list) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (var mb in list) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate");
			// a click is its own OnGUI event; the repaint pass after it draws the labels shown
			if (GUI.ClickPending) GuiPass(list);
			GuiPass(list);
			RunCoroutines(true);
			Input.EndFrame();
			RunDestroys();
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadSceneNow(s); }
		}

		static void GuiPass(IEnumerable<MonoBehaviour> list)
		{
			GUI.BeginPass();
			foreach (var mb in list) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "OnGUI");
			GUI.EndPass();
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds * 60f);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			// A coroutine that yielded null resumes at the next RunCoroutines pass. For one
			// started in Start or Update, that pass comes later in the same Step, because
			// StartCoroutine already advanced it to its first yield, whereas Unity resumes it in
			// the next frame.
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine inner) return inner.done;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			// Any other yielded object, such as an AsyncOperation, lets the coroutine go on at the
			// next pass, whereas Unity waits for that operation to finish.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			Guard(() =>
			{
				while (co.stack.Count > 0)
				{
					var top = co.stack.Peek();
					if (!top.MoveNext()) { co.stack.Pop(); continue; }
					var y = top.Current;
					if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
					co.waitingFor = y;
					if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
					return;
				}
				co.done = true;
				coroutines.Remove(co);
			}, co.owner, "coroutine");
			if (!co.done && co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add((mb, method, Time.time + time, repeat));
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.OrderBy(i => i.at).ToList())
			{
				if (inv.at > Time.time || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (inv.mb.destroyed) continue;
				if (inv.repeat > 0) invokes.Add((inv.mb, inv.method, inv.at + inv.repeat, inv.repeat));
				var m = Messages.Find(inv.mb.GetType(), inv.method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				Guard(() => Messages.Call(inv.mb, m, null), inv.mb, inv.method);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

		static void RunDestroys()
		{
			foreach (var d in destroyQueue.ToList())
			{
				if (d.at > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.transform is Transform t && t.parentValue != null) t.parentValue.children.Remove(t);
				else if (go.scene != null) go.scene.roots.Remove(go);
				DestroyTree(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
				// to destroy a Transform and logs an error.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour mb && mb.awoken && mb.isActiveAndEnabled) Messages.Send(mb, "OnDisable");
				if (c is MonoBehaviour m2 && m2.awoken) Messages.Send(m2, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				registry.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (active && mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable");
				if (mb.awoken) Messages.Send(mb, "OnDestroy");
			}
			go.destroyed = true;
			foreach (var c in go.components) { c.destroyed = true; registry.Remove(c); }
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		/// Sends a message to every active behaviour of the scene (OnApplicationPause, OnApplicationQuit).
		public static void Broadcast(string message, object arg = null)
		{
			foreach (var mb in Behaviours()) Messages.Send(mb, message, arg);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	internal class QuitException : Exception { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The load only happens at the end of the current Step, and an unknown name then makes
		/// LoadSceneNow throw out of Step, whereas Unity logs an error and keeps the current scene.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return Engine.ActiveScene; }
	}
}
