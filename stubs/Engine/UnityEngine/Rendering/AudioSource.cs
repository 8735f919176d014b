// Stand-in for UnityEngine.AudioSource: playback state only (no sound). A clip plays for its length in real time
// (forever when looping) unless stopped.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_PlayTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null)
					return false;
				if (loop)
					return true;
				return Time.unscaledTime - m_PlayTime < clip.length / (pitch != 0f ? System.Math.Abs(pitch) : 1f);
			}
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_PlayTime = Time.unscaledTime;
		}

		public void Stop() { m_Playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
