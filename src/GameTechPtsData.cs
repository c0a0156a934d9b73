// テクニカルポイント１件分の情報（GameManagerScript.GetTechPtsData が返す）
public class GameTechPtsData
{
	public int id = -1;		// PLPTS（-1:空）
	public int cmbType;		// コンボ種類（PlayPointModel.Combo）
	public int cmbCtr;		// コンボ回数
	public int point;		// 基本ポイント
	public int addPoint;	// 加算ポイント
	public string name;		// 表示名
}
