// ピンボールのキック種類（BB_KickData.mKickType）
public enum BB_KickType
{
	/// <summary>
	/// Explicit values match stored mKickType numbers, so renumbering changes how kick data is
	/// read.
	/// </summary>
	SENT_TYPE_THROW = 0,
	SENT_TYPE_PUSH = 1,
	SENT_TYPE_TSUMA = 2,
}
