// 名前アイコンの画面内外
public enum ICONVIEW_FLAG
{
	IN = 0,	// 画面内
	L,		// 画面外左
	R,		// 画面外右
}
