/*
 * Shows a list of quest events and, once an event is picked, that event's stage list, switching
 * between the two panels and recording which one is visible in mState for the back button. Init
 * must run first: it stores the area model, builds one node per unexpired event, chooses the
 * starting panel and starts the boost-banner check. ShowStageList gathers stage data through
 * GetEventStageSelectData, rebuilds the stage nodes from templates and sets the scroll position a
 * frame later. Selections are written into shared scene data before they are forwarded through the
 * public callbacks. OnDestroy clears the selected event unless SetSelectEvent was called or the
 * banner path was used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;


namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_EventQuestDialog : UI_DialogAbstract
	{
		/// <summary>
		/// EventSelect means the event list panel is showing and StageSelect means the stage list
		/// is showing. OnButtonBack branches on this value.
		/// </summary>
		enum State
		{
			EventSelect,
			StageSelect,
		}

		public enum EventState
		{
			None,
			New,
			Clear,
			Complete,
		}

		State mState = State.EventSelect;

		[SerializeField]
		Image				mImageLatestEvent = null;

		[SerializeField]
		Text				mTextQuestName = null;

		[SerializeField]
		GameObject			mEventQuestObject = null;

		[SerializeField]
		GameObject			mEventQuestNodeParent = null;
		[SerializeField]
		GameObject			mEventQuestNodeBase = null;


		[SerializeField]
		GameObject			mEventStageObject = null;
		[SerializeField]
		ScrollRect m_StageScroll = null;
		[Space(10)]
		[SerializeField]
		GameObject			mEventStageNodeParent = null;
		[SerializeField]
		GameObject			mEventStoryStageNode = null;
		[SerializeField]
		GameObject			mEventTrainingStageNode = null;
		[SerializeField]
		GameObject			mEventBaseballStageNode = null;
		[SerializeField]
		GameObject			mEventMatchStageNode = null;
		[SerializeField]
		GameObject			mEventSubMatchStageNode = null;
		[SerializeField]
		GameObject			mEventAutoMatchStageNode = null;
		[SerializeField]
		GameObject			mEventAutoSubMatchStageNode = null;

		[SerializeField]
		UI_SwitchTextAnim	m_EffectText = null;

		[SerializeField, Header("お知らせ")]
		Button				m_EventInfoBtn = null;


		Common.AjaxQuestController.Area.Model.Param	mModelParam = null;

		List<Common.QuestEventModel.Param>			eventList = null;

		bool isViewSubQuest = false;

		public System.Action						onClose = null;

		public System.Action<int>								onSelectEvent = null;

		public System.Action<int, bool>								onSelectStage = null;

		public System.Action<int>								onSelectWorld = null;

		public System.Action<int, System.Action<bool>>	onEventPageCheck = null;

		/// <summary>
		/// Handle of the running CheckBoost loop. It is set to null whenever the loop stops, so
		/// that OnEnable can start a new one.
		/// </summary>
		Coroutine										m_BoostCheckCoroutine = null;
		/// <summary>
		/// Holds the pending-stage action when Init runs while the object is inactive, because
		/// coroutines cannot be started on an inactive object. OnEnable runs it one frame later.
		/// </summary>
		System.Action									m_PendingStageRun = null;
		bool isSelectEvent = false;

		List<UIScene.QuestStageNodeData>				m_stagesData = null;


		protected override void Awake()
		{
			base.Awake();


			// All node templates stay inactive. Init and ShowStageList clone them and activate
			// only the copies.
			mEventQuestNodeBase.SetActive(false);
			mEventStoryStageNode.gameObject.SetActive(false);
			mEventTrainingStageNode.gameObject.SetActive(false);
			mEventMatchStageNode.gameObject.SetActive(false);
			mEventBaseballStageNode.gameObject.SetActive(false);

			//サブクエストイベント
			mEventSubMatchStageNode.gameObject.SetActive(false);
			mEventAutoMatchStageNode.gameObject.SetActive(false);
			mEventAutoSubMatchStageNode.gameObject.SetActive(false);

		}

		public override void Open()
		{

		}

		public override void Close()
		{
			Destroy(gameObject);
		}

        public void SetSelectEvent()
        {
            isSelectEvent = true;
        }

        void OnDestroy()
        {
            // Unless SetSelectEvent was called or the dialog was opened from an event banner,
            // destroying it resets the selected event to 0 and requests the area map at the quest
            // top.
            if( !isSelectEvent && !Singleton<DataManager>.I.SceneData.isCallFromEventBanner )
            {
                Singleton<DataManager>.I.SceneData.SelectQuestEventId = 0;
                Singleton<DataManager>.I.SceneData.QuestTopAreaMap = true;
            }
        }

		void OnEnable()
		{
			// The boost loop restarts only after Init has supplied a model. Unity stops an
			// object's coroutines when the object is deactivated, which is why OnDisable also
			// drops the handle.
			if(m_BoostCheckCoroutine == null &&
				mModelParam != null)
			{
				m_BoostCheckCoroutine = StartCoroutine(CheckBoost());
			}
			if(m_PendingStageRun != null)
			{
				var act = m_PendingStageRun;
				m_PendingStageRun = null;
				StartCoroutine(coOneFrameLater(act));
			}
		}
		void OnDisable()
		{
			if(m_BoostCheckCoroutine != null)
			{
				this.StopCoroutine(m_BoostCheckCoroutine);
				m_BoostCheckCoroutine = null;
			}
		}

		public void Init(Common.AjaxQuestController.Area.Model.Param model,int eventId = -1)
		{
			mModelParam = model;
			mState = State.EventSelect;
			eventList = mModelParam.eventGroups;
			mTextQuestName.text = "イベント";
			m_EventInfoBtn.gameObject.SetActive(false);

			int selectIndex = -1;

			if (eventList.Count > 0)
			{
				for (int i=0,icnt=eventList.Count; i<icnt; ++i)
				{
					var eventParam = eventList[i];

					// An event is skipped when its EndAt is positive and TimeData no longer
					// reports it in time. An EndAt of 0 or less always lists the event.
					// selectIndex becomes the first listed event, and its large image becomes the
					// header picture.
					if (eventParam.EndAt > 0 &&
						!Singleton<DataManager>.I.TimeData.IsInTime(eventParam.EndAt))
					{
						continue;
					}

					if (selectIndex < 0) {
						selectIndex = i;
					}

					var instance = this.InstantiateChild(mEventQuestNodeBase, mEventQuestNodeParent);
					instance.SetActive( true );
					var instanceCtrl = instance.GetComponent<UI_EventQuestNode>();
					instanceCtrl.Init( eventParam, GetEventState( eventParam.Id ) );
					// An event with a positive QuestWorldId opens its area map instead of a stage
					// list. The code marks scene data, fades the screen out, closes the dialog and
					// shows the area map, then fades back in when the map reports back.
					instanceCtrl.onSelect = (data) => {

						if (data.QuestWorldId > 0)
						{
							Singleton<DataManager>.I.SceneData.SelectQuestEventId = -1;
							Singleton<DataManager>.I.SceneData.isCallFromEventBanner = false;
							Singleton<DataManager>.I.SceneData.QuestTopAreaMap = true;

							Singleton<Common.UIManager>.I.UIFade.Out(() => {
								Close();
								FindObjectOfType<UIScene.UI_Quest>().ShowAreaMap(data.QuestWorldId, (ret) => {
									Singleton<Common.UIManager>.I.UIFade.In();
								}, true);
							});
							return;
						}
						else
						{
							ShowStageList( data.Id );
						}
					};
				}

				//開放日に画面を開いている場合
				if (selectIndex >= 0)
				{
					// A requested eventId goes straight to that event. If the event has a world,
					// its area map opens. Otherwise its stage list opens, and the code falls back
					// to the event list when ShowStageList finds no such event or no stage data.
					if (eventId > 0)
					{
						var eventData = eventList.Find((p)=> { return p.Id == eventId; } );
						if (eventData != null &&
							eventData.QuestWorldId > 0)
						{
							// The header and footer are hidden during the jump and are restored in
							// the area map's callback.
							Singleton<Common.UIManager>.I.SetDisplayHeader(false);
							Singleton<Common.UIManager>.I.SetDisplayFooter(false);
							Close();
							Singleton<Common.UIManager>.I.UIFade.Out(() => {
								FindObjectOfType<UIScene.UI_Quest>().ShowAreaMap(eventData.QuestWorldId, (ret) => {
									Singleton<Common.UIManager>.I.UIFade.In();
									Singleton<Common.UIManager>.I.SetDisplayHeader(true);
									Singleton<Common.UIManager>.I.SetDisplayFooter(true);
								}, true);
							});
						}
						else
						{
							var result = ShowStageList(eventId);
							if (!result)
							{
								mImageLatestEvent.SetNetImage( eventList[selectIndex].ImageLargePath );
								mEventQuestObject.SetActive( true );
								mEventStageObject.SetActive( false );
							}
						}
					}
					else
					{
						mImageLatestEvent.SetNetImage( eventList[selectIndex].ImageLargePath );
						mEventQuestObject.SetActive( true );
						mEventStageObject.SetActive( false );
					}
				}
			}

			// Each positive boost percentage becomes one banner line shown as a multiplier. For
			// example, boostMultiExpPer 150 displays as 1.5 and 200 displays as 2.
			var messages = new List<string>();
			if(mModelParam.boostMultiExpPer > 0)
			{
				messages.Add(string.Format("<size=20>特訓ボーナス</size>経験値<size=32>{0}</size>倍", mModelParam.boostMultiExpPer / 100.0f));
			}
			if(mModelParam.boostMultiMoneyPer > 0)
			{
				messages.Add(string.Format("<size=20>特訓ボーナス</size>ゴールド<size=32>{0}</size>倍", mModelParam.boostMultiMoneyPer / 100.0f));
			}
			if(mModelParam.boostMultiSpiritPer > 0)
			{
				messages.Add(string.Format("<size=20>特訓ボーナス</size>スピリッツ<size=32>{0}</size>倍", mModelParam.boostMultiSpiritPer / 100.0f));
			}
			if(mModelParam.boostMultiCrystalPer > 0)
			{
				messages.Add(string.Format("<size=20>特訓ボーナス</size>結晶<size=32>{0}</size>倍", mModelParam.boostMultiCrystalPer / 100.0f));
			}
			m_EffectText.SetText(messages);

			// The loop starts here only when the object is active. Otherwise OnEnable starts it
			// once the object is enabled.
			if(m_BoostCheckCoroutine == null && gameObject.activeInHierarchy)
			{
				m_BoostCheckCoroutine = StartCoroutine(CheckBoost());
			}



			// A stage id left in scene data runs through RunClickEvent and is then reset to 0, so
			// it fires once. The call is deferred by one frame.
			System.Action runPendingStage = (() =>
			{
				if( Singleton<DataManager>.I.SceneData.RunQuestStageId > 0	)
				{
					RunClickEvent( Singleton<DataManager>.I.SceneData.RunQuestStageId );
					Singleton<DataManager>.I.SceneData.RunQuestStageId = 0;

				}
			});
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine(coOneFrameLater(runPendingStage));
			}
			else
			{
				m_PendingStageRun = runPendingStage;
			}



		}

		private IEnumerator coOneFrameLater(System.Action act)
		{
			yield return null;
			act();
		}


		/// <summary>
		/// For each accumulated second of DeltaTime3D, the loop shows the effect text only when
		/// IsInTime is false for boostBeginTime and true for boostStopTime. Subtracting one instead
		/// of resetting keeps the remainder, so a time of 1.02 carries 0.02 into the next second.
		/// The loop never ends on its own, and OnDisable stops it.
		/// </summary>
		IEnumerator CheckBoost()
		{
			var time = 0.0f;
			while(true)
			{
				time += Singleton<TimeManager>.I.DeltaTime3D;
				if(time > 1.0)
				{
					time--;
					var isBoost = Singleton<DataManager>.I.TimeData.IsInTime(mModelParam.boostBeginTime) == false
								  && Singleton<DataManager>.I.TimeData.IsInTime(mModelParam.boostStopTime);

					m_EffectText.gameObject.SetActive(isBoost);
				}
				yield return null;
			}
		}
		public bool ShowStageList(int eventQuestId)
		{
			// The stage panel is shown before the event lookup, so a false return leaves it
			// visible. Init's fallback switches back to the event panel in that case.
			mEventQuestObject.SetActive( false );
			mEventStageObject.SetActive( true );


			Common.QuestEventModel.Param eventData = null;
			for (int i = 0, icnt = eventList.Count; i < icnt; ++i)
			{
				var eventParam = eventList[i];

				if (eventParam.Id == eventQuestId)
				{
					eventData = eventParam;
					break;
				}
			}
			if (eventData == null)
			{
				return false;
			}


			mTextQuestName.text = eventData.Name;
			m_EventInfoBtn.gameObject.SetActive(false);
			// The info button stays hidden unless onEventPageCheck answers true. Listeners are
			// cleared first so that repeated calls leave a single handler, which opens the event's
			// news page by id.
			onEventPageCheck.Call (eventData.Id, (ret) => {
				if (ret)
				{
					m_EventInfoBtn.gameObject.SetActive(true);
					m_EventInfoBtn.onClick.RemoveAllListeners();
					m_EventInfoBtn.onClick.AddListener(() => {
						UI_WebViewDialog.ShowWebview("news/questEvent" + eventData.Id);
					});
				}
			});

			var stagesData = GetEventStageSelectData(eventQuestId);
			var showBossStage = (eventData.ShowQuestStage == 1);

			m_stagesData = stagesData;

			if (stagesData == null)
			{
				return false;
			}

			// Removes the nodes from a previous call and keeps the inactive templates that share
			// this parent.
			foreach (Transform child in mEventStageNodeParent.transform)
			{
				if (child == mEventStageNodeParent.transform ||
					child == mEventStoryStageNode.transform ||
					child == mEventTrainingStageNode.transform ||
					child == mEventMatchStageNode.transform ||
					child == mEventBaseballStageNode.transform ||
					child == mEventSubMatchStageNode.transform ||
					child == mEventAutoMatchStageNode.transform ||
					child == mEventAutoSubMatchStageNode.transform 
				)
				{
					continue;
				}

				Destroy(child.gameObject);
			}

			var unlockNodeCount = 0;
			var displayedNodeCount = 0;

			// Stages are walked from last to first, so the last stage is instantiated first. When
			// ShowQuestStage is not 1, stages that cannot be played are left out. unlockNodeCount
			// counts the playable stages among those shown.
			for (int i = stagesData.Count-1; i >= 0 ; --i)
			{
				var stageData = stagesData[i];

				if (!showBossStage &&
					!stageData.canPlay)
				{
					continue;
				}

				displayedNodeCount++;
				if(stageData.canPlay)
				{
					unlockNodeCount++;
				}

				GameObject instance = null;
				// Story and Training stages use their own templates. Match stages with autoFlg 2
				// use the auto templates and the rest use the plain ones, and both split by
				// isShowListIcon into main and sub variants. Every other type, Boss included, uses
				// the baseball template. Each node records eventQuestId as the selected event
				// before it forwards the selection.
				if( stageData.type == (int)Common.QuestStageModel.StageType.Story )
				{
					// イベントのストーリークエ
					instance = this.InstantiateChild( mEventStoryStageNode, mEventStageNodeParent );
					instance.SetActive( true );
					var instanceCtrl = instance.GetComponent<UI_StoryNode>();
					instanceCtrl.SetStoryNodeData( stageData );
					instanceCtrl.selectedCallBack = ( int eventId, bool isStory ) => {

						Singleton<DataManager>.I.SceneData.SelectQuestEventId = eventQuestId;
						onSelectStage.Call<int, bool>( eventId, isStory );
					};
				}
				else if( stageData.type == (int)Common.QuestStageModel.StageType.Training )
				{
					// 特訓クエ
					instance = this.InstantiateChild( mEventTrainingStageNode, mEventStageNodeParent );
					instance.SetActive( true );
					var instanceCtrl = instance.GetComponent<UI_StageBattleNode>();
					instanceCtrl.SetQuestNodeData( stageData);
					instanceCtrl.selectedCallBack = ( int eventId, bool isStory ) => {

						Singleton<DataManager>.I.SceneData.SelectQuestEventId = eventQuestId;
						onSelectStage.Call<int, bool>( eventId, isStory );
					};
				}
				else if( stageData.type == (int)Common.QuestStageModel.StageType.Match)
				{
					// サッカー
					if(stageData.autoFlg == 2)
					{
						if(stageData.isShowListIcon)
						{
							instance = this.InstantiateChild( mEventAutoMatchStageNode, mEventStageNodeParent );
						}
						else
						{
							instance = this.InstantiateChild( mEventAutoSubMatchStageNode, mEventStageNodeParent);
						}
					}
					else if(stageData.isShowListIcon)
                    {
                        instance = this.InstantiateChild( mEventMatchStageNode, mEventStageNodeParent );
                    }
                    else
                    {
                        instance = this.InstantiateChild(mEventSubMatchStageNode, mEventStageNodeParent);
                    }
					instance.SetActive( true );
					var instanceCtrl = instance.GetComponent<UI_StageBattleNode>();
					instanceCtrl.SetQuestNodeData( stageData );
					instanceCtrl.selectedCallBack = ( int eventId, bool isStory ) => {

						Singleton<DataManager>.I.SceneData.SelectQuestEventId = eventQuestId;
						onSelectStage.Call<int, bool>( eventId, isStory );
					};
				}
				else
				{
					// プロ野球
					instance = this.InstantiateChild( mEventBaseballStageNode, mEventStageNodeParent );
					instance.SetActive( true );
					var instanceCtrl = instance.GetComponent<UI_StageBattleNode>();
					instanceCtrl.SetQuestNodeData(stageData );
					instanceCtrl.selectedCallBack = ( int eventId, bool isStory ) => {

						Singleton<DataManager>.I.SceneData.SelectQuestEventId = eventQuestId;
						onSelectStage.Call<int, bool>( eventId, isStory );
					};
				}
			}

			//開放済みのクエストが一番下に出ていたら…そのスクロール位置で表示する
			var normalizedPosition = (unlockNodeCount - 1.0f) / Mathf.Max(displayedNodeCount - 1,1);
			// Example: 5 stages shown with 3 playable gives (3-1)/(5-1) = 0.5. With a single stage
			// shown, the divisor is held at 1. With none playable, the value goes negative and the
			// coroutine clamps it.
			SetScrollPosOneFrameLater(normalizedPosition);

			mState = State.StageSelect;

			mImageLatestEvent.SetNetImage( eventData.ImageLargePath );

			// Each rebuilt list starts in the main view, and OnButtonChangeView toggles it.
			isViewSubQuest = false;
			UpdateQuestView();
			return true;
		}

		public void RunClickEvent(int stageId)
		{
			// Searches only the list from the most recent ShowStageList. Before any list exists,
			// or for an unknown id, nothing is called.
			if (m_stagesData != null)
			{
				var stage = m_stagesData.Find((p)=> { return p.id == stageId; });
				if (stage != null)
				{
					bool isStory = (stage.type == (int)Common.QuestStageModel.StageType.Story);
					onSelectStage.Call(stageId, isStory);
				}
			}
		}

		private void SetScrollPosOneFrameLater(float pos)
		{
			StartCoroutine(coSetScrollPosOneFrameLater(pos));
		}

		private IEnumerator coSetScrollPosOneFrameLater(float pos)
		{
			// The clamp keeps the target at or above 0.001, matching the loop's tolerance. The
			// loop reapplies the position each frame until it holds within 0.001 or ten frames
			// pass, because layout may not be finished when the position is first set.
			pos = Mathf.Clamp(pos, 0.001f, 1.0f);
			//始めは何か入れないと指定できないので
			yield return null;
			//レイアウトの計算前に有効にしても意味ないのでしばらくは繰り返し(レイアウトが変更完了した時点でちゃんと座標指定できているかチェック)
			var count = 0;
			while(Mathf.Abs(pos - m_StageScroll.verticalNormalizedPosition) > 0.001f && count++ < 10)
			{
				m_StageScroll.verticalNormalizedPosition = pos;
				yield return null;
			}
		}

		private void UpdateQuestView()
		{
			// Only UI_StageBattleNode children switch views, so story nodes are unaffected.
			var industryList = this.mEventStageNodeParent.GetComponentsInChildren<UI_StageBattleNode>();
			for(int i = 0; i < industryList.Length; ++i)
			{
				industryList[i].ChangeQuestView(this.isViewSubQuest);
			}
		}

		public void OnButtonChangeView()
		{
			this.isViewSubQuest = !this.isViewSubQuest;
			UpdateQuestView();
		}
		
		List<UIScene.QuestStageNodeData> GetEventStageSelectData(int eventGroupId)
		{
			// The selected present id is cleared on every call, even when the group is missing and
			// null is returned.
			Singleton<DataManager>.I.SceneData.SelectEventPresentId = 0;
			var eventGroupData = mModelParam.eventGroups.Find((p) => { return p.Id == eventGroupId; });
			if (eventGroupData == null)
			{
				return null;
			}

			var count = mModelParam.questStages.Count;
			var stagesData = new List<UIScene.QuestStageNodeData>();
			// Stages are kept in questStages order when their QuestEventId matches. Match,
			// Training and Boss stages get the first matching match row, that match's enemy deck
			// and the user's stage record. Each is found by a linear scan and left null when
			// absent. isShowListIcon is set only when a match exists. Story stages get only the
			// user record, and any other type is dropped.
			for (int i = 0; i < count; ++i)
			{
				Common.QuestStageModel.Param questStage = mModelParam.questStages[i];
				
				if (questStage.QuestEventId != eventGroupId)
				{
					continue;
				}
				
				Common.UserQuestStageModel.Param userQuestStage = null;
				
				switch ( questStage.Type )
				{
				case (int)Common.QuestStageModel.StageType.Match:
				case (int)Common.QuestStageModel.StageType.Training:
				case (int)Common.QuestStageModel.StageType.Boss:
					{
						Common.QuestMatchModel.Param questMatch = null;
						for ( int ii = 0, icnt = mModelParam.questMatches.Count; ii < icnt; ++ii )
						{
							Common.QuestMatchModel.Param questMatchWork = mModelParam.questMatches[ii];
							if ( questMatchWork.QuestStageId == questStage.Id )
							{
								questMatch = questMatchWork;
								break;
							}
						}
						
						Common.QuestEnemyDeckModel.Param questEnemyDeck = null;
						if ( questMatch != null )
						{
							for ( int ii = 0, icnt = mModelParam.questEnemyDecks.Count; ii < icnt; ++ii )
							{
								Common.QuestEnemyDeckModel.Param questEnemyDeckWork = mModelParam.questEnemyDecks[ii];
								if ( questEnemyDeckWork.Id == questMatch.QuestEnemyDeckId )
								{
									questEnemyDeck = questEnemyDeckWork;
									break;
								}
							}
						}
						
						for ( int ii = 0, icnt = mModelParam.userQuestStages.Count; ii < icnt; ++ii )
						{
							Common.UserQuestStageModel.Param userQuestStageWork = mModelParam.userQuestStages[ii];
							if ( userQuestStageWork.QuestStageId == questStage.Id )
							{
								userQuestStage = userQuestStageWork;
								break;
							}
						}
						var uiScterams = new UIScene.QuestStageNodeData(questStage, questMatch, questEnemyDeck, userQuestStage, mModelParam.submissions );
							
						if ( null != questMatch )
						{
							uiScterams.isShowListIcon = ( questMatch.ListDisplayType == (int)Common.QuestMatchModel.ListDisplay.On );
						}
							
						stagesData.Add( uiScterams );
						
					}
					break;
				case (int)Common.QuestStageModel.StageType.Story:
                    for ( int ii = 0, icnt = mModelParam.userQuestStages.Count; ii < icnt; ++ii )
						{
						Common.UserQuestStageModel.Param userQuestStageWork = mModelParam.userQuestStages[ii];
						if ( userQuestStageWork.QuestStageId == questStage.Id )
							{
							userQuestStage = userQuestStageWork;
								break;
							}
						}
						stagesData.Add( new UIScene.QuestStageNodeData( questStage, userQuestStage ) );
					break;
				}
			}

			return stagesData;
		}

		/// <summary>
		/// The first user record for the group decides the state: status 0 is New, 1 is None, 2 is
		/// Clear and 3 is Complete. An unknown status or a missing record counts as New.
		/// </summary>
		EventState GetEventState(int eventGroupId)
		{
			Common.UserQuestEventModelAbstract.Param userEvent = null;
			for (int i = 0, icnt = mModelParam.userQuestEvents.Count; i < icnt; ++i)
			{
				var userEventWork = mModelParam.userQuestEvents[i];
				if (userEventWork.QuestEventId == eventGroupId)
				{
					userEvent = userEventWork;
					break;
				}
			}

			if (userEvent != null)
			{
				switch (userEvent.Status)
				{
				case 0:
					return EventState.New;
				case 1:
					return EventState.None;
				case 2:
					return EventState.Clear;
				case 3:
					return EventState.Complete;
				}
			}

			return EventState.New;
		}
	
	

		public void OnButtonBack()
		{
			// From the event list, the back button closes the dialog through onClose. From a stage
			// list, it returns to the event list, restores the title and shows the image of the
			// first entry in eventList.
			switch ( mState )
			{
			case State.EventSelect:
				Common.Util.Action.CallOnce( ref onClose );
				break;

			case State.StageSelect:
				mState = State.EventSelect;
				mEventQuestObject.SetActive( true );
				mEventStageObject.SetActive( false );
				m_EventInfoBtn.gameObject.SetActive(false);
				mTextQuestName.text = "イベント";
				mImageLatestEvent.SetNetImage(eventList[0].ImageLargePath);
				break;
			}
		}
	}
}
