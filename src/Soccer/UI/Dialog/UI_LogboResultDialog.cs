/*
 * Shows the daily login bonus result: an item icon, a message and the weekly bonus view, all taken
 * from the Logbo data. Init pops the icon in after a short delay and then reveals a pulsing "item
 * get" marker. A one-second timer blocks touches so the dialog is not dismissed right away. A
 * later touch closes the dialog and invokes the result callback.
 */
using DG.Tweening;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_LogboResultDialog : UI_DialogAbstract
	{
		[SerializeField]
		private UI_ItemIconController itemIconCtrl;

		[SerializeField]
		private Text dailyText;

		[SerializeField]
		private GameObject itemGetGo;

		private System.Action onResult;

		/// <summary>
		/// Counts down in Update; touches are ignored until it drops below zero, about one second
		/// after Awake.
		/// </summary>
		private float mTouchDelayTimer = 1f;

		protected override void Awake()
		{
			base.Awake();
			this.mTouchDelayTimer = 1f;
			// The endless pulse is started once here; the object stays hidden until ShowIconCR
			// activates it.
			this.itemGetGo.transform.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
			this.itemGetGo.SetActive(false);
		}

		private void Update()
		{
			this.mTouchDelayTimer -= Time.deltaTime;
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void SetItemIcon(UserPresentModel.PresentType type = UserPresentModel.PresentType.Item, int itemId = 1)
		{
			this.itemIconCtrl.SetData(itemId, type, true);
		}

		public void SetText(string text)
		{
			this.dailyText.text = text;
		}

		public void Init(Logbo logboScr, System.Action result)
		{
			this.onResult = result;
			AjaxQuestController.Area.Model.Param param = logboScr.GetLoginBonusData();
			this.SetItemIcon((UserPresentModel.PresentType)param.loginBonusDailyParam.Type, 1);
			this.SetText(param.loginBonusDailyMessage);
			LogboWeeks weeks = base.gameObject.GetComponentInChildren<LogboWeeks>();
			weeks.Init(logboScr);
			// The icon starts at zero scale so the coroutine can grow it to full size.
			this.itemIconCtrl.transform.localScale = new Vector3(0f, 0f, 0f);
			base.StartCoroutine(this.ShowIconCR());
		}

		private System.Collections.IEnumerator ShowIconCR()
		{
			// Timeline: wait 0.6 s, grow the icon over 0.3 s with a sound at the end, then show
			// the marker after another 0.3 s.
			yield return new WaitForSeconds(0.6f);
			this.itemIconCtrl.transform.DOScale(1f, 0.3f).OnComplete(delegate
			{
				Singleton<SoundUtil>.I.CallSound("se_sys_108");
			});
			yield return new WaitForSeconds(0.3f);
			this.itemGetGo.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			yield break;
		}

		public void OnTouched()
		{
			if (this.mTouchDelayTimer < 0f)
			{
				// Unity defers Destroy to the end of the frame, so onResult still runs after
				// Close.
				this.Close();
				this.onResult();
				this.onResult = null;
			}
		}
	}
}
