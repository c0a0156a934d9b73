// Unity stand-in: UnityEngine.Resources (the data files in Resources/ beside the program load as TextAsset; art and sound are not here: a blank
// material, texture, sprite or clip named after the path; a prefab is not here: null, as for a missing asset). Resources.Assets (not Unity API)
// is the host's hook: the placeholders that it puts in by path load as the editor's assets would.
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

		/// <summary>Placeholders for editor assets, by path (not Unity API; the player puts them in).</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (path != null && Assets.TryGetValue(path, out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return Blank(path, systemTypeInstance);
			return LoadText(path);
		}

		// missing art or sound: a blank one named after the path (a prefab or anything else stays null)
		static Object Blank(string path, Type type)
		{
			Object o = null;
			if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
			else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			else if (type == typeof(AudioClip)) o = new AudioClip();
			if (o != null) o.name = Path.GetFileName(path);
			return o;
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
			// Only text assets come back from a folder in this stub, and any other type gives an
			// empty array, unlike Unity, which returns every asset of that type under the folder.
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

		/// <summary>
		/// Nothing is freed in this stub and the operation is already done, unlike Unity, which
		/// unloads unreferenced assets in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
		public static void UnloadAsset(Object assetToUnload)
		{
			// Only a cached text asset is forgotten here, so the next Load of its path reads the
			// file again into a new object; any other asset is left as it is, unlike Unity, which
			// frees the asset's loaded data.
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
