// Plain stand-in for UnityEngine.UI's graphics (Unity UI stand-in): UIBehaviour, Graphic, MaskableGraphic, Text,
// Image and RawImage keep their colour, text, sprite and texture. Nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private Color _color = Color.white;

		public Color color { get { return _color; } set { _color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		private string _text = "";

		public string text { get { return _text; } set { _text = value; } }
	}

	public class Image : MaskableGraphic
	{
		private Sprite _sprite;
		private float _fillAmount = 1f;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		private Texture _texture;

		public Texture texture { get { return _texture; } set { _texture = value; } }
	}
}
