/*
 * Checks for Escape each frame and ignores it during a fade. An open system dialog swallows the
 * key even when it is not backable. Otherwise the front-most stacked dialog gets it unless it is
 * busy with a request or marked not backable. Only with no dialog open does the scene group decide
 * whether BackScene runs.
 */
using UnityEngine;
using Soccer.UI.Dialog;

namespace Soccer.Common
{
	/// <summary>
	/// 端末の戻るボタン(ESC)：最前面のダイアログ、無ければ現在のシーンに渡し、シーンが許せば前のシーンに戻る
	/// </summary>
	public partial class UIManager
	{
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && !m_UIFade.IsFadeNow())
			{
				OnBackKey();
			}
		}

		void OnBackKey()
		{
			if (m_UIDialog.gameObject.activeSelf)
			{
				if (m_UIDialog.IsSystemBackable) m_UIDialog.OnBackButton();
				return;
			}
			UI_DialogAbstract dialog = GetCurrentDialog();
			if (dialog != null)
			{
				if (!dialog.HttpRequestLock && !m_NotBackableDialogs.Contains(dialog)) dialog.OnBackButton();
				return;
			}
			SceneManager sceneManager = Singleton<SceneManager>.I;
			if (sceneManager.CurrentGroup != null && sceneManager.CurrentGroup.OnBackButton())
			{
				sceneManager.BackScene();
			}
		}
	}
}
