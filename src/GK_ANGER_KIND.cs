// キーパーの怒りモーションの種類
public enum GK_ANGER_KIND
{
	KIND_0 = 0,	// Gka0600/0601
	KIND_1,		// Gka0602/0603
	KIND_2,		// Gka0604/0605
	MAX,
}
