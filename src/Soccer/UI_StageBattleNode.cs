/*
 * Fills one stage-select list entry from a QuestStageNodeData and switches between its quest and
 * sub-quest panels. Awake caches the child objects by path and hides both panels, so
 * SetQuestNodeData must run after it. That call either shows a dimmed, unclickable placeholder for
 * a stage that cannot be played, or fills the title, conditions, match time, sub-quest titles and
 * clear toggles, sets the status badge and opens the quest panel. ChangeQuestView flips the node
 * vertically to swap panels, and OnClickItem reports the stage id to selectedCallBack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DG.Tweening;

using Soccer.Common;
using Soccer.UIScene;
using System;

namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			public class UI_StageBattleNode : MonoBehaviour
			{
				/// <summary>
				/// The hidden panel is moved 1000 units to the side rather than deactivated;
				/// SHOW_POS puts it back at the parent's origin.
				/// </summary>
				private static readonly Vector3 SHOW_POS = new Vector3 (0f, 0f, 0f);
				private static readonly Vector3 HIDE_POS = new Vector3 (1000f, 0f, 0f);

				readonly string BATTLE_TIME_FORMAT = "試合時間:{0}:00";
				/// <summary>
				/// Full match fills both halves, so time 45 gives "45:00 / 45:00"; the first-half
				/// format gives "45:00 / 00:00" and the second-half one "--:-- / 45:00".
				/// </summary>
				readonly string BATTLE_TIME_FULL_FORMAT = "{0}:00 / {0}:00";
				readonly string BATTLE_TIME_ZEN_FORMAT = "{0}:00 / 00:00";
				readonly string BATTLE_TIME_KOU_FORMAT = "--:-- / {0}:00";
				
				int mStageId;

				[SerializeField]
				Text m_StageNo;
				[SerializeField]
				Image mClubIcon;
				
				/// <summary>
				/// Set from each data's canPlay; while false, ChangeQuestView does nothing.
				/// </summary>
				bool isPlayable = true;

				GameObject mQuestView;
				Text mTextQuestTitle;
				Text mTextClearConditions;
				
				GameObject mSubQuestView;
				List<Text> mTextSubQuestTitleList;
				/// <summary>
				/// Index 0 holds the quest panel's three toggles and index 1 the sub-quest panel's,
				/// so one flag updates both panels.
				/// </summary>
				List<List<Toggle>> mToggleSubQuestClearList;
				
				/// <summary>
				/// Status badges in the order None, New, Cleared, Completed; ChangeQuestStatus
				/// picks one by the status's integer value.
				/// </summary>
				List<GameObject> mQuestStatusList;
				
				// 試合内容
				[SerializeField]
				Text mTextBattleTime;
				
				[SerializeField]
				GameObject m_NpcHelperText;
				[SerializeField]
				GameObject m_NoHelperText;
				
				/// <summary>
				/// Receives the stage id and false; the story node passes true instead, which lets
				/// the receiver tell the two apart.
				/// </summary>
				public Action<int, bool> selectedCallBack;
				
				Transform _transform;
				
				void Awake ()
				{
					mTextSubQuestTitleList 	 = new List<Text> ();
					mToggleSubQuestClearList = new List<List<Toggle>> ();
					mQuestStatusList		 = new List<GameObject> ();

					_transform = transform;

					mQuestView     = _transform.FindChild ("CanvasGroup/QuestView").gameObject;
					mSubQuestView  = _transform.FindChild ("CanvasGroup/SubQuestView").gameObject;
					Transform qtr  = mQuestView.transform;
					Transform sqtr = mSubQuestView.transform;

					mTextQuestTitle	   = qtr.FindChild ("TextQuestTitle").GetComponent<Text> ();
					mTextClearConditions = qtr.FindChild ("ClearConditionsPlate/TextClearConditions").GetComponent<Text> ();
					// クリア条件は３つまでで固定（サブクエストの仕様にあわせて）
					mToggleSubQuestClearList.Add (new List<Toggle> ()
					{
						qtr.FindChild ("ToggleSubQuestClear_0").GetComponent<Toggle> (),
						qtr.FindChild ("ToggleSubQuestClear_1").GetComponent<Toggle> (),
						qtr.FindChild ("ToggleSubQuestClear_2").GetComponent<Toggle> ()
					});

					// クリア条件は３つまでで固定（サブクエストの仕様にあわせて）
					mToggleSubQuestClearList.Add (new List<Toggle> ()
					{
						sqtr.FindChild ("ToggleSubQuestClear_0").GetComponent<Toggle> (),
						sqtr.FindChild ("ToggleSubQuestClear_1").GetComponent<Toggle> (),
						sqtr.FindChild ("ToggleSubQuestClear_2").GetComponent<Toggle> ()
					});
					
					// Collects TextSubQuestTitle_0, _1, and so on until a name is missing; the
					// count found fixes how many titles SetQuestNodeData reads from the data.
					int i = 0;
					for (;;) {
						Transform ttr = sqtr.FindChild (string.Format ("TextSubQuestTitle_{0}", i));
						if (null == ttr) {
							break;
						}
						mTextSubQuestTitleList.Add (ttr.GetComponent<Text> ());
						++i;
					}
					
					// ステータス用
					mQuestStatusList.Add (_transform.FindChild ("CanvasGroup/QuestStatus/None").gameObject);
					mQuestStatusList.Add (_transform.FindChild ("CanvasGroup/QuestStatus/New").gameObject);
					mQuestStatusList.Add (_transform.FindChild ("CanvasGroup/QuestStatus/Cleared").gameObject);
					mQuestStatusList.Add (_transform.FindChild ("CanvasGroup/QuestStatus/Completed").gameObject);
					
					mQuestView.SetActive (false);
					mSubQuestView.SetActive (false);
				}
				
				public void SetQuestNodeData (QuestStageNodeData data)
				{
					mStageId = data.id;
					
					isPlayable = data.canPlay;

					// The icon is swapped only when one is assigned and the data asks for it;
					// otherwise an assigned icon is hidden.
					if (null != mClubIcon && data.isShowListIcon) {
						// 敵クラブイメージ変更
						if (isPlayable) {
							mClubIcon.SetAssetBundleSprite (AssetBundleManager.TeamIcon.TeamEmblemPath (data.clubId));
						} else {
							mClubIcon.SetAssetBundleSprite (AssetBundleManager.TeamIcon.TeamEmblemPathSecret ());
						}
					} else if (mClubIcon != null) {
						mClubIcon.enabled = false;
					}

					m_StageNo.text = data.placeName;

					// 配置クエストか不明の場合
					if (isPlayable == false) {
						// Shown directly because ChangeQuestView returns early for unplayable
						// stages.
						mQuestView.SetActive (true);
						mSubQuestView.SetActive (false);
						
						if (m_NpcHelperText != null) {
							m_NpcHelperText.SetActive (false);
						}
						if (m_NoHelperText != null) {
							m_NoHelperText.SetActive (false);
						}

						mTextQuestTitle.text = "？？？？？";
						mTextClearConditions.text = "？？？？？";
						if (mTextBattleTime != null) {
							mTextBattleTime.text = "--:-- / --:--";
							mTextBattleTime.color = Color.white;
						}
						
						ChangeQuestStatus (UI_StageSelectDialog.QUEST_STATUS.NONE);
						
						// Searches this object and its children; if none exists one is added. Half
						// alpha plus blocked raycasts makes the node look dim and ignore clicks.
						CanvasGroup cg = GetComponentInChildren<CanvasGroup>();  
						if (cg == null) {
							cg = gameObject.AddComponent<CanvasGroup>();
						}
						cg.alpha = 0.5f;
						cg.blocksRaycasts = false;
						// Returns before the sub-quest data, status-driven view switch and fade-in
						// are applied.
						return;
					}// ここまで　配置クエストか不明の場合

					// 通常
					// NPC表示
					if (m_NpcHelperText != null) {
						// 0 hides both helper labels, 1 shows the NPC helper label, 2 shows the
						// no-helper label; any other value leaves them as they were.
						switch (data.npcFlg) {
						case 0:
							m_NpcHelperText.SetActive (false);
							m_NoHelperText.SetActive (false);
							break;
						case 1:
							m_NpcHelperText.SetActive (true);
							m_NoHelperText.SetActive (false);
							break;
						case 2:
							m_NpcHelperText.SetActive (false);
							m_NoHelperText.SetActive (true);
							break;
						}
					}
					mTextQuestTitle.text	  = data.name;
					mTextClearConditions.text = data.stageClearConditions;

					// 試合時間
					if (null != mTextBattleTime) {
						// Only the full-match type is highlighted in yellow; any other period type
						// leaves the text and colour unchanged.
						switch (data.periodType) {
						case 0: // フル
							mTextBattleTime.text = string.Format (BATTLE_TIME_FULL_FORMAT, data.time);
							mTextBattleTime.color = Color.yellow; // ハイライト表示
							break;
						case 1: // 前半のみ
							mTextBattleTime.text = string.Format (BATTLE_TIME_ZEN_FORMAT, data.time);
							mTextBattleTime.color = Color.white;
							break;
						case 2: // 後半のみ
							mTextBattleTime.text = string.Format (BATTLE_TIME_KOU_FORMAT, data.time);
							mTextBattleTime.color = Color.white;
							break;
						}
					}

					// ※以下デフォルトで３つ分用意しているので
					//   ここで空データを「none」を格納する必要はない
					int lstCnt = mTextSubQuestTitleList.Count;
					// Reads one entry per title object found in Awake, so the data list must have
					// at least that many entries.
					for (int i = 0; i < lstCnt; ++i) {
						mTextSubQuestTitleList [i].text = data.subQuestTitleList [i];
					}
					
					int dataLstCnt = data.subQuestClearFlagList.Count;
					int toggleLstCnt = mToggleSubQuestClearList.Count;
					// Flag i sets toggle i in both panels; more than three flags would index past
					// the three toggles each panel holds.
					for (int i = 0; i < dataLstCnt; ++i) {
						for (int j = 0; j < toggleLstCnt; ++j) {
							mToggleSubQuestClearList [j] [i].isOn = data.subQuestClearFlagList [i];
						}
					}
					
					ChangeQuestStatus (data.questStatus);
					
					// Always opens on the main quest panel, after the flip animation.
					ChangeQuestView (false);

					// フェードインで表示
					CanvasGroup fadeCg = GetComponent<CanvasGroup>();
					if (fadeCg != null) {
						DOTween.To((float value) => fadeCg.alpha = value, 0f, 1f, 0.5f);
					}

				}
				
				// クエスト表示切り替え（サブクエストビュー表示、クエストビュー表示）
				public void ChangeQuestView (bool show_sub_quest_view)
				{
					if (!isPlayable) {
						return;
					}

					// Collapses the node's Y scale to 0 in 0.15 seconds and swaps panels at the
					// moment it is flat, so the swap itself is not seen.
					_transform.DOScaleY (0f, 0.15f).OnComplete (() => {
						if (show_sub_quest_view) {
							mQuestView.transform.localPosition = HIDE_POS;
							if (mSubQuestView.activeSelf) {
								mSubQuestView.transform.localPosition = SHOW_POS;
							} else {
								mSubQuestView.SetActive (true);
								mSubQuestView.transform.localPosition = SHOW_POS;
							}
						} else {
							mSubQuestView.transform.localPosition = HIDE_POS;
							if (mQuestView.activeSelf) {
								mQuestView.transform.localPosition = SHOW_POS;
							} else {
								mQuestView.SetActive (true);
								mQuestView.transform.localPosition = SHOW_POS;
							}
						}
					});
					// Started together with the collapse but delayed by its length, so the node
					// grows back to full height right after the swap.
					_transform.DOScaleY (1f, 0.15f).SetDelay (0.15f);
				}
				
				public void ChangeQuestStatus (UI_StageSelectDialog.QUEST_STATUS status)
				{
					int lstCnt = mQuestStatusList.Count;
					for (int i = 0; i < lstCnt; ++i) {
						// Activates only the badge whose position equals the status value; a value
						// outside 0 to 3 leaves all hidden.
						mQuestStatusList [i].SetActive (i == (int)status);
					}
					
					// New表示
					if (status == UI_StageSelectDialog.QUEST_STATUS.NEW) {
						// Pulses the New badge between its current scale and 1.25 every 0.5
						// seconds, looping without end.
						mQuestStatusList [1].transform.DOScale (1.25f, 0.5f).SetLoops (-1, LoopType.Yoyo);	
					}
				}
				
				/// <summary>
				/// アイテムを選択した際のリスナー
				/// </summary>
				public void OnClickItem ()
				{
					if (selectedCallBack != null) {
						selectedCallBack (mStageId, false);
					}
				}
			}
		}
	}
}
