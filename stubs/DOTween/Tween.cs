// DOTween stand-in: DG.Tweening.Tween, the base of tweeners and sequences: its timeline (delay, loops, time scale) and its callbacks.
using System;

namespace DG.Tweening
{
	public abstract class Tween
	{
		/// <summary>Speed of this tween (1 = normal).</summary>
		public float timeScale = 1f;
		/// <summary>What the tween animates (set by the shortcuts and SetTarget); DOTween.Kill(target) finds it by this.</summary>
		public object target;
		public object id;
		public TweenCallback onStart;
		public TweenCallback onUpdate;
		public TweenCallback onStepComplete;
		public TweenCallback onComplete;
		public TweenCallback onKill;

		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = DOTween.defaultLoopType;
		internal Ease easeType = DOTween.defaultEaseType;
		internal float easeOvershoot = 1.70158f;
		internal float easePeriod;
		internal bool isIndependentUpdate;
		internal bool autoKill = DOTween.defaultAutoKill;
		internal bool isRecyclable = DOTween.defaultRecyclable;
		internal bool isRelative;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool started;
		internal bool isComplete;
		internal bool delayComplete;
		internal float elapsedDelay;
		/// <summary>Time inside the loops (0 .. duration * loops), the delay left out.</summary>
		internal float position;
		internal int completedLoops;
		/// <summary>Counts the moves (Goto, Rewind), so that a move knows when a callback started another.</summary>
		internal int gotoVersion;
		internal Sequence sequenceParent;

		internal Tween()
		{
			DOTween.Register(this);
		}

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		/// <summary>Takes the start values (once, when the tween first plays after its delay).</summary>
		internal abstract void Startup();

		/// <summary>Puts the target at the given time of the given loop.</summary>
		internal abstract void Apply(int loopIndex, float loopTime, bool callbacks);

		/// <summary>One frame of a tween that is not inside a sequence.</summary>
		internal void Update(float deltaTime)
		{
			deltaTime *= timeScale;
			if (!delayComplete)
			{
				elapsedDelay += deltaTime;
				if (elapsedDelay < delay) return;
				deltaTime = elapsedDelay - delay;
				elapsedDelay = delay;
				delayComplete = true;
			}
			Goto(position + deltaTime, true);
			if (isComplete && active && autoKill) DoKill(false);
		}

		/// <summary>Moves the tween to the given time (delay left out), calling its callbacks when asked.</summary>
		internal void Goto(float to, bool callbacks)
		{
			if (!active) return;
			if (loops < 0 && duration <= 0f) loops = 1;
			float full = FullDuration;
			if (to > full) to = full;
			if (to < 0f) to = 0f;
			if (!started)
			{
				started = true;
				Startup();
				if (callbacks) Call(onStart);
				if (!active) return;
			}
			int prevLoops = completedLoops;
			int doneLoops, loopIndex;
			float loopTime;
			if (to >= full)
			{
				doneLoops = loops;
				loopIndex = loops - 1;
				loopTime = duration;
			}
			else
			{
				doneLoops = duration > 0f ? (int)(to / duration) : 0;
				loopIndex = doneLoops;
				loopTime = to - loopIndex * duration;
			}
			position = to;
			completedLoops = doneLoops;
			if (to < full) isComplete = false;
			// a callback may restart, rewind or complete the tween: this move then stops where it is
			int version = ++gotoVersion;
			Apply(loopIndex, loopTime, callbacks);
			if (!active || version != gotoVersion) return;
			if (!callbacks)
			{
				if (to >= full) isComplete = true;
				return;
			}
			Call(onUpdate);
			for (int i = prevLoops; i < doneLoops && active && version == gotoVersion; i++) Call(onStepComplete);
			if (to >= full && !isComplete && active && version == gotoVersion)
			{
				isComplete = true;
				isPlaying = false;
				Call(onComplete);
			}
		}

		internal static void Call(TweenCallback callback)
		{
			if (callback != null) callback();
		}

		/// <summary>Back to the start (position 0, delay again when asked), without callbacks.</summary>
		internal virtual void Rewind(bool includeDelay)
		{
			if (started && active) Goto(0f, false);
			gotoVersion++;
			position = 0f;
			completedLoops = 0;
			isComplete = false;
			if (includeDelay)
			{
				elapsedDelay = 0f;
				delayComplete = delay <= 0f;
			}
		}

		/// <summary>Jumps to the end and calls OnComplete; an endless tween has no end and stays.</summary>
		internal void DoComplete(bool withCallbacks)
		{
			if (!active || isComplete || loops < 0) return;
			delayComplete = true;
			elapsedDelay = delay;
			// withCallbacks: whether a sequence also calls the callbacks inside it on the way
			Sequence.s_NestedCallbacks = withCallbacks;
			try { Goto(FullDuration, true); }
			finally { Sequence.s_NestedCallbacks = true; }
			if (active && autoKill) DoKill(false);
		}

		/// <summary>Stops the tween for good; when complete is true it first jumps to its end (calling OnComplete).</summary>
		internal void DoKill(bool complete)
		{
			if (!active || sequenceParent != null) return;
			if (complete)
			{
				DoComplete(true);
				if (!active) return;
			}
			KillNow(true);
		}

		internal virtual void KillNow(bool callbacks)
		{
			if (!active) return;
			active = false;
			isPlaying = false;
			if (callbacks) Call(onKill);
		}

		public void Complete()
		{
			DoComplete(false);
		}

		public void Complete(bool withCallbacks)
		{
			DoComplete(withCallbacks);
		}

		public void Restart(bool includeDelay = true)
		{
			if (!active || sequenceParent != null) return;
			Rewind(includeDelay);
			isPlaying = true;
		}

		public void Rewind()
		{
			if (!active || sequenceParent != null) return;
			Rewind(true);
			isPlaying = false;
		}

		public bool IsActive()
		{
			return active;
		}

		public bool IsPlaying()
		{
			return active && isPlaying && !isComplete;
		}

		public bool IsComplete()
		{
			return isComplete;
		}

		/// <summary>Length in seconds (of one loop, or of all when includeLoops; endless = infinity).</summary>
		public float Duration(bool includeLoops = true)
		{
			return includeLoops ? FullDuration : duration;
		}

		public float Elapsed(bool includeLoops = true)
		{
			if (includeLoops) return position;
			return completedLoops >= loops && loops >= 0 ? duration : position - completedLoops * duration;
		}

		/// <summary>True when the target is a Unity object that was destroyed (safe mode then kills the tween).</summary>
		internal bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}
	}
}
