// Unity stand-in: finds and calls the message methods (Awake, Update, SendMessage targets...) by name, on any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		// a method of that name with the given number of parameters (-1: none or one), the most derived first
		internal static MethodInfo Find(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			MethodInfo found;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out found)) return found;
			}
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (paramCount >= 0 ? n == paramCount : n <= 1)
					{
						if (found == null || n == 0) found = m;
					}
				}
			}
			lock (s_Cache) s_Cache[key] = found;
			return found;
		}

		// for SendMessage / StartCoroutine(string, value): the one-parameter form when a value is given
		internal static MethodInfo Find(Type type, string name, object value)
		{
			MethodInfo m = value != null ? Find(type, name, 1) : null;
			return m ?? Find(type, name, 0) ?? Find(type, name, 1);
		}

		// calls the message; an exception is reported and the loop goes on; a returned IEnumerator runs as a coroutine
		internal static void Invoke(Object target, MethodInfo m, object[] args)
		{
			if (m.GetParameters().Length == 1 && args == null) args = new object[] { null };
			object r;
			try
			{
				r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
				return;
			}
			IEnumerator routine = r as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null) mb.StartCoroutine(routine);
		}

		internal static bool Call(Object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			Invoke(target, m, null);
			return true;
		}
	}
}
