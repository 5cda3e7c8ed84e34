// What the scene builders share: objects, UI pieces, blank placeholder art and sound, and prefabs.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Kit
	{
		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}
		public static GameObject Go(string name, Transform parent, Vector3 localPosition, bool active = true)
		{
			var go = Go(name, parent, active);
			go.transform.localPosition = localPosition;
			return go;
		}
		public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
		{
			var c = go.AddComponent<T>();
			init?.Invoke(c);
			return c;
		}

		// ---- placeholders: blank art and silent sound, named as what they stand for ----
		public static Sprite Sprite(string name) { return new Sprite { name = name }; }
		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
		public static Material Material(string name) { return new Material { name = name }; }
		public static Texture2D Texture(string name) { return new Texture2D(4, 4) { name = name }; }
		public static Font Font(string name) { return new Font { name = name }; }
		public static Sprite[] Sprites(string name, int count) { return Enumerable.Range(0, count).Select(i => Sprite(name + i)).ToArray(); }
		public static Material[] Materials(string name, int count) { return Enumerable.Range(0, count).Select(i => Material(name + i)).ToArray(); }
		public static Texture[] Textures(string name, int count) { return Enumerable.Range(0, count).Select(i => (Texture)Texture(name + i)).ToArray(); }

		// ---- UI ----
		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			return Go(name, parent, active).Add<Text>(t => t.text = text);
		}
		public static Image Image(string name, Transform parent, bool active = true)
		{
			return Go(name, parent, active).Add<Image>(i => i.sprite = Sprite(name));
		}
		public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
		{
			var go = Go(name, parent, active);
			go.Add<Image>(i => i.sprite = Sprite(name));
			var b = go.Add<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}
		public static Slider Slider(string name, Transform parent, bool active = true)
		{
			return Go(name, parent, active).Add<Slider>(s => { s.minValue = 0; s.maxValue = 10; });
		}

		/// Gives each empty field of the component a value: a placeholder for art, sound and fonts, and
		/// for a scene object an object named as the field (with that component) under uiParent.
		public static T Fill<T>(T component, Transform uiParent) where T : Component
		{
			for (var type = component.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(component) is object v && !(v is UnityEngine.Object o && !o)) continue;
					var t = f.FieldType;
					object value = null;
					if (t == typeof(Sprite)) value = Sprite(f.Name);
					else if (t == typeof(AudioClip)) value = Clip(f.Name);
					else if (t == typeof(Material)) value = Material(f.Name);
					else if (t == typeof(Texture) || t == typeof(Texture2D)) value = Texture(f.Name);
					else if (t == typeof(Font)) value = Font(f.Name);
					else if (t == typeof(GameObject)) value = Go(f.Name, uiParent);
					else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component)
						&& !(t.IsGenericType) && !typeof(ScriptableObject).IsAssignableFrom(t))
						value = t == typeof(Transform) || t == typeof(RectTransform) ? Go(f.Name, uiParent).transform : Go(f.Name, uiParent).AddComponent(t);
					if (value != null) f.SetValue(component, value);
				}
			return component;
		}

		/// Builds an asset (a prefab): outside the scene, never updated or found.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			bool was = Engine.BuildingAssets;
			Engine.BuildingAssets = true;
			try
			{
				var go = new GameObject(name);
				build(go);
				return go;
			}
			finally { Engine.BuildingAssets = was; }
		}

		public static BoxCollider Box(this GameObject go, Vector3 size, bool trigger = false)
		{
			return go.Add<BoxCollider>(c => { c.size = size; c.isTrigger = trigger; });
		}

		public static Camera MainCamera(Transform parent = null, string name = "Main Camera")
		{
			var go = Go(name, parent);
			go.tag = "MainCamera";
			return go.Add<Camera>();
		}

		/// The root canvas and the EventSystem.
		public static Transform Canvas()
		{
			Go("EventSystem").Add<EventSystem>();
			return Go("Canvas").transform;
		}

		/// A creature model as the scripts expect: Animator, CharacterController, the motion script,
		/// a "BODY" child with a collider and Renderer, and the rig's bones with nose, camTarget and
		/// aimingTarget.
		public static GameObject Creature(string name, Type motion)
		{
			return Prefab(name, go =>
			{
				go.Add<Animator>();
				go.Add<CharacterController>(c => { c.center = new Vector3(0, 0.15f, 0); c.size = new Vector3(0.2f, 0.3f, 0.2f); });
				var body = Go("BODY", go.transform);
				body.Add<SkinnedMeshRenderer>();
				body.Box(new Vector3(0.3f, 0.3f, 0.3f)).center = new Vector3(0, 0.15f, 0);
				var hips = Go("hips", Go("metarig", go.transform).transform, new Vector3(0, 0.1f, 0));
				var spine = Go("spine", hips.transform, new Vector3(0, 0.05f, 0));
				var head = Go("head", Go("neck", spine.transform, new Vector3(0, 0.05f, 0)).transform, new Vector3(0, 0.03f, 0));
				Go("nose", head.transform, new Vector3(0, 0, 0.08f));
				// the rig looks here: above the head, so a camera close in front still faces the creature
				Go("camTarget", head.transform, new Vector3(0, 0.25f, 0));
				Go("aimingTarget", head.transform, new Vector3(0, 0, 0.1f));
				Go("forearm_R", Go("upper_arm_R", Go("shoulder_R", spine.transform, new Vector3(0.05f, 0, 0)).transform).transform);
				go.AddComponent(motion);
			});
		}
	}
}
