// Unity stand-in: UnityEngine.Resources (the data files in Resources/ beside the program load as TextAsset; a prefab, art or sound is not here: null, as for a missing asset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] s_Extensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".tsv", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, TextAsset> s_Loaded = new Dictionary<string, TextAsset>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static TextAsset LoadText(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			lock (s_Loaded)
			{
				TextAsset a;
				if (s_Loaded.TryGetValue(path, out a) && a != null) return a;
				foreach (string ext in s_Extensions)
				{
					string file = Path.Combine(Root, path + ext);
					if (!File.Exists(file)) continue;
					a = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
					s_Loaded[path] = a;
					return a;
				}
				return null;
			}
		}

		public static Object Load(string path) { return LoadText(path); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			return LoadText(path);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> r = new List<Object>();
			string dir = Path.Combine(Root, path ?? "");
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return r.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string f in files)
			{
				if (Array.IndexOf(s_Extensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
				string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
				TextAsset a = LoadText(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
				if (a != null) r.Add(a);
			}
			return r.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
		public static void UnloadAsset(Object assetToUnload)
		{
			lock (s_Loaded)
			{
				foreach (KeyValuePair<string, TextAsset> p in s_Loaded)
					if (ReferenceEquals(p.Value, assetToUnload)) { s_Loaded.Remove(p.Key); break; }
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text ?? "")) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
		public string text
		{
			get
			{
				using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), System.Text.Encoding.UTF8, true))
					return r.ReadToEnd();
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }

		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(asm))
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}
		static Type[] SafeTypes(System.Reflection.Assembly asm)
		{
			try { return asm.GetTypes(); }
			catch (System.Reflection.ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
		}
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.FillNulls(so, 0);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public struct LayerMask
	{
		// the built-in layers; the project's own layer names live in its editor settings, which are not here
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? "" : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) m |= 1 << l;
			}
			return m;
		}
	}
}
