/*
 * Parses the volley target layout from a comma list: a player x/z pair, three panel step counts
 * and three panel counts. Two machines follow, each with an x/z position, an angle and three
 * parameter sets of power, power blur, angle and angle blur. That is fifteen values per machine
 * and thirty-eight in total.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	public class MachineParam
	{
		public float power;
		public float powerBlur;
		public float angle;
		public float angleBlur;
	}

	public class MachinePlaceInfo
	{
		/// <summary>
		/// Equals the number of parameter sets the volley parser creates for each machine.
		/// </summary>
		public const int PARAM_NUM = 3;

		// 位置・向き
		public Vector3 pos;
		/// <summary>
		/// Read right after the position, before that machine's parameter sets.
		/// </summary>
		public float angle;

		public MachineParam[] machineParam;
	}

	/// <summary>
	/// ボレーキック・枠当ての場所情報
	/// </summary>
	public class VolleyKickTargetPlaceInfo
	{
		public const int PANEL_STEP_NUM = 3; // パネル表示数
		public const int MACHINE_NUM = 2;
		
		// プレイヤーの平面位置
		public Vector3 playerPos;

		// パネルの段数
		public int[] panelStep;

		// パネルの枚数
		public int[] panelNum;

		public MachinePlaceInfo[] machinePlaceInfo;

		public VolleyKickTargetPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;

			// プレイヤーの平面位置
			playerPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// パネルの段数
			panelStep = new int[PANEL_STEP_NUM];
			for(int i = 0; i < panelStep.Length; i++)
			{
				panelStep[i] = int.Parse(value[cnt++]);
			}
			
			// パネルの枚数
			panelNum = new int[PANEL_STEP_NUM];
			for(int i = 0; i < panelNum.Length; i++)
			{
				panelNum[i] = int.Parse(value[cnt++]);
			}

			// マシン関連
			machinePlaceInfo = new MachinePlaceInfo[MACHINE_NUM];
			// The second machine's values start at index 23, right after the first machine's
			// fifteen.
			for(int i = 0; i < machinePlaceInfo.Length; i++)
			{
				machinePlaceInfo[i] = new MachinePlaceInfo();
				// 3 parameter sets per machine.
				machinePlaceInfo[i].machineParam = new MachineParam[3];

				// 位置・向き
				machinePlaceInfo[i].pos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
				machinePlaceInfo[i].angle = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

				for(int j = 0; j < machinePlaceInfo[i].machineParam.Length; j++)
				{
					machinePlaceInfo[i].machineParam[j] = new MachineParam();

					// Four floats per set, read in field order.
					machinePlaceInfo[i].machineParam[j].power = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
					machinePlaceInfo[i].machineParam[j].powerBlur = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
					machinePlaceInfo[i].machineParam[j].angle = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
					machinePlaceInfo[i].machineParam[j].angleBlur = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
