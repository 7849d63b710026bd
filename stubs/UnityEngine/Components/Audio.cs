// Plain stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity engine stand-in): clips have a
// name and length; a source records what it played and is "playing" for the clip's length. No sound is made.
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
		}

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
			played.Add(MakeSound(_clip, _volume, false));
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
				played.Add(MakeSound(clip, _volume * volumeScale, true));
		}

		private static Sound MakeSound(AudioClip clip, float volume, bool oneShot)
		{
			Sound s = new Sound();
			s.clip = clip;
			s.volume = volume;
			s.oneShot = oneShot;
			return s;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		private static float _volume = 1f;

		public static float volume { get { return _volume; } set { _volume = value; } }
	}
}
