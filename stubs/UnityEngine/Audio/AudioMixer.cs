// Stand-in for UnityEngine.Audio (AudioMixer, groups, snapshots): names and exposed values are kept; no sound is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, AudioMixerGroup> m_Groups = new Dictionary<string, AudioMixerGroup>();

		// the stand-in mixer has every snapshot and group that is asked for
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			if (!m_Snapshots.TryGetValue(name, out s)) m_Snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			AudioMixerGroup g;
			if (!m_Groups.TryGetValue(subPath, out g)) m_Groups[subPath] = g = new AudioMixerGroup { name = subPath, audioMixer = this };
			return new[] { g };
		}

		/// <summary>
		/// This always returns true here. Unity returns false when no parameter of that name is
		/// exposed.
		/// </summary>
		public bool SetFloat(string name, float value) { m_Floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_Floats.TryGetValue(name, out value); }
		public bool ClearFloat(string name) { return m_Floats.Remove(name); }
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public void TransitionTo(float timeToReach) { }
	}
}
