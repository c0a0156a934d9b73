// DOTween stand-in: DG.Tweening.Sequence, tweens and callbacks placed on one timeline and played by it.
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		/// <summary>False while Complete(false) runs: the callbacks inside the sequence are then skipped.</summary>
		internal static bool s_NestedCallbacks = true;

		sealed class Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		// ordered by start time (stable), so that a later tween on the same value takes over from an earlier one
		readonly List<Item> m_Items = new List<Item>();
		float m_LastInsertTime;
		int m_LoopIndex;

		internal Sequence()
		{
			// Render plays the timeline by raw time and never reads easeType, so an ease set on a
			// sequence has no effect here, while DOTween eases a sequence's whole timeline.
			easeType = Ease.Linear;
		}

		public Sequence Append(Tween t)
		{
			return Insert(duration, t, true);
		}

		public Sequence Join(Tween t)
		{
			// Join starts at the time of the last Append or Join, or at 0 after a Prepend; Insert,
			// intervals and callbacks leave that time as it is, unlike DOTween, whose Join follows
			// whatever tween, callback or interval was added last.
			return Insert(m_LastInsertTime, t, true);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			return Insert(atPosition, t, false);
		}

		public Sequence Prepend(Tween t)
		{
			if (!Nest(t)) return this;
			float shift = t.delay + t.FullDuration;
			foreach (Item item in m_Items) item.start += shift;
			duration += shift;
			m_Items.Insert(0, new Item { start = t.delay, tween = t });
			m_LastInsertTime = 0f;
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			foreach (Item item in m_Items) item.start += interval;
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return InsertCallback(duration, callback);
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			if (callback == null) return this;
			Add(new Item { start = atPosition, callback = callback });
			if (atPosition > duration) duration = atPosition;
			return this;
		}

		Sequence Insert(float atPosition, Tween t, bool setInsertTime)
		{
			if (!Nest(t)) return this;
			if (setInsertTime) m_LastInsertTime = atPosition;
			float start = atPosition + t.delay;
			Add(new Item { start = start, tween = t });
			if (start + t.FullDuration > duration) duration = start + t.FullDuration;
			return this;
		}

		/// <summary>Takes the tween over from the manager (a tween plays in one sequence at most, endless loops count once).</summary>
		bool Nest(Tween t)
		{
			if (t == null || !t.active || t.sequenceParent != null || t == this) return false;
			t.sequenceParent = this;
			t.isPlaying = true;
			if (t.loops < 0) t.loops = 1;
			return true;
		}

		void Add(Item item)
		{
			int i = m_Items.Count;
			while (i > 0 && m_Items[i - 1].start > item.start) i--;
			m_Items.Insert(i, item);
		}

		internal override void Startup()
		{
		}

		internal override void Apply(int loopIndex, float loopTime, bool callbacks)
		{
			if (loopIndex != m_LoopIndex)
			{
				// finish the loop it was in, then begin the new one
				int version = gotoVersion;
				if (loopIndex > m_LoopIndex) Render(m_LoopIndex, duration, callbacks);
				if (!active || version != gotoVersion) return;
				m_LoopIndex = loopIndex;
				BeginLoop();
			}
			Render(loopIndex, loopTime, callbacks);
		}

		void BeginLoop()
		{
			foreach (Item item in m_Items) item.fired = false;
			if (loopType == LoopType.Yoyo) return;
			for (int i = m_Items.Count - 1; i >= 0; i--)
			{
				Tween t = m_Items[i].tween;
				if (t != null && t.started) t.Goto(0f, false);
			}
		}

		void Render(int loopIndex, float loopTime, bool callbacks)
		{
			bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			float local = backwards ? duration - loopTime : loopTime;
			bool nested = callbacks && s_NestedCallbacks;
			int count = m_Items.Count;
			int version = gotoVersion;
			for (int n = 0; n < count && active && version == gotoVersion; n++)
			{
				Item item = m_Items[backwards ? count - 1 - n : n];
				if (item.callback != null)
				{
					if (item.fired || (backwards ? local > item.start : local < item.start)) continue;
					item.fired = true;
					if (nested) item.callback();
					continue;
				}
				Tween t = item.tween;
				float at = local - item.start;
				if (!t.active || (at < 0f && !t.started)) continue;
				float full = t.FullDuration;
				float clamped = at < 0f ? 0f : at > full ? full : at;
				if (t.started && clamped == t.position && (clamped < full) == !t.isComplete) continue;
				t.Goto(clamped, nested);
			}
		}

		internal override void Rewind(bool includeDelay)
		{
			base.Rewind(includeDelay);
			m_LoopIndex = 0;
			BeginLoop();
		}

		internal override void KillNow(bool callbacks)
		{
			if (!active) return;
			base.KillNow(callbacks);
			foreach (Item item in m_Items)
			{
				if (item.tween != null) item.tween.KillNow(false);
			}
		}
	}
}
