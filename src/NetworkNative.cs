// Stand-in for the game's network bridge to the phone (cookies, device id, Google Play services): written for this platform, no phone or Google service is reached (see README).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 端末側の通信まわり。クッキーと端末IDはこの環境で保持し、Googleのサービスにはつながらない（アカウント無し・未サインイン）。
/// </summary>
public static class NetworkNative
{
	/// <summary>
	/// Tokens are kept only in static memory, so they are lost when the app restarts.
	/// </summary>
	public static string CookieToken { get; private set; }
	public static string SidToken { get; private set; }
	public static readonly List<AchievementData> UnlockedAchievements = new List<AchievementData>();

	public static void setCookieToken(string token)
	{
		CookieToken = token;
	}

	public static void SetSidToken(string token)
	{
		SidToken = token;
	}

	// 通信先はNetworkManagerが持っている
	public static void setHost()
	{
	}

	public static string GetNativeVersionName()
	{
		return Application.version;
	}

	public static string GetDefaultUserAgent()
	{
		// The string holds the OS description and ends with "Soccer/" plus Application.version.
		return "Mozilla/5.0 (" + Environment.OSVersion + ") Soccer/" + GetNativeVersionName();
	}

	// 端末ID（初回に作ってPlayerPrefsに保存する）
	public static string GetUniqueDeviceId()
	{
		// The id is created once and saved under UniqueDeviceId, so later calls and restarts
		// return the same 32-hex-digit GUID; the "N" format has no hyphens.
		string id = PlayerPrefs.GetString("UniqueDeviceId", string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("UniqueDeviceId", id);
			// Saving at once means a crash before quit does not lose the new id, which would
			// produce a different id on the next call.
			PlayerPrefs.Save();
		}
		return id;
	}

	// プッシュ通知の登録（端末が無いので何もしない）
	public static void CreateRegistrationId()
	{
	}

	public static void CheckReferrerSendToAppBrowser()
	{
	}

	// 端末のGoogleアカウント（この環境には無い）
	public static GoogleAccountsData GetGoogleAccounts()
	{
		// A new empty list on each call, never null, so callers can loop without a check.
		return new GoogleAccountsData();
	}

	public static bool GoGoolgePlayGamesIsSignedIn()
	{
		return false;
	}

	public static bool IsAchievementServicesConnected()
	{
		return false;
	}

	public static void GoGooglePlayGamesSignIn()
	{
	}

	public static void GoGooglePlayGamesSignInAndShowAchievement()
	{
	}

	public static void GoGooglePlayMyself()
	{
	}

	public static void UnlockAchievement(AchievementData data)
	{
		// Entries are appended without removing duplicates, so the same achievement can appear
		// more than once.
		UnlockedAchievements.Add(data);
	}
}
