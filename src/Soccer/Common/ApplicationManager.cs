/*
 * Runs start-up and app-wide actions on top of the DataManager singleton. InitApp loads or creates
 * save data, hooks the DataManager listener once, and applies the stored frame rate. It then asks
 * the server for initial data and writes that into DataManager before calling back. Reload
 * re-reads save data and clears cached models, and OnUrlHandling turns scene: and browser: URLs
 * into a scene change or an external browser open.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// アプリ全体の管理：起動時の初期化(InitApp)、保存データの読み直し(Reload)、URL(scene:シーン名[:引数] / browser:URL)による遷移
	/// </summary>
	public class ApplicationManager : Singleton<ApplicationManager>
	{
		// WebViewのクッキーに端末IDを入れるか
		[SerializeField]
		private bool m_IsEnableDeviceIdInCookie = true;
		public bool IsEnableDeviceIdInCookie { get { return m_IsEnableDeviceIdInCookie; } }

		// エラーをサーバーに送るユーザーか（ユーザー情報の設定）
		public bool IsSendError
		{
			get
			{
				UserModel.Param user = UserModelCache.I.GetFromLocal();
				// Returns false instead of throwing when no user is cached locally.
				return user != null && user.IsSendError;
			}
		}

		/// <summary>
		/// Set after the first InitApp, so later calls do not add the DataManager listener a second
		/// time.
		/// </summary>
		private bool m_IsAddedEventListener = false;

		/// <summary>
		/// 起動時の初期化：保存データを読み（無ければ作り）、topで開始データを受け取って反映してから onComplete を呼ぶ
		/// </summary>
		public void InitApp(Action<AjaxTopController.Top.Model.Param> onComplete)
		{
			if (!Singleton<DataManager>.I.LoadSaveData())
			{
				// 未登録：初期アカウントデータを作って読み直す
				Singleton<DataManager>.I.CreateAcountData();
				Singleton<DataManager>.I.LoadSaveData();
			}
			if (!m_IsAddedEventListener)
			{
				Singleton<DataManager>.I.AddEventListener();
				m_IsAddedEventListener = true;
			}
			SetFrameRate(Singleton<DataManager>.I.Config.FrameRate);

			// Only a success delegate is passed, so onComplete runs only after the server answers
			// with data; the frame rate above is already applied by then.
			AjaxTopController.Top.Action(delegate (AjaxTopController.Top.Model.Param result)
			{
				DataManager data = Singleton<DataManager>.I;
				data.SetInitialData(result);
				data.SetCloseStatus(result.closeStatus);
				data.ForceURL = result.forceURL;
				data.Abc = result.abc;
				// 端末の版と違う時だけ中身が届く
				if (!string.IsNullOrEmpty(result.soundSourceSettings))
				{
					data.SaveSoundSourceSettingVersion(result.soundSourceSettingVersion, result.soundSourceSettings);
				}
				if (!string.IsNullOrEmpty(result.uniforms))
				{
					data.SaveUniformVersion(result.uniformVersion, result.uniforms);
				}
				if (!string.IsNullOrEmpty(result.townMaster))
				{
					data.SaveTownMasterVersion(result.townMasterVersion, result.townMaster);
				}
				Util.Action.Call(onComplete, result);
			});
		}

		/// <summary>
		/// 保存データを読み直し、キャッシュしたモデルを捨てる（サーバー切り替え後・開始時）
		/// </summary>
		public void Reload()
		{
			Singleton<DataManager>.I.LoadSaveData();
			ModelCache.ClearAll();
		}

		public void UpdateAbcItemToken(string abc)
		{
			Singleton<DataManager>.I.Abc = abc;
		}

		public void SetFrameRate(int frameRate)
		{
			// A frameRate above UserExtModel.MAX_FRAME_RATE becomes that maximum, and one below
			// MIN_FRAME_RATE becomes the minimum.
			Application.targetFrameRate = Mathf.Clamp(frameRate, UserExtModel.MIN_FRAME_RATE, UserExtModel.MAX_FRAME_RATE);
		}

		/// <summary>
		/// URLの処理。scene:シーン名[:引数] はシーン遷移、browser:URL はブラウザで開く。それ以外・不明なシーンは何もしない。
		/// </summary>
		public void OnUrlHandling(string url)
		{
			if (string.IsNullOrEmpty(url)) return;
			string[] parts = url.Split(':');
			if (parts.Length < 2) return;
			switch (parts[0])
			{
			case "scene":
				SceneManager.Scene scene;
				// Enum.TryParse also accepts numeric strings such as '999', so IsDefined rejects
				// values with no named member, and None is refused as a target.
				if (!Enum.TryParse(parts[1], out scene) || !Enum.IsDefined(typeof(SceneManager.Scene), scene) || scene == SceneManager.Scene.None)
				{
					Debug.LogWarning("unknown scene url: " + url);
					return;
				}
				int arg;
				// e.g. 'scene:Gacha:3' stores 3 as the cabinet id before changing scene; a missing
				// or non-integer third part leaves the stored id unchanged.
				if (scene == SceneManager.Scene.Gacha && parts.Length >= 3 && int.TryParse(parts[2], out arg))
				{
					Singleton<DataManager>.I.SceneData.SelectGachaCabinetId = arg;
				}
				Singleton<SceneManager>.I.ChangeScene(scene);
				break;
			case "browser":
				// Takes everything after the prefix rather than parts[1], because the target URL
				// can contain colons of its own that Split would have cut apart.
				Application.OpenURL(url.Substring("browser:".Length));
				break;
			}
		}
	}
}
