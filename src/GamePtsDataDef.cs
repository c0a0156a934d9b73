// テクニカルポイントID（GameTechPtsData.id）のトレーニング用の名前
public static class GamePtsDataDef
{
	public enum Id
	{
		/// <summary>
		/// Training name for the PLPTS pass point ID, with the same number.
		/// </summary>
		PassFourvs1Success = PLPTS.PTS_PASS,	// 4対1パス成功
	}
}
