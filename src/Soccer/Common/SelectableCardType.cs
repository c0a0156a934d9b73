/*
 * Lists card selection types, where zero means none and the values one to four match rarity
 * levels.
 */
namespace Soccer.Common
{	/// <summary>
	/// 選別することができるカード種類
	/// </summary>
	public enum SelectableCardType
	{
		SELECTABLE_CARD_TYPE_NONE = 0,
		SELECTABLE_CARD_TYPE_RARITY_1 = 1,
		SELECTABLE_CARD_TYPE_RARITY_2 = 2,
		SELECTABLE_CARD_TYPE_RARITY_3 = 3,
		SELECTABLE_CARD_TYPE_RARITY_4 = 4
	}
}
