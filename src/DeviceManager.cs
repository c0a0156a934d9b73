/// <summary>
/// 端末に応じた表示の切り替え
/// </summary>
public static class DeviceManager
{
	// 豪華な演出を出すか（簡易表示の設定でなければ）
	public static bool isRichEffect()
	{
		return !Singleton<DataManager>.I.Config.IsSimpleGraphic;
	}
}
