// Plain stand-in for UnityEngine.UI's controls and layout (Unity UI stand-in): Selectable, Button (the host
// clicks with onClick.Invoke()), Slider, ScrollRect and LayoutElement keep the values set on them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
	}

	public class Slider : Selectable
	{
		private float _value;

		public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : UIBehaviour
	{
		private float _horizontal;
		private float _vertical;

		public float horizontalNormalizedPosition { get { return _horizontal; } set { _horizontal = value; } }
		public float verticalNormalizedPosition { get { return _vertical; } set { _vertical = value; } }
	}

	public class LayoutElement : UIBehaviour
	{
		private float _minWidth = -1f;

		public float minWidth { get { return _minWidth; } set { _minWidth = value; } }
	}
}
