/*
 * Runs the paid-currency shop dialog. Open checks a close status, passes session data to the
 * native layer and calls Reload. Reload fetches the gold items, asks for a birth month if none is
 * stored, checks the age limit and then builds one UI_DiamondNode per item. Tapping a node starts
 * a chain: a server purchase check, an optional caution, product-change and password checks, an
 * optional stopper confirmation, and finally a native purchase request. The result of that request
 * arrives through OnCompletePurchase or OnFailedPurchase. m_RequestLock blocks re-entry and the
 * back key during that chain, and m_CanPurchaseGold must be true before the chain can start.
 */
using UnityEngine;
using Soccer.Common;
using System.Collections.Generic;
using Soccer.Common.Util;
using UnityEngine.UI;
using System;
namespace Soccer.UI.Dialog{
	using Common = Soccer.Common;
	
	/// <summary>
	/// Jダイヤモンドのモール購入画面
	/// </summary>
	#pragma warning disable 414
	public class UI_ShopDiamondDialog : UI_DialogAbstract {
		
		/// <summary>
		/// グリッド
		/// </summary>
		private GameObject mScrollViewRoot ;
		
		/// <summary>
		/// 商品アイテムのノード
		/// </summary>
		private GameObject mGoodsNode ;

		/// <summary>
		/// 商品のリスト
		/// </summary>
		private List<GoldItemModel.Param> mGoodsList;

		/// <summary>
		/// 表示中の商品ノード
		/// </summary>
		private List<GameObject> mDrawnNodes = new List<GameObject>();
		

		/// <summary>
		/// 通信を行っているかのフラグ
		/// </summary>
		private bool m_RequestLock;
		
		/// <summary>
		/// Jダイヤの購入が可能かのフラグ
		/// true:可能
		/// </summary>
		private bool m_CanPurchaseGold;
		
		/// <summary>
		/// ダイヤモンド画面を閉じるイベント
		/// </summary>
		public System.Action onClose;

		/// <summary>
		/// アイテム購入確認
		/// </summary>
		public System.Action<int> onConfirmBuyDiamond;
		
		#region 戻るボタンを有効にする

		/// <summary>
		/// バックボタン
		/// </summary>
		public override void OnBackButton ()
		{
			// 通信中は更新されないように
			if (m_RequestLock == true) {
				// The back key is ignored while a request is in flight, so the dialog is not
				// destroyed while the purchase chain is waiting on a reply.
				return;
			}
			// 画面を閉じる
			this.Close ();
		}

		#endregion	
		
		#region MonoBehaviour の継承

		protected override void Awake () {
			base.Awake ();
			base.gameObject.SetActive(true);

			Transform trans	= this.transform.FindChild ("Contents");
			this.mScrollViewRoot = trans.FindChild ("ScrollView/Content").gameObject;
			this.mGoodsNode	= this.mScrollViewRoot.transform.FindChild ("GoodsNode").gameObject;
			// GoodsNode is a hidden template. DrawGoldItems clones it once per item and activates
			// only the clones.
			this.mGoodsNode.SetActive(false);
			this.m_RequestLock = false ;
		}
		#endregion
		 

		#region UI_Dialog の継承 

		/// <summary>
		/// ダイアログの開始
		/// </summary>
		public override void Open () {

			//使用停止申請のチェック
			if ((int)Singleton<DataManager>.I.GetCloseStatus() > 0){
				//使用停止申請時
				Common.Util.Action.CallOnce(ref this.onClose);
				// When the close status is above zero, onClose fires once and is cleared, the
				// dialog is destroyed and a notice is shown. The native setup and Reload are
				// skipped.
				this.Close();
				Singleton<UIManager>.I.UIDialog.Show ("現在Ｊダイヤは購入できません", null, null);
				return ;
			}
			
			// The host and session token are handed to the native layer before Reload issues any
			// request.
			NetworkNative.setHost ();
			NetworkNative.SetSidToken(Singleton<NetworkManager>.I.CookieToken);
			
			// Subscribing Close means OnButtonClose, which fires onClose once through CallOnce,
			// destroys this dialog together with notifying any other subscribers.
			this.onClose += ()=>{
				Close ();
			};
			Reload();
		}

		/// <summary>
		/// ダイアログの終了 GameObject ごと破棄
		/// </summary>
		public override void Close () {
			// Clearing the flag makes any later ConfirmPurchaseGoldItem call return at once.
			this.m_CanPurchaseGold = false;
			if (this.gameObject != null) {
				GameObject.Destroy (this.gameObject);
			}
		}
 
		#endregion

		 
		/// <summary>
		/// 情報のロード
		/// </summary>
		private void Reload(){
			
			// リロードの際は、チェックを行っておく。
			this.m_CanPurchaseGold = false ;
			
			//情報の取得
			AjaxGoldController.List.Action((AjaxGoldController.List.Model.Param result)=>{
				//誕生日がなかったら入力する
				if(result.birthDay == null){
					// With no birth month stored, the list is not drawn. UpdateBirth collects the
					// month, and its success path calls Reload again.
					UpdateBirth();
					return ;
				}
				// 年齢制限のチェック
				m_CanPurchaseGold = CheckAgeLimit(result.ageLimit);
				if(!m_CanPurchaseGold){
					string errorMessage = Singleton<TextManager>.I.Translate(Lang.SETTING_CANNOT_PURCHASE_GOLD);
					Singleton<UIManager>.I.UIDialog.Show(errorMessage, () => this.Close(), null);
					return ;
				}
				
				// The list is kept so that OnCompletePurchase can find the bought item's gold
				// count by product id.
				mGoodsList = result.goldItems;
				DrawGoldItems(result.goldItems);
				
			},(Error error)=>{
				//エラー
				Singleton<UIManager>.I.UIDialog.Show(error, null);
			}, null);
		}
		
		// ジェムを描画する
		private void DrawGoldItems(List<GoldItemModel.Param> goldItems){
			
			// ネットワークからの取得なので、一旦遅延を入れておく。
			// 1フレーム待つ
			Singleton<UIManager>.I.SetTimeout(() => {
				// The drawing runs through SetTimeout with a delay of 0. Earlier clones are
				// destroyed first, so a Reload after a product change replaces the list instead of
				// appending to it.
				foreach(GameObject old in this.mDrawnNodes){
					if(old != null){
						GameObject.Destroy(old);
					}
				}
				this.mDrawnNodes.Clear();
				foreach(GoldItemModel.Param param in goldItems){
					GameObject go = this.InstantiateChild(this.mGoodsNode,this.mScrollViewRoot);
					this.mDrawnNodes.Add(go);
					go.SetActive(true);
					UI_DiamondNode goodsNode=go.GetComponent<UI_DiamondNode>();
					goodsNode.SetData(param);
					// Each node passes back its own Param, so ConfirmPurchaseGoldItem receives the
					// tapped item.
					goodsNode.onSelect = this.ConfirmPurchaseGoldItem;
				}
			}, 0f);
		}
		
		// WebViewを開く処理
		private void OpenWebView(string url)
		{
			// The three legal-notice buttons pass relative paths, and they are given to the web
			// view dialog unchanged.
			UI_WebViewDialog webDialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog(), true);
			webDialog.OpenURL (url);
			webDialog.Start();
		}

		/// <summary>
		/// 閉じるボタン押下
		/// </summary>
		public void OnButtonClose() {
			Common.Util.Action.CallOnce(ref this.onClose);
		}
		
		/// <summary>
		///	Jダイヤ利用規約Clickイベント
		/// </summary>
		public void OnAgreementButton()
		{
			OpenWebView ("help/gold-terms");
		}
		
		/// <summary>
		///	特定商取引法 に基づく表記Clickイベント
		/// </summary>
		public void OnSpecifiedCommercialTransactionsLawButton()
		{
			OpenWebView ("help/specified-commercial-transactions-law");
		}
		
		/// <summary>
		///	資金決済法 に基づく表記Clickイベント
		/// </summary>
		public void OnFundSettlementlawButton()
		{
			OpenWebView ("help/payment-law");
		}
		#region アイテムの購入関連
		/// <summary>
		/// 誕生日の入力を行う
		/// </summary>
		[ContextMenu("TestBirth")]
		public void UpdateBirth()
		{
			// Passes -1 for both year and month. The retry path below passes the entered values
			// instead.
			this.UpdateBirth(-1, -1);
		}

		/// <summary>
		/// 誕生日確認のためのダイアログを開く
		/// </summary>
		private void UpdateBirth(int year, int month)
		{
			UI_InputAgeDialog.CreateInputAgeDialog(year, month,
				(int y, int m) => {
					string errorMessage = string.Format(
						Singleton<TextManager>.I.Translate(
						Lang.SETTING_CONFIRM_INPUT_BIRTH_FORMAT),
						y, m);

					// Yes sends the entered year and month to the server. No reopens the input
					// prefilled with the same y and m. Cancelling the input dialog closes the
					// shop.
					Singleton<UIManager>.I.UIDialog.ShowYesNo(errorMessage,
						() => {
							// 生年月を登録する
							AjaxUserController.UpdateBirth.Action(y, m,
								(AjaxUserController.UpdateBirth.Model.Param result) => {
									// 誕生日がなかったら入力する(リトライボタン)
									if(result.birthDay == null)
									{
										this.UpdateBirth();
										return ;
									}
									// 年齢制限のチェック
									this.m_CanPurchaseGold = this.CheckAgeLimit(result.ageLimit);
									
									// Once the server message is dismissed, Reload fetches the
									// list again and repeats the age check with fresh data.
									Singleton<UIManager>.I.UIDialog.Show(result.message, () => this.Reload(), null);
								},
								(Error error) => {
									//エラー
									Singleton<UIManager>.I.UIDialog.Show(error, () => this.Close());
								}, null);
						},
						() => {
							this.UpdateBirth(y, m);
						});
				},
				() => {
					this.Close ();
				});
		}

		/// <summary>
		/// Returns true only when ageLimit is present and its charge is true. In both false cases
		/// it shows its own message, whose OK closes the dialog, so callers only need to stop.
		/// </summary>
		private bool CheckAgeLimit(AgeLimitModel.Param ageLimit)
		{
			// 年齢制限の情報がなければエラー
			if(ageLimit == null)
			{
				string errorMessage = Singleton<TextManager>.I.Translate(Lang.ERROR_UNKNOWN);
				Singleton<UIManager>.I.UIDialog.Show(
					errorMessage,
					() => { this.Close(); },
					null);
				return false;
			}
			
			if(!ageLimit.charge)
			{
				string errorMessage =
					Singleton<TextManager>.I.Translate(Lang.SETTING_CANNOT_PURCHASE_GOLD);
				Singleton<UIManager>.I.UIDialog.Show(
					errorMessage,
					() => { this.Close(); },
					null);
				return false;
			}
			return true;
		}

		private void ConfirmPurchaseGoldItem(GoldItemModel.Param goldItem)
		{
			// Taps are ignored silently before an age check has passed, and also while an earlier
			// purchase chain still holds the lock.
			if(!this.m_CanPurchaseGold)
			{
				return ;
			}
			if(this.m_RequestLock)
			{
				return ;
			}
			
			// The lock is taken before the request. The branches below that end without buying
			// release it, either directly or from a dialog callback.
			this.m_RequestLock = true;
			
			AjaxGoldController.CheckPurchase.Action(goldItem.productId,
				(AjaxGoldController.CheckPurchase.Model.Param result) => {
					// 誕生日がなかったら入力する
					if(result.birthDay == null)
					{
						// The lock is released here, and the birth input then reloads the list.
						this.m_RequestLock = false;
						this.UpdateBirth();
						return ;
					}
					
					// 注意書き
					if(!string.IsNullOrEmpty(result.ageLimitMessage))
					{
						// A non-empty caution message stops this attempt. The lock is released
						// only when the message is dismissed, so the user must tap the item again.
						Singleton<UIManager>.I.UIDialog.Show(
							result.ageLimitMessage,
							() => {
								this.m_RequestLock = false;
							},
							null);
						return ;
					}
					
					// 年齢制限のチェック
					this.m_CanPurchaseGold = this.CheckAgeLimit(result.ageLimit);
					if(!this.m_CanPurchaseGold)
					{
						this.m_RequestLock = false;
						return ;
					}
					
					// 商品変更されていたら無効とする
					if(result.isProductChanged) {
						// The product set has changed, so the list is reloaded after the notice.
						// The lock is released immediately, not in the callback.
						Singleton<UIManager>.I.UIDialog.Show(Lang.GOLD_PRODUCT_CHANGED,
						                        () => {
							this.Reload ();
						});
						this.m_RequestLock = false;
						return;
					}
					
					// セキュリティパスワードがかかっていたら入力を促す
					if(result.isSafetyLocked){
						// With the safety lock on, the purchase continues only after the password
						// dialog succeeds. Its second callback releases the lock.
						UI_GoldPasswordConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_GoldPasswordConfirmDialog>(ResourceInfo.UI.Dialog.CreatePasswordConfirmDialog(),true);
                        dialog.Open(() => { 
							CheckStopperBeforePurchage(goldItem,result.isStopper); 
						},()=>{
							this.m_RequestLock = false;
						});
					} else {
                        CheckStopperBeforePurchage(goldItem, result.isStopper);
                    }
						
				},
				(Error error) => {
					//エラー
					Singleton<UIManager>.I.UIDialog.Show(error, () => this.Close ());
				}, null);
		}
		
		/// <summary>
		/// ストッパー確認処理を挟みつつ購入処理を行う
		/// </summary>
		private void CheckStopperBeforePurchage(GoldItemModel.Param goldItem,
				bool isStopper) {
			// isStopper comes from the same CheckPurchase result. Yes goes on to the native
			// purchase, and No releases the lock.
			if (isStopper) {
				string errorMessage = Singleton<TextManager>.I.Translate (Lang.STOPPER_CONFIRM);
				Singleton<UIManager>.I.UIDialog.ShowYesNo (errorMessage, () => {
					DoPurchase (goldItem);
				}, () => {
					m_RequestLock = false;
				});
			} else {
				DoPurchase (goldItem);
			}
		}
		
		/// <summary>
		/// 実際に購入処理を行う
		/// </summary>
		private void DoPurchase(GoldItemModel.Param goldItem)
		{
			// The lock stays held after this call. OnCompletePurchase releases it on cancel and
			// OnFailedPurchase on failure; on success the dialog closes.
			Native.RequestPurchase(goldItem.productId);
		}
		
		/// <summary>
		/// Callback for the end of a native purchase, where an empty productId means the user
		/// cancelled. Otherwise the user model is fetched and the bought item is found in
		/// mGoodsList by productId. Its gold count fills the completion message, and dismissing
		/// that message closes the dialog.
		/// </summary>
		public void OnCompletePurchase(string productId)
		{
			// キャンセルの場合
			if(string.Empty == productId) {
				this.m_RequestLock = false;
				return;
			}
			
			//モデルを更新
			UserModelCache.I.Get((Soccer.Common.UserModel.Param model) => {
				GoldItemModel.Param goldItem = 
						this.mGoodsList.Find((GoldItemModel.Param g) => {
					return g.productId == productId;
				});
				string completeMessage = string.Format(
						Singleton<TextManager>.I.Translate(
						Lang.GOLD_PURCHASE_COMPLETE_FORMAT),
						goldItem.goldCount);
						
				Singleton<UIManager>.I.UIDialog.Show(completeMessage, this.Close, null);
				UserModelCache.I.Notify(false);
			}, true);
		}
		
		/// <summary>
		/// Releases the lock only, so the list stays usable for another attempt.
		/// </summary>
		public void OnFailedPurchase()
		{
			this.m_RequestLock = false;
		}
		#endregion
	}
}
