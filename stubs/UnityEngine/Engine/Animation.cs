// Stand-in for UnityEngine animation (Animator, Animation, clips, curves): parameters and states are kept, nothing is animated; a state or clip with no frames here is over at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];
		public virtual AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }
	}

	public sealed class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController;

		public AnimatorOverrideController() { }

		AnimationClip Original(string name)
		{
			if (runtimeAnimatorController == null) return null;
			foreach (AnimationClip c in runtimeAnimatorController.animationClips) if (c != null && c.name == name) return c;
			return null;
		}
		// a clip of the controller, by its name: its override if one is set (only the controller's own clips can be overridden)
		public AnimationClip this[string name]
		{
			get
			{
				AnimationClip o;
				if (m_Overrides.TryGetValue(name, out o) && o != null) return o;
				return Original(name);
			}
			set { if (Original(name) != null) m_Overrides[name] = value; }
		}
		public override AnimationClip[] animationClips
		{
			get
			{
				if (runtimeAnimatorController == null) return new AnimationClip[0];
				AnimationClip[] r = runtimeAnimatorController.animationClips;
				for (int i = 0; i < r.Length; i++) if (r[i] != null) r[i] = this[r[i].name];
				return r;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_ShortNameHash;
		internal float m_NormalizedTime;

		public int shortNameHash { get { return m_ShortNameHash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return 0f; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		RuntimeAnimatorController m_Controller;
		int m_StateHash;
		float m_StateTime;
		public float speed = 1f;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		public AnimatorUpdateMode updateMode;

		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
		public bool isInitialized { get { return m_Controller != null && isActiveAndEnabled; } }
		/// <summary>
		/// Any controller counts as one layer in this stub, unlike Unity, which gives the
		/// controller's own layer count; the layer argument of Play is ignored.
		/// </summary>
		public int layerCount { get { return m_Controller != null ? 1 : 0; } }
		public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// a stable hash of the name (the same name gives the same id in every run)
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return (int)h;
			}
		}

		T Get<T>(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T); }

		public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		// a trigger stays set: no state machine runs here to use it
		public void SetTrigger(string name) { m_Parameters[StringToHash(name)] = true; }

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_StateHash = stateNameHash;
			m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		// no clip is played here: the current state has no length and has already reached its end
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_ShortNameHash = m_StateHash, m_NormalizedTime = Mathf.Max(1f, m_StateTime) };
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public int intParameter;
		public float floatParameter;
		public string stringParameter = "";
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length;

		public AnimationEvent[] events { get { return m_Events.ToArray(); } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
		public float time;
		public float speed = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		internal bool m_Playing;
	}

	// plays nothing: a clip runs for its length of game time (no length here, unless given) and then stops
	public sealed class Animation : Behaviour, IEnumerable<AnimationState>
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		float m_LastTime;
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.name == name) return s;
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null) m_States.Remove(old);
			m_States.Add(new AnimationState(clip, newName));
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
		public int GetClipCount() { return m_States.Count; }

		void Advance()
		{
			float dt = Time.time - m_LastTime;
			m_LastTime = Time.time;
			foreach (AnimationState s in m_States)
				if (s.m_Playing)
				{
					s.time += dt * s.speed;
					// Every clip stops at its length in this stub, unlike Unity, where a clip
					// whose wrap mode loops keeps playing.
					if (s.time >= s.length) { s.m_Playing = false; s.time = 0f; }
				}
		}

		public bool Play()
		{
			if (clip == null) return m_States.Count > 0 && Play(m_States[0].name);
			foreach (AnimationState s in m_States) if (s.clip == clip) return Play(s.name);
			return false;
		}
		public bool Play(string animation)
		{
			Advance();
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_States) { s.m_Playing = false; s.time = 0f; }
			state.m_Playing = state.length > 0f;
			return true;
		}
		public void Stop() { Advance(); foreach (AnimationState s in m_States) { s.m_Playing = false; s.time = 0f; } }
		public bool IsPlaying(string name) { Advance(); AnimationState s = this[name]; return s != null && s.m_Playing; }
		public bool isPlaying { get { Advance(); return m_States.Exists(s => s.m_Playing); } }

		public IEnumerator<AnimationState> GetEnumerator() { return m_States.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = (Keyframe[])value.Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); } }
		public int length { get { return m_Keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}

		// cubic Hermite between the keys, clamped to the first and last key outside them
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			Keyframe last = m_Keys[m_Keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 0;
			while (m_Keys[i + 1].time < time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
		}
	}
}
