/// <summary>
/// コールバックを null を気にせず呼ぶ拡張（callback.Call(...)）
/// </summary>
public static class ActionExtensions
{
	public static void Call(this System.Action action)
	{
		// An extension method can be invoked on a null delegate without throwing at the call site.
		// Null handling is left to Util.Action.Call.
		Soccer.Common.Util.Action.Call(action);
	}
	public static void Call<T>(this System.Action<T> action, T arg)
	{
		Soccer.Common.Util.Action.Call(action, arg);
	}
	public static void Call<T1, T2>(this System.Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		Soccer.Common.Util.Action.Call(action, arg1, arg2);
	}
	public static void Call<T1, T2, T3>(this System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
	{
		Soccer.Common.Util.Action.Call(action, arg1, arg2, arg3);
	}
}
