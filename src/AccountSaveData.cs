/// <summary>
/// 端末に保存するアカウント情報（SaveDataで保存）
/// </summary>
[System.Serializable]
public class AccountSaveData
{
	// 通信のクッキー(トークン)
	public string Token = string.Empty;
	// 登録済みユーザーのハッシュ
	public string UserHash = string.Empty;

	// ユーザー登録済みか（サーバーからユーザーハッシュを受け取っているか）
	public bool IsRegistered()
	{
		// A null or empty hash means unregistered; Token is not checked.
		return !string.IsNullOrEmpty(UserHash);
	}
}
