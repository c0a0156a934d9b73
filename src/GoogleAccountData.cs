/// <summary>
/// 端末のGoogleアカウント
/// </summary>
[System.Serializable]
public class GoogleAccountData
{
	public string name;
	public string key;
}
