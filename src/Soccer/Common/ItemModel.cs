using UnityEngine;


namespace Soccer.Common
{
	/// <summary>
	/// アイテムデータ
	/// </summary>
	public class ItemModel : ItemModelAbstract
	{
		/// <summary>
		/// Item ids of the medal items: bronze 36, silver 37, gold 38.
		/// </summary>
		public static int GOLD_MEDAL_ID = 38;
		public static int SILVER_MEDAL_ID = 37;
		public static int BRONZE_MEDAL_ID = 36;

		/// <summary>
		/// Values are explicit, so adding members does not shift existing ones.
		/// </summary>
		public enum ItemType
		{
			///<summary> なし </summary>
			None = 0,
			///<summary> クリスタル </summary>
			Crystal = 1,
			///<summary> 消費 </summary>
			Consume = 2,
			///<summary> ガチャチケット </summary>
			GachaTicket = 3,
			///<summary> メダル </summary>
			Medal = 4,
		}
	}
}
