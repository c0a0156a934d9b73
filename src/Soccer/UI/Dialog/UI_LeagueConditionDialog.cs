/*
 * Dialog listing the conditions for promotion from the user's league rank to the next one. Show
 * creates the dialog through UIManager, fills it with SetData and calls Open. The panel pops in on
 * enable. CloseWindow plays the close sound, shrinks the panel and destroys the dialog once the
 * shrink ends. Each of the three fixed condition nodes is bound to one sub-mission id slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_LeagueConditionDialog : UI_DialogAbstract
	{

		private const string FORMAT_RANKUP_TEXT = "グランプリ昇格条件({0} → {1}クラス)";

		[SerializeField]
		private GameObject m_ConditionPanel;

		[SerializeField]
		Text RankUpText;

		[SerializeField]
		LeagueConditionNode node1;

		[SerializeField]
		LeagueConditionNode node2;

		[SerializeField]
		LeagueConditionNode node3;

		private void OnEnable()
		{
			m_ConditionPanel.transform.localScale = Vector3.zero;
			m_ConditionPanel.transform.DOScale(Vector3.one, 0.25f);
		}

		/// <summary>
		/// string.Format prints the enum name, so rank 3 shows as "F → E". A value outside 1 to 10
		/// prints as its number.
		/// </summary>
		private enum RANK : int
		{
			H = 1,
			G = 2,
			F = 3,
			E = 4,
			D = 5,
			C = 6,
			B = 7,
			A = 8,
			S = 9,
			SS = 10,
		}

		public static void Show(UserLeagueModel.Param userLeague, LeagueRankConditionModel.Param conditions, Dictionary<int, SubMissionModel.Param> submissions)
		{
			UI_LeagueConditionDialog instance = Singleton<UIManager>.I.CreateDialog<UI_LeagueConditionDialog>(new ResourceInfo("UI/Dialog/League/UI_LeagueConditionDialog"), true);
			instance.SetData(userLeague, conditions, submissions);
			instance.Open();
		}

		/// <summary>
		/// Nothing happens here; the panel becomes visible through the OnEnable scale tween.
		/// </summary>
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

			// Destruction waits for the shrink to finish so the animation plays out.
			m_ConditionPanel.transform.DOScale(Vector3.zero, 0.25f).OnComplete(delegate () {
				Close();
			});


		}

		public void SetData(UserLeagueModel.Param userLeague, LeagueRankConditionModel.Param conditions, Dictionary<int, SubMissionModel.Param> submissions)
		{
			RankUpText.text = string.Format(FORMAT_RANKUP_TEXT, (RANK)userLeague.LeagueRank, (RANK)(userLeague.LeagueRank + 1));

			// A slot is shown only when its id is positive and present in the dictionary;
			// otherwise it is hidden, so lookups never throw. The node receives the clear flag,
			// mission text, current count and target.
			if (conditions.SubMissionId1 > 0 && submissions.ContainsKey(conditions.SubMissionId1))
			{
				this.node1.gameObject.SetActive(true);
				var Submission = submissions[conditions.SubMissionId1];
				this.node1.SetData(userLeague.IsClearSubMission1, Submission.Text, Submission.Count, Submission.TargetCount);
			}
			else
			{
				this.node1.gameObject.SetActive(false);
			}


			if (conditions.SubMissionId2 > 0 && submissions.ContainsKey(conditions.SubMissionId2))
			{
				this.node2.gameObject.SetActive(true);
				var Submission = submissions[conditions.SubMissionId2];
				this.node2.SetData(userLeague.IsClearSubMission2, Submission.Text, Submission.Count, Submission.TargetCount);
			}
			else
			{
				this.node2.gameObject.SetActive(false);
			}

			if (conditions.SubMissionId3 > 0 && submissions.ContainsKey(conditions.SubMissionId3))
			{
				this.node3.gameObject.SetActive(true);
				var Submission = submissions[conditions.SubMissionId3];
				this.node3.SetData(userLeague.IsClearSubMission3, Submission.Text, Submission.Count, Submission.TargetCount);
			}
			else
			{
				this.node3.gameObject.SetActive(false);
			}
		}
	}
}
