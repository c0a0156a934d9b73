// Unity stand-in: UnityEngine.Application (levels through EngineLoop; paths on this machine; OpenURL only prints).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
		Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
		Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
		ChineseTraditional = 41, Unknown = 42
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel = -1;

		public static event LogCallback logMessageReceived;
		[Obsolete("use logMessageReceived")]
		public static void RegisterLogCallback(LogCallback handler) { s_Registered = handler; }
		static LogCallback s_Registered;

		// messages logged on another thread reach the handlers on the main thread, at the next frame (as in Unity)
		static readonly System.Collections.Concurrent.ConcurrentQueue<Tuple<string, string, LogType>> s_Queued = new System.Collections.Concurrent.ConcurrentQueue<Tuple<string, string, LogType>>();

		internal static void RaiseQueuedLogs()
		{
			Tuple<string, string, LogType> m;
			while (s_Queued.TryDequeue(out m)) RaiseLog(m.Item1, m.Item2, m.Item3);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (!EngineLoop.OnMainThread)
			{
				s_Queued.Enqueue(Tuple.Create(condition, stackTrace, type));
				return;
			}
			// Unity catches what a handler throws: it is printed, and reaches neither the handlers nor the caller of Debug.Log
			foreach (LogCallback h in new[] { logMessageReceived, s_Registered })
			{
				if (h == null) continue;
				try { h(condition, stackTrace, type); }
				catch (Exception e) { Console.Out.WriteLine("Exception: " + e); }
			}
		}

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static int levelCount { get { return EngineLoop.Levels.Length; } }
		public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }
		public static void LoadLevel(int index) { EngineLoop.LoadLevel(EngineLoop.Levels[index]); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			// The level loads at once and the operation comes back finished. Unity loads over
			// later frames, with isDone false until then.
			EngineLoop.LoadLevel(levelName);
			return new AsyncOperation { m_IsDone = true };
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineLoop.Levels[index]); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineLoop.QuitRequested = true;
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.0f3"; } }
		/// <summary>
		/// This is fixed here, whereas Unity reports the device's actual connection, NotReachable
		/// when offline.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					case "iv": return SystemLanguage.English;
					case "ko": return SystemLanguage.Korean;
					case "zh": return SystemLanguage.Chinese;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// env UNITY_PERSISTENT_DATA_PATH, else <temp>/soccer-player
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "soccer-player");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
	}
}
