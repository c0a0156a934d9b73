/*
 * Shows a single town message whose text and buttons are picked by the static msgType and
 * targetTownObj, which static Create sets before building the dialog. Awake hides both button
 * groups, then shows either Yes/No or Yes only and writes the text for the type. OnClickButton
 * closes the dialog on Yes or No, then routes by msgType and answer to the next dialog or to a
 * request on targetTownObj.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using System;

namespace Soccer.UI.Dialog
{
	public class UI_TownMessageDialog : UI_TownDialog
	{
		public enum MsgType
		{
			BUY_CHECK,
			STORE,
			LVUP,
			BUILD_CANCEL,
			COMPLETE_BY_DIA,
			BUY_CHECK2,
			LEVEL_MAX,
			BUILD_BY_DIA,
			NO_KOUJI,
			AREA_OPEN,
			NEED_RANK,
		}
		
		/// <summary>
		/// Static fields shared by all instances; Awake and OnClickButton read them, so they keep
		/// the values from the last Create until the next one.
		/// </summary>
		public static MsgType msgType = MsgType.LVUP;
		public static Type prevObjType;
		
		public static TownObj targetTownObj;

		public override void Open ()
		{
		}
		
		public override void Close ()
		{
			base.Close ();
		}
		
		protected override void Awake ()
		{
			// Both button groups start hidden, and each case below turns on exactly one of them.
			base.Awake ();
			
			//メッセージ(1行目)
			Transform msgTr = TransformTool.GetTargetTransformEquals (gameObject.transform, "TextMessage");
			Text text1st = msgTr.GetComponent <Text> ();
			
			//ボタン(はい/いいえ)
			GameObject objGrYesNo = TransformTool.GetTargetTransformEquals (gameObject.transform, "GrYesNo").gameObject;
			objGrYesNo.gameObject.SetActive (false);
			
			//ボタン(はい)
			GameObject objGrYes = TransformTool.GetTargetTransformEquals (gameObject.transform, "GrYes").gameObject;
			objGrYes.gameObject.SetActive (false);
			
			//types
			switch (msgType) {
			case MsgType.BUY_CHECK:
			case MsgType.BUY_CHECK2:
				text1st.text = "Ｊダイヤが不足しています\nＪダイア購入画面に移動しますか？";
				objGrYesNo.SetActive (true);
				break;
			case MsgType.STORE:
				// STORE and COMPLETE_BY_DIA read the target's building name and level, so
				// targetTownObj must be set for these types.
				text1st.text = targetTownObj.TownBuilding.Name + "\nLv " + targetTownObj.UserTownBuilding.Level + "\n\n倉庫にしまいます\nよろしいですか？";
				objGrYesNo.SetActive (true);
				break;
			case MsgType.LVUP:
				text1st.text = "レベルアップしました！";
				objGrYes.SetActive (true);
				break;
			case MsgType.BUILD_CANCEL:
				text1st.text = "建設に使用した資金、資材は戻ってきません\n建設をキャンセルしますか？";
				objGrYesNo.SetActive (true);
				break;
			case MsgType.COMPLETE_BY_DIA:
				text1st.text = targetTownObj.TownBuilding.Name + "\nLv " + targetTownObj.UserTownBuilding.Level + "\n\nＪダイヤを消費して今すぐ建設を完了します\nよろしいですか？";
				objGrYesNo.SetActive (true);
				break;
			case MsgType.LEVEL_MAX:
				text1st.text = "レベルが最大です！\nこれ以上レベルを上げることはできません！";
				objGrYes.SetActive (true);
				break;
			case MsgType.BUILD_BY_DIA:
				text1st.text = "Ｊダイヤを使って建設を開始します\nよろしいですか？";
				objGrYesNo.SetActive (true);
				break;
			case MsgType.NO_KOUJI:
				text1st.text = "クレーンはみんな働いています";
				objGrYes.SetActive (true);
				break;
			case MsgType.AREA_OPEN:
				text1st.text = "エリアが拡張されました";
				objGrYes.SetActive (true);
				break;
			case MsgType.NEED_RANK:
				text1st.text = "施設のレベルアップに必要なクラブレベルに到達していません";
				objGrYes.SetActive (true);
				break;
			}
		}
		
		public void OnClickButton (UnityEngine.Object button)
		{
			// Any other button name leaves isYes false and the dialog open, yet the routing below
			// still runs.
			bool isYes = false;
			
			switch (button.name) {
			case "Btn_No":
				isYes = false;
				Close ();
				break;
			case "Btn_Yes":
				isYes = true;
				Close ();
				break;
			}
			
			switch (msgType) {
			case MsgType.BUY_CHECK:
				if (isYes) {
					// BUY_CHECK opens the move dialog for the target whichever button was pressed.
					UI_TownMoveDialog.Create (targetTownObj);
				} else {
					UI_TownMoveDialog.Create (targetTownObj);
				}
				break;
			case MsgType.STORE:
				if (isYes) {
					//倉庫に格納
					targetTownObj.SetReqKeep ();
					
					UI_TownMenuDialog.Create ();
				} else {
					UI_TownObjInfoDialog.Create (targetTownObj, UI_TownObjInfoDialog.Mode.INFO);
				}
				break;
			case MsgType.LVUP:
				UI_TownMenuDialog.Create ();
				break;
			case MsgType.BUILD_CANCEL:
				UI_TownMenuDialog.Create ();
				break;
			case MsgType.COMPLETE_BY_DIA:
				if (isYes) {
					int useDia = 1000;
					if (useDia < 100) {
						//Jダイヤが不足しています
						Create (targetTownObj, MsgType.BUY_CHECK2);
					} else {
						
						//建設即終了リクエスト
						targetTownObj.SetReqCompleteByDia ();
						
						UI_TownMenuDialog.Create ();
					}
				} else {
					// Declining instant completion returns to the build-now dialog in
					// COMPLETE_BY_DIA mode.
					UI_TownBuildNowDialog.Create (targetTownObj, UI_TownBuildNowDialog.Type.COMPLETE_BY_DIA);
				}
				break;
			case MsgType.BUY_CHECK2:
				if (isYes) {
					UI_TownMenuDialog.Create ();
				} else {
					// BUY_CHECK2's No reopens the COMPLETE_BY_DIA confirmation for the same
					// target, while Yes returns to the town menu.
					Create (targetTownObj, MsgType.COMPLETE_BY_DIA);
				}
				break;
			
			case MsgType.LEVEL_MAX:
				UI_TownSelectedDialog.Create (targetTownObj);
				break;
			case MsgType.BUILD_BY_DIA:
				if (isYes) {
					//建築開始リクエスト
					targetTownObj.SetReqBuildNowByDia (() => {
					}, () => {
					});
				} else {
					UI_TownSelectedDialog.Create (targetTownObj);
				}
				break;
			case MsgType.NO_KOUJI:
				UI_TownMenuDialog.Create ();
				break;
			case MsgType.AREA_OPEN:
				UI_TownMenuDialog.Create ();
				break;
			case MsgType.NEED_RANK:
				UI_TownMenuDialog.Create ();
				break;
			}
		}
		
		/// <summary>
		/// Closes any open dialogs, then stores the target and type before creating the dialog,
		/// since Awake reads both.
		/// </summary>
		public static void Create (TownObj tarTownObj, MsgType msgType)
		{
			UI_DialogAbstract dialog = Singleton<Soccer.Common.UIManager>.I.GetCurrentDialog ();
			if (dialog != null) {
				Singleton<Soccer.Common.UIManager>.I.CloseAllDialog ();
			}
			UI_TownMessageDialog.targetTownObj = tarTownObj;
			UI_TownMessageDialog.msgType = msgType;
			
			Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_TownMessageDialog> (ResourceInfo.UI.TownDialog.CreateTownMessageDialog (), true);
		}
	}
}
