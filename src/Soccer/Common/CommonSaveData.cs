namespace Soccer.Common
{
	/// <summary>
	/// 端末に保存するアプリ共通のデータ（SaveDataで保存）
	/// </summary>
	[System.Serializable]
	public class CommonSaveData
	{
		// タイトルを表示済みか
		public bool showedTitle;
		// アプリ更新のおすすめを最後に出した日(DayOfYear)
		public int LastRecommendUpdateDay;
	}
}
