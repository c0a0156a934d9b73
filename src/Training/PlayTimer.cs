/*
 * Counts elapsed seconds up to timeLimit when an owner calls UpdateTime, and derives the remaining
 * minutes and seconds from that. CheckNotice, polled repeatedly, steps through noticeTimes in
 * order and returns each countdown mark once as the remaining time passes it. Create builds a new
 * GameObject carrying a timer that starts at zero.
 */
using UnityEngine;

namespace Training
{
	public class PlayTimer : MonoBehaviour
	{
		public float	time;				//!< 再生時間.
		public int		timeLimit = 120;	//!< 再生時間制限.
		

		public bool isTimeup { get { return time >= timeLimit; } }
		public void setTimeLimit(int time_limit)	{ timeLimit = time_limit; }
		public int getTimeLimit()					{ return timeLimit; }
		/// <summary>
		/// Remaining time is clamped to 0..timeLimit; with a limit of 120 and time 45.3 it is 74.7,
		/// which gives 1 minute and 14 seconds.
		/// </summary>
		public float remainTime { get{ return Mathf.Clamp( timeLimit - time, 0, timeLimit ); } }
		public int remainMinits { get{ return Mathf.FloorToInt( remainTime / 60 ); } }
		public int remainSeconds { get{ return Mathf.FloorToInt(remainTime % 60); } }
		public int remainTotalSeconds { get{ return remainMinits * 60 + remainSeconds; } }
		public int[] noticeTimes = {30, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0};	//<! 通知タイミング秒.
		

		/// <summary>
		/// 時間を強制的に終了へ.
		/// </summary>
		public void ForceTimeLimit()
		{
			time = timeLimit;
		}
		
		public void UpdateTime()
		{
			if( time < timeLimit )
			{
				time = Mathf.Clamp( time + Time.deltaTime, 0.0f, timeLimit );
			}
		}
		
		/// <summary>
		/// Advances by the given amount instead of frame time. Clamping keeps time within
		/// 0..timeLimit, so a negative amount cannot take it below zero.
		/// </summary>
		public void UpdateTime( float reduceTimeValue )
		{
			if( time < timeLimit )
			{
				time = Mathf.Clamp( time + reduceTimeValue, 0.0f, timeLimit );
			}
		}

		/// <summary>
		/// Index of the next mark in noticeTimes; it starts at 0 and only moves forward.
		/// </summary>
		int mNoticeTimeIdx;

		public int CheckNotice()
		{
			// A mark fires once remaining time drops below mark + 1, so 30 fires as soon as
			// remaining is under 31. Each mark is consumed whether or not its value is returned.
			if( mNoticeTimeIdx < noticeTimes.Length && noticeTimes[mNoticeTimeIdx] + 1.0f > remainTime )
			{
				int	notice_value = noticeTimes[mNoticeTimeIdx];
				++mNoticeTimeIdx;
				// More than 5 s late, for example after a large UpdateTime jump, the mark is
				// skipped and 0 is returned instead.
				if( (notice_value - remainTime ) > 5.0f )
				{
					notice_value = 0;
				}
				return notice_value;
			}
			return 0;
		}
		

		/// <summary>
		/// プレイタイマー生成.
		/// </summary>
		/// <param name="time_limit">再生時間制限(秒数)</param>
		/// <param name="parent">親トランスフォーム</param>
		/// <returns>プレイタイマー生成.</returns>
		public static PlayTimer Create( int time_limit, Transform parent = null )
		{
			var timer_go = new GameObject( "TrainingTimer");
			if( parent )
			{
				timer_go.transform.SetParent( parent );
			}
			var timer = timer_go.AddComponent< PlayTimer >();
			timer.time = 0;
			timer.timeLimit = time_limit;
			return timer;
		}		
	}
}
