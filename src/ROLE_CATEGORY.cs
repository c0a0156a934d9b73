// ポジション（PersonPosition と同じ値）
public enum ROLE_CATEGORY
{
	FW = 1,
	MF = 2,
	DF = 3,
	GK = 4,
}
