// Plain stand-in for the Unity engine: animation clips that play for their length, and sound sources.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;

		public AnimationClip(string name, float length, WrapMode wrapMode)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1f;
		public float time;
		public bool enabled;

		public float length { get { return clip.length; } }

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			state.wrapMode = clip.wrapMode;
			states.Add(state);
		}

		/// <summary>
		/// The default clip here is the first one added and can't be set, while Unity's
		/// Animation.clip is a separate property that can be set.
		/// </summary>
		public AnimationClip clip { get { return states.Count > 0 ? states[0].clip : null; } }

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(states[0].name, PlayMode.StopSameLayer);
		}

		public bool Play(string name)
		{
			return Play(name, PlayMode.StopSameLayer);
		}

		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null)
				return false;
			foreach (AnimationState s in states)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
					Stop(s);
			if (!state.enabled)
				state.time = 0f;
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// CrossFade switches at once here, with no blend, and fadeLength is ignored. Unity fades
		/// over fadeLength, which is 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name)
		{
			Play(name, PlayMode.StopSameLayer);
		}

		public void CrossFade(string name, float fadeLength)
		{
			Play(name, PlayMode.StopSameLayer);
		}

		public void CrossFade(string name, float fadeLength, PlayMode mode)
		{
			Play(name, mode);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				Stop(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		internal override void OnCloned()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				copies.Add(s.Copy());
			}
			states = copies;
		}

		// Playing clips advance; a looping clip goes on, any other stops at its length.
		internal void Advance(float deltaTime)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled)
					continue;
				s.time += deltaTime * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
					Stop(s);
			}
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// One constant serves every clip here, while in Unity frequency is each clip's own sample
		/// rate, read from the clip.
		/// </summary>
		public const int frequency = 44100;
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float delay;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			Play(0);
		}

		// Starts after that many samples at 44100 Hz.
		public void Play(ulong delaySamples)
		{
			if (clip == null)
				return;
			time = 0f;
			delay = delaySamples / (float)AudioClip.frequency;
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		internal override void OnCloned()
		{
			playing = false;
			time = 0f;
		}

		internal void Advance(float deltaTime)
		{
			if (!playing)
				return;
			if (delay > 0f)
			{
				delay -= deltaTime;
				return;
			}
			time += deltaTime;
			if (time >= clip.length)
			{
				if (loop)
					time -= clip.length;
				else
					Stop();
			}
		}
	}
}
