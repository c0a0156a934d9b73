/*
 * Device settings stored in PlayerPrefs under "Config." plus the setting name; each getter reads
 * the stored value again, with a default when the key is unset. Setters for volume and mutes also
 * push the value to SoundUtil when it exists. UpdateByExt replaces every setting with the server's
 * values, converting their ranges on the way.
 */
using UnityEngine;
using Soccer.Common;

/// <summary>
/// 端末ごとの設定。値はPlayerPrefsに保存され、ユーザー情報(ext)を受け取る度に上書きされる。
/// </summary>
[System.Serializable]
public class ConfigData
{
	// 音量の段階数（SoundManager.SetMasterVolumeFixの0～4）
	public const int VOLUME_MAX = 4;

	/// <summary>
	/// Booleans are stored as 1 or 0; any other stored number reads as false.
	/// </summary>
	static bool GetBool(string key, bool def) { return PlayerPrefs.GetInt("Config." + key, def ? 1 : 0) == 1; }
	static void SetBool(string key, bool value) { PlayerPrefs.SetInt("Config." + key, value ? 1 : 0); }

	// 音の設定はSoundUtilがあればすぐに反映する（無ければSoundUtil.Startが反映する）
	static void SetMute(string key, SoundUtil.SettingMuteType type, bool value)
	{
		SetBool(key, value);
		// Without a SoundUtil only the saved value changes.
		if (Singleton<SoundUtil>.IsValid()) Singleton<SoundUtil>.I.SetMute(type, value);
	}

	public int VolumeSound
	{
		// Unset means full volume, step 4.
		get { return PlayerPrefs.GetInt("Config.VolumeSound", VOLUME_MAX); }
		set
		{
			PlayerPrefs.SetInt("Config.VolumeSound", value);
			if (Singleton<SoundUtil>.IsValid()) Singleton<SoundUtil>.I.SetMasterVolumeFix(value);
		}
	}
	public bool IsMuteBGM { get { return GetBool("IsMuteBGM", false); } set { SetMute("IsMuteBGM", SoundUtil.SettingMuteType.BGM, value); } }
	public bool IsMuteSE { get { return GetBool("IsMuteSE", false); } set { SetMute("IsMuteSE", SoundUtil.SettingMuteType.SE, value); } }
	public bool IsMuteVoice { get { return GetBool("IsMuteVoice", false); } set { SetMute("IsMuteVoice", SoundUtil.SettingMuteType.PLAYBYPLAY, value); } }
	public bool IsMuteCheer { get { return GetBool("IsMuteCheer", false); } set { SetMute("IsMuteCheer", SoundUtil.SettingMuteType.AUDIENCE, value); } }
	public bool IsNotificationEvent { get { return GetBool("IsNotificationEvent", true); } set { SetBool("IsNotificationEvent", value); } }
	public bool IsNotificationBuild { get { return GetBool("IsNotificationBuild", true); } set { SetBool("IsNotificationBuild", value); } }
	public bool IsSimpleGraphic { get { return GetBool("IsSimpleGraphic", UserExtModel.DEFAULT_IS_SIMPLE_GRAPHIC); } set { SetBool("IsSimpleGraphic", value); } }

	// カメラの距離（0～1）
	public float CameraDitance
	{
		get { return PlayerPrefs.GetFloat("Config.CameraDitance", UserExtModel.DEFAULT_CAMERA_ZOOM / 100f); }
		set { PlayerPrefs.SetFloat("Config.CameraDitance", value); }
	}
	// フリック感度（0～1）
	public float FlickSensitive
	{
		get { return PlayerPrefs.GetFloat("Config.FlickSensitive", 0.5f); }
		set { PlayerPrefs.SetFloat("Config.FlickSensitive", value); }
	}
	public int FrameRate
	{
		get { return PlayerPrefs.GetInt("Config.FrameRate", UserExtModel.DEFAULT_FRAME_RATE); }
		set { PlayerPrefs.SetInt("Config.FrameRate", value); }
	}

	// サーバーに保存されている設定を反映する（音量・フリック・カメラは百分率）
	public void UpdateByExt(UserExtModel.Param ext)
	{
		if (ext == null) return;
		// Integer arithmetic rounds down: a value just below the maximum gives step 3.
		VolumeSound = ext.SoundVolume * VOLUME_MAX / UserExtModel.MAX_VOLUME_VALUE;
		// Only 1 counts as muted; any other number turns the mute off.
		IsMuteBGM = ext.isBgmMute == 1;
		IsMuteSE = ext.isSeMute == 1;
		IsMuteVoice = ext.isVoiceMute == 1;
		IsMuteCheer = ext.isCheerMute == 1;
		IsNotificationEvent = ext.isNotificationEvent == 1;
		IsNotificationBuild = ext.isNotificationBuild == 1;
		IsSimpleGraphic = ext.IsSimpleGraphic;
		// Stored as received, while FlickSense is divided by 100, so 50 becomes 0.5.
		CameraDitance = ext.CameraZoomRate;
		FlickSensitive = ext.FlickSense / 100f;
		FrameRate = ext.FrameRate;
	}
}
