/*
 * Runs actions at once while the app is in the foreground and queues them while it is paused. When
 * Unity reports a resume, the queue runs in order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// アプリが前面にある時に処理を行う（中断中なら復帰まで待つ）
/// </summary>
public class OnApplicationPauseHelper : Singleton<OnApplicationPauseHelper>
{
	private bool m_IsPaused = false;
	private readonly List<Action> m_Pending = new List<Action>();

	public void PerformFocusedAction(Action action)
	{
		if (m_IsPaused)
		{
			m_Pending.Add(action);
		}
		else
		{
			Soccer.Common.Util.Action.Call(action);
		}
	}

	void OnApplicationPause(bool pause)
	{
		m_IsPaused = pause;
		if (!pause)
		{
			var actions = new List<Action>(m_Pending);
			m_Pending.Clear();
			actions.ForEach(a => a());
		}
	}
}
