/*
 * Turns action arguments into a WWWForm and guards callback calls; CallMatch also stores a match
 * reply in SceneData first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// Ajax*Controller のアクション用: 引数から送信フォームを作り, 結果を渡す
	/// </summary>
	public static class AjaxForm
	{
		/// <summary>
		/// 名前, 値, 名前, 値... からフォームを作る. bool は 1/0, ExtUserCardId は cardId:userId, リストはカンマ区切り, null は送らない
		/// </summary>
		public static WWWForm Create(params object[] nameValues)
		{
			WWWForm form = new WWWForm();
			// Walks name-value pairs, and a trailing name with no value is ignored; for example,
			// ("a", 1, "b", null, "c") gives only a=1.
			for (int i = 0; i + 1 < nameValues.Length; i += 2)
			{
				if (nameValues[i + 1] != null)
				{
					form.AddField((string)nameValues[i], ToField(nameValues[i + 1]));
				}
			}
			return form;
		}

		public static string ToField(object value)
		{
			// The string check before IEnumerable keeps text from being split into characters.
			// List items recurse, so a null item becomes an empty entry.
			if (value is bool)
			{
				return (bool)value ? "1" : "0";
			}
			if (value is Enum)
			{
				return Convert.ToInt64(value).ToString();
			}
			if (value is Soccer.UIScene.ExtUserCardId)
			{
				return ((Soccer.UIScene.ExtUserCardId)value).toExtString();
			}
			if (value is IEnumerable && !(value is string))
			{
				List<string> items = new List<string>();
				foreach (object item in (IEnumerable)value)
				{
					items.Add(ToField(item));
				}
				return string.Join(",", items.ToArray());
			}
			// InvariantCulture keeps numbers free of locale formatting; for example, 1.5 stays
			// "1.5".
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static void Call<T>(Action<T> callback, T value)
		{
			if (callback != null)
			{
				callback(value);
			}
		}

		/// <summary>
		/// 試合開始の応答: 呼び出し元と試合シーンが読む SceneData に置いてから渡す
		/// </summary>
		public static void CallMatch(Action<GameMatchModel.Param> callback, GameMatchModel.Param match)
		{
			Singleton<DataManager>.I.SceneData.GameMatchModel = match;
			Call(callback, match);
		}
	}
}
