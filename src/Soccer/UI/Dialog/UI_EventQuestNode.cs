/*
 * Fills in one event-quest banner. Init stores the quest data, loads the banner image, writes a
 * remaining-time label and chooses which state badge is visible. The remaining time is the gap
 * between EndAt and the server clock from DataManager, where EndAt counts seconds from the Unix
 * epoch. A non-positive EndAt shows a translated fixed text instead. OnSelect later passes the
 * same stored data to whatever handler is assigned to onSelect. Awake must run before Init,
 * because it caches the banner Image and the end-time Text.
 */
using System;
using DG.Tweening;
using Soccer;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

// 1ID分のイベントクエストのバナー
namespace Soccer.UI.Dialog
{
	public class UI_EventQuestNode : MonoBehaviour {
		
		#region Member
		[SerializeField] private Image mNew;			// NEW!
		[SerializeField] private Image mClear;			// まだ挑戦可能!
		[SerializeField] private Image mComplete;		// クリア!

		/// <summary>
		/// Set by Init and passed unchanged to onSelect. It is still null if OnSelect runs before
		/// Init.
		/// </summary>
		private QuestEventModel.Param eventData;		// クエストデータ
		private Image		mImageBanner;	// イベントバックのバナー表示
		private Text		mTextEndTime;	// イベント終了までの時間を表示
		#endregion

		#region Event
		public System.Action<QuestEventModel.Param>	onSelect;	// 遷移
		#endregion

		#region MonoBehaviour
		void Awake()
		{
			Transform	tr = this.transform;
			mImageBanner	= GetComponent<Image>();
			// Needs a direct child named TextEndTime that carries a Text component, or Awake stops
			// here.
			mTextEndTime	= tr.FindChild("TextEndTime").GetComponent<Text>();
		}
		#endregion

		#region Public Function
		public void Init ( QuestEventModel.Param data, UI_EventQuestDialog.EventState state ) 
		{
			string	remainingTime		= string.Empty;

			eventData = data;
			mImageBanner.SetNetImage(data.ImagePath);

			// 終了までの残り時間を計算
			if(0 < data.EndAt){
				// The epoch is treated as UTC and shifted to local time, EndAt seconds are added,
				// and the server's current time is subtracted. For example, 90000 seconds left
				// gives Days 1 and Hours 1.
				System.TimeSpan remaining = (new System.DateTime (1970, 1, 1).ToLocalTime () + TimeSpan.FromSeconds (data.EndAt)) - Singleton<DataManager>.I.TimeData.GetServerNow ();

				// Only the largest unit is shown. 1 day and 1 hour shows just the day; 2 hours 30
				// minutes shows hours and minutes; anything under an hour shows minutes only. An
				// end time that has already passed gives zero or negative parts and lands in the
				// minutes branch.
				if (remaining.Days > 0) {
					remainingTime = string.Format ("あと {0}日", remaining.Days);
				} else if (remaining.Hours > 0) {
					remainingTime = string.Format ("あと {0}時間{1}分", remaining.Hours, remaining.Minutes);
				} else {
					remainingTime = string.Format ("あと {0}分", remaining.Minutes);
				}
			}else{
				remainingTime = Singleton<TextManager>.I.Translate(Lang.QUEST_EVENT_TIME_LIMITATION);
			}
			string	text				= remainingTime;
			mTextEndTime.text			= text;


			// 状態に合わせてNEW・クリアのバナーを出す
			switch (state)
			{
			// Every listed state sets all three badges explicitly, so reusing a node for a
			// different state leaves no stale badge visible.
			case UI_EventQuestDialog.EventState.New:
				mNew.enabled = true;
				mComplete.enabled = false;
				mClear.enabled = false;
				// Loops forever (-1), scaling to 1.25 and back every half second.
				mNew.transform.DOScale(1.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);
				break;
			case UI_EventQuestDialog.EventState.Clear:
				mNew.enabled = false;
				mComplete.enabled = false;
				mClear.enabled = true;
				break;
				case UI_EventQuestDialog.EventState.Complete:
				mNew.enabled = false;
				mComplete.enabled = true;
				mClear.enabled = false;
				break;
				case UI_EventQuestDialog.EventState.None:
				mNew.enabled = false;
				mComplete.enabled = false;
				mClear.enabled = false;
				break;
			}
		}
		#endregion

		#region Private Function
		// クエストマップへ
		public void OnSelect()
		{
			// A tap on a node with no handler assigned does nothing.
			if (onSelect != null){ 
				onSelect (eventData);
			}
		}
		#endregion

	}
}
