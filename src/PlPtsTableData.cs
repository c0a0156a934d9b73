// ドリブルトレーニングのアイテム表示キー（comboUI.AddValueRes のキー）
public static class PlPtsTableData
{
	public enum VAL_TYPE
	{
		L_ORB = 10,		// 赤オーブ
		S_ORB = 11,		// 青オーブ
		DRINK = 12,		// 回復アイテム
	}
}
