/*
 * Shows consumable items priced in diamonds and confirms a purchase without contacting the server
 * itself. Init clones the hidden GoodsNode template once per item and routes each node's selection
 * to OnSelectGoods. The owner supplies the held diamond count through Init and UpdateDiamondNum
 * and performs the purchase in onConfirmBuyItem. When the price exceeds the held count, a second
 * prompt offers to open the diamond shop instead.
 */
using UnityEngine;
using Soccer.Common;
using System.Collections.Generic;
using Soccer.Common.Util;
using UnityEngine.UI;
using System;
using Soccer.UIScene;
namespace Soccer.UI.Dialog{
	using Common = Soccer.Common;
	
	/// <summary>
	/// アイテム用のモールダイアログ
	/// </summary>
	#pragma warning disable 414
	public class UI_ShopItemDialog : UI_DialogAbstract {
		
		/// <summary>
		/// グリッド
		/// </summary>
		private GameObject mScrollViewRoot ;
		
		/// <summary>
		/// 商品アイテムのノード
		/// </summary>
		private GameObject mGoodsNode ;

 
		/// <summary>
		/// 持っているダイヤの個数
		/// </summary>
		private int mHaveDiamond;

		/// <summary>
		/// 商品のリスト
		/// </summary>
		private List<ConsumeItemGoodsData> mGoodsList;
		
		
		/// <summary>
		/// {0} is the item name and {1} its diamond price. Both are filled in by OnSelectGoods.
		/// </summary>
		private readonly string CONFIRM_BUY_MESSAGE
		= "{0}を\nＪダイヤ{1}個で購入します\nよろしいですか？";
		
		private readonly string LACK_OF_DIAMOND_MESSAGE
		= "Ｊダイヤが不足しています\n購入しますか？";
		
		/// <summary>
		/// ダイアログを閉じる際のイベント
		/// </summary>
		public System.Action onClose;

		/// <summary>
		/// アイテム購入確認
		/// </summary>
		public System.Action<int> onConfirmBuyItem;

		#region MonoBehaviour の継承

		protected override void Awake () {
			base.Awake ();
			// Children are looked up under the window controller's Contents, not under this
			// transform.
			Transform trans = base.GetComponent<UI_DialogWindowController>().Contents.transform;
			this.mScrollViewRoot = trans.FindChild ("ScrollView/Content").gameObject;
			this.mGoodsNode	= this.mScrollViewRoot.transform.FindChild ("GoodsNode").gameObject;
			this.mGoodsNode.SetActive(false);
		}
		#endregion
		
		#region UI_DialogAbstract の継承 

		/// <summary>
		/// ダイアログの開始
		/// </summary>
		public override void Open () {

		}

		/// <summary>
		/// ダイアログの終了 GameObject ごと破棄
		/// </summary>
		public override void Close () {
			GameObject.Destroy (this.gameObject);
		}

		#endregion
		
		
        /// <summary>
		/// 画面の初期化
		/// </summary>
        /// <param name="list_data">商品リスト</param>
        /// <param name="diamond_num">持っているダイヤの数</param>
		public void Init(List<ConsumeItemGoodsData> list_data, int diamond_num){
			
			//データの代入
			this.mGoodsList = list_data;
			// Each Init call adds one clone per entry to the scroll content. Clones from an
			// earlier call are not removed.
			this.mHaveDiamond = diamond_num;
			
			//商品のノードの描画
			foreach (ConsumeItemGoodsData data in this.mGoodsList)
			{
				GameObject go = this.InstantiateChild(this.mGoodsNode,this.mScrollViewRoot);
				go.SetActive(true);
				UI_GoodsNode goodsNode=go.GetComponent<UI_GoodsNode>();
				goodsNode.SetData (data);
				goodsNode.onSelect = this.OnSelectGoods;
			}

		}


		/// <summary>
		/// 持っているダイヤの個数を更新する
		/// </summary>
		/// <param name="new_diamond_num">New_diamond_num.</param>
		public void UpdateDiamondNum(int new_diamond_num)
		{
			// Only the stored count changes. Prices on the nodes stay the same, and the next Yes
			// press compares against this value.
			this.mHaveDiamond = new_diamond_num;
		}
		/// <summary>
		/// 閉じるボタン押下
		/// </summary>
		public void OnButtonClose() {
			Common.Util.Action.CallOnce(ref this.onClose);
		}
		
		
		/// <summary>
		/// ノード選択時のイベント
		/// </summary>
		/// <param name="item_id">アイテムID</param>
		void OnSelectGoods(int item_id){
			
			//選択したアイテムの情報を抽出する
			ConsumeItemGoodsData goods = this.mGoodsList.Find(x => x.itemId == item_id);

			// ダイアログの生成
			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
			
			// タイトルの設定
			dialog.message.text = string.Format (this.CONFIRM_BUY_MESSAGE, goods.name, goods.diamond_num);
			
			// ボタンが押された時のイベント登録
			dialog.SetCallback(() =>{
				dialog.Close ();
				// The price is compared when Yes is pressed, so a count updated while the prompt
				// was open is used. For example, price 30 with 20 held opens the shortage prompt,
				// while price 30 with 30 held calls onConfirmBuyItem. The shortage prompt is
				// stored back into dialog, so the callbacks below close that prompt.
				if(goods.diamond_num > this.mHaveDiamond){
					
					//持っているダイヤが、必要なダイヤよりも少なかったら
					dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
					
					// タイトルの設定
					dialog.message.text = this.LACK_OF_DIAMOND_MESSAGE ;
					
					// ボタンが押された時のイベント登録
					dialog.SetCallback(() =>{
						dialog.Close ();
						// The diamond shop opens on top of this dialog, and this dialog stays
						// open.
						UI_ShopDiamondDialog ui_dialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
						ui_dialog.Open();
					},()=>{
						dialog.Close ();
					});

					dialog.Open();
				}else{
					// The purchase itself is left to the owner, which receives only the item id.
					Common.Util.Action.Call(this.onConfirmBuyItem,item_id);
				}
			}, ()=>{
				dialog.Close ();
			});
			
			dialog.Open();
		}

	}
}
