// Plain stand-in for UnityEngine.Animation and AnimationState (Unity engine stand-in): named clips with lengths;
// a clip "plays" for its length of Time.time. Nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		private string _name;
		private float _length;

		public AnimationState(string name, float length)
		{
			_name = name;
			_length = length;
		}

		public string name { get { return _name; } }
		public float length { get { return _length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> _states = new List<AnimationState>();
		private float _startTime;
		public string playingClip;

		// Host-facing: adds a clip; the first one added is the default clip for Play().
		public void AddClip(string name, float length)
		{
			_states = new List<AnimationState>(_states);
			_states.Add(new AnimationState(name, length));
		}

		public AnimationState this[string name]
		{
			get
			{
				for (int i = 0; i < _states.Count; i++)
				{
					if (_states[i].name == name)
						return _states[i];
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				AnimationState state = playingClip == null ? null : this[playingClip];
				return state != null && Time.time - _startTime < state.length;
			}
		}

		public bool Play()
		{
			if (_states.Count == 0)
				return false;
			return Play(_states[0].name);
		}

		public bool Play(string animation)
		{
			if (this[animation] == null)
				return false;
			playingClip = animation;
			_startTime = Time.time;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			playingClip = null;
		}

		public IEnumerator GetEnumerator()
		{
			return _states.GetEnumerator();
		}
	}
}
