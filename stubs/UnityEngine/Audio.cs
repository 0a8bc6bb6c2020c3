// Stand-in for the Unity engine (UnityEngine): audio sources and the listener (silent, keeping their state).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		bool playing;
		float position, since;

		// from Play until Stop or Pause, or until the clip has run its length unless it loops
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || position + Time.GameTime - since >= clip.length))
				{
					playing = false;
					position = 0f;
				}
				return playing;
			}
		}

		// resumes after Pause, otherwise starts from the beginning
		public void Play()
		{
			if (isPlaying) position = 0f;
			playing = clip != null;
			since = Time.GameTime;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			position += Time.GameTime - since;
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
