// Unity stand-in: UnityEngine.PlayerPrefs, kept in the file playerprefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public sealed class PlayerPrefs
	{
		// key -> [type ("i", "f", "s"), value]
		static Dictionary<string, string[]> s_Prefs;
		static readonly object s_Lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (s_Prefs == null)
				{
					string path = FilePath;
					s_Prefs = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>()
						: new Dictionary<string, string[]>();
				}
				return s_Prefs;
			}
		}

		// drops the cache: the next read loads the file again
		internal static void Reload() { lock (s_Lock) s_Prefs = null; }

		static void Set(string key, string type, string value)
		{
			lock (s_Lock)
			{
				Prefs[key] = new[] { type, value };
				// Each change is written to the file at once in this stub, unlike Unity, which
				// keeps changes in memory until Save is called or the application quits.
				Save();
			}
		}

		static string Get(string key, string type)
		{
			lock (s_Lock)
			{
				string[] v;
				return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
			}
		}

		public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s", value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i");
			return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "f");
			return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }

		public static bool HasKey(string key)
		{
			lock (s_Lock) return Prefs.ContainsKey(key);
		}
		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (Prefs.Remove(key)) Save();
			}
		}
		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Prefs.Clear();
				Save();
			}
		}
		public static void Save()
		{
			lock (s_Lock)
			{
				if (s_Prefs == null) return;
				File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Prefs));
			}
		}
	}
}
