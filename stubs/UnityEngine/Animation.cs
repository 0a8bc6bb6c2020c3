// Stand-in for the Unity engine (UnityEngine): animation playback (no poses, only states and their timing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode = WrapMode.Once;

		Dictionary<string, AnimationState> states;
		Animation statesOwner;

		// the states of this component (a copied component gets copies of its own)
		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null || !ReferenceEquals(statesOwner, this))
				{
					Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
					if (states != null)
						foreach (KeyValuePair<string, AnimationState> entry in states) copy[entry.Key] = entry.Value.CopyFor(this);
					states = copy;
					statesOwner = this;
				}
				return states;
			}
		}

		// any clip name gives a state, made on first use
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!States.TryGetValue(name, out state)) States[name] = state = new AnimationState(this, name);
				return state;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return name != null && States.TryGetValue(name, out state) && state.IsPlaying;
		}

		public void CrossFade(string name) { CrossFade(name, 0.3f); }

		// plays the clip and stops the others of its layer (the fade itself is not modelled)
		public void CrossFade(string name, float fadeLength)
		{
			AnimationState target = this[name];
			foreach (AnimationState state in States.Values)
				if (state != target && state.layer == target.layer) state.Stop();
			target.Play();
		}

		public void Stop()
		{
			foreach (AnimationState state in States.Values) state.Stop();
		}
	}

	public class AnimationState
	{
		Animation animation;
		internal readonly string name;
		float m_length = 1f, m_speed = 1f, m_time, lastLook;
		bool hasWrapMode, playing;
		WrapMode m_wrapMode;

		public int layer;

		internal AnimationState(Animation animation, string name) { this.animation = animation; this.name = name; }

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.animation = owner;
			return copy;
		}

		// seconds; 1 unless set
		public float length { get { return m_length; } internal set { Advance(); m_length = value; } }

		public float speed { get { return m_speed; } set { Advance(); m_speed = value; } }

		public float time { get { Advance(); return m_time; } set { Advance(); m_time = value; } }

		// the Animation's unless set on the state
		public WrapMode wrapMode
		{
			get { return hasWrapMode ? m_wrapMode : animation.wrapMode; }
			set { Advance(); m_wrapMode = value; hasWrapMode = true; }
		}

		internal bool IsPlaying { get { Advance(); return playing; } }

		internal void Play()
		{
			Advance();
			if (playing) return;
			playing = true;
			m_time = m_speed < 0f ? m_length : 0f;
		}

		internal void Stop()
		{
			Advance();
			playing = false;
			m_time = 0f;
		}

		// brings time up to the game clock: Once stops at the end, ClampForever holds there, Loop wraps
		void Advance()
		{
			float now = Time.GameTime;
			if (playing && now > lastLook)
			{
				m_time += (now - lastLook) * m_speed;
				WrapMode mode = wrapMode;
				if (mode == WrapMode.Loop)
				{
					if (m_length > 0f) { m_time %= m_length; if (m_time < 0f) m_time += m_length; }
				}
				else if (mode == WrapMode.ClampForever) m_time = Math.Max(0f, Math.Min(m_length, m_time));
				else if (m_time >= m_length || m_time < 0f) { playing = false; m_time = 0f; }
			}
			lastLook = now;
		}
	}
}
