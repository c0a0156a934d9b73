/*
 * Parses target-kick layouts. The base class reads sixteen comma values in order: four cone x/z
 * pairs, a player x/z pair, three panel step counts and three panel counts. The derived class
 * takes a string of the form "base:extension". It hands the text before the first colon to the
 * base constructor, then parses the extension for per-step scores, waiting positions and ball
 * settings.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// 枠当て（キック）の場所情報
	/// </summary>
	public class KickTargetPlaceInfo
	{
		/// <summary>
		/// Fixes how many step values and panel values are read. The derived class also uses it to
		/// size its score arrays.
		/// </summary>
		public const int PANEL_STEP_NUM = 3; // パネル表示数
		
		// ゲートの平面位置
		public Vector3 conePos0;
		public Vector3 conePos1;
		public Vector3 conePos2;
		public Vector3 conePos3;

		// プレイヤーの平面位置
		public Vector3 playerPos;

		// パネルの段数
		public int[] panelStep;

		// パネルの枚数
		public int[] panelNum;

		public KickTargetPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;
			
			// ゲートの平面位置
			conePos0 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			conePos1 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			conePos2 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			conePos3 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));

			// プレイヤーの平面位置
			playerPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));

			// パネルの段数
			panelStep = new int[PANEL_STEP_NUM];
			for(int i = 0; i < panelStep.Length; i++)
			{
				// These six integers follow directly after the ten position values, starting at
				// index 10.
				panelStep[i] = int.Parse(value[cnt++]);
			}

			// パネルの枚数
			panelNum = new int[PANEL_STEP_NUM];
			for(int i = 0; i < panelNum.Length; i++)
			{
				panelNum[i] = int.Parse(value[cnt++]);
			}
		}
	}


	/// <summary>
	/// 新枠当て（キック）の配置情報
	/// </summary>
	public class NewKickTargetPlaceInfo : KickTargetPlaceInfo
	{
		public KickTargetPanels.ScoreType[] lowScore        = new KickTargetPanels.ScoreType[PANEL_STEP_NUM];
		public KickTargetPanels.ScoreType[] highScore       = new KickTargetPanels.ScoreType[PANEL_STEP_NUM];
		public Vector3[]                    playerWaitingPositions = new Vector3[3];

		public int   startBalls;
		public float ballParameter;

		/// <summary>
		/// Anything after a second colon is ignored, because only element 1 of the split is read.
		/// </summary>
		public NewKickTargetPlaceInfo(string placeInfo) : base(placeInfo.Split(new char[]{ ':' })[0])
		{
			// The extension is its own comma list and has its own cursor starting at 0.
			string[] value = placeInfo.Split(new char[]{ ':' })[1].Split(new char[]{ ',' });

			int cnt = 0;

			// 各段のスコア種別
			for (int i = 0; i < PANEL_STEP_NUM; i++)
			{
				// The integer is cast without a range check, so any value becomes a ScoreType.
				lowScore[i] = (KickTargetPanels.ScoreType)int.Parse(value[cnt++]);
			}
			for (int i = 0; i < PANEL_STEP_NUM; i++)
			{
				highScore[i] = (KickTargetPanels.ScoreType)int.Parse(value[cnt++]);
			}

			// プレイヤーの待機位置
			for (int i = 0; i < playerWaitingPositions.Length; i++)
			{
				// Three x/z pairs with Y fixed at 0. The extension holds fourteen values in total.
				playerWaitingPositions[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}

			startBalls = int.Parse(value[cnt++]);
			ballParameter = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
		}
	}
}
