/*
 * Dialog for the league daily mission. Show creates it through UIManager, and SetData passes the
 * mission, reward and expiry to the controller and sets the clear stamp. The panel pops in on
 * enable. CloseWindow plays the close sound, shrinks the panel and destroys the dialog.
 */
using UnityEngine;
using Soccer.Common;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_LeagueDailyMissionDialog : UI_DialogAbstract
	{
		[SerializeField]
		private GameObject m_ConditionPanel;

		[SerializeField]
		LeagueDailyMissionController m_Controller;

		[SerializeField]
		Image m_ClearImage;

		private const string FORMAT_RANKUP_TEXT = "グランプリ昇格条件({0} → {1}クラス)";

		private void OnEnable()
		{
			m_ConditionPanel.transform.localScale = Vector3.zero;
			m_ConditionPanel.transform.DOScale(Vector3.one, 0.25f);
		}

		public static void Show(AjaxLeagueController.Top.Model.Param topModel)
		{
			UI_LeagueDailyMissionDialog instance = Singleton<UIManager>.I.CreateDialog<UI_LeagueDailyMissionDialog>(new ResourceInfo("UI/Dialog/League/UI_LeagueDailyMissionDialog"), true);
			instance.SetData(topModel);
			instance.Open();
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			Destroy(gameObject);
		}

		public void CloseWindow()
		{
			SoundUtil.I.CallSysSE_Close();

			// Close destroys the dialog only after the shrink completes.
			m_ConditionPanel.transform.DOScale(Vector3.zero, 0.25f).OnComplete(delegate () {
				Close();
			});
		}

		public void SetData(AjaxLeagueController.Top.Model.Param param)
		{
			this.m_Controller.SetData(
				param.leagueDailyMission,
				param.leagueDailyMissionReward,
				param.leagueDailyMissionExpiredAt,
				null
			);

			// The stamp appears once Count reaches TargetCount, for example 3 of 3, and also when
			// the count goes past it.
			this.m_ClearImage.enabled = param.leagueDailyMission.Count >= param.leagueDailyMission.TargetCount;

		}
	}
}
