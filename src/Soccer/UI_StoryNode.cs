/*
 * Fills a story entry in the stage list. A stage whose status is NONE shows a placeholder title
 * and no badge, and is dimmed and made unclickable; any other status shows the title with a
 * pulsing New badge or a Complete badge and fades in. OnClickItem reports the stage id with true
 * to selectedCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using Soccer.Common;
using Soccer.UIScene;

using System;

namespace Soccer {
	namespace UI {
		namespace Dialog {
			public class UI_StoryNode : MonoBehaviour {
				int mStageId;
				
				[SerializeField]
				Text m_StageNo;
				[SerializeField]
				Text mTextStoryTitle;
				[SerializeField]
				Image mNewStatus;
				[SerializeField]
				Image mCompleteStatus;
				
				public Action<int, bool> selectedCallBack;
				
				void Awake ()
				{
				}
				
				public void SetStoryNodeData (QuestStageNodeData data)
				{
					mStageId = data.id;
					
					m_StageNo.text = data.placeName;
					
					if (data.questStatus == UI_StageSelectDialog.QUEST_STATUS.NONE) {
						mTextStoryTitle.text = "？？？？？";
						
						mNewStatus.enabled = false;
						mCompleteStatus.enabled = false;
						
						// Adds a CanvasGroup if missing; half alpha and blocked raycasts dim the
						// entry and stop clicks on it.
						CanvasGroup cg = GetComponent<CanvasGroup>();  
						if (cg == null) {
							cg = gameObject.AddComponent<CanvasGroup>();
						}
						cg.alpha = 0.5f;
						cg.blocksRaycasts = false;
						
					} else {
						mTextStoryTitle.text = data.name;
						
						if (data.questStatus == UI_StageSelectDialog.QUEST_STATUS.NEW) {
							mNewStatus.enabled = true;
							mCompleteStatus.enabled = false;
							
							// Loops without end, scaling between its current size and 1.25 every
							// 0.5 seconds.
							mNewStatus.transform.DOScale (1.25f, 0.5f).SetLoops (-1, LoopType.Yoyo);
						} else {
							mNewStatus.enabled = false;
							mCompleteStatus.enabled = true;
						}
						
						// フェードインで表示
						CanvasGroup cg = GetComponent<CanvasGroup>();
						if (cg != null) {
							DOTween.To ((float value) => cg.alpha = value, 0f, 1f, 0.5f);
						}
					}
				}
				
				/// <summary>
				/// アイテムを選択した際のリスナー
				/// </summary>
				public void OnClickItem ()
				{
					if (selectedCallBack != null) {
						selectedCallBack (mStageId, true);
					}
				}
			}
		}
	}
}
