// Stand-in for UnityEngine.ParticleSystem and the legacy ParticleAnimator: settings and the play state are kept; no particle is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		float m_PlayTime;
		public float duration = 5f;
		public bool loop = true;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float gravityModifier;

		// a system that does not loop stops once its duration has passed
		public bool isPlaying { get { return m_Playing && (loop || Time.time - m_PlayTime < duration); } }
		public bool IsAlive(bool withChildren = true) { return isPlaying || m_Paused; }

		public void Play(bool withChildren = true)
		{
			if (!m_Paused) m_PlayTime = Time.time;
			m_Playing = true;
			m_Paused = false;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
		}
		public void Stop(bool withChildren = true)
		{
			m_Playing = m_Paused = false;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
		}
		public void Pause(bool withChildren = true)
		{
			if (isPlaying) m_Paused = true;
			m_Playing = false;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false);
		}
		public void Clear(bool withChildren = true) { }

		List<ParticleSystem> Children()
		{
			List<ParticleSystem> r = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
			r.Remove(this);
			return r;
		}
	}

	public sealed class ParticleAnimator : Component { }
}
