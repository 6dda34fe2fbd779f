// Stand-in for Unity's UI and event system (part of the engine, not rebuilt; nothing is drawn):
// the state the scripts set and read, and button events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		internal List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Selectable : Behaviour { }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// A copy keeps listeners added at run time, unlike Unity, which carries only serialized
		/// listeners to a copy.
		/// </summary>
		internal override void OnCopied()
		{
			ButtonClickedEvent own = new ButtonClickedEvent();
			own.listeners.AddRange(onClick.listeners);
			onClick = own;
		}
	}
	public class Toggle : Selectable
	{
		public class ToggleEvent : Events.UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		/// <summary>A new value fires onValueChanged, as in Unity.</summary>
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}
	public class Slider : Selectable
	{
		/// <summary>
		/// A plain field with no clamping and no onValueChanged, unlike Unity's Slider.
		/// </summary>
		public float value;
	}
	public class InputField : Selectable
	{
		public string text = "";
	}
	public class ScrollRect : Behaviour
	{
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition;
	}
	public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PhysicsRaycaster : Behaviour { }
	public interface IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
	public class PointerEventData
	{
		public Vector2 delta;
		public Vector2 position;
	}
}
