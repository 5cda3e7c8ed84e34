// Stand-in for Unity's UI, event and EventSystem modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the state the game reads and writes, and the events the player sends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent : IRemappable
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
		object IRemappable.CloneRemapped(Func<object, object> map)
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.listeners = listeners.Select(l => l.Target is Object t && map(t) != (object)t
				? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(t), l.Method) : l).ToList();
			return copy;
		}
	}
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
	public struct RaycastResult
	{
	}

	public class EventSystem : UIBehaviour
	{
		/// The UI object under the pointer while the player presses one, else null.
		public static GameObject PointerOverUI;
		static EventSystem standIn;
		public static EventSystem current
		{
			// When the scene holds no EventSystem, a shared one is made here, so this never gives
			// null, unlike Unity, whose current is null without one.
			get { return FindObjectOfType<EventSystem>() ?? standIn ?? (standIn = new EventSystem()); }
		}
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			// One empty result is added whenever a UI object is under the pointer, in place of
			// Unity's list of every graphic hit, with its object and distance.
			if (!ReferenceEquals(PointerOverUI, null))
				raycastResults.Add(new RaycastResult());
		}
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public interface ICanvasRaycastFilter { }

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// Nothing is resized here, while Unity's Image sets its size to that of its sprite.
		/// </summary>
		public virtual void SetNativeSize() { }
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public int resizeTextMaxSize = 40;
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public float fillAmount = 1f;
		public Type type;
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public bool IsInteractable() { return interactable; }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		public bool wholeNumbers;
		float current;
		public float value
		{
			// Only a setter is given, so the value cannot be read back here, unlike Unity's
			// Slider.
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public Vector2 normalizedPosition;
	}
	public class LayoutGroup : UIBehaviour { }
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100);
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
	public class VertexHelper
	{
		readonly List<UIVertex> stream = new List<UIVertex>();
		public void GetUIVertexStream(List<UIVertex> stream) { stream.AddRange(this.stream); }
		public void Clear() { stream.Clear(); }
		public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
	}
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
		public bool useGraphicAlpha = true;
		/// <summary>
		/// No shadow vertices are added here, while Unity's Shadow adds an offset, tinted copy of
		/// the mesh.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh) { }
	}
}
