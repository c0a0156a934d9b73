// Unity stand-in: Instantiate's copy of a GameObject tree with its components and their serialized fields (references inside the tree point at the clones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the [Serializable] and [NonSerialized] marks are what Unity's serializer reads

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;
		const int MaxDepth = 7; // Unity's serialization depth limit: no class instance is nested deeper

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
			EngineLoop.Suspend();
			GameObject root;
			try
			{
				root = CreateTree(srcGo, map, pairs);
				foreach (KeyValuePair<Object, Object> p in pairs) CopyFields(p.Key, p.Value, map, 0);
				root.m_Name = srcGo.m_Name + "(Clone)";
				Transform rt = root.transform, st = srcGo.transform;
				if (parent != null)
				{
					rt.m_Parent = parent;
					parent.m_Children.Add(rt);
					if (worldSpace && position == null)
					{
						rt.position = st.position;
						rt.rotation = st.rotation;
					}
				}
				else if (st.m_Parent != null)
				{
					rt.position = st.position;
					rt.rotation = st.rotation;
				}
				if (position != null) rt.position = position.Value;
				if (rotation != null) rt.rotation = rotation.Value;
			}
			finally
			{
				EngineLoop.Resume();
			}
			if (root.activeInHierarchy) EngineLoop.Activate(root);
			return map[original];
		}

		static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
		{
			GameObject go = new GameObject(src.m_Name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Object, Object>(c, n));
				if (!(n is Transform)) EngineLoop.ComponentAdded(n);
			}
			Transform t = go.transform;
			foreach (Transform child in src.transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cg = CreateTree(child.m_GameObject, map, pairs);
				cg.transform.m_Parent = t;
				t.m_Children.Add(cg.transform);
			}
			return go;
		}

		static Object CloneAsset(Object original)
		{
			Type type = original.GetType();
			// an asset with no parameterless constructor (Material) starts from its copy constructor
			bool plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			Object n = (Object)(plain ? Activator.CreateInstance(type, true) : Activator.CreateInstance(type, new object[] { original }));
			CopyFields(original, n, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
			n.m_Name = original.m_Name + "(Clone)";
			return n;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
					if (!engine && !Serialized(f)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					if (v == null && !engine) { f.SetValue(dst, Blank(f.FieldType, depth)); continue; }
					object c;
					if (!CloneValue(v, map, depth, engine, out c)) continue;
					f.SetValue(dst, c);
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.Assembly == s_Engine || (IsSerializable(t) && Game(t));
		}

		static bool IsSerializable(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }
		// the game's (and its plug-ins') types: Unity serializes no [Serializable] type of the .NET library
		static bool Game(Type t) { return t.Assembly != s_Engine && (t.Namespace == null || !t.Namespace.StartsWith("System")); }

		// Unity's serializer leaves a serialized field null only for an Object reference: a string is "", an array or List empty,
		// a [Serializable] class a new instance (so down to the depth limit); AddComponent and the player's scene give the same
		internal static void FillNulls(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && Game(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !Serialized(f)) continue;
					object v = f.GetValue(o);
					if (v == null) f.SetValue(o, Blank(f.FieldType, depth));
					else if (f.FieldType.IsValueType && !f.FieldType.IsEnum && Game(f.FieldType))
					{
						FillNulls(v, depth + 1);
						f.SetValue(o, v);
					}
				}
		}

		static object Blank(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType) return Activator.CreateInstance(t); // List<T>, the only generic type serialized
			if (typeof(Object).IsAssignableFrom(t) || !IsSerializable(t) || depth >= MaxDepth) return null;
			object n = New(t);
			if (Game(t)) FillNulls(n, depth + 1);
			return n;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static bool Element(Type t)
		{
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return SerializableType(t);
		}

		// false: leave the new object's own value
		static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, bool engine, out object result)
		{
			result = v;
			if (v == null) return true;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return true;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			if (v is Delegate) return false;
			if (depth >= MaxDepth) return false;
			Array a = v as Array;
			if (a != null)
			{
				if (typeof(Delegate).IsAssignableFrom(t.GetElementType())) return false;
				Array n = (Array)a.Clone();
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++)
					{
						object e;
						if (CloneValue(a.GetValue(i), map, depth + 1, engine, out e)) n.SetValue(e, i);
					}
				result = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return false;
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					object e;
					n.Add(CloneValue(item, map, depth + 1, engine, out e) ? e : null);
				}
				result = n;
				return true;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == s_Engine || t.IsPrimitive) return true;
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, box, map, depth + 1);
				result = box;
				return true;
			}
			if (IsSerializable(t) || t.Assembly == s_Engine)
			{
				object n = New(t);
				CopyFields(v, n, map, depth + 1);
				result = n;
				return true;
			}
			return engine;
		}
	}
}
