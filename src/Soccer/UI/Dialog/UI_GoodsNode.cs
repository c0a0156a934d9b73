using UnityEngine;
using Soccer.Common;
using UnityEngine.UI;
using Soccer.UIScene;

namespace Soccer.UI.Dialog{
	using Common = Soccer.Common;
	/// <summary>
	/// 商品ノード
	/// </summary>
	public class UI_GoodsNode : MonoBehaviour {

		/// <summary>
		/// 商品アイコン
		/// </summary>
		private UI_ItemIconController mGoodsIconCtrl ;

		/// <summary>
		/// 値段の数
		/// </summary>
		private UI_SpriteNum mDiamondNum ;

		/// <summary>
		/// 商品名
		/// </summary>
		private Text mTextGoodsName;

		/// <summary>
		/// 説明文
		/// </summary>
		private Text mTextGoodsDescription;

		/// <summary>
		/// 商品データ
		/// </summary>
		private ConsumeItemGoodsData mGoodsData;
		
		/// <summary>
		/// 商品選択時に呼び出される
		/// </summary>
		/// <param name="item_id">アイテムID。</param>
		public System.Action<int> onSelect ;

		void Awake() {
			// UIに存在しているオブジェクトのキャッシュ
			Transform trans					= this.transform ;
			// Adds a new icon controller on every Awake, so the prefab's GoodsIcon must not
			// already carry one.
			mGoodsIconCtrl	 		= trans.FindChild ("PlateGoods/GoodsIcon").gameObject.AddComponent<UI_ItemIconController>() ;
			// The price is shown as sprite digits and starts at 0 until SetData runs.
			mDiamondNum 	 			= trans.FindChild ("PlateDiamond/DiamondNum").GetComponent<UI_SpriteNum>() ;
			mTextGoodsName 		= trans.FindChild ("TextName").GetComponent<Text> ();
			mTextGoodsDescription	= trans.FindChild ("TextDescription").GetComponent<Text> ();

			// 表示の初期化
			mDiamondNum.Value = 0 ;
		}

		/// <summary>
		/// データの設定
		/// </summary>
		/// <param name="data">データ。</param>
		public void SetData(ConsumeItemGoodsData data){
			// Keep this reference, because OnSelect reports this item's itemId; calling OnSelect
			// before SetData dereferences null.
			this.mGoodsData = data;

			// 商品の設定
			mGoodsIconCtrl.SetData(mGoodsData.itemId,UserPresentModel.PresentType.Item,false);

			// 商品名
			this.mTextGoodsName.text = this.mGoodsData.name;

			// 説明文
			this.mTextGoodsDescription.text = this.mGoodsData.description;

			// 値段
			this.mDiamondNum.Value = this.mGoodsData.diamond_num;
		}

		/// <summary>
		/// ノードが選択された時。
		/// </summary>
		public void OnSelect(){
			// Passes only the itemId, and the dialog looks the goods up again in its own list.
			Common.Util.Action.Call(onSelect, this.mGoodsData.itemId);
		}

	}
}
