// Stand-in for the game's bridge to the phone (iOS/Android plug-in): on this platform nothing reaches a phone or an outside service (see README).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 端末ネイティブ機能の呼び出し。この環境では端末が無いため、終了はApplication.Quit、通知・クラッシュレポートのキーは一覧に残すだけ、課金は未購入で答える。
/// </summary>
public static class Native
{
	/// <summary>予約中のローカル通知（表示はしない）</summary>
	public class LocalNotification
	{
		public int id;
		public string title;
		public string body;
		public DateTime fireAt;
	}
	/// <summary>
	/// Pending notifications are held in memory for this run only. RegisterLocalNotification keeps
	/// one entry per id.
	/// </summary>
	public static readonly List<LocalNotification> LocalNotifications = new List<LocalNotification>();

	/// <summary>クラッシュレポートに付けるキー</summary>
	public static readonly Dictionary<string, int> FabricKeys = new Dictionary<string, int>();

	public static void applicationQuit()
	{
		Application.Quit();
	}

	public static void applicationForceQuit()
	{
		Application.Quit();
	}

	// 起動時のURLスキーム（この環境では無い）
	public static string GetStartParam()
	{
		// An empty string means the app was started without a start parameter.
		return string.Empty;
	}

	public static void SetFabricKey(string key, int value)
	{
		// Assigning through the indexer overwrites an existing key, where Add would throw.
		FabricKeys[key] = value;
	}

	// 権限はこの環境では常に許可されている
	public static void CheckAndRequestPermission(Action onGranted)
	{
		// onGranted is handed to Action.Call at once, with no prompt.
		Soccer.Common.Util.Action.Call(onGranted);
	}

	public static void RegisterLocalNotification(int id, string title, string body, int afterSeconds, string sound)
	{
		// Removing first keeps at most one entry per id: registering id 3 twice leaves only the
		// later one.
		CancelLocalNotification(id);
		// fireAt is in local time, counted from the moment of registration.
		LocalNotifications.Add(new LocalNotification { id = id, title = title, body = body, fireAt = DateTime.Now.AddSeconds(afterSeconds) });
	}

	public static void CancelLocalNotification(int id)
	{
		LocalNotifications.RemoveAll(n => n.id == id);
	}

	public static void CancelAllLocalNotification()
	{
		LocalNotifications.Clear();
	}

	// 広告計測（外部サービス）へは送らない
	public static void PublishInstallToFacebook()
	{
	}

	public static void SendIdfaOrAdidWithUid(string uid, bool isFirst = true)
	{
	}

	// 課金ストアは無いので、購入要求には未購入(失敗)で答える
	public static void RequestPurchase(string productId)
	{
		// Uses reflection to call a public parameterless OnFailedPurchase on every active
		// MonoBehaviour that has one, so each listener hears of a failure. productId does not
		// choose which objects are called.
		foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			var m = mb.GetType().GetMethod("OnFailedPurchase", Type.EmptyTypes);
			if (m != null) m.Invoke(mb, null);
		}
	}
}
