// Plain stand-in for UnityEngine.AnimationCurve and Keyframe (Unity engine stand-in): keys joined linearly, or
// eased (smoothstep) for EaseInOut curves.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		private Keyframe[] _keys;
		private bool _eased;

		public AnimationCurve(params Keyframe[] keys)
		{
			_keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			System.Array.Sort(_keys, delegate(Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
		}

		public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = Linear(timeStart, valueStart, timeEnd, valueEnd);
			curve._eased = true;
			return curve;
		}

		/// <summary>
		/// Unity gives keys made with new Keyframe(time, value) zero tangents, so it eases between
		/// them. This stub joins such keys with a straight line and eases only curves made by
		/// EaseInOut.
		/// </summary>
		public float Evaluate(float time)
		{
			if (_keys.Length == 0)
				return 0f;
			if (time <= _keys[0].time)
				return _keys[0].value;
			for (int i = 1; i < _keys.Length; i++)
			{
				Keyframe a = _keys[i - 1];
				Keyframe b = _keys[i];
				if (time <= b.time)
				{
					float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f;
					if (_eased)
						t = t * t * (3f - 2f * t);
					return a.value + (b.value - a.value) * t;
				}
			}
			return _keys[_keys.Length - 1].value;
		}
	}
}
