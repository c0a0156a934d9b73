/*
 * Asks the server whether a review prompt may be shown and, if so, builds this dialog from the
 * server's title, body, URL and extra text. It grows into view once loading and fades have
 * finished. Each of the three answer buttons sends a choice code to the server, then closes with a
 * shrink tween, after which onClose runs and the object is destroyed. Only the review-now button
 * opens the review URL, and it does so from the server call's result callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_ReviewNaviDialog : UI_DialogAbstract
	{
		private string m_ReviewURL = null;

		[SerializeField]
		RectTransform m_Window = null;
		[SerializeField]
		Text m_Title = null;
		[SerializeField]
		Text m_Message = null;
		[SerializeField]
		Text m_DiaMessage = null;
		[SerializeField]
		GameObject m_DiaObj = null;


		public System.Action onClose;

		/// <summary>
		/// The close callback becomes the dialog's onClose. When canReview is false, no dialog is
		/// created and close is never invoked.
		/// </summary>
		public static void CheckAndShowDialog(System.Action close){
			Soccer.Common.AjaxReviewController.Get.Action(
				(Soccer.Common.AjaxReviewController.Get.Model.Param model) =>{
					if (model.canReview) {
						UI_ReviewNaviDialog dlg = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_ReviewNaviDialog>(new Soccer.Common.ResourceInfo("UI/Dialog/Menu/UI_ReviewNaviDialog"));
						dlg.Init(model.title, model.body, model.url, model.diatext);
						dlg.onClose = close;
						dlg.Open();
					}
				}
			);
		}

		public override void Open()
		{
			// 開く時は０のスケールから始める
			m_Window.localScale = Vector3.zero;

			StartCoroutine (WaitForEndLoading(() => {
				m_Window.DOScale(1f, 0.15f);
			}));
		}
		
		/// <summary>
		/// Polls each frame while the network is loading, the loading overlay is active or a fade
		/// is running. It then waits a further 0.5 seconds of scaled time before running the
		/// callback once.
		/// </summary>
		IEnumerator WaitForEndLoading(System.Action callback){
			while (true) {
				if (Singleton<Soccer.Common.NetworkManager>.I.IsLoading ()
					|| (Singleton<Soccer.Common.UIManager>.I.UILoading != null && Singleton<Soccer.Common.UIManager>.I.UILoading.isActiveAndEnabled)
					|| (Singleton<Soccer.Common.UIManager>.I.UIFade != null && Singleton<Soccer.Common.UIManager>.I.UIFade.IsFadeNow())
				) {
					yield return null;
				} else {
					break;
				}
			}
			
			yield return new WaitForSeconds (0.5f);
			
			Soccer.Common.Util.Action.CallOnce(ref callback);
			
			yield break;
		}
		
		public override void Close()
		{
			// onClose and Destroy run only after the 0.15-second shrink tween completes.
			m_Window.DOScale(0f, 0.15f).OnComplete(()=>{
				Soccer.Common.Util.Action.CallOnce(ref onClose);
				GameObject.Destroy(this.gameObject);
			});
		}

		public void Init(string title, string message, string reviewURL, string diaText){
			m_Title.text = title;
			m_Message.text = message.ReplaceHTML();
			m_ReviewURL = reviewURL;
			m_DiaMessage.text = diaText.ReplaceHTML();
			// The extra-text block is hidden when diaText is null or empty.
			m_DiaObj.SetActive (!string.IsNullOrEmpty (diaText));
		}

		public void OnCloseButton()
		{
			Close();
		}

		public void OnReviewNowButton()
		{
			// レビューした情報をサーバに送信する
			Soccer.Common.AjaxReviewController.Select.Action(
				1,
				(Soccer.Common.AjaxReviewController.Select.Model.Param res)=>{
					// 送受信成功
					Application.OpenURL(m_ReviewURL);
				}
			);

			// Appストアパゲージを開き、閉じる
			Close ();
		}

		public void OnReviewAfterButton()
		{
			Soccer.Common.AjaxReviewController.Select.Action(
				0
			);

			Close();
		}

		public void OnDontReviewButton()
		{
			// レビューした情報をサーバに送信する
			Soccer.Common.AjaxReviewController.Select.Action(2);

			// ポップアップを閉じる
			Close();
		}
	}
}
