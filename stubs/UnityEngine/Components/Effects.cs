// Plain stand-in for UnityEngine.ParticleSystem, Light, CanvasGroup, GUIElement and GUIText (Unity engine
// stand-in): they keep the values set on them; nothing is emitted, lit or drawn.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool _isPlaying;
		private float _playbackSpeed = 1f;

		public bool isPlaying { get { return _isPlaying; } }
		public float playbackSpeed { get { return _playbackSpeed; } set { _playbackSpeed = value; } }

		public void Play() { _isPlaying = true; }
		public void Stop() { _isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public sealed class Light : Behaviour
	{
		private float _range = 10f;
		private float _spotAngle = 30f;

		public float range { get { return _range; } set { _range = value; } }
		public float spotAngle { get { return _spotAngle; } set { _spotAngle = value; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		private float _alpha = 1f;

		public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
	}

	public class GUIElement : Behaviour
	{
	}

	public sealed class GUIText : GUIElement
	{
	}
}
