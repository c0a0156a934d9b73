/*
 * Adds a device rank and three lookups to the roulette reward record: the medal cost for a rank,
 * the item ID for a wheel slot, and whether a slot is listed in the comma-separated pick-up slot
 * string.
 */
namespace Soccer.Common
{
	/// <summary>
	/// ルーレット報酬マスターモデル
	/// </summary>
	public class RouletteRewardsModel : RouletteRewardsModelAbstract
	{
		/// <summary>
		/// ルーレットタイプ
		/// </summary>
		public enum RouletteType
		{
			BRONZE = 0,
			SILVER = 1,
			GOLD = 2,
		}

		[System.Serializable]
		public new class Param : RouletteRewardsModelAbstract.Param
		{
			public RouletteType r;		// ルーレット装置ランク

			/// <summary>
			/// ルーレット装置ランク
			/// </summary>
			public RouletteType Rank
			{
				set { this.r = value; }
				get { return this.r; }
			}

			/// <summary>
			/// ルーレットタイプごとの消費メダル数
			/// </summary>
			public int GetCost(RouletteType Type)
			{
				// Any rank outside BRONZE, SILVER and GOLD costs 1 medal instead of failing.
				switch (Type)
				{
				case RouletteType.BRONZE:
					return this.UseBronzeMedal;
				case RouletteType.SILVER:
					return this.UseSilverMedal;
				case RouletteType.GOLD:
					return this.UseGoldMedal;
				default:
					return 1;
				}
			}

			/// <summary>
			/// 枠番号ごとのアイテムID
			/// </summary>
			public int GetItemId(int ItemNo)
			{
				// Slots 0 through 11 map to Item0 through Item11; any other number, such as 12 or
				// -1, yields 0.
				switch (ItemNo)
				{
				case 0:
					return this.Item0;
				case 1:
					return this.Item1;
				case 2:
					return this.Item2;
				case 3:
					return this.Item3;
				case 4:
					return this.Item4;
				case 5:
					return this.Item5;
				case 6:
					return this.Item6;
				case 7:
					return this.Item7;
				case 8:
					return this.Item8;
				case 9:
					return this.Item9;
				case 10:
					return this.Item10;
				case 11:
					return this.Item11;
				default:
					return 0;
				}
			}

			/// <summary>
			/// ピックアップ枠かどうか
			/// </summary>
			public bool isMainFeature(int ItemNo)
			{
				// PickUpSlot is split on commas and parsed again on every call, so with "2,5"
				// slots 2 and 5 return true and slot 3 returns false.
				int[] pickUpSlots = ConvertToIntList(this.PickUpSlot, 0, ',');
				foreach (int slot in pickUpSlots)
				{
					if (ItemNo == slot)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
