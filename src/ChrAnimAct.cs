// アニメーションイベント OnAction(int) のアクション番号
public static class ChrAnimAct
{
	public const int KICK = 0;	// ボールを蹴る
	public const int ATCK = 1;	// タックル
	public const int HEAD = 2;	// ヘディング
}
