// Stand-in for Unity UI (uGUI: UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems.
// The UI components hold what is set; Button.onClick and Toggle.onValueChanged call their listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// calls wired in the inspector (UnityEditor.Events.UnityEventTools): they run first, RemoveAllListeners
		// keeps them, and Instantiate gives a copy its own, pointed at the copy's objects
		internal readonly List<Delegate> persistentCalls = new List<Delegate>();
		public abstract void RemoveAllListeners();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public override void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in persistentCalls.Cast<UnityAction>().Concat(listeners).ToArray())
			{
				try { call(); }
				catch (Exception ex) { Engine.Report(ex); }
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public override void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in persistentCalls.Cast<UnityAction<T0>>().Concat(listeners).ToArray())
			{
				try { call(arg0); }
				catch (Exception ex) { Engine.Report(ex); }
			}
		}
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	/// <summary>The editor's wiring of a handler in the inspector (the host wires its scenes and prefabs with it).</summary>
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.persistentCalls.Add(call); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.persistentCalls.Add(call); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	/// <summary>Handlers wired in the inspector to pointer events on this object (the host's scenes add them).</summary>
	public class EventTrigger : MonoBehaviour, IPointerUpHandler
	{
		[Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();

		public void OnPointerUp(PointerEventData eventData)
		{
			// Only PointerUp entries run in this stub; Unity's EventTrigger also dispatches enter,
			// exit, down, click and the other events to their entries.
			foreach (Entry e in triggers) if (e.eventID == EventTriggerType.PointerUp) e.callback.Invoke(eventData);
		}
	}

	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public int resizeTextMaxSize = 40;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		/// <summary>
		/// Does nothing here; in Unity it resizes the RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite, disabledSprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
		public Graphic targetGraphic;
		/// <summary>
		/// Unity gives only targetGraphic as Image (null when it is not one); this stub falls back
		/// to an Image on the same object.
		/// </summary>
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

		/// <summary>A finger's press and release on the button: onClick runs when it is active and interactable.</summary>
		public bool Press()
		{
			if (!isActiveAndEnabled || !interactable) return false;
			clicked.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float current;
		public float minValue;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public float value;
		public float size;
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string current = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Text textComponent;

		public string text
		{
			get { return current; }
			set
			{
				string v = value ?? "";
				if (v == current) return;
				current = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}

		public List<OptionData> options = new List<OptionData>();
		/// <summary>
		/// A plain field in this stub: Unity's Dropdown.value setter clamps to the options,
		/// refreshes the caption and raises onValueChanged, none of which exist here.
		/// </summary>
		public int value;

		public void AddOptions(List<string> list) { foreach (string s in list) options.Add(new OptionData(s)); }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;
		/// <summary>
		/// Plain fields here: in Unity, setting a normalized position moves the content, and
		/// StopMovement only zeroes the velocity.
		/// </summary>
		public float verticalNormalizedPosition;
		public float horizontalNormalizedPosition;
		public float scrollSensitivity = 1f;
		public void StopMovement() { velocity = Vector2.zero; }
	}
}
