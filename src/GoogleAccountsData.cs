/*
 * Serializable list of device Google accounts; it starts empty rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// 端末のGoogleアカウント一覧
/// </summary>
[System.Serializable]
public class GoogleAccountsData
{
	public List<GoogleAccountData> googleAccounts = new List<GoogleAccountData>();
}
