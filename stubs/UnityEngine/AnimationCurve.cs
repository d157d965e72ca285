// Part of the engine stand-in: AnimationCurve, evaluated linearly between its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public partial class AnimationCurve
	{
		private readonly List<Keyframe> m_keys = new List<Keyframe>();

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) foreach (Keyframe k in keys) AddKey(k);
		}

		public Keyframe[] keys
		{
			get { return m_keys.ToArray(); }
			set { m_keys.Clear(); if (value != null) foreach (Keyframe k in value) AddKey(k); }
		}

		public int length { get { return m_keys.Count; } }

		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_keys.Count && m_keys[i].time < key.time) i++;
			// A key at a time that is already used is inserted next to the existing one; Unity's
			// AddKey adds nothing then and returns -1.
			m_keys.Insert(i, key);
			return i;
		}

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

		// Linear between keys; the first and last values hold outside them; 0 with no keys.
		public float Evaluate(float time)
		{
			if (m_keys.Count == 0) return 0f;
			if (time <= m_keys[0].time) return m_keys[0].value;
			Keyframe last = m_keys[m_keys.Count - 1];
			if (time >= last.time) return last.value;
			for (int i = 1; i < m_keys.Count; i++)
			{
				Keyframe a = m_keys[i - 1], b = m_keys[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * ((time - a.time) / span);
				}
			}
			return last.value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
