/*
 * Attaches a label string to enum members and maps a label back to its member by reflection.
 */
using System;
using System.Reflection;

namespace Soccer.Common
{
	/// <summary>
	/// enumの値にサーバーの文字列(ラベル)を付ける
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class LabeledEnumAttribute : Attribute
	{
		public string Label { get; private set; }

		public LabeledEnumAttribute(string label)
		{
			Label = label;
		}

		// ラベルからenumの値（無ければ既定値）
		public static T ToEnum<T>(string label) where T : struct
		{
			// An enum's public static fields are its members; the first one whose label equals the
			// string wins, and no match returns default(T), the value 0.
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				var attr = (LabeledEnumAttribute)GetCustomAttribute(field, typeof(LabeledEnumAttribute));
				if (attr != null && attr.Label == label)
				{
					return (T)field.GetValue(null);
				}
			}
			return default(T);
		}
	}
}
