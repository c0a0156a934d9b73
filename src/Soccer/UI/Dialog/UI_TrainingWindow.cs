/*
 * Lets the player choose how many not-yet-trained gauges of one parameter to train, paying with
 * crystals and spirits or with diamonds. Init takes the per-gauge cost list and the trained count,
 * and InitFirstView preselects one gauge. Arrows and gauge taps go through OnButtonChangeGauge,
 * which clamps the selection, then UpdateCrystal, UpdateParamUp and UpdateView rebuild crystal
 * types, summed costs and widgets in that order. The selection runs from mTrainedLevel to
 * mTrainedLevel + mTrainingLevel, and trainingTotalCostData is cleared before each re-sum.
 * Holdings arrive through the model-cache listeners registered in Awake, and OnButtonLearn passes
 * the range to the confirm window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	public class UI_TrainingWindow : MonoBehaviour
		, IModelEventLisitener<UserModel.Param>
		, IModelEventLisitener<AjaxItemController.Get.Model.Param>
	{
		
	    [SerializeField] private Button m_BtnArrowLeft;
	    [SerializeField] private Button m_BtnArrowRight;
	    
		// ステータス文言
		readonly string TITLE_TEXT_NOT_ENOUGH_CRYSTAL_AND_SPIRITS = "<color=red>結晶とスピリッツが不足しています</color>";
		readonly string TITLE_TEXT_NOT_ENOUGH_SPIRITS = "<color=red>スピリッツが不足しています</color>";
		readonly string TITLE_TEXT_NOT_ENOUGH_CRYSTAL = "<color=red>結晶が不足しています</color>";
		readonly string TITLE_TEXT_OK = "育成可能です\n「育成する」ボタンを押してください";
		readonly string TITLE_TEXT_MAX = "これ以上育成できません";
		//状況別説明文言
		private const string TITLE_INITIAL_ACTION_SKILL = "レベルが上がるほどスキル使用時の\nスタミナ消費量が減少します";
		private const string TITLE_INITIAL_OFFENCE = "レベルが上がるほどシュートの威力と\nドリブルの突破力が向上します";
		private const string TITLE_INITIAL_DEFENCE = "レベルが上がるほどディフェンス時に\nボールを奪取しやすくなります";
		private const string TITLE_INITIAL_TECHNIQUE = "レベルが上がるほどコントロール能力が\n向上してパス精度が上がります";
		private const string TITLE_INITIAL_SPEED = "レベルが上がるほど\n走るスピードが速くなります";
		private const string TITLE_INITIAL_POWER = "レベルが上がるほどフィジカルが向上して\n1対1に強くなります";
		private const string TITLE_INITIAL_STAMINA = "レベルが上がるほどスタミナの最大値が\n増えて疲れにくくなります";
		//GK
		private const string TITLE_INITIAL_OFFENCE_GK = "レベルが上がるほど反応速度と\n前方への飛び出し力が向上します";
		private const string TITLE_INITIAL_DEFENCE_GK = "レベルが上がるほどセービング力と\nハイボールへの対応力が向上します";
		private const string TITLE_INITIAL_TECHNIQUE_GK = "レベルが上がるほどコントロール能力が\n向上してフィード精度が上がります";

		// 育成確認ダイアログメッセージ
		readonly string TRAINING_CONFIRM_MESSAGE = "{0}+{1}\n\nこの能力を成長させますか？";
		readonly string TRAINING_CONFIRM_MESSAGE_DIA = "{0}+{1}\n\nＪダイヤ{2}個で\nこの能力を成長させますか？\n(所持Ｊダイヤ:{3}個)";

		readonly string TRAINING_CONFIRM_MESSAGE_ACTIONSKILL = "アクションスキルを成長させますか？";
		readonly string TRAINING_CONFIRM_MESSAGE_ACTIONSKILL_DIA = "Ｊダイヤ{0}個で\nアクションスキルを成長させますか？\n(所持Ｊダイヤ:{1}個)";
		

		/// <summary>
		/// Number of crystal slots built in Awake; UpdateCrystal shows at most this many distinct
		/// crystal types, and any further types get no slot.
		/// </summary>
		readonly int CRYSTAL_OBJ_NUM_MAX = 5;

		private RectTransform mMyTransform;
		private Vector2 mShowPosition;

		private Text mTextTitle;		//ウィンドウタイトル文言
		private Text m_AlertText;	//注意書き

		private GameObject mCrystalListRoot;			//クリスタル一覧：親
		private List<UI_TrainingCrystal> mCrystalObjList;	//クリスタルオブジェクト:一覧
		[SerializeField] private GameObject mCrystalObjEmptyListRoot;	//クリスタル一覧(全部満タンのとき):親

		[SerializeField] private Text mNeedSpiritsNum;	//必要スピリッツ数
		[SerializeField] private Text mHaveSpiritsNum;	//所持スピリッツ数
		private Text mDiamondNum;

		private GameObject mButtonLearn;		//「育成する」
		private GameObject mButtonLearnDiamond;	//「ダイヤで育成する」

		private UI_TrainingLevelController mTrainingLevelCtrl;

		List<PlayerTrainingData.TrainingCost> mTrainingCostDataList;		//育成必要データ一覧
		/// <summary>
		/// Running totals over the selected gauges, rebuilt by UpdateParamUp; crystalIdList and
		/// crystalNumList are parallel lists with one entry per distinct crystal id.
		/// </summary>
		public PlayerTrainingData.TrainingCost trainingTotalCostData;		//トータルした必要データ(数、スピリッツ、ダイヤ)

		List<UserCrystalData> mUserCrystalList;	//ユーザの所持クリスタルデータ一覧(マスターデータ+ユーザ所持数)
		int mTrainedLevel;	//育成済みのゲージ本数
		/// <summary>
		/// Init sets this to 0 when every gauge is trained and to 1 otherwise; OnButtonChangeGauge
		/// clamps it to between 1 and the untrained gauge count.
		/// </summary>
		int mTrainingLevel;	//現在育成対象にしているゲージ本数
		int mHaveSpirits;	//所持スピリッツ数

		private UI_PlayerTrainingDialog m_ui_ptdialog;

		private ImageSelector m_ParamImage;
		private Text currentParam;
		private Text levelupParam;
		
		private int currentValue;

		private int trainParameter;

		/// <summary>
		/// OnGaugeTouch clears this during a multi-step jump so that OnButtonChangeGauge does not
		/// play its step sound on every step.
		/// </summary>
		private bool playGaugeSE = true;

		public bool isShow = false;

		private List<int> crystalIdTypes;
		int haveDia = 0;

		[SerializeField] private UI_TrainingConfirmWindow m_ConfirmWindow;
		[SerializeField] GameObject levelObj;
		[SerializeField] Image m_LevelMax;

		public Action<bool, int> onSubmitTraining;
		public Action onCancelTraining;
		/// <summary>
		/// Receives the direction, the increase to show, a gauge number used for skill display, and
		/// skill names keyed by zero-based skill number; UpdateParamUp fills the values differently
		/// for id 6.
		/// </summary>
		public Action<bool, int, int, Dictionary<int, string>> onChangeGauge;
		public GameObject buttonCancel;

		/// <summary>
		/// Stores the spirit count and redraws it, choosing the shortage text when the summed
		/// spirit cost is higher; the shown value is clamped to 0..99999999, so a negative count
		/// shows 0.
		/// </summary>
		void UpdateSpirits(int spirits)
		{
			mHaveSpirits = spirits;
			if (mHaveSpiritsNum != null)
			{
				if (trainingTotalCostData.spirits > mHaveSpirits)
				{
					mHaveSpiritsNum.text = Singleton<TextManager>.I.Translate(
						Lang.TRAINING_SPIRITS_HAVECOUNT_OVER, 
						Mathf.Clamp(mHaveSpirits, 0, 99999999)
					);
				}
				else
				{
					mHaveSpiritsNum.text = Singleton<TextManager>.I.Translate(
						Lang.TRAINING_SPIRITS_HAVECOUNT, 
						Mathf.Clamp(mHaveSpirits, 0, 99999999)
					);
				}
			}
		}

		private void Awake()
		{
			mCrystalObjList = new List<UI_TrainingCrystal>();

			mTrainingCostDataList = new List<PlayerTrainingData.TrainingCost>();
			trainingTotalCostData = new PlayerTrainingData.TrainingCost();
			mUserCrystalList = new List<UserCrystalData>();

			mMyTransform = GetComponent<RectTransform>();
			// The designed position is captured before ShowWindow(false) below moves the panel, so
			// that ShowWindow(true) can restore it.
			mShowPosition = mMyTransform.anchoredPosition;

			Transform trContents = mMyTransform.FindChild("Contents");

			mTextTitle = trContents.FindChild("TitleBg/TextTitle").GetComponent<Text>();

			m_AlertText = trContents.FindChild("AlertText").GetComponent<Text>();

			//クリスタル一覧生成
			mCrystalListRoot = trContents.FindChild("CrystalList").gameObject;
			GameObject go = mCrystalListRoot.transform.FindChild("Crystal").gameObject;
			// The template Crystal child is reused as slot 0 and cloned for the remaining slots
			// under CrystalList.
			for( int i = 0; i < CRYSTAL_OBJ_NUM_MAX; ++i )
			{
				if( i == 0 )
				{
					mCrystalObjList.Add( go.GetComponent<UI_TrainingCrystal>() );
				}
				else
				{
					GameObject go_clone = this.InstantiateChild( go, mCrystalListRoot );
					mCrystalObjList.Add( go_clone.GetComponent<UI_TrainingCrystal>() );
				}
			}
			
			mButtonLearn = trContents.FindChild("LearnButtons/ButtonLearn").gameObject;
			mButtonLearnDiamond = trContents.FindChild("LearnButtons/ButtonLearnForDiamond").gameObject;
			mDiamondNum = trContents.FindChild("LearnButtons/ButtonLearnForDiamond/root/DiamondNum").GetComponent<Text>();

			//育成度ゲージ
			mTrainingLevelCtrl = trContents.FindChild("TrainingLevel").GetComponent<UI_TrainingLevelController>();

			m_ParamImage = trContents.FindChild("TrainingBG/ParamLabel").GetComponent<ImageSelector>();
			currentParam = trContents.FindChild("TrainingBG/CurrentParam").GetComponent<Text>();
			levelupParam = trContents.FindChild("TrainingBG/LevelupParam").GetComponent<Text>();

			ShowWindow(false);
			// The listeners are registered here and removed in OnDestroy, so the window keeps
			// receiving holdings while hidden, since hiding only moves it.
			AddEventListener();
		}
		protected void OnDestroy()
		{
			RemoveEventListener();
		}

		/// <summary>
		/// Sets up the panel for one parameter id (0 to 6, 6 being the action skill) from its
		/// per-gauge cost list. now_level is the number of gauges already trained, and current is
		/// the parameter's present value.
		/// </summary>
		public void Init( List<PlayerTrainingData.TrainingCost> cost_data_list, int now_level, int training_target_Id, int current, UI_PlayerTrainingDialog parent)
		{
			// Both caches this window listens to are notified first; the OnModelCacheNotify
			// handlers are what fill mHaveSpirits, haveDia and mUserCrystalList for the cost
			// checks.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Notify(false);
			ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Notify(false);

			trainParameter = training_target_Id;
			m_ui_ptdialog = parent;

			List<int> openLevelSkillNoList = new List<int>();

			mTrainingCostDataList = cost_data_list;

			mTrainedLevel = now_level;
			// A fully trained parameter starts with nothing selected; otherwise the next gauge is
			// preselected. For example, 5 gauges with now_level 2 selects gauge 3 only, and
			// now_level 5 selects 0.
			if(mTrainedLevel == mTrainingCostDataList.Count){
				mTrainingLevel = 0;
			}else{
				mTrainingLevel = 1;
			}
			currentValue = current;

			//育成必要データをトータル計算準備
			trainingTotalCostData.Init();

			
			// Only id 6 shows levelObj; an id outside 0..6 leaves the title and levelObj as they
			// were.
			switch (training_target_Id) {
			case 0:
				this.mTextTitle.text = "オフェンス育成";
				this.levelObj.SetActive(false);
				break;
			case 1:
				this.mTextTitle.text = "ディフェンス育成";
				this.levelObj.SetActive(false);
				break;
			case 2:
				this.mTextTitle.text = "テクニック育成";
				this.levelObj.SetActive(false);
				break;
			case 3:
				this.mTextTitle.text = "スピード育成";
				this.levelObj.SetActive(false);
				break;
			case 4:
				this.mTextTitle.text = "パワー育成";
				this.levelObj.SetActive(false);
				break;
			case 5:
				this.mTextTitle.text = "スタミナ育成";
				this.levelObj.SetActive(false);
				break;
			case 6:
				this.mTextTitle.text = "アクションスキル育成";
				this.levelObj.SetActive(true);
				break;
			}

			m_AlertText.text = string.Empty;
			
			// Ids 0 to 2 have a separate goalkeeper description chosen by the player's position
			// type, and other ids share one text. An unknown id keeps the empty text set just
			// above.
			switch (trainParameter) {
			case 0:
				if( m_ui_ptdialog.playerTrainingData.detailData.positionType == (int)PersonPosition.GK ){
					m_AlertText.text = TITLE_INITIAL_OFFENCE_GK;
				}else{
					m_AlertText.text = TITLE_INITIAL_OFFENCE;
				}
				break;
			case 1:
				if( m_ui_ptdialog.playerTrainingData.detailData.positionType == (int)PersonPosition.GK ){
					m_AlertText.text = TITLE_INITIAL_DEFENCE_GK;
				}else{
					m_AlertText.text = TITLE_INITIAL_DEFENCE;
				}
				break;
			case 2:
				if( m_ui_ptdialog.playerTrainingData.detailData.positionType == (int)PersonPosition.GK ){
					m_AlertText.text = TITLE_INITIAL_TECHNIQUE_GK;
				}else{
					m_AlertText.text = TITLE_INITIAL_TECHNIQUE;
				}
				break;
			case 3:
				m_AlertText.text = TITLE_INITIAL_SPEED;
				break;
			case 4:
				m_AlertText.text = TITLE_INITIAL_POWER;
				break;
			case 5:
				m_AlertText.text = TITLE_INITIAL_STAMINA;
				break;
			case 6:
				m_AlertText.text = TITLE_INITIAL_ACTION_SKILL;
				break;
			}
			mDiamondNum.text = 0.ToString();
			
			m_ParamImage.SetImage(training_target_Id);
			
			// One entry per gauge, in gauge order: the skill number a SKILL gauge unlocks, or -1
			// for other gauges.
			foreach (PlayerTrainingData.TrainingCost d in cost_data_list)
			{
				if (d.type == PlayerTrainingData.TRAINING_GAUGE_TYPE.SKILL)
				{
					openLevelSkillNoList.Add(d.openSkillNo);
				}
				else
				{
					openLevelSkillNoList.Add(-1);
				}
			}
			mTrainingLevelCtrl.onGaugeTouch = OnGaugeTouch;
			mTrainingLevelCtrl.Init(
				trainParameter,
				mTrainedLevel,
				mTrainingCostDataList.Count,
				openLevelSkillNoList
			);

			// This shows the unclamped count; the UpdateView call reached through InitFirstView
			// rewrites the text via UpdateSpirits.
			mHaveSpiritsNum.text = Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT, (mHaveSpirits));

			// Id 6 shows its level as current plus one and starts with the diamond button hidden.
			// UpdateView later shows that button for any id whenever the summed diamond cost is
			// positive.
			if (trainParameter == 6)
			{
				currentParam.text = (currentValue + 1).ToString();
				mButtonLearnDiamond.SetActive(false);
			}
			else
			{
				currentParam.text = Mathf.Clamp(currentValue, 0, 999).ToString();
				mButtonLearnDiamond.SetActive(true);
			}
			
			levelupParam.text = "+" + 0.ToString();

			InitFirstView();
		}
			
		/// <summary>
		/// Draws the starting state: the crystal roots and the max marker depend on whether any
		/// gauge is left. The totals are then cleared and re-summed for the preselected gauge
		/// before the view and the arrows are refreshed.
		/// </summary>
		private void InitFirstView()
		{
			if( mTrainedLevel < mTrainingCostDataList.Count )
			{
				mCrystalObjEmptyListRoot.SetActive( true );
				mCrystalListRoot.SetActive( true );
				m_LevelMax.enabled = false;
			}
			else
			{
				mCrystalObjEmptyListRoot.SetActive( false );
				mCrystalListRoot.SetActive( false );
				m_LevelMax.enabled = true;
			}
			UpdateCrystal();

			// Cleared here because UpdateParamUp only adds to these fields and lists.
			trainingTotalCostData.increaseValue = 0;
			trainingTotalCostData.spirits = 0;
			trainingTotalCostData.diamondNum = 0;
			trainingTotalCostData.crystalIdList.Clear();
			trainingTotalCostData.crystalNumList.Clear();

			// With nothing selected (fully trained), the totals stay zero and no onChangeGauge
			// report is sent.
			if(mTrainingLevel > 0){
				UpdateParamUp(true);
			}
			

			UpdateView();
            
            UpdateButtonArrow();
		}
        
        public void UpdateButtonArrow()
        {
		    // The left arrow is usable only while more than one gauge is selected, because the
		    // selection cannot drop below 1.
		    this.m_BtnArrowLeft.interactable = mTrainingLevel > 1;
			this.m_BtnArrowLeft.GetComponentInParent<UI_TweenLoop>().SetTween(mTrainingLevel > 1);
		    // The right arrow is usable while untrained gauges remain past the selection; e.g. 10
		    // gauges with 3 trained and 7 selected disables it. Each looping tween follows the
		    // same condition as its arrow.
		    this.m_BtnArrowRight.interactable = mTrainedLevel + mTrainingLevel < mTrainingCostDataList.Count;
			this.m_BtnArrowRight.GetComponentInParent<UI_TweenLoop>().SetTween(mTrainedLevel + mTrainingLevel < mTrainingCostDataList.Count);
        }
        
        private void UpdateCrystal()
        {
            //今回の育成ゲージの本数で育成に必要なクリスタル種類を取得する
            crystalIdTypes = new List<int>();

            // Collects the distinct crystal ids of the selected gauges in first-seen order; the
            // second bound stops the loop at the end of the cost list.
            for( int i = mTrainedLevel; i < mTrainedLevel + mTrainingLevel && i < mTrainingCostDataList.Count; ++i )
            {
                PlayerTrainingData.TrainingCost cost = mTrainingCostDataList[i];

                for( int j = 0, jto = cost.crystalIdList.Count; j < jto; ++j )
                {
                    int cid = cost.crystalIdList[j];

                    if( !crystalIdTypes.Contains( cid ) )
                    {
                        crystalIdTypes.Add( cid );
                    }
                }
            }

            bool is_empty = true;

            for( int i = 0, ito = mCrystalObjList.Count; i < ito; ++i )
            {
                // Slots past the number of crystal types are hidden.
                if( i >= crystalIdTypes.Count )
                {
                    mCrystalObjList[i].gameObject.SetActive( false );
                    continue;
                }
                UserCrystalData ucd = mUserCrystalList.Find( x => { return x.crystalId == crystalIdTypes[i]; } );
                // A crystal the player has no record of counts as 0 held.
                int haveNum = ucd != null ? ucd.haveNum : 0;

                mCrystalObjList[i].gameObject.SetActive( true );
                is_empty = false;

                mCrystalObjList[i].InitData( crystalIdTypes[i], haveNum );
            }

            // The empty-list root appears only when the selected gauges need no crystals and some
            // gauges are still untrained.
            if( is_empty && mTrainedLevel < mTrainingCostDataList.Count )
            {
                mCrystalObjEmptyListRoot.SetActive( true );
            }
            else
            {
                mCrystalObjEmptyListRoot.SetActive( false );
            }
        }

		/// <summary>
		/// Handles a tap on gauge idx (zero-based) by replaying single steps of OnButtonChangeGauge
		/// until the selection ends at that gauge.
		/// </summary>
		private void OnGaugeTouch(int idx)
		{
			idx += 1;
			if(idx <= mTrainedLevel){	//育成済みのゲージタッチは無効
				return;
			}
			// from is the last selected gauge number. With 2 trained and 1 selected it is 3, so a
			// tap on idx 5 (gauge 6) makes 3 upward steps, and a tap on gauge 3 makes none.
			int from = mTrainedLevel + mTrainingLevel;
			var is_up = idx > from;
			var steps = Mathf.Abs(from - idx);

			playGaugeSE = false;
			if(is_up){
				Singleton<SoundUtil>.I.CallSysSE_PlayerTrainingChangeGauge();
			}
			// Every step but the last passes onlyParam, so only mTrainingLevel moves; the last
			// step sums costs and redraws once. The upward sound above plays once for the whole
			// jump instead of once per step.
			for(var i = 0; i < steps; ++i){
				if(i < (steps -1)){
					OnButtonChangeGauge(is_up, true);
				}else{
					OnButtonChangeGauge(is_up, false);
				}
			}
			playGaugeSE = true;
		}

		/// <summary>
		/// Hiding keeps the x position and sets y to 0, and showing restores the position captured
		/// in Awake; isShow records the last choice.
		/// </summary>
		public void ShowWindow(bool is_on)
		{
			if( is_on )
			{
				mMyTransform.anchoredPosition = mShowPosition;
				buttonCancel.SetActive(true);
			}
			else
			{
				buttonCancel.SetActive(false);
				Vector2 pos = mMyTransform.anchoredPosition;
				pos.y = 0.0f;
				mMyTransform.anchoredPosition = pos;
			}
			isShow = is_on;
		}

		/// <summary>
		/// Redraws the gauge, crystal needs, spirit counts and both learn buttons from
		/// crystalIdTypes and trainingTotalCostData, so UpdateCrystal and UpdateParamUp must run
		/// first.
		/// </summary>
		private void UpdateView()
		{
			bool enough_crystal = true;
			mTrainingLevelCtrl.UpdateGauge(mTrainingLevel + mTrainedLevel);
			for( int i = 0, ito = crystalIdTypes.Count; i < ito; ++i )
			{
				UI_TrainingCrystal crystal = i < mCrystalObjList.Count ? mCrystalObjList[i] : null;
				int crystal_id = crystalIdTypes[i];
				int index = trainingTotalCostData.crystalIdList.IndexOf( crystal_id );
				if( index >= 0 )
				{
					int need = trainingTotalCostData.crystalNumList[index];

					UserCrystalData ucd = mUserCrystalList.Find( x => { return x.crystalId == crystal_id; } );
					int have = ucd != null ? ucd.haveNum : 0;

					if( crystal != null )
					{
						crystal.gameObject.SetActive( true );
						// The third argument flags the slot when the player is short or the summed
						// need is 0.
						crystal.UpdateData( crystal_id, need, need > have || need == 0);
					}

					// Types beyond the five slots have no widget but still count toward
					// enough_crystal.
					enough_crystal &= have >= need;
				}
				else
				{
					// A type with no summed entry is drawn with need 0 and no flag, and it does
					// not affect enough_crystal.
					if( crystal != null )
					{
						crystal.UpdateData( crystal_id, 0, false);
					}
				}
			}
			mNeedSpiritsNum.text = Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_NEEDCOUNT, trainingTotalCostData.spirits);
			UpdateSpirits(mHaveSpirits);
			// The learn button needs enough crystals, enough spirits and at least one selected
			// gauge; diamonds are checked in OnButtonLearn instead.
			bool enough_spirits = mHaveSpirits >= trainingTotalCostData.spirits;

			//育成する
			mButtonLearn.GetComponentInChildren<Button>().interactable = enough_crystal && enough_spirits && mTrainingLevel > 0 ;
			
			//ダイヤで育成する
			if(trainingTotalCostData.diamondNum > 0){
				// The diamond button is shown only while the summed diamond cost is positive.
				mButtonLearnDiamond.SetActive(true);
				mDiamondNum.text = trainingTotalCostData.diamondNum.ToString();
				Button mLearnDiamond = mButtonLearnDiamond.GetComponentInChildren<Button>();
				if (mLearnDiamond != null) {
					mLearnDiamond.interactable = (mTrainingLevel > 0 && 0 < trainingTotalCostData.diamondNum);
				}
			}else{
				mButtonLearnDiamond.SetActive(false);
			}
		}

		public void OnButtonCancel()
		{
			Util.Action.Call( onCancelTraining );
			ShowWindow(false);
		}
		
		
		//================================================================
		//
		// ゲージ増減
		//
		//================================================================
		public void OnButtonChangeGauge( bool is_up )
		{
			OnButtonChangeGauge(is_up, false);
		}
		/// <summary>
		/// Moves the selection one gauge up or down, clamped to between 1 and the untrained count.
		/// With onlyParam set or no change, it returns right after the clamp; otherwise it re-sums
		/// costs and redraws.
		/// </summary>
		public void OnButtonChangeGauge( bool is_up, bool onlyParam)
		{
			if (playGaugeSE && is_up) {
				Singleton<SoundUtil>.I.CallSE(107);
			}

			int prev = mTrainingLevel;
			mTrainingLevel += is_up ? 1 : -1;
			// When every gauge is trained the upper bound is 0, so a step up leaves the selection
			// at 0.
			if( mTrainingLevel < 1 )
			{
				mTrainingLevel = 1;
			}
			else
			{
				int max = mTrainingCostDataList.Count - mTrainedLevel;
				if( mTrainingLevel > max )
				{
					mTrainingLevel = max;
				}
			}

			// Returning before the totals are cleared keeps the previous sums and view, so
			// stepping past the last gauge does nothing.
			if( prev == mTrainingLevel || onlyParam )
			{
				return;
			}

			//育成必要データをトータル計算準備
			trainingTotalCostData.increaseValue = 0;
			// Totals are zeroed before UpdateParamUp re-adds every selected gauge. UpdateCrystal
			// runs first because UpdateView iterates the types it builds.
			trainingTotalCostData.spirits = 0;
			trainingTotalCostData.diamondNum = 0;
			trainingTotalCostData.crystalIdList.Clear();
			trainingTotalCostData.crystalNumList.Clear();

			UpdateCrystal();

			UpdateParamUp(is_up);

			UpdateView();
			
            UpdateButtonArrow();
		}

		/// <summary>
		/// Sums increaseValue, spirits and diamondNum of the selected gauges into
		/// trainingTotalCostData and merges crystal counts by id. It also collects the names of the
		/// skills those gauges unlock, then reports through onChangeGauge.
		/// </summary>
		private void UpdateParamUp(bool is_up)	//UserDataとは明確に切り離すため、ここでパラメータ展開をしておく
		{
			Dictionary<int, string> getSkillNames = new Dictionary<int, string>();
			for (int from = mTrainedLevel, to = mTrainedLevel + mTrainingLevel; from < to; from++)
			{
				// Leaving here at the end of the cost list also skips the onChangeGauge report and
				// the levelupParam text below.
				if(from >= mTrainingCostDataList.Count){
					return;
				}

				PlayerTrainingData.TrainingCost cost;
				if(trainParameter == 6){	//アクションスキル
					cost = mTrainingCostDataList[from];
				}else{
					cost = mTrainingCostDataList[from];
				}

				trainingTotalCostData.increaseValue += cost.increaseValue;
				trainingTotalCostData.spirits += cost.spirits;
				trainingTotalCostData.diamondNum += cost.diamondNum;
				
				// Crystals merge by id: one gauge needing crystal A x2 and the next needing A x3
				// and B x1 gives ids [A, B] with counts [5, 1].
				for( int i = 0, ito = cost.crystalIdList.Count; i < ito; ++i )
				{
					int cid = cost.crystalIdList[i];
					int cnum = cost.crystalNumList[i];
					int index = trainingTotalCostData.crystalIdList.IndexOf( cid );

					//クリスタルの合計値
					if( index >= 0 )
					{
						trainingTotalCostData.crystalNumList[index] += cnum;
					}
					else
					{
						trainingTotalCostData.crystalIdList.Add( cid );
						trainingTotalCostData.crystalNumList.Add( cnum );
					}
				}

				if (cost.type == PlayerTrainingData.TRAINING_GAUGE_TYPE.SKILL)
				{
					// Keys are openSkillNo - 1; Dictionary.Add throws if two selected gauges carry
					// the same skill number.
					getSkillNames.Add(cost.openSkillNo -1, cost.openSkillName);	//対象スキルNo番に大してスキルネームを格納
				}
				
			}

			// The levelupParam label is only refreshed while a listener is attached.
			if (onChangeGauge != null)
			{
				// For id 6 the gain is the selected gauge count and the third value is one less.
				// Other ids report the summed increase (shown clamped to 999) with the selected
				// count.
				if(trainParameter == 6){	//Skill
					levelupParam.text = "+" + mTrainingLevel.ToString(); 
					onChangeGauge( 
						is_up,
						mTrainingLevel,		//増加分
						mTrainingLevel-1, 	//スキル用にゲージ数(開始No)
						getSkillNames);
				}else{
					levelupParam.text = "+" + Mathf.Clamp(trainingTotalCostData.increaseValue, 0, 999); 
					onChangeGauge( 
						is_up,
						trainingTotalCostData.increaseValue,		//増加分
						mTrainingLevel, 	//スキル用にゲージ数(開始No)
						getSkillNames);
				}
				
			}
		}
		
		/// <summary>
		/// When paying with diamonds without holding enough, this offers the diamond shop instead.
		/// Otherwise it opens the confirm window for the gauges from mTrainedLevel up to
		/// mTrainedLevel + mTrainingLevel.
		/// </summary>
		public void OnButtonLearn( bool is_diamond )
		{
			if( is_diamond && trainingTotalCostData.diamondNum > haveDia)
			{
				System.Action onOk = () => {
					UI_ShopDiamondDialog shopDiamondDialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
					shopDiamondDialog.Open();
				};
				Singleton<UIManager>.I.UIDialog.ShowYesNo(Singleton<TextManager>.I.Translate(Lang.NOT_ENOUGH_DIA), onOk, null);
			}
			else
			{
				// Rebuilt here with the same one-entry-per-gauge rule as in Init.
				List<int> openLevelSkillNoList = new List<int>();
				foreach (PlayerTrainingData.TrainingCost d in mTrainingCostDataList)
				{
					if (d.type == PlayerTrainingData.TRAINING_GAUGE_TYPE.SKILL)
					{
						openLevelSkillNoList.Add(d.openSkillNo);
					}
					else
					{
						openLevelSkillNoList.Add(-1);
					}
				}
				m_ConfirmWindow.Init(
					trainParameter,
					mTrainedLevel, 
					mTrainedLevel + mTrainingLevel, 
					mTrainingCostDataList.Count, 
					currentValue,
					trainingTotalCostData.increaseValue,
					openLevelSkillNoList,
					is_diamond, 
					trainingTotalCostData.diamondNum, 
					haveDia,
					(isDia, toLevel) => 
					{
						// Runs once the confirm window accepts: the chosen payment kind and target
						// level go to onSubmitTraining, and this panel hides.
						Util.Action.CallOnce(ref onSubmitTraining, isDia, toLevel);
						ShowWindow(false);
					}
				);
			}
		}
		
		//================================================================
		//
		// 内部処理
		//
		//================================================================
		private void AddEventListener()
		{
			ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.AddEventListener(this);
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.AddEventListener(this);
		}

		private void RemoveEventListener()
		{
			ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.RemoveEventListener(this);
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.RemoveEventListener(this);
		}

		/// <summary>
		/// Replaces mUserCrystalList with one entry per master item, paired with the user's item of
		/// the same id or with null when none matches; the view is not redrawn here.
		/// </summary>
		public void OnModelCacheNotify (AjaxItemController.Get.Model.Param model)
		{
			if (model != null) {
				if (model != null) {
					List<UserCrystalData> list = new List<UserCrystalData> ();

					foreach (ItemModelAbstract.Param item in model.items) {
						var userItem = model.userItems.Find((ui) => {
							return ui.ItemId == item.Id;
						});
						list.Add (new UserCrystalData (userItem, item));
					}

					mUserCrystalList = list;
				}
			}
		}

		public void OnModelCacheNotify (UserModel.Param model)
		{
			if (model != null) {
				if (model != null) {
					UpdateSpirits(model.Spirit);
					// haveDia is the diamond count that OnButtonLearn compares with the summed
					// diamond cost.
					haveDia = model.ext.Gold;
				}
			}
		}

		/// <summary>
		/// The back action closes an open confirm window first, and cancels this panel only when
		/// that window is not active in the hierarchy.
		/// </summary>
		public void OnButtonBack()
		{
			if (m_ConfirmWindow.gameObject.activeInHierarchy)
			{
				m_ConfirmWindow.OnButtonno();
			}
			else
			{
				OnButtonCancel();
			}
		}
	}
}
