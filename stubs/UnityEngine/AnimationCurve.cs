// Stand-in for the Unity engine (UnityEngine): animation curves.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		float m_time, m_value;

		public Keyframe(float time, float value) { m_time = time; m_value = value; }

		public float time { get { return m_time; } }
		public float value { get { return m_value; } }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) foreach (Keyframe k in keys) AddKey(k);
		}

		public int length { get { return keys.Count; } }

		public Keyframe this[int index] { get { return keys[index]; } }

		// keeps the keys sorted by time; -1 when a key at that time exists
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < keys.Count && keys[i].time < key.time) i++;
			if (i < keys.Count && keys[i].time == key.time) return -1;
			keys.Insert(i, key);
			return i;
		}

		// linear between keys, clamped to the first and last value outside them
		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Count; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Count - 1].value;
		}
	}
}
