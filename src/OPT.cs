// テクニカルポイント加算の種類
public enum OPT
{
	TECH = 0,	// テクニカル
	EVENT = 1,	// イベント
}
