// Plain stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity engine stand-in): clips have a
// name and length; a source records what it played, muted or not by the listener's volume at the time, and is
// "playing" for the clip's length; every source's sounds also go to one list the host takes from. No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float _length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			_length = length;
		}

		public float length { get { return _length; } }
	}

	public class AudioSource : Behaviour
	{
		public struct Sound
		{
			public AudioClip clip;
			public float volume;
			public bool oneShot;
			// The listener's volume was 0; the name of the source's object.
			public bool muted;
			public string source;
		}

		internal static readonly List<Sound> _heard = new List<Sound>();
		public readonly List<Sound> played = new List<Sound>();
		private AudioClip _clip;
		private bool _loop;
		private float _volume = 1f;
		private bool _started;
		private bool _paused;
		private float _startTime;
		private float _pauseTime;

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		public bool loop { get { return _loop; } set { _loop = value; } }
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

		public bool isPlaying
		{
			get
			{
				if (!_started || _paused || _clip == null)
					return false;
				return _loop || Time.time - _startTime < _clip.length;
			}
		}

		public void Play()
		{
			_started = false;
			_paused = false;
			if (_clip == null)
				return;
			_started = true;
			_startTime = Time.time;
			Record(_clip, _volume, false);
		}

		public void Pause()
		{
			if (!isPlaying)
				return;
			_paused = true;
			_pauseTime = Time.time;
		}

		public void UnPause()
		{
			if (!_paused)
				return;
			_paused = false;
			_startTime += Time.time - _pauseTime;
		}

		public void Stop()
		{
			_started = false;
			_paused = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				Record(clip, _volume * volumeScale, true);
		}

		// Host-facing: the sounds of every source since the last call, in order, also those of sources
		// destroyed since (e.g. by a scene load in the frame they played).
		public static List<Sound> TakeHeard()
		{
			List<Sound> heard = new List<Sound>(_heard);
			_heard.Clear();
			return heard;
		}

		private void Record(AudioClip clip, float volume, bool oneShot)
		{
			Sound s = new Sound();
			s.clip = clip;
			s.volume = volume;
			s.oneShot = oneShot;
			s.muted = AudioListener.volume <= 0f;
			s.source = gameObject.name;
			played.Add(s);
			_heard.Add(s);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		private static float _volume = 1f;

		public static float volume { get { return _volume; } set { _volume = value; } }
	}
}
