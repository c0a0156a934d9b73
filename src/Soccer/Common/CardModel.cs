/*
 * Card model whose Param adds four extra action-skill ids and derives display values from the
 * card's stats. The column-name converter merges a map for the long action-skill names with the
 * base class's map, and the Param helpers pick a passive skill by slot, expand the GoodArea bit
 * flags into a fixed-length list, and fold the raw stats into six ability values that
 * GetTotalPower sums.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class CardModel : CardModelAbstract
	{
		public CardModel.Param result;

		/// <summary>
		/// The four local short names go in first; Dictionary.Add throws if the base map already
		/// holds one of these keys.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var baseDictionary = base.GetColumnNameConverterDictionary();
			var dictionay = new Dictionary<string, string>()
			{
				{ "actionSkillId2","asi2" },
				{"actionSkillId3","asi3" },
				{ "actionSkillId4","asi4"},
				{ "actionSkillId5","asi5"}
			};

			foreach (var pair in baseDictionary)
			{
				dictionay.Add(pair.Key, pair.Value);
			}


			return dictionay;
		}

		[Serializable]
		public class Param : CardModelAbstract.Param
		{
			public int asi2;
			public int asi3;
			public int asi4;
			public int asi5;

			/// <summary>
			/// パッシブスキルIDを取得する
			/// </summary>
			/// <param name="no"></param>
			/// <returns></returns>
			public int GetPasiveSkillId(int no)
			{
				// Slots outside 1 to 6 match no case and return 0.
				int skillid = 0;
				switch (no)
				{
					case 1:		skillid = PassiveSkillId1;		break;
					case 2:		skillid = PassiveSkillId2;		break;
					case 3:		skillid = PassiveSkillId3;		break;
					case 4:		skillid = PassiveSkillId4;		break;
					case 5:		skillid = PassiveSkillId5;		break;
					case 6:		skillid = PassiveSkillId6;		break;
				}
				return skillid;
			}

			/// <summary>
			/// 得意エリアフラグをscheme順にして返す
			/// </summary>
			/// <returns></returns>
			public List<int> GetStrongPoint()
			{
				List<int> result = new List<int>();
				// Bit i of GoodArea becomes entry i as 1 or 0; e.g. GoodArea 5 (bits 0 and 2)
				// gives 1,0,1,0,0,... in the first 13 entries.
				for (int i = 0; i < 13; i++)
				{
					if ((GoodArea & (1 << i)) != 0)
					{
						result.Add(1);
						continue;
					}

					result.Add(0);
				}

				// Entries 13 to 24 are always 0, so the list always has 25 items and bits 13 and
				// up of GoodArea are ignored.
				for (int i = 13; i < 25; i++)
				{
					result.Add(0);
				}

				return result;
			}

			/// <summary>
			/// 能力（6種類）のパラメーターを取得
			/// </summary>
			/// <param name="isGK"></param>
			/// <returns></returns>
			public List<int> GetParameterList(bool isGK)
			{
				// Goalkeepers use keeper stats for the first two values; the last four are the
				// same as for field players.
				if (isGK)
				{
					return new List<int>()
					{
						Mathf.CeilToInt((GkFlyOutRange + GkResponseMaxSpeed) / 2f),
						Mathf.CeilToInt((GkCatchPower + GkHighPower) / 2f),
						Mathf.CeilToInt((PassBlur + BallKeepPower) / 2f),
						SpeedMax,
						PowerChargePower,
						StaminaMax,
					};
				}

				// Paired stats are averaged and rounded up: ShootPower 71 and DribbleMaxSpeed 80
				// give CeilToInt(75.5) = 76.
				return new List<int>()
				{
					Mathf.CeilToInt((ShootPower + DribbleMaxSpeed) / 2f),
					Mathf.CeilToInt((TacklePower + PassCutPower) / 2f),
					Mathf.CeilToInt((PassBlur + BallKeepPower) / 2f),
					SpeedMax,
					PowerChargePower,
					StaminaMax,
				};
			}

			/// <summary>
			/// 6種類のカード能力値の合計
			/// </summary>
			/// <param name="isGK"></param>
			/// <returns></returns>
			public int GetTotalPower(bool isGK)
			{
				// Sums the six values from GetParameterList, so each averaged pair counts once,
				// already rounded up.
				int totalPower = 0;
				var list = GetParameterList(isGK);
				foreach (int power in list)
				{
					totalPower += power;
				}
				return totalPower;
			}

			/// <summary>
			/// Each ActionSkillIdN property reads and writes its short field asiN, the same pairing
			/// the converter map above uses.
			/// </summary>
			public int ActionSkillId2
			{
				get { return asi2; }
				set { asi2 = value; }
			}

			public int ActionSkillId3
			{
				get { return asi3; }
				set { asi3 = value; }
			}

			public int ActionSkillId4
			{
				get { return asi4; }
				set { asi4 = value; }
			}

			public int ActionSkillId5
			{
				get { return asi5; }
				set { asi5 = value; }
			}
		}
	}
}
