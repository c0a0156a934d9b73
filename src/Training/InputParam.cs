/*
 * Carries a training run's starting conditions in, and its counts, scores and time out.
 * OutputParam keeps both a start time and a remaining time, so elapsed time is their difference.
 */
using UnityEngine;

namespace Training
{
	/// <summary>
	/// トレーニングに渡す初期条件
	/// </summary>
	[System.Serializable]
	public class InputParam
	{
		public string	trainingName;
		public int		trainingType;
		/// <summary>
		/// The inspector slider limits difficulty to 1 through 5.
		/// </summary>
		[Range(1.0f, 5.0f)]
		public int		difficulty;
		public int		timeCondition;
		public string	message;
		public int		selfPersonNum;
		public int		enemyPersonNum;
		public int[]	enemyPosition;
		public bool		startBaseball;
		public int		startBalls = -1;
		public int		startRunners = -1;

		public InputParam()
		{
			selfPersonNum	= 1;
			difficulty		= 1;
			message			= "トレーニングを開始するぞ！\n最後まで気を抜くんじゃないぞ！";
		}
	}

	/// <summary>
	/// トレーニングの結果
	/// </summary>
	public class OutputParam
	{
		public int		remainTime;
		public int		startTime;
		public int		successCount;
		public int		failureCount;
		public int		playerScore;
		public int		enemyScore;

		public OutputParam()
		{
			remainTime		= 0;
			startTime		= 0;
			successCount	= 0;
			failureCount	= 0;
			playerScore		= 0;
			enemyScore		= 0;
		}

		/// <summary>
		/// Setting both fields restarts elapsed time at zero.
		/// </summary>
		public void SetStartTime(int time)
		{
			remainTime	= time;
			startTime	= time;
		}

		/// <summary>
		/// 経過時間
		/// </summary>
		public int GetTime()
		{
			// Example: started at 60 with 45 remaining gives 15.
			return startTime - remainTime;
		}
	}
}
