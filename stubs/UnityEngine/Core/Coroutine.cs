// Unity stand-in: UnityEngine.Coroutine and the yield instructions (the frame loop resumes them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil;
		public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Unity reports fractional progress, and a scene load with allowSceneActivation false
		/// stops at 0.9. Here progress is only 0 or 1, and allowSceneActivation and priority are
		/// only stored.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		int m_YieldFrame;
		bool m_YieldInEndOfFrame;
		float m_ResumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal void Stop() { m_Done = true; m_Stack.Clear(); }

		internal bool WaitsForEndOfFrame { get { return m_Wait is WaitForEndOfFrame; } }

		// true when the thing it waits for is over
		internal bool Ready(bool endOfFrame)
		{
			if (m_Done) return false;
			if (m_Wait is WaitForEndOfFrame) return endOfFrame && (Time.frameCount > m_YieldFrame || !m_YieldInEndOfFrame);
			if (endOfFrame) return false;
			if (Time.frameCount <= m_YieldFrame) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeTime;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
			if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
			if (m_Wait != null)
			{
				// another awaitable (a download...) that tells when it is done
				System.Reflection.PropertyInfo p = m_Wait.GetType().GetProperty("isDone");
				// Unity treats a yielded object it does not know, even one with an isDone
				// property, like null and resumes on the next frame. This stub waits until isDone
				// reads true.
				if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(m_Wait);
			}
			return true;
		}

		// runs the routine to its next yield
		internal void Step()
		{
			while (!m_Done)
			{
				if (m_Stack.Count == 0) { m_Done = true; return; }
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Stop();
					EngineLoop.Report(e);
					return;
				}
				if (m_Done) return;
				if (!moved) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				m_Wait = y;
				m_YieldFrame = Time.frameCount;
				m_YieldInEndOfFrame = EngineLoop.s_InEndOfFrame;
				if (y is WaitForSeconds) m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}
	}
}
