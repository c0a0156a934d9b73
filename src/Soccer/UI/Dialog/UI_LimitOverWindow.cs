/*
 * Runs a panel for spending crystals to raise a limit-over count. It shows a row of star icons and
 * the crystal options for the next step. Awake caches the child parts, hides the panel and
 * subscribes to the user item cache, and OnModelCacheNotify rebuilds the owned-crystal list that
 * Init and OnButtonLimitOver read. Init must run with the cost list before a crystal button is
 * pressed. That button opens a confirm dialog, and confirming passes the chosen crystal id and
 * count to onSubmitLimitOver; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Soccer.Common;
using Soccer.UIScene;
using Soccer;

namespace Soccer.UI.Dialog{
	public class UI_LimitOverWindow : MonoBehaviour, IModelEventLisitener<Soccer.Common.AjaxItemController.Get.Model.Param>{
	#region Window Constants
		/// <summary>
		/// Placeholders are {0} crystal name, {1} count to consume and {2} owned count; the caller
		/// clamps the owned count to 0..99999.
		/// </summary>
		private readonly string LIMIT_OVER_CONFIRM_MESSAGE		= "{0} を\n{1} 個消費して\n限界突破をしますか？\n所持数 {2} 個";
		private readonly string EQUIP_BREAK_CONFIRM_MESSAGE		= "{0} を\n{1} 個消費して\n覚醒をしますか？\n所持数 {2} 個";

		/// <summary>
		/// Chooses which confirm message OnButtonLimitOver formats.
		/// </summary>
		private enum BREAKTYPE{
			LIMIT,
			EQUIP,
		}

		/// <summary>
		/// Indexes into mSelectedLimitOverCostData; MAX is its size, 2.
		/// </summary>
		private enum LIMIT_OVER_COST_IDX{
			CRYSTAL_ID = 0,
			NEED_NUM,

			MAX
		}
	#endregion

	#region Public Field
		/// <summary>限界突破ボタン押下時に呼ばれるイベント</summary>
		public System.Action<int,int> onSubmitLimitOver;
		public System.Action onCancelLimitOver;
		public bool isShow = false;
		public GameObject buttonCancel;
		
	#endregion

	#region Private Field
		[SerializeField] private BREAKTYPE m_TYPE;											// UI上の処理を替えたいので制作したパラメータ

		// gameObject参照
		private RectTransform						mMyTransform;
		/// <summary>
		/// Saved in Awake before hiding, so ShowWindow(true) can restore it.
		/// </summary>
		private Vector2								mShowPosition;				// 表示状態の位置

		private UI_SpriteNum						mLimitOverNumNow;
		private UI_SpriteNum						mLimitOverNumMax;

		private GameObject							mCrystalListRoot;
		private GameObject							mLabelLimitOverMax;

		private int									mCurrentLimitOverNum;
        private List<PlayerTrainingData.LimitOverCost>		mLimitOverCostList	= new List<PlayerTrainingData.LimitOverCost>();
        /// <summary>
        /// Replaced as a whole on each cache notification; crystals missing here count as owned 0.
        /// </summary>
        private List<UserCrystalData>				mUserCrystalList	= new List<UserCrystalData>();

		private UI_LimitOverIcon[]					mLimitOverIconList;
		private UI_LimitOverCrystal[]				mLimitOverCrystalList;

		// 限界突破消費素材idx
		private List<int>							mSelectedLimitOverCostData = new List<int>();
	#endregion

	#region MonoBehaviour method

		private void Awake(){
			mMyTransform		= GetComponent<RectTransform>();
			mShowPosition		= mMyTransform.anchoredPosition;

			Transform contents			= mMyTransform.FindChild("Contents");
			mLimitOverNumNow			= contents.FindChild("LimitOverNumNow").GetComponent<UI_SpriteNum>();
			mLimitOverNumMax			= contents.FindChild("LimitOverNumMax").GetComponent<UI_SpriteNum>();
			mLimitOverNumMax.Value		= 0;

			mCrystalListRoot			= contents.FindChild("CrystalList").gameObject;
			mLabelLimitOverMax			= contents.FindChild("LabelLimitOverMax").gameObject;

			mLimitOverIconList			= contents.FindChild("LimitOverIconList").GetComponentsInChildren<UI_LimitOverIcon>();
			mLimitOverCrystalList		= contents.FindChild("CrystalList").GetComponentsInChildren<UI_LimitOverCrystal>();

			// 初期化
			ShowWindow(false);

			// 変化通知イベントの登録
			AddEventListener();

			// Runs after AddEventListener, so a notification it raises reaches this window.
			ModelCacheAbstrcat<UserItemModelCache,AjaxItemController.Get.Model.Param>.I.Notify(false);
		}

		protected void OnDestroy(){
			// 変化通知イベントの登録解除
			RemoveEventListener();
		}
	#endregion
		
	#region Window Method
		/// <summary>
		/// With current 2 and max 4, icons 0 and 1 show filled, 2 and 3 empty, and the crystal
		/// slots use cost entry 2. The cost list must therefore hold at least current+1 entries
		/// while current is below max. Icons at max or beyond are hidden.
		/// </summary>
		public void Init(List<PlayerTrainingData.LimitOverCost> limit_over_cost_list , int current_limit_over_num, int max_LimitOverCount = 4){
			// 素材登録
			ModelCacheAbstrcat<UserItemModelCache,AjaxItemController.Get.Model.Param>.I.Notify(false);
			mLimitOverCostList	= limit_over_cost_list;

			mCurrentLimitOverNum= current_limit_over_num;

			// ひとつめの素材と個数で初期化しておく
			mSelectedLimitOverCostData.Clear();
			// Two zero slots so OnButtonLimitOver can assign by index.
			for(int i=0;i<(int)LIMIT_OVER_COST_IDX.MAX;i++){mSelectedLimitOverCostData.Add (0);}

			// 星初期化
			for(int i=0; i< mLimitOverIconList.Length; i++){
				if(i < max_LimitOverCount){
					mLimitOverIconList[i].gameObject.SetActive(true);
					mLimitOverIconList[i].UpdateIcon(i < mCurrentLimitOverNum);
				}else{
					mLimitOverIconList[i].gameObject.SetActive(false);
				}
			}

			if(mCurrentLimitOverNum < max_LimitOverCount){
				PlayerTrainingData.LimitOverCost target_cost = limit_over_cost_list[mCurrentLimitOverNum];
				for(int i=0,i_max=mLimitOverCrystalList.Length,idx_max=target_cost.crystalIdList.Count;i<i_max;i++){
					if(i< idx_max){
						// Options that need zero crystals stay hidden.
						mLimitOverCrystalList[i].gameObject.SetActive(target_cost.crystalNumList[i]>0);
						UserCrystalData usr_data = mUserCrystalList.Find(x => x.crystalId == target_cost.crystalIdList[i]);
						int have_num = usr_data != null ? usr_data.haveNum : 0;
						mLimitOverCrystalList[i].Init(target_cost.crystalIdList[i],target_cost.crystalNumList[i],have_num);
					}else{
						// Always false here, since i >= idx_max; spare slots are hidden.
						mLimitOverCrystalList[i].gameObject.SetActive(i < idx_max);
					}
				}
			}

			// At the cap, the max label replaces the crystal list.
			mLabelLimitOverMax.SetActive(mCurrentLimitOverNum >= max_LimitOverCount);
			mCrystalListRoot.SetActive(mCurrentLimitOverNum < max_LimitOverCount);
			mLimitOverNumNow.Value = mCurrentLimitOverNum;
			mLimitOverNumMax.Value = max_LimitOverCount;
		}

		/// <summary>限界突破ウィンドウの表示・非表示</summary>
		public void ShowWindow(bool is_on){
			// Hiding keeps the object active and only sets anchored y to 0, keeping x; showing
			// restores the saved position.
			if(is_on){
				mMyTransform.anchoredPosition = mShowPosition;
				buttonCancel.SetActive (true);
			}else{
				buttonCancel.SetActive (false);
				Vector2 hide_pos = mMyTransform.anchoredPosition;
				hide_pos.y = 0;
				mMyTransform.anchoredPosition = hide_pos;
			}

			isShow = is_on;
		}

	#endregion

	#region on Click method
		public void OnButtonCancel(){
			Util.Action.Call(onCancelLimitOver);
			ShowWindow(false);
		}
		
		/// <summary>限界突破素材押下</summary>
		/// <param name="idx">素材Idx</param>
		public void OnButtonLimitOver(int idx){
			// idx selects the same position in both crystalIdList and crystalNumList of the
			// current step's cost.
			PlayerTrainingData.LimitOverCost target_cost = mLimitOverCostList[mCurrentLimitOverNum];
			mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.CRYSTAL_ID]	= target_cost.crystalIdList[idx];
			mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.NEED_NUM]	= target_cost.crystalNumList[idx];

			// 素材の名称と、所持個数を取得するために
			// UserItemModelの取得
			UserCrystalData usr_data = mUserCrystalList.Find(x => x.crystalId == mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.CRYSTAL_ID]);

			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);

			// Any other type falls back to the limit-over wording.
			switch(m_TYPE){
			case BREAKTYPE.LIMIT:
				dialog.message.text	= string.Format(LIMIT_OVER_CONFIRM_MESSAGE,usr_data.crystalName,mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.NEED_NUM],Mathf.Clamp(usr_data.haveNum,0,99999));
				break;
			case BREAKTYPE.EQUIP:
				dialog.message.text	= string.Format(EQUIP_BREAK_CONFIRM_MESSAGE,usr_data.crystalName,mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.NEED_NUM],Mathf.Clamp(usr_data.haveNum,0,99999));
				break;
			default:
				dialog.message.text	= string.Format(LIMIT_OVER_CONFIRM_MESSAGE,usr_data.crystalName,mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.NEED_NUM],Mathf.Clamp(usr_data.haveNum,0,99999));
				break;
			}

			// Confirm submits and then closes; cancel only closes.
			dialog.SetCallback(()=>{
				OnSubmitLimitOverCallBack();
				dialog.Close(); 
			},()=>{
				dialog.Close();
			});

			dialog.Open();
		}

		/// <summary>
		/// Sends the selected crystal id and count; nothing happens without a handler.
		/// </summary>
		public void OnSubmitLimitOverCallBack(){
			if(onSubmitLimitOver != null){
				onSubmitLimitOver(mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.CRYSTAL_ID],mSelectedLimitOverCostData[(int)LIMIT_OVER_COST_IDX.NEED_NUM]);
			}
		}		
	#endregion
		
	#region Prtivate method
		private void AddEventListener(){
			ModelCacheAbstrcat<UserItemModelCache,AjaxItemController.Get.Model.Param>.I.AddEventListener(this);
		}

		private void RemoveEventListener(){
			ModelCacheAbstrcat<UserItemModelCache,AjaxItemController.Get.Model.Param>.I.RemoveEventListener(this);
		}

		// 素材データを取得
		public void OnModelCacheNotify(AjaxItemController.Get.Model.Param model){
			if( model == null || model == null ){return;}

			// Controller -> Model -> ここ
			// model.userItems		現在保有しているアイテム
			// model.items			すべてのアイテム
            var userCrystalList = new List<UserCrystalData>();
			// Every item in model.items gets an entry, owned or not; user_item is null when the
			// user holds none.
			foreach(var item in model.items){
				UserItemModelAbstract.Param user_item = model.userItems.Find(ui => ui.ItemId == item.Id);
				userCrystalList.Add(new UserCrystalData(user_item,item));
			}
            // Assigned only after the full build, so readers never see a half-filled list.
            mUserCrystalList = userCrystalList;
		}

		#endregion
	}
}
