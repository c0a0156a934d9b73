/*
 * Shows the action panel for a selected town building. Create closes any open dialogs, stores the
 * building in a static field and creates the dialog. Awake copies that field and picks which panel
 * to show from the building's combination eligibility, construction state and category, then fills
 * in its name and level. While the dialog is open, treasure touching in the town is turned off,
 * and Close turns it back on. OnClickButton handles button presses by the button object's name,
 * opening the info, level-up, build-now or combination dialogs, starting a move, or confirming a
 * build cancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Common;
using Soccer.Common;
using Soccer.UI;

namespace Soccer.UI.Dialog
{	
	/* 建物選択時のパネル */
	public class UI_TownSelectedDialog : UI_TownDialog
	{
		// ダイアログ生成時に都市オブジェクト情報をもらう
		public static TownObj targetTownObj = null;

		// オブジェクト操作パネル
		private GameObject mObjPanelGo;
		// 建設情報パネル
		private GameObject mBuildPanelGo;
		//
		private TownObj mTargetTownObj;

		public override void Open() {
		}

		public override void Close() {
			// タッチをOKに
			mTownScr.IsTreasureToucheEnable = true;
			base.Close();
		}

		protected override void Awake() {
			/* イベント受信 */
			base.Awake();

			// The static field is read during Awake, so Create must set it before the dialog is
			// created.
			mTargetTownObj = targetTownObj;

			/* 通常の選択パネルか結合可能選択パネル(結合ボタン表示)か選択して表示 */
			GameObject objPanelGo_1 = TransformTool.GetTargetTransformEquals(transform, "SelObjPanel", false, false).gameObject;
			GameObject objPanelGo_2 = TransformTool.GetTargetTransformEquals(transform, "SelObjPanel2", false, false).gameObject;
			objPanelGo_1.SetActive(false);
			// Both variants start hidden. The variant with the combination button is used only
			// when the town allows combining this building.
			objPanelGo_2.SetActive(false);
			if (targetTownObj != null && mTownScr.IsCombinationButtonEnable(targetTownObj.TownBuilding.Id)) {
				mObjPanelGo = objPanelGo_2;
			} else {
				mObjPanelGo = objPanelGo_1;
			}
			/* 当たり判定を掴むまではオフ(オン演出のためにオフしておく) */
			mObjPanelGo.SetActive(false);
			// These buttons are looked up inside the chosen panel, so they belong to whichever
			// variant was picked.
			GameObject BtnMove = TransformTool.GetTargetTransformEquals(mObjPanelGo.transform, "Btn_Move", false, false).gameObject;
			GameObject BtnLvUp = TransformTool.GetTargetTransformEquals(mObjPanelGo.transform, "Btn_LvUp", false, false).gameObject;

			//建設パネル
			mBuildPanelGo = TransformTool.GetTargetTransformEquals(transform, "SelBuildPanel", false, false).gameObject;
			mBuildPanelGo.SetActive(false);

			/* 名前・レべ設定 */
			Text text = TransformExtender.GetTargetTransformEq(transform, "TxtName", false, false).GetComponent<Text>();
			/* もし名称が空文字であれば、初期値を入れる */
			text.text = mTargetTownObj.UserTownBuilding.StadiumName == string.Empty ? mTargetTownObj.TownBuilding.Name : mTargetTownObj.UserTownBuilding.StadiumName;

			/* 建設中か判断して出すもの変更 */
			string buildMessage = string.Empty;
			// A status of 0 adds a translated under-construction note, so level 3 shows as "Lv 3"
			// followed by that note in parentheses. The name shown above falls back to the
			// building's default name when StadiumName is empty.
			if (targetTownObj.UserTownBuilding.Status == 0) {
				//建設中
				buildMessage = "(" + Singleton<TextManager>.I.Translate(Lang.TOWN_UNDER_CONSTRUCTION) + ")";
			}

			/* レベルの表示 */
			Text levelText = TransformExtender.GetTargetTransformEq(transform, "TxtLevel", false, false).GetComponent<Text>();
			levelText.text = "Lv " + mTargetTownObj.UserTownBuilding.Level + buildMessage;


			// Categories 1 to 3 behave alike. A building under construction gets the build panel;
			// otherwise it gets the object panel, with the move button hidden when moving is not
			// allowed. Category 4 also hides the level-up button and shows "-" as its level. Any
			// other category leaves both panels hidden.
			switch (mTargetTownObj.TownBuilding.Category) {
			// 一般
			case 1:
				/* "建物選択時の右側"で移動ボタンのセット */
				if (mTargetTownObj.IsConstructionNow()) {
					mBuildPanelGo.SetActive(true);
				}
				else {
					mObjPanelGo.SetActive(true);
					if (!targetTownObj.IsMoveOk())
						BtnMove.SetActive(false);
				}
				/* 説明文章のレベルのみ変更する */
				levelText.text = "Lv " + mTargetTownObj.UserTownBuilding.Level + buildMessage;
				break;
			// スタジアム
			case 2:
				if (mTargetTownObj.IsConstructionNow()) {
					mBuildPanelGo.SetActive(true);
				}
				else {
					mObjPanelGo.SetActive(true);
					if (!targetTownObj.IsMoveOk())
						BtnMove.SetActive(false);
				}
				/* 説明文章のレベルのみ変更する */
				levelText.text = "Lv " + mTargetTownObj.UserTownBuilding.Level + buildMessage;
				break;
			// 練習場
			case 3:
				if (mTargetTownObj.IsConstructionNow()) {
					mBuildPanelGo.SetActive(true);
				}
				else {
					mObjPanelGo.SetActive(true);
					if (!targetTownObj.IsMoveOk())
						BtnMove.SetActive(false);
				}
				/* 説明文章のレベルのみ変更する */
				levelText.text = "Lv " + mTargetTownObj.UserTownBuilding.Level + buildMessage;
				break;
			// 装飾
			case 4:
				if (mTargetTownObj.IsConstructionNow()) {
					mBuildPanelGo.SetActive(true);
				}
				else {
					mObjPanelGo.SetActive(true);
					if (!targetTownObj.IsMoveOk())
						BtnMove.SetActive(false);
					BtnLvUp.SetActive(false);
				}
				/* "建物を選択時の右側"のレベル表示を文字の"-"に変更する */
				levelText.text = "-";
				break;
			}

			// タッチをNGに
			mTownScr.IsTreasureToucheEnable = false;
		}

		public void OnClickButton(UnityEngine.Object button) {
			// Every click plays the tap sound first, including names that match no case below.
			Singleton<SoundUtil>.I.CallSysSE_Tap();

			switch (button.name) {
			// 移動
			case "Btn_Move":
				mTargetTownObj.SetMoveStart(false);
				break;
			// 情報
			case "Btn_Info":
				UI_TownObjInfoDialog.Create(mTargetTownObj, UI_TownObjInfoDialog.Mode.INFO);
				break;
			// レベルアップ
			case "Btn_LvUp":
				// スピードアップアイテムの情報更新
				ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get((model) => {
					// The user's items are refreshed first, and the level-up dialog opens only if
					// LvupLastCheck passes with the fresh items.
					mTownScr.mUserItems = model.userItems;
					if (mTownScr.LvupLastCheck(targetTownObj)) {
						UI_TownObjInfoDialog.Create(mTargetTownObj, UI_TownObjInfoDialog.Mode.LVUP);
					}
				}, false);
				break;
			// 回転
			case "Btn_Rotate":
				break;
			// 建設キャンセル
			case "Btn_Build_Cancel":
				Town town = mTownScr;
				// 3D touch is blocked while the confirmation is shown. Each answer, and both
				// outcomes of the cancel, unblock it through Set3dNoTouchASecond(0.1f). Once the
				// cancel completes or fails, the town menu is recreated.
				town.Set3dNoTouch(true, 0.1f, false);
				string messageCancel = Singleton<TextManager>.I.Translate(Lang.TOWN_BUILD_CANCEL);
				UIManager.I.UIDialog.ShowYesNo(messageCancel,
					//YES
					() => {
						targetTownObj.SetBuildCancel(()=> {
							town.Set3dNoTouchASecond(0.1f);

							//メニュー復活
							UI_TownMenuDialog.Create();
						},()=> {
							town.Set3dNoTouchASecond(0.1f);
							//メニュー復活
							UI_TownMenuDialog.Create();
						});
					},
					//NO
					() => {
						town.Set3dNoTouchASecond(0.1f);
					}
				);
				break;
			// 建設情報(インフォボタン)
			case "Btn_Info2":
				UI_TownObjInfoDialog.Create(mTargetTownObj, UI_TownObjInfoDialog.Mode.INFO);
				break;
			// 建設情情報(スピードアップボタン)
			case "Btn_Build_Now":
				UI_TownBuildNowDialog.Create(mTargetTownObj, UI_TownBuildNowDialog.Type.COMPLETE_BY_DIA);
				break;
			// 結合
			case "Btn_Combination":
				UI_TownObjInfoDialog.Create(mTargetTownObj, UI_TownObjInfoDialog.Mode.COMBINATION);
				break;
			// 大会に出る
			case "Btn_Cup":
				break;
			}
		}

		public override void OnBackButton()
		{
			if(mTownScr != null)
			{
				// Deselects the building by passing null and 0, then returns to the town menu
				// dialog.
				mTownScr.SelectTownObject(null, 0f);
			}

			UI_TownMenuDialog.Create();
		}

		public static void Create(TownObj targetTownObj) {
			UI_DialogAbstract currentDialog = UIManager.I.GetCurrentDialog();
			if (currentDialog != null) {
				// Every open dialog is closed first, not only dialogs of this type.
				UIManager.I.CloseAllDialog();
			}
			UI_TownSelectedDialog.targetTownObj = targetTownObj;
			UIManager.I.CreateDialog<UI_TownSelectedDialog>(ResourceInfo.UI.TownDialog.CreateTownSelectedDialog(), true);
		}
	}
}
