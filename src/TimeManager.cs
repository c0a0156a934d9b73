/*
 * Wraps Unity's time scale so 3D time can be frozen and later restored. StopTimeScale saves the
 * current scale and sets it to 0. ResetTimeScaleFromStop puts the saved scale back, and UI time
 * keeps running through unscaled deltas.
 */
using UnityEngine;

/// <summary>
/// 時間の管理。3D(試合)の経過時間はtimeScaleの影響を受け、アクションスキル演出中などは止める(StopTimeScale)。
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
	private bool m_IsStopped = false;
	// 止める前のtimeScale
	private float m_TimeScaleBeforeStop = 1.0f;

	// 3Dの経過時間（止めている間は0）
	public float DeltaTime3D { get { return Time.deltaTime; } }
	// UIの経過時間（止めていても進む）
	public float DeltaTimeUI { get { return Time.unscaledDeltaTime; } }
	// 実時間の経過時間
	public float RealTimeSpan { get { return Time.unscaledDeltaTime; } }

	public float TimeScale { get { return Time.timeScale; } }

	public bool IsStopped()
	{
		return m_IsStopped;
	}

	public void SetTimeScale(float timeScale)
	{
		Time.timeScale = timeScale;
	}

	public void StopTimeScale()
	{
		if (!m_IsStopped)
		{
			// The scale is saved only on the first stop, so calling stop twice does not record 0.
			// For example, with 1.5, stop, stop and reset give 1.5 again.
			m_TimeScaleBeforeStop = Time.timeScale;
		}
		m_IsStopped = true;
		Time.timeScale = 0f;
	}

	public void ResetTimeScaleFromStop()
	{
		if (m_IsStopped)
		{
			// Resetting without a stop leaves the current scale alone.
			Time.timeScale = m_TimeScaleBeforeStop;
		}
		m_IsStopped = false;
	}
}
