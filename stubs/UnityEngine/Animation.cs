// Part of the engine stand-in: Animation and Animator (state held, nothing animated).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public partial class TrackedReference
	{
	}

	public partial class AnimationState : TrackedReference, ICloneable
	{
		object ICloneable.Clone() { return MemberwiseClone(); }

		internal bool m_playing;
		internal double m_startTime;

		public AnimationClip clip { get; set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return (object)clip == null ? 0f : clip.length; } }

		public float time
		{
			get { return m_playing ? (float)((Time.s_time - m_startTime) * speed) : 0f; }
			set { m_startTime = Time.s_time - (speed == 0f ? 0f : value / speed); }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}

		internal bool Running
		{
			get { return m_playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); }
		}
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();
		private AnimationClip m_clip;

		public AnimationClip clip
		{
			// An animation whose clip is not in the program (art) plays a blank one of length 0.
			get { if ((object)m_clip == null) clip = new AnimationClip { name = "blank" }; return m_clip; }
			set { m_clip = value; if ((object)value != null) GetState(value.name, true).clip = value; }
		}

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		private AnimationState GetState(string n, bool create)
		{
			foreach (AnimationState s in m_states)
				if (s.name == n) return s;
			if (!create) return null;
			AnimationState state = new AnimationState { name = n, wrapMode = wrapMode };
			m_states.Add(state);
			return state;
		}

		public AnimationState this[string name] { get { return GetState(name, true); } }

		public int GetClipCount() { return m_states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			GetState(newName, true).clip = clip;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states) if (s.Running) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = GetState(name, false);
			return s != null && s.Running;
		}

		public bool Play() { return (object)m_clip == null ? false : Play(m_clip.name); }
		public bool Play(PlayMode mode) { return Play(); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = GetState(animation, false);
			if (state == null) return false;
			// Every other state stops and the mode is ignored; Unity's StopSameLayer stops only
			// states on the same layer, and this stub has no layers.
			foreach (AnimationState s in m_states) s.m_playing = false;
			state.m_playing = true;
			state.m_startTime = Time.s_time;
			return true;
		}

		/// <summary>
		/// All three overloads switch at once with no blend; Unity fades the weights over
		/// fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			// Nothing is queued: if another state is running, the call plays nothing now or later
			// and returns the existing state, or null for an unknown name. Unity instead makes a
			// copy of the state that starts when the others finish.
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			return GetState(animation, false);
		}

		public AnimationState PlayQueued(string animation) { return CrossFadeQueued(animation, 0f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		public void Stop()
		{
			foreach (AnimationState s in m_states) s.m_playing = false;
		}

		public void Stop(string name)
		{
			AnimationState s = GetState(name, false);
			if (s != null) s.m_playing = false;
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_states) s.m_startTime = Time.s_time;
		}

		public void Rewind(string name)
		{
			AnimationState s = GetState(name, false);
			if (s != null) s.m_startTime = Time.s_time;
		}

		/// <summary>
		/// Does nothing here; Unity applies the current animation state to the object.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
	}

	public partial struct AnimatorStateInfo
	{
		internal string m_name;
		internal float m_length;
		internal float m_normalizedTime;

		public bool IsName(string name) { return m_name == name || (m_name != null && m_name.EndsWith("." + name)); }
		public float length { get { return m_length; } }
		public float normalizedTime { get { return m_normalizedTime; } }
		/// <summary>
		/// These are string.GetHashCode values, not Animator.StringToHash values, and under .NET's
		/// randomized string hashing they can change between runs.
		/// </summary>
		public int fullPathHash { get { return (m_name ?? "").GetHashCode(); } }
		public int shortNameHash { get { return (m_name ?? "").GetHashCode(); } }
	}

	public partial class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		private readonly HashSet<string> m_triggers = new HashSet<string>();
		private readonly Dictionary<int, string> m_layerStates = new Dictionary<int, string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is bool b && b; }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public int GetInteger(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }

		public void Play(string stateName) { Play(stateName, 0, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		/// <summary>
		/// The normalized time is ignored and any negative layer maps to layer 0; Unity starts the
		/// state at that normalized time.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { m_layerStates[layer < 0 ? 0 : layer] = stateName; }

		public void StopPlayback() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string n;
			m_layerStates.TryGetValue(layerIndex, out n);
			// The length is always 0 and the normalized time always 1, so a state always reads as
			// finished; Unity reports the running state's real length and progress.
			return new AnimatorStateInfo { m_name = n, m_length = 0f, m_normalizedTime = 1f };
		}
	}
}
