/*
 * Static helpers that invoke optional callbacks taking zero to three arguments.
 */
namespace Soccer.Common.Util
{
	/// <summary>
	/// コールバック呼び出しの補助。nullなら何もしない。CallOnceは呼んだ後に参照をnullにして二重呼び出しを防ぐ。
	/// </summary>
	public class Action
	{
		/// <summary>
		/// Only derived classes can construct it; every member is static.
		/// </summary>
		protected Action()
		{
		}

		public static void Call(System.Action action)
		{
			if (action != null) action();
		}
		public static void Call<T>(System.Action<T> action, T arg)
		{
			if (action != null) action(arg);
		}
		public static void Call<T1, T2>(System.Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			if (action != null) action(arg1, arg2);
		}
		public static void Call<T1, T2, T3>(System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action != null) action(arg1, arg2, arg3);
		}

		public static void CallOnce(ref System.Action action)
		{
			var a = action;
			// Clearing before the call means a callback that assigns a new handler to the same
			// variable keeps it instead of having it wiped.
			action = null;
			Call(a);
		}
		public static void CallOnce<T>(ref System.Action<T> action, T arg)
		{
			var a = action;
			action = null;
			Call(a, arg);
		}
		// 溜めたコールバックを全て呼んで空にする
		public static void CallOnce<T>(ref System.Collections.Generic.List<System.Action<T>> actions, T arg)
		{
			var list = actions;
			// A fresh list is swapped in first, so callbacks added while the loop runs wait for
			// the next call.
			actions = new System.Collections.Generic.List<System.Action<T>>();
			foreach (var a in list) Call(a, arg);
		}
		public static void CallOnce<T1, T2>(ref System.Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			var a = action;
			action = null;
			Call(a, arg1, arg2);
		}
		public static void CallOnce<T1, T2, T3>(ref System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			var a = action;
			action = null;
			Call(a, arg1, arg2, arg3);
		}
	}
}
