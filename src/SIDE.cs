// ポイントのチーム指定
public enum SIDE
{
	NONE = 0,
}
