using UnityEngine;
using System;
using Soccer.Common;
using UnityEngine.UI;

namespace Soccer.UI.Dialog {
	using Common = Soccer.Common;

	/// <summary>
	/// Jダイヤ購入画面にて表示するダイヤモンドのノード
	/// </summary>
	public class UI_DiamondNode : MonoBehaviour {

		/// <summary>
		/// 商品アイコン
		/// </summary>
		private Image mGoodsIcon ;

		/// <summary>
		/// 金額
		/// </summary>
		[SerializeField]
		private Text mPriceNum ;

		/// <summary>
		/// 商品名
		/// </summary>
		private Text mTextGoodsName;

		/// <summary>
		/// Jダイヤの個数
		/// </summary>
		private int mGoldCount;

		/// <summary>
		/// 購入対象のダイヤモンドのデータ
		/// </summary>
		private Common.GoldItemModel.Param mGoodsData;

		/// <summary>
		/// ノードが選択された時に呼び出される。
		/// </summary>
		/// <param name="data">データ</param>
		public Action<Common.GoldItemModel.Param> onSelect ;
		
		 
		void Awake() {
			// UIに存在しているオブジェクトのキャッシュ
			Transform trans			= this.transform ;
			// These children are looked up by path, so renaming "PlateGoods/GoodsIcon" or
			// "TextName" in the prefab leaves these fields null.
			mGoodsIcon 			= trans.FindChild ("PlateGoods/GoodsIcon").GetComponent<Image>() ;
			mTextGoodsName 	= trans.FindChild ("TextName").GetComponent<Text> ();

			// 表示の初期化
			mPriceNum.text = string.Format("￥ {0}", 0);
		}
	
		/// <summary>
		/// データの設定
		/// </summary>
		/// <param name="data">データ。</param>
		public void SetData(GoldItemModel.Param data){
			
			this.mGoodsData = data;

			// Every node shows the same single-diamond icon, whatever the gold count.
			mGoodsIcon.SetAssetBundleSprite (AssetBundleManager.Icon.Diamond(1, false));
			
			TextManager textManager = Singleton<TextManager> .I;

			// ダイヤの数
			this.mGoldCount = this.mGoodsData.goldCount;

			// ダイヤの個数
			string goldName = textManager.Translate (Lang.COMMON_GOLD_NAME);
			// Name and count are translated separately and joined, followed by the product message
			// with HTML entities decoded.
			string goldNum = textManager.Translate (Lang.COMMON_AMOUNT_FORMAT, this.mGoldCount);

			// ダイヤの個数
			this.mTextGoodsName.text =  goldName + goldNum + " " + this.mGoodsData.Message.DecodeHtmlSpecialChars().ReplaceHTML();

			// 値段
			this.mPriceNum.text = string.Format("￥{0}", this.mGoodsData.price);
		}

		/// <summary>
		/// ノードが選択された時。
		/// </summary>
		public void OnSelect(){
			// onSelect is optional, and a node with no listener ignores taps.
			if (this.onSelect != null) {
				this.onSelect (mGoodsData);
			}
		}
	}
}
