// Plain stand-in for UnityEngine.UI's controls and layout (Unity UI stand-in): Selectable, Button (the host
// clicks with onClick.Invoke()), Slider and LayoutElement keep the values set on them; ScrollRect moves its content
// to its normalized position and raises onValueChanged late in a frame in which that changed; VerticalLayoutGroup
// stacks its child rects.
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
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private float _horizontal;
		private float _vertical;
		private Vector2 _raised;
		private RectTransform _content;
		private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

		// The scrolled content: a child of this object, whose own RectTransform is the view.
		public RectTransform content { get { return _content; } set { _content = value; } }
		public ScrollRectEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }
		public float horizontalNormalizedPosition { get { return _horizontal; } set { _horizontal = value; MoveContent(); } }
		public float verticalNormalizedPosition { get { return _vertical; } set { _vertical = value; MoveContent(); } }

		// At 0 the content's left (bottom) edge lines up with the view's, at 1 its right (top) edge; content no
		// larger than the view does not move along that axis.
		private void MoveContent()
		{
			RectTransform view = GetComponent<RectTransform>();
			if (_content == null || view == null)
				return;
			Rect v = view.rect;
			Rect c = _content.rect;
			Vector3 p = _content.localPosition;
			if (c.width > v.width)
				p.x = v.x - _horizontal * (c.width - v.width) - c.x;
			if (c.height > v.height)
				p.y = v.y - _vertical * (c.height - v.height) - c.y;
			_content.localPosition = p;
		}

		// As in the engine, the change is raised late in the frame, after the scripts' Updates.
		private void LateUpdate()
		{
			Vector2 position = new Vector2(_horizontal, _vertical);
			if (position != _raised)
			{
				_raised = position;
				_onValueChanged.Invoke(position);
			}
		}
	}

	// Host-facing, as a scene holds it: each frame, stacks the child rects from the top of its own rect
	// down, each as high as its size.
	public class VerticalLayoutGroup : UIBehaviour
	{
		private void Update()
		{
			RectTransform own = GetComponent<RectTransform>();
			float top = own.rect.y + own.rect.height;
			foreach (Transform child in transform)
			{
				RectTransform item = child as RectTransform;
				if (item == null)
					continue;
				float height = item.sizeDelta.y;
				item.localPosition = new Vector3(item.localPosition.x, top - (1f - item.pivot.y) * height, item.localPosition.z);
				top -= height;
			}
		}
	}

	public class LayoutElement : UIBehaviour
	{
		private float _minWidth = -1f;

		public float minWidth { get { return _minWidth; } set { _minWidth = value; } }
	}
}
