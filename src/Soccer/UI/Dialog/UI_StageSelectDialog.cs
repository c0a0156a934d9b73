/*
 * Builds an area's quest list by cloning one of seven template nodes for each QuestStageNodeData
 * entry, and routes every node's selection through OnSelectQuest to the OnSubmit callback. Awake
 * finds the templates by child path and instantiates a separate ClubRoom object, so Init must come
 * after Awake. Init then hides the templates, hands background model names to the ClubRoom and
 * fills the rotating bonus text. While the dialog is enabled and has model data, a coroutine
 * rechecks the boost window about once a second and shows or hides that text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer.Common;
using UnityEngine.UI;
using static Soccer.Common.AjaxQuestController.Area.Model;
using System.Collections;

namespace Soccer.UI.Dialog
{

	public class UI_StageSelectDialog : UI_DialogAbstract
	{
		public enum QUEST_STATUS
	    {
	        NONE,
	        NEW,
	        CLEARED,
	        COMPLETED
	    }

	    #region SerializeFild
#pragma warning disable 649
	    /// <summary>
	    /// Toggled by the view button and pushed to every battle node through UpdateQuestView; Init
	    /// resets it to false.
	    /// </summary>
	    bool mIsViewSubQuest = false;

	    Text mTextAreaName;
	    GameObject mQuestListRoot;
		
		GameObject mStageBattleNodeBase;
		GameObject mStageSubBattleNodeBase;
	    GameObject mStageAutoBattleNodeBase;
	    GameObject mStageAutoSubBattleNodeBase;
	    GameObject mStageTrainingNodeBase;
	    GameObject mStageBaseballNodeBase;
	    GameObject mStoryNodeBase;
	    
        
        [SerializeField]
        private UI_SwitchTextAnim m_EffectText;
	    
	    [SerializeField]
	    private Prefab ClubRoom_prefab;
	
	    private GameObject mClubRoomGo;
#pragma warning restore 649
		#endregion

	    /// <summary>
	    /// Set in Init. OnEnable starts the boost check only once this is non-null.
	    /// </summary>
	    private Param mModelParam;
	    private Coroutine m_BoostCheckCoroutine;
	    private List<QuestStageNodeData> nodeList;
	    private bool isEvent;

	    protected override void Awake()
	    {
		    base.Awake();

		    // These child paths must exist in the prefab hierarchy, because each lookup result is
		    // dereferenced at once.
		    var contentsNode = transform.FindChild("Contents");
		    mTextAreaName = contentsNode.FindChild("AreaNamePlate/TextAreaName").GetComponent<Text>();
		    mQuestListRoot = contentsNode.FindChild("ScrollView/Content").gameObject;

		    mStageBattleNodeBase = mQuestListRoot.transform.FindChild("UI_StageBattleNode").gameObject;
		    mStageSubBattleNodeBase = mQuestListRoot.transform.FindChild("UI_StageSubBattleNode").gameObject;
		    mStageAutoBattleNodeBase = mQuestListRoot.transform.FindChild("UI_StageAutoBattleNode").gameObject;
		    mStageAutoSubBattleNodeBase = mQuestListRoot.transform.FindChild("UI_StageAutoSubBattleNode").gameObject;
		    mStageTrainingNodeBase = mQuestListRoot.transform.FindChild("UI_StageTrainingNode").gameObject;
		    mStageBaseballNodeBase = mQuestListRoot.transform.FindChild("UI_StageBaseballNode").gameObject;
		    mStoryNodeBase = mQuestListRoot.transform.FindChild("UI_StoryNode").gameObject;

		    if (mClubRoomGo == null)
		    {
			    // Instantiate without a parent puts the ClubRoom at the scene root. It is not
			    // destroyed along with this dialog, so Close removes it explicitly.
			    mClubRoomGo = Instantiate<GameObject>(ClubRoom_prefab.gameObject);
		    }
	    }

        public override void Open ()
		{
			
		}
		
		public override void Close()
		{
            if(mClubRoomGo != null)
	        {
		        Destroy(mClubRoomGo);
		        mClubRoomGo = null;
	        }
				
			Destroy(gameObject);
		}
	    
        private void Destroy()
	    {
		    if(mClubRoomGo != null)
		    {
			    Destroy(mClubRoomGo);
			    mClubRoomGo = null;
		    }
	    }

        private void OnEnable()
        {
            // Handles re-enabling after OnDisable stopped the coroutine. Before Init, mModelParam
            // is null, and Init starts the coroutine itself.
            if(m_BoostCheckCoroutine == null && mModelParam != null)
            {
                m_BoostCheckCoroutine = StartCoroutine(CheckBoost());
            }
        }
        private void OnDisable()
        {
            if (m_BoostCheckCoroutine != null)
            {
                StopCoroutine(m_BoostCheckCoroutine);
                m_BoostCheckCoroutine = null;
            }
        }

        /// <summary>
        /// Adds up DeltaTime3D and evaluates once per full second, keeping the remainder. For
        /// example, 0.98 plus a 0.05 frame gives 1.03, which triggers one check and carries 0.03
        /// over. The loop runs until StopCoroutine in OnDisable.
        /// </summary>
        private IEnumerator CheckBoost()
        {
            float time = 0;
            while (true)
            {
                time += Singleton<TimeManager>.I.DeltaTime3D;
                if(time > 1f)
                {
                    time -= 1;
                    // The text shows only when IsInTime is false for boostBeginTime and true for
                    // boostStopTime.
                    bool isBoost = !Singleton<DataManager>.I.TimeData.IsInTime(mModelParam.boostBeginTime) 
                                && Singleton<DataManager>.I.TimeData.IsInTime(mModelParam.boostStopTime);
                    
                    m_EffectText.gameObject.SetActive(isBoost);
                }

                yield return null;
            }
        }
	    
	    /// <summary>
	    /// クエストを生成.
	    /// </summary>
        public void Init(string area_name, List<QuestStageNodeData> quest_node_data_list, Param model, string bgdata = "", bool isEvent = false)
        {
            this.isEvent = isEvent;
            // nodeList is kept so RunClickEvent can look entries up by id after the list is built.
            mModelParam = model;
            nodeList = quest_node_data_list;
			
			UI_StoryNode storyNode = null;
            UI_StageBattleNode stageBattleNode = null;
            UI_StageBattleNode nextStageBattleNode = null;
	        
			mTextAreaName.text = area_name;
			
			var isViewSubQuest = false;

            // データを逆順でリストに積んでいく。
            for (int i = quest_node_data_list.Count - 1; i >= 0; i--)
            {
                var questData = quest_node_data_list[i];
                GameObject createObj;

                // Type 3 uses the story template, type 2 the training template, type 1 one of four
                // battle templates, and any other value the baseball template. RunClickEvent
                // treats only type 3 as a story.
                if (questData.type == 3)
                {
                    createObj = this.InstantiateChild(mStoryNodeBase, mQuestListRoot);
                    storyNode = createObj.GetComponent<UI_StoryNode>();
                    storyNode.SetStoryNodeData(questData);
                    storyNode.selectedCallBack = OnSelectQuest;
                }
                else if (questData.type == 2)
                {
                    createObj = this.InstantiateChild(mStageTrainingNodeBase, mQuestListRoot);
                    nextStageBattleNode = createObj.GetComponent<UI_StageBattleNode>();
                    nextStageBattleNode.SetQuestNodeData(questData);
                    nextStageBattleNode.selectedCallBack = OnSelectQuest;
                }
                else if (questData.type == 1)
                {
	                // Within type 1, autoFlg 2 picks the auto templates. In both branches,
	                // isShowListIcon chooses the main variant over the sub variant.
	                if (questData.autoFlg == 2)
	                {
		                if (questData.isShowListIcon)
		                {
			                createObj = this.InstantiateChild(mStageAutoBattleNodeBase, mQuestListRoot);
		                }
		                else
		                {
							createObj = this.InstantiateChild(mStageAutoSubBattleNodeBase, mQuestListRoot);
		                }
	                }
	                else
	                {
		                if (questData.isShowListIcon)
		                {
							createObj = this.InstantiateChild(mStageBattleNodeBase, mQuestListRoot);
						}
		                else
		                {
							createObj = this.InstantiateChild(mStageSubBattleNodeBase, mQuestListRoot);
		                }
						
	                }

					
                    stageBattleNode = createObj.GetComponent<UI_StageBattleNode>();
	                stageBattleNode.SetQuestNodeData(questData);
	                stageBattleNode.selectedCallBack = OnSelectQuest;
                }
                else
                {
                    createObj = this.InstantiateChild(mStageBaseballNodeBase, mQuestListRoot);
                    nextStageBattleNode = createObj.GetComponent<UI_StageBattleNode>();
                    nextStageBattleNode.SetQuestNodeData(questData);
                    nextStageBattleNode.selectedCallBack = OnSelectQuest;
                }
            }

			// The templates stay under the list root, so they are hidden only after every clone
			// has been made from them.
			mStoryNodeBase.gameObject.SetActive(false);
			mStageTrainingNodeBase.gameObject.SetActive(false);
            mStageBaseballNodeBase.gameObject.SetActive(false);
            mStageBattleNodeBase.gameObject.SetActive(false);
			mStageSubBattleNodeBase.gameObject.SetActive(false);
            mStageAutoBattleNodeBase.gameObject.SetActive(false);
	        mStageAutoSubBattleNodeBase.gameObject.SetActive(false);
			
			mIsViewSubQuest = false;
			
			// Applies the freshly reset main view to all the new nodes.
			UpdateQuestView();
			string[] bgs = null;
	        if (!string.IsNullOrEmpty(bgdata))
	        {
		        // Comma-separated model names, so "a,b" gives two entries. A null or empty bgdata
		        // passes null on.
		        bgs = bgdata.Split(',');
	        }
	        //node全部作成してから行うといい
	        mClubRoomGo.GetComponent<ClubRoom>().AppendAssetBundleModel(bgs);

            // エフェクトテキスト表示設定
	        List<string> effectTexts = new List<string>();
	        
	        // Each positive percentage adds one line shown as a multiplier, so 150 appears as 1.5.
	        // Zero or negative values add nothing.
	        if (mModelParam.boostMultiExpPer > 0)
	        {
		        effectTexts.Add(string.Format("<size=20>特訓ボーナス</size>経験値<size=32>{0}</size>倍", mModelParam.boostMultiExpPer / 100.0f));
	        }
	        
	        if (mModelParam.boostMultiMoneyPer > 0)
	        {
		        effectTexts.Add(string.Format("<size=20>特訓ボーナス</size>ゴールド<size=32>{0}</size>倍", mModelParam.boostMultiMoneyPer / 100.0f));
	        }
	        
	        if (mModelParam.boostMultiSpiritPer > 0)
	        {
		        effectTexts.Add(string.Format("<size=20>特訓ボーナス</size>スピリッツ<size=32>{0}</size>倍", mModelParam.boostMultiSpiritPer / 100.0f));
	        }
	        
	        if (mModelParam.boostMultiCrystalPer > 0)
	        {
		        effectTexts.Add(string.Format("<size=20>特訓ボーナス</size>結晶<size=32>{0}</size>倍", mModelParam.boostMultiCrystalPer / 100.0f));
	        }
	        
	        m_EffectText.SetText(effectTexts);

            // Started here only when the dialog is active; an inactive dialog starts it later
            // through OnEnable.
            if (m_BoostCheckCoroutine == null && gameObject.activeInHierarchy)
            {
                m_BoostCheckCoroutine = StartCoroutine(CheckBoost());
            }
        }
	    
	    /// <summary>
	    /// ノードのボタンを押したときを通知
	    /// </summary>
	    /// <param name="stageId"></param>
	    public void RunClickEvent(int stageId)
	    {
		    if (nodeList != null)
		    {
			    // Find returns the first node with that id. An unknown id, or a call before Init,
			    // does nothing.
			    QuestStageNodeData data = nodeList.Find(p=>p.id == stageId);
			    
			    if (data != null)
			    {
				    OnSelectQuest(stageId,data.type == 3);
			    }
		    }
	    }
        private void UpdateQuestView()
        {
            var trans = mQuestListRoot.transform;

            // Enumerating a Transform yields only its direct children, here the cloned nodes and
            // the hidden templates. Children without UI_StageBattleNode are skipped.
            foreach (Transform child in trans)
            {
                if (child == trans)
                    continue;

                var node = child.GetComponent<UI_StageBattleNode>();
                if (null != node)
                {
                    node.ChangeQuestView(mIsViewSubQuest);
                }
            }
        }

        public void SetVisible(bool isVisible)
        {
            // Hides the dialog canvas and the first Camera found under the ClubRoom together,
            // leaving both objects alive.
            GetComponent<Canvas>().enabled = isVisible;
	        mClubRoomGo.GetComponentInChildren<Camera>().enabled = isVisible;
        }

		#region CallBack

		/// <summary>
		/// 戻るボタン.
		/// </summary>
		public void OnButtonBack() 
		{
			// Leaving clears the selected event id. When the screen was opened as an event, it
			// also sets isCallFromEventBanner before OnCancel is invoked.
			Singleton<DataManager>.I.SceneData.SelectQuestEventId = 0;
			if (isEvent)
			{
				Singleton<DataManager>.I.SceneData.isCallFromEventBanner = true;
			}

			Util.Action.CallOnce(ref OnCancel);
		}
		
		
		public void OnButtonChangeView()
		{
			mIsViewSubQuest = !mIsViewSubQuest;
			
			UpdateQuestView();
		}

		/// <summary>
		/// Story nodes and battle nodes are wired to this same handler. Nothing happens while
		/// OnSubmit is null.
		/// </summary>
		public void OnSelectQuest(int quest_id, bool is_story) 
		{
			if (OnSubmit != null)
			{
				OnSubmit(quest_id, is_story);
			}
		} 
		public Action<int,bool>OnSubmit;
		
		public Action OnCancel;
		
		#endregion

	}
}
