/*
 * Shows a notice popup with a caption and up to three message lines, and reports whether the user
 * confirmed or cancelled. CreateDialog loads the prefab through UIManager and fills it from the
 * model, or from the built-in text when the model has no caption. It then opens the popup with a
 * grow animation. Each button moves its callback into one pending slot and calls Close, which
 * shrinks the window, runs that callback once and then destroys the dialog.
 */
using System;
using UnityEngine;
using Soccer.Common;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_CompleteregistrationDialog : UI_DialogAbstract
	{
		/// <summary>
		/// Fallback texts used when the model is null or its caption is empty.
		/// </summary>
		private const string DEF_CAP = "ご案内";
		private const string DEF_MES1 = "現バージョン(2015シーズン)の内容";
		private const string DEF_MES2 = "・2015年11月20日時点のＪリーグ選手が登場！\n・Ｊクラブの意匠は、2015シーズンのものです\n・Ｊ１の一部の監督は登場しません\n・Ｊ２の監督、クラブマスコットは登場しません";
		private const string DEF_MES3 = "2016シーズンのアップデートでは\n<color=orange>選手や監督、クラブマスコットを順次追加予定！</color>\nお楽しみに！！";

		[SerializeField]
		private RectTransform m_Window;

		[SpaceAttribute(10)]
		[SerializeField]
		private UnityEngine.UI.Text m_Caption;

		[SerializeField]
		private UnityEngine.UI.Text[] m_Messages;
		[SerializeField]
		private GameObject[] m_MessagesObjs;

		public static void CreateDialog(
			Action posCallback,
			Action negaCallback,
			Common.AjaxTutorialController.RegisterTop.Model.Param model
			)
		{
			var dialog
				= Singleton<UIManager>.I
				.CreateDialog<UI_CompleteregistrationDialog>
				(new ResourceInfo("UI/Dialog/Registration/UI_CompleteRegistrationDialog"), true);

			// An empty caption counts as no data, so all four texts fall back together even if the
			// model carries messages.
			if (model != null && !string.IsNullOrEmpty(model.caption))
			{
				dialog.SetData(
					posCallback,
					negaCallback
					, model.caption
					, model.message1
					, model.message2
					, model.message3
					);
			}
			else
			{
				dialog.SetData(
					posCallback,
					negaCallback
					, DEF_CAP
					, DEF_MES1
					, DEF_MES2
					, DEF_MES3
					);

			}


			dialog.Open();

		}

		private Action okCallback;
		private Action cancelCallback;
		private Action callback;

		public override void Open()
		{
			// ポップアップ出現エフェクト
			m_Window.DOScale(0.0f, 0.25f).From();
		}

		public override void Close()
		{
			// ポップアップ消滅エフェクト
			m_Window.DOScale(0.0f, 0.25f).OnComplete(
				() =>
				{
					// The callback runs after the 0.25 s shrink, while the dialog still exists.
					Common.Util.Action.CallOnce(ref callback);

					if (this != null && gameObject != null)
					{
						Destroy(gameObject);
					}
				}
			);
		}

		public void SetData(
			Action posCallback,
			Action negaCallback,
			string caption = "ご案内",
			string mes1 = "現バージョン(2015シーズン)の内容",
			string mes2 = "・2015年11月20日時点のＪリーグ選手が登場！\n・Ｊクラブの意匠は、2015シーズンのものです\n・Ｊ１の一部の監督は登場しません\n・Ｊ２の監督、クラブマスコットは登場しません",
			string mes3 = "2016シーズンのアップデートでは\n<color=orange>選手や監督、クラブマスコットを順次追加予定！</color>\nお楽しみに！！"
			)
		{
			okCallback = posCallback;
			cancelCallback = negaCallback;

			// A null caption keeps the prefab's existing text, whereas a null message hides its
			// whole line object.
			if (caption != null)
			{
				m_Caption.text = caption.ReplaceHTML();
			}

			if (mes1 != null)
			{
				m_Messages[0].text = mes1.ReplaceHTML();
			}
			else
			{
				this.m_MessagesObjs[0].SetActive(false);
			}

			if (mes2 != null)
			{
				m_Messages[1].text = mes2.ReplaceHTML();
			}
			else
			{
				this.m_MessagesObjs[1].SetActive(false);
			}

			if (mes3 != null)
			{
				m_Messages[2].text = mes3.ReplaceHTML();
			}
			else
			{
				this.m_MessagesObjs[2].SetActive(false);
			}

		}

		public void OnOKButton()
		{
			// Moving the callback out and clearing its source means repeated taps cannot run
			// okCallback more than once.
			callback = okCallback;
			okCallback = null;

			Close();
		}
		public void OnCancelButton()
		{
			callback = cancelCallback;
			cancelCallback = null;

			Close();
		}

	}

}
