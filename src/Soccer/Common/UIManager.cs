/*
 * Singleton that owns the shared UI pieces and the dialog stack. Init keeps pieces already wired
 * in the scene, builds each missing one from its prefab under m_UIParent, and subscribes to user
 * updates so the header follows user data. CreateDialog instantiates dialogs under the same parent
 * and can add them to the stack and the not-backable list. GetCurrentDialog, CloseAllDialog and
 * the back-key handler in UIManager.BackKey read these lists, and OnChangeScene empties them.
 * Bust-up sprites are cached under "name_number" keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Soccer.UIScene;
using Soccer.UI.Dialog;

namespace Soccer.Common
{
	/// <summary>
	/// 共通UI(フェード・ヘッダー・フッター・システムダイアログ・ローディング)とダイアログの生成・スタックを管理する
	/// </summary>
	public partial class UIManager : Singleton<UIManager>, IModelEventLisitener<UserModel.Param>
	{
		// 2Dバストアップのキャラ
		public enum LOAD2DBUSTUPCHR
		{
			/// <summary>
			/// Load2dBustup lower-cases this name into the resource path, so REPORTER with typeNo 1
			/// loads "UI/Bustup/reporter_01".
			/// </summary>
			REPORTER,
		}

		[SerializeField] private GameObject m_UIParent;
		[SerializeField] private UI_Fade m_UIFade;
		[SerializeField] private UI_Header m_UIHeader;
		[SerializeField] private UI_Footer m_UIFooter;
		[SerializeField] private UI_Dialog m_UIDialog;
		[SerializeField] private UI_Loading m_UILoading;
		[SerializeField] private UI_BgLoading m_UIBgLoading;
		[SerializeField] private UI_ScreenTap m_UIScreenTap;
		[SerializeField] private Transform m_UITips;
		[SerializeField] private EventSystem m_EventSystem;

		public GameObject UIParent { get { return m_UIParent; } }
		public UI_Fade UIFade { get { return m_UIFade; } }
		public UI_Header UIHeader { get { return m_UIHeader; } }
		public UI_Footer UIFooter { get { return m_UIFooter; } }
		public UI_Dialog UIDialog { get { return m_UIDialog; } }
		public UI_Loading UILoading { get { return m_UILoading; } }

		// 開いているダイアログ（後ろが最前面）
		private readonly List<UI_DialogAbstract> m_DialogStack = new List<UI_DialogAbstract>();
		// 戻るボタンで閉じないダイアログ
		private readonly List<UI_DialogAbstract> m_NotBackableDialogs = new List<UI_DialogAbstract>();
		// 読み込んだ2Dバストアップ
		private readonly Dictionary<string, Sprite> m_BustupSprites = new Dictionary<string, Sprite>();

		// シーンに置かれていない共通UIはプレハブから生成する
		protected override void Init()
		{
			base.Init();
			if (m_UIFade == null) m_UIFade = CreateCommonUI<UI_Fade>(ResourceInfo.UI.Common.CreateFade());
			if (m_UIHeader == null) m_UIHeader = CreateCommonUI<UI_Header>(ResourceInfo.UI.Common.CreateHeader());
			if (m_UIFooter == null) m_UIFooter = CreateCommonUI<UI_Footer>(ResourceInfo.UI.Common.CreateFooter());
			if (m_UIDialog == null) m_UIDialog = CreateCommonUI<UI_Dialog>(ResourceInfo.UI.Dialog.CreateDialog());
			if (m_UILoading == null) m_UILoading = CreateCommonUI<UI_Loading>(ResourceInfo.UI.Common.CreateLoading());
			if (m_UIBgLoading == null) m_UIBgLoading = CreateCommonUI<UI_BgLoading>(ResourceInfo.UI.Common.CreateBgLoading());
			if (m_UIScreenTap == null) m_UIScreenTap = CreateCommonUI<UI_ScreenTap>(ResourceInfo.UI.Common.CreateScreenTap());
			if (m_UITips == null) m_UITips = CreateCommonUI<Transform>(ResourceInfo.UI.Common.CreateTips());
			// Registered once here; OnModelCacheNotify then receives each user update.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.AddEventListener(this);
		}

		T CreateCommonUI<T>(ResourceInfo resourceInfo) where T : Component
		{
			GameObject prefab = Singleton<ResourceManager>.I.Load<GameObject>(resourceInfo);
			// A prefab that fails to load leaves the field null.
			return prefab == null ? null : this.InstantiateChild(prefab, m_UIParent).GetComponent<T>();
		}

		/// <summary>
		/// ダイアログのプレハブを生成する。isStackならダイアログスタックに積む（GetCurrentDialog / CloseAllDialog / 戻るボタンの対象）。
		/// isBackableでなければ戻るボタンでは閉じない。
		/// </summary>
		public T CreateDialog<T>(ResourceInfo resourceInfo, bool isStack = false, bool isBackable = true) where T : UI_DialogAbstract
		{
			return CreateDialog<T>(Singleton<ResourceManager>.I.Load<GameObject>(resourceInfo), isStack, isBackable);
		}

		public T CreateDialog<T>(GameObject prefab, bool isStack = false, bool isBackable = true) where T : UI_DialogAbstract
		{
			GameObject go = this.InstantiateChild(prefab, m_UIParent);
			T dialog = go.GetComponent<T>();
			if (isStack)
			{
				AddDialogStack(dialog);
			}
			if (!isBackable)
			{
				m_NotBackableDialogs.Add(dialog);
			}
			return dialog;
		}

		public void AddDialogStack(UI_DialogAbstract dialog)
		{
			// Removing first moves an already stacked dialog to the top instead of listing it
			// twice.
			m_DialogStack.Remove(dialog);
			m_DialogStack.Add(dialog);
		}

		// 最前面の開いているダイアログ（無ければnull）
		public UI_DialogAbstract GetCurrentDialog()
		{
			// Unity's == treats destroyed objects as null, so dialogs destroyed elsewhere are
			// pruned here.
			m_DialogStack.RemoveAll(d => d == null);
			// Scans from the top; inactive dialogs stay stacked but are skipped, so a hidden top
			// dialog lets the one below it take back presses.
			for (int i = m_DialogStack.Count - 1; i >= 0; i--)
			{
				if (m_DialogStack[i].gameObject.activeSelf)
				{
					return m_DialogStack[i];
				}
			}
			return null;
		}

		// 開いているダイアログを前から順に全て閉じる
		public void CloseAllDialog()
		{
			UI_DialogAbstract dialog;
			while ((dialog = GetCurrentDialog()) != null)
			{
				// Removing before Close lets the loop end even if Close leaves the object active;
				// stacked dialogs that are already inactive are left alone.
				m_DialogStack.Remove(dialog);
				dialog.Close();
			}
		}

		public void SetDisplayHeader(bool isDisplay)
		{
			m_UIHeader.gameObject.SetActive(isDisplay);
		}

		public void SetDisplayFooter(bool isDisplay)
		{
			m_UIFooter.gameObject.SetActive(isDisplay);
		}

		public void SetDisplayScreenTap(bool isDisplay)
		{
			if (isDisplay) m_UIScreenTap.SetUseOn(); else m_UIScreenTap.SetUseOff();
		}

		// 通信中などの表示（isBackgroundで背景付き）
		public void ShowDisplayLoading(bool isBackground)
		{
			m_UILoading.ShowLoadingAnim();
			if (isBackground) m_UIBgLoading.SetDisplay(true);
		}

		public void HideDisplayLoading()
		{
			m_UILoading.HideLoadingAnim();
			m_UIBgLoading.SetDisplay(false);
		}

		// シーン切り替え中のヒント表示
		public void ShowDisplayTips()
		{
			m_UITips.gameObject.SetActive(true);
		}

		public void HideDisplayTips()
		{
			m_UITips.gameObject.SetActive(false);
		}

		// 入力の受付
		public void SetEventEnable(bool isEnable)
		{
			m_EventSystem.enabled = isEnable;
		}

		// delay秒後に呼ぶ（0なら次のフレーム）
		public void SetTimeout(Action action, float delay = 0f)
		{
			StartCoroutine(Timeout(action, delay));
		}

		IEnumerator Timeout(Action action, float delay)
		{
			// WaitForSeconds follows Time.timeScale, and the coroutine runs on this object, so it
			// stops if this object is deactivated or destroyed.
			yield return new WaitForSeconds(delay);
			Util.Action.Call(action);
		}

		// シーン切り替え時（ダイアログはシーンと共に破棄される）
		public void OnChangeScene()
		{
			// Only the lists are cleared; the bust-up sprite cache survives scene changes.
			m_DialogStack.Clear();
			m_NotBackableDialogs.Clear();
		}

		// ユーザー情報の更新をヘッダーに反映する
		public void OnModelCacheNotify(UserModel.Param user)
		{
			if (user != null)
			{
				m_UIHeader.UpdateUserData(user);
			}
		}

		public Sprite Get2dBustupSprite(LOAD2DBUSTUPCHR chr, int typeNo)
		{
			Sprite sprite;
			// The key is the enum name, "_" and the number, e.g. "REPORTER_1"; a missing key
			// returns null.
			m_BustupSprites.TryGetValue(chr + "_" + typeNo, out sprite);
			return sprite;
		}

		// 2Dバストアップを読み込む（見つからなければnull）
		public void Load2dBustup(LOAD2DBUSTUPCHR chr, int typeNo, Action<Sprite> onLoaded)
		{
			string key = chr + "_" + typeNo;
			// {1:00} pads to two digits, so 7 gives "07" and 123 stays "123". Sprites that fail to
			// load are not cached, and onLoaded still gets null.
			Singleton<ResourceManager>.I.Load<Sprite>(new ResourceInfo(string.Format("UI/Bustup/{0}_{1:00}", chr.ToString().ToLower(), typeNo)), (Sprite sprite) =>
			{
				if (sprite != null) m_BustupSprites[key] = sprite;
				Util.Action.Call(onLoaded, sprite);
			});
		}
	}
}
