/*
 * Shows one limit-break material icon with its needed and owned counts. Whether enough are owned
 * enables or disables both the icon's own button and a separately assigned limit-over button.
 * Awake caches the children and adds the icon controllers, so Init only works after Awake. Init
 * can be called repeatedly, and it reloads the icon images only when the crystal id changes.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UIScene;

namespace Soccer.UI.Dialog {
	/// <summary>
	/// 選手の限界突破に必要なアイテムを表示するアイコン
	/// </summary>
	public class UI_LimitOverCrystal : MonoBehaviour {
		
		/// <summary>
		/// CrystalのサーバーID
		/// </summary>
		private int mCrystalId;
		
		/// <summary>
		/// クリスタルのIconController
		/// </summary>
		private UI_ItemIconController mIconCtrl;

		/// <summary>
		/// クリスタルの非活性化状態のIconController
		/// </summary>
		private UI_ItemIconController mIconDisableCtrl;

		//Labelによる必要数
		[SerializeField]	
		private Text mNeedNum;
		
		/// <summary>
		/// 持っている個数
		/// </summary>
		[SerializeField]
		private Text mHaveNum;
		
		/// <summary>
		/// 必要数に足りない時の表示
		/// </summary>
		private GameObject mDisableObj;
		
		/// <summary>
		/// 限界突破ボタンのButtonコンポーネント
		/// </summary>
		[SerializeField]
		private Button mLimitOverButton;
		
		/// <summary>
		/// RootGOのButtonコンポーネントを格納しておく。
		/// </summary>
		private Button mButtonCmp;
		
		void Awake () {

			//メンバ変数の指定
			Transform trans = this.transform;
			// The icon controllers are added at runtime, not looked up. IconRoot/Disable is both
			// the overlay that Init toggles and the host of the greyed icon.
			this.mIconCtrl			= trans.FindChild ("IconRoot/Icon").gameObject.AddComponent<UI_ItemIconController>();
			this.mDisableObj 		= trans.FindChild ("IconRoot/Disable").gameObject;
			this.mIconDisableCtrl	= trans.FindChild ("IconRoot/Disable").gameObject.AddComponent<UI_ItemIconController>();
			this.mButtonCmp			= trans.FindChild ("IconRoot").gameObject.GetComponent<Button> ();
		}
		
		/// <summary>
		///	情報から初期化処理
		/// </summary>
		public void Init (int crystal_id, int need_num, int have_num)
		{
			//必要数を持っていたらtrue
			bool bFlag = ((have_num >= need_num) && (0 < need_num));
			
			//クリスタルに変更があったら切り替えを行う
			if (mCrystalId != crystal_id) {
				// Storing the id lets later calls for the same crystal skip reloading both images.
				// The normal and disabled icons always show the same item.
				this.mCrystalId = crystal_id;
				this.mIconCtrl.SetData (this.mCrystalId, UserPresentModel.PresentType.Item,false);
				this.mIconDisableCtrl.SetData (this.mCrystalId, UserPresentModel.PresentType.Item,false);
			}
			
			// Counts are clamped for display only: need to 0..999 and have to 0..99999. The have
			// text switches to the OVER key when need exceeds have, for example need 3 with have
			// 2. The enable flag computed above also requires need above zero. So need 0 with have
			// 5 still disables both buttons and shows the overlay.
			TextManager textManager = Singleton<TextManager>.I;
			
			//必要数の書き換え
			mNeedNum.text = textManager.Translate(Lang.TRAINING_CRYSTAL_NEEDCOUNT,Mathf.Clamp (need_num, 0, 999));
			
			//持ってる個数の更新
			mHaveNum.text = (need_num > have_num)
					? textManager.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT_OVER,Mathf.Clamp (have_num, 0, 99999))
					: textManager.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT,Mathf.Clamp (have_num, 0, 99999));

			// InteractableをコンポーネントがついているButtonに対して行う。
			this.mButtonCmp.interactable = bFlag;
			
			//必要数が揃っていなければ非活性表示にする
			this.mDisableObj.SetActive (!bFlag);

			// UI_LimitOverBaseDialog上のボタン
			// 必要数揃ってない場合は選択出来ないようにして、何も処理が行われないようにする
			this.mLimitOverButton.interactable = bFlag;
		}
	}
}
