/// <summary>
/// キャラガチャの種類 (the kind of gacha a ticket is for; GachaBox numbers the normal kinds 1, 2 and 4).
/// </summary>
public enum eCharaGachaType
{
	LEGEND_GACHA = 3,	// レジェンドガチャ
}
