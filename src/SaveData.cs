/*
 * Wraps PlayerPrefs: single values are stored under "Key.name" strings, and whole objects as JSON
 * under the bare key name. SaveDataKey and CommonSaveDataKey pick a key for each environment by
 * appending NetworkManager's environment name, and fall back to the plain key when no such member
 * exists. SetData also records that an environment has data. Save flushes PlayerPrefs to storage.
 */
using System.Text.Json;
using UnityEngine;
using Soccer.Common;

/// <summary>
/// アプリを閉じても残るデータ。PlayerPrefsにキー(+項目名)で保存し、クラスはJSONで保存する。
/// </summary>
public static class SaveData
{
	public enum Key
	{
		Account,
		AccountLocal,
		AccountStg,
		AccountStg2,
		AccountStg3,
		AccountStg4,
		AccountStg5,
		AccountStg6,
		AccountStg7,
		AccountOther,
		Common,
		CommonLocal,
		CommonStg,
		CommonStg2,
		CommonStg3,
		CommonStg4,
		CommonStg5,
		CommonStg6,
		CommonStg7,
		Tutorial,
		SoundSourceSettingVersion,
		UniformVersion,
		TownMasterVersion,
	}

	// アカウントと共通データはサーバー環境ごとのキー（StgならCommonStg）。キーの無い環境は本番のキー
	public static Key SaveDataKey { get { return EnvironmentKey(Key.Account); } }
	public static Key CommonSaveDataKey { get { return EnvironmentKey(Key.Common); } }
	public const Key TutorialSaveDataKey = Key.Tutorial;
	public const Key SoundSourceSettingVersionSaveDataKey = Key.SoundSourceSettingVersion;
	public const Key UniformVersionSaveDataKey = Key.UniformVersion;
	public const Key TownMasterVersionSaveDataKey = Key.TownMasterVersion;

	/// <summary>
	/// IncludeFields lets System.Text.Json read and write public fields, which classes such as
	/// GoogleAccountsData use instead of properties.
	/// </summary>
	static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

	static Key EnvironmentKey(Key key)
	{
		Key ret;
		// Example: Common plus "Stg" parses as CommonStg; an environment name with no matching
		// member, such as "Dev", leaves Common unchanged.
		return System.Enum.TryParse(key.ToString() + Singleton<NetworkManager>.I.GetEnvironment(), out ret) ? ret : key;
	}

	static string Name(Key key, string name)
	{
		// Enum ToString gives the member name, so Tutorial with "step" becomes "Tutorial.step".
		return key + "." + name;
	}

	public static bool HasKey(Key key)
	{
		// Checks the bare key that GetData and SetData use, not the dotted entries.
		return PlayerPrefs.HasKey(key.ToString());
	}
	public static bool HasKey(Key key, string name)
	{
		return PlayerPrefs.HasKey(Name(key, name));
	}

	public static void DeleteKey(Key key)
	{
		PlayerPrefs.DeleteKey(key.ToString());
	}
	public static void DeleteKey(Key key, string name)
	{
		PlayerPrefs.DeleteKey(Name(key, name));
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static int GetInt(Key key, string name, int defaultValue)
	{
		return PlayerPrefs.GetInt(Name(key, name), defaultValue);
	}
	public static void SetInt(Key key, string name, int value)
	{
		PlayerPrefs.SetInt(Name(key, name), value);
	}

	public static string GetString(Key key, string name, string defaultValue)
	{
		return PlayerPrefs.GetString(Name(key, name), defaultValue);
	}
	public static void SetString(Key key, string name, string value)
	{
		PlayerPrefs.SetString(Name(key, name), value);
	}

	// 保存が無ければ初期値のデータを返す
	public static T GetData<T>(Key key) where T : new()
	{
		// With no saved JSON a default-constructed T is returned; otherwise the stored string is
		// deserialized with the same options SetData uses.
		if (!HasKey(key)) return new T();
		return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key.ToString()), JsonOptions);
	}
	public static void SetData<T>(Key key, T data)
	{
		PlayerPrefs.SetString(key.ToString(), JsonSerializer.Serialize(data, JsonOptions));
		// データのある環境の印（UI_SelectServerが削除ボタンを出す）
		if (key == SaveDataKey || key == CommonSaveDataKey)
		{
			// The flag key is "debugKey" plus the environment name, set to 1.
			PlayerPrefs.SetInt("debugKey" + Singleton<NetworkManager>.I.GetEnvironment(), 1);
		}
	}
}
