// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: settings and the play state are kept; no sound is played.
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// length is a writable field in this stub; in Unity, AudioClip.length is read-only.
		/// </summary>
		public float length;
		public bool preloadAudioData = true;
		public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

		public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
		public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	// a clip "plays" for its length in real time (or until stopped when it loops)
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_Start, m_PausedAt;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public float dopplerLevel = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public AudioMixerGroup outputAudioMixerGroup;

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || clip == null) return false;
				if (loop) return true;
				float p = Mathf.Abs(pitch);
				return Time.unscaledTime - m_Start < (p > 0f ? clip.length / p : float.PositiveInfinity);
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { m_Playing = true; m_Paused = false; m_Start = Time.unscaledTime + delay; }
		public void Stop() { m_Playing = m_Paused = false; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.unscaledTime; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Time.unscaledTime - m_PausedAt; } }
	}
}
