// Unity stand-in: the frame loop that Unity's player runs (not Unity API; used by stubs/UnityPlayer and the tests).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Seconds a frame lasts (unscaled).</summary>
		public static float FrameDelta = 1f / 30f;
		/// <summary>Scene names by build index; [0] is the first scene.</summary>
		public static string[] Levels = { "Common" };
		/// <summary>Raised by Application.LoadLevel after the objects not kept by DontDestroyOnLoad are destroyed; the handler builds the scene.</summary>
		public static event Action<string> LevelLoading;
		public static event Action AfterUpdate;
		public static event Action BeforeLateUpdate;
		/// <summary>Raised once at the end of each frame with the frame's deltaTime.</summary>
		public static event Action<float> Tick;
		/// <summary>The last exception thrown by a message, coroutine, Invoke or hook.</summary>
		public static Exception LastException;
		/// <summary>Called with each such exception after it is logged; when it answers true, Frame throws it at the end of the frame (the loop stops).</summary>
		public static Func<Exception, bool> OnException;
		/// <summary>Set by Application.Quit; Run stops there.</summary>
		public static bool QuitRequested;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static bool s_InFrame;
		internal static bool s_InEndOfFrame;
		static int s_Suspend;
		static string s_PendingLevel;
		static Exception s_Stop;

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public float Repeat;
			public bool Cancelled;
		}

		// ---- the loop ----
		public static void Reset()
		{
			s_MainThread = Environment.CurrentManagedThreadId;
			s_Suspend = 0;
			// an OnDestroy may make new objects: they go too
			for (int pass = 0; pass < 10 && s_Objects.Count > 0; pass++)
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_PendingLevel = null;
			s_Stop = null;
			s_InFrame = s_InEndOfFrame = false;
			LastException = null;
			QuitRequested = false;
			Time.Reset();
			// what the game or a test may have changed: no touch or click, the screen, gravity and volume as at start
			Input.Reset();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			AudioListener.volume = 1f;
			RenderTexture.active = null;
			PlayerPrefs.Reload();
			Application.s_LoadedLevelName = "";
			Application.s_LoadedLevel = -1;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// the thread that runs the frames (the first to call Frame or Reset)
		static int s_MainThread;
		internal static bool OnMainThread
		{
			get { return s_MainThread == 0 || s_MainThread == Environment.CurrentManagedThreadId; }
		}

		public static void Frame()
		{
			s_MainThread = Environment.CurrentManagedThreadId;
			s_InFrame = true;
			try
			{
				Application.RaiseQueuedLogs();
				Time.s_FrameCount++;
				// Each frame advances time by FrameDelta whatever the wall clock did. Unity's
				// player measures the real time between frames.
				Time.s_UnscaledDeltaTime = FrameDelta;
				Time.s_DeltaTime = Math.Min(FrameDelta, Time.maximumDeltaTime) * Time.timeScale;
				Time.s_UnscaledTime += FrameDelta;
				Time.s_Time += Time.s_DeltaTime;
				// No FixedUpdate message is sent, and fixed time just follows time. Unity's player
				// runs physics and FixedUpdate in fixedDeltaTime steps, zero or more times before
				// each Update.
				Time.s_FixedTime = Time.s_Time;

				ProcessDestroys(); // what was destroyed between frames (a second singleton in its Awake...) gets no Start
				RunStarts();
				RunMessage("Update");
				Raise(AfterUpdate);
				RunInvokes();
				RunCoroutines(false);
				Raise(BeforeLateUpdate);
				RunMessage("LateUpdate");
				s_InEndOfFrame = true;
				RunCoroutines(true);
				s_InEndOfFrame = false;
				ProcessDestroys();
				if (s_PendingLevel != null)
				{
					string level = s_PendingLevel;
					s_PendingLevel = null;
					DoLoadLevel(level);
				}
				if (Tick != null)
				{
					try { Tick(Time.deltaTime); }
					catch (Exception e) { Report(e); }
				}
			}
			finally
			{
				s_InFrame = s_InEndOfFrame = false;
			}
			if (s_Stop != null)
			{
				Exception e = s_Stop;
				s_Stop = null;
				ExceptionDispatchInfo.Capture(e).Throw();
			}
		}

		static void Raise(Action a)
		{
			if (a == null) return;
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			LastException = e;
			Debug.LogException(e);
			if (OnException != null && OnException(e) && s_Stop == null) s_Stop = e;
		}

		static void RunStarts()
		{
			// a Start may add objects whose Start runs in the same pass
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.enabled || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					Messages.Call(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || mb.m_Destroyed || !mb.enabled || !mb.m_GameObject.activeInHierarchy) continue;
				Messages.Call(mb, message);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed) { c.Stop(); continue; }
				if (c.Ready(endOfFrame)) c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled) continue;
				if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
				if (Time.time < e.Time) continue;
				if (e.Repeat > 0f) e.Time += e.Repeat; else e.Cancelled = true;
				if (!Messages.Call(e.Owner, e.Method))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
			}
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		static void ProcessDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = new List<Object>();
				for (int i = s_Destroys.Count - 1; i >= 0; i--)
				{
					if (s_Destroys[i].Value > Time.time) continue;
					due.Insert(0, s_Destroys[i].Key);
					s_Destroys.RemoveAt(i);
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		// ---- objects ----
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> AllObjects() { return s_Objects; }
		internal static List<Coroutine> Coroutines() { return new List<Coroutine>(s_Coroutines); }
		internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in s_Objects)
			{
				if (go.transform.m_Parent != null || go.m_Destroyed) continue;
				if (go.transform == t) return i;
				i++;
			}
			return -1;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// while an Instantiate builds its clone, the new components get no message yet
		internal static void Suspend() { s_Suspend++; }
		internal static void Resume() { s_Suspend--; }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) s_Behaviours.Add(mb);
			Behaviour b = c as Behaviour;
			if (b == null || s_Suspend > 0 || !c.m_GameObject.activeInHierarchy) return;
			Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Messages.Call(b, "Awake");
			}
			if (b.enabled && !b.m_Destroyed && !b.m_Enabled_Called && b.m_GameObject.activeInHierarchy)
				EnableBehaviour(b);
		}

		internal static void EnableBehaviour(Behaviour b)
		{
			b.m_Enabled_Called = true;
			Messages.Call(b, "OnEnable");
		}

		internal static void DisableBehaviour(Behaviour b)
		{
			b.m_Enabled_Called = false;
			Messages.Call(b, "OnDisable");
		}

		// the object has become active in the hierarchy: Awake and OnEnable down the tree
		internal static void Activate(GameObject go)
		{
			if (s_Suspend > 0 || go.m_Destroyed || !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.m_Destroyed && go.activeInHierarchy) Wake(b);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (go.activeInHierarchy) Activate(child.m_GameObject);
		}

		// the object becomes inactive in the hierarchy: OnDisable down the tree, its coroutines stop
		internal static void Deactivate(GameObject go)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.m_Destroyed) continue;
				if (b.m_Enabled_Called) DisableBehaviour(b);
				StopCoroutines(b);
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.m_GameObject);
		}

		static void StopCoroutines(Behaviour b)
		{
			foreach (Coroutine co in s_Coroutines) if (co.m_Owner == b) co.Stop();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform && c.m_GameObject != null && !c.m_GameObject.m_Destroyed)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c);
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
				return;
			}
			ScriptableObject so = obj as ScriptableObject;
			if (so != null)
			{
				Messages.Call(so, "OnDisable");
				Messages.Call(so, "OnDestroy");
			}
			obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.m_Enabled_Called) DisableBehaviour(b);
				StopCoroutines(b);
				if (b.m_Awoken) Messages.Call(b, "OnDestroy");
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Remove(mb);
				foreach (InvokeEntry e in s_Invokes) if (e.Owner == mb) e.Cancelled = true;
			}
			c.m_Destroyed = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes) if (e.Owner == owner && (method == null || e.Method == method)) e.Cancelled = true;
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes) if (!e.Cancelled && e.Owner == owner && (method == null || e.Method == method)) return true;
			return false;
		}

		// ---- levels ----
		internal static void LoadLevel(string name)
		{
			if (s_InFrame) s_PendingLevel = name;
			else DoLoadLevel(name);
		}

		static void DoLoadLevel(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			Application.s_LoadedLevelName = name;
			Application.s_LoadedLevel = Array.IndexOf(Levels, name);
			Time.s_LevelLoadTime = Time.s_Time;
			if (LevelLoading != null)
			{
				try { LevelLoading(name); }
				catch (Exception e) { Report(e); }
			}
		}
	}
}
