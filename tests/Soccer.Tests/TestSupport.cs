using System;
using System.Reflection;

namespace Soccer.Tests
{
	/// <summary>What the editor does for the tests: serialized fields are set before the object wakes.</summary>
	static class TestSupport
	{
		public static void SetField(object target, string name, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}
	}
}
