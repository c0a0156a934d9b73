/*
 * Runs the team scene. Open registers the team BGM with the asset bundle collection before loading
 * it, and all further setup waits for that load. The load callback plays the BGM, shows the bars
 * and sets up tutorial progress. It then creates the team dialog, wires that dialog's callbacks to
 * this class and passes onComplete to the dialog's initial request. Training, limit break and
 * equip break each send one server request. From the reply they build PlayerTrainingData and
 * PlayerDetailData, refresh the open player dialogs, the header and the team dialog, and only then
 * hand the training data back.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;
using System.Collections.Generic;

namespace Soccer.UIScene
{
	/// <summary>
	/// チームシーン
	/// </summary>
	public class UI_Team : UI_Scene<UI_Team>
	{

		/// <summary>
		/// スタジアム画像
		/// </summary>
		private Image mUserStadiumImg;

		/**** メインダイアログ（一覧、スタッツ、チーム編成、オーダー編成） ****/
		private UI_TeamDialog m_ui_teamDialog;

		/// <summary>
		/// 編成不許可
		/// </summary>
		private Team team;

		private TeamTrainingChr ttc;

		/// <summary>
		/// ガチャチュートリアル　途中からはじまったフラグ
		/// </summary>
		public static System.Collections.Generic.List<int> s_card_ids = null;

		#region Unityイベント系
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake() { base.Awake(); }

		/// <summary>
		/// 開始時
		/// </summary>
		/// <param name="onComplete"></param>
		public override void Open(Action<bool> onComplete)
		{
			//AssetBundle読み込み
			AssetBundleManager.I.LoadCollectInit();
			//BGM追加
			this.AppendBGM();
			//AssetBundle読み込み開始
			AssetBundleManager.I.LoadCollectLoad((result) =>
			{
				//BGM再生
				SoundUtil.I.CallBgm("bgm_101");
				UIManager.I.SetDisplayFooter(true);
				UIManager.I.SetDisplayHeader(true);
				UIManager.I.SetDisplayScreenTap(true);

				// チュートリアルフラグを立てる
				UI_TutoProgStamen.Build();
				// FirstStamen runs only while the static s_card_ids is null.
				if (s_card_ids == null)
				{
					TutorialProgress.FirstStamen();
				}

				// The team dialog exists only after the asset load completes, so until then
				// OnBackButton finds it null.
				this.m_ui_teamDialog = UIManager.I.CreateDialog<UI_TeamDialog>(ResourceInfo.UI.TeamDialog.CreateTeamDialog(), true);
				this.m_ui_teamDialog.OnSubmit = this.OnSubmit;
				this.m_ui_teamDialog.OnCancel = this.OnCancel;
				this.m_ui_teamDialog.OnConfirmSellPlayer = this.OnConfirmSellPlayer;
				this.m_ui_teamDialog.OnSubmitTraining = OnSubmitTraining;
				this.m_ui_teamDialog.OnSubmitLimitOver = OnSubmitLimitOver;
				this.m_ui_teamDialog.OnSubmitEquipBreak = OnSubmitEquipBreak;
				this.m_ui_teamDialog.OngetPlayerTrainingData = OnGetPlayerTrainingData;
				m_ui_teamDialog.OnCloseTrainingDialog = OnCloseTrainingDialog;
				m_ui_teamDialog.OnButtonTrainingCallBack = OnButtonTrainingCallBack;

				this.m_ui_teamDialog.Open();
                // チュートリアルフラグを下げる
				UI_TutoProgStamen.Setup();

				// onComplete is handed to the dialog's initial request instead of being called
				// here.
				this.m_ui_teamDialog.InitRequest(onComplete);
			});
		}

		/// <summary>
		/// 終了時
		/// </summary>
		public override void Close()
		{
			// After base.Close, the header button is turned back on and the tutorial progress
			// object is destroyed.
			base.Close();

			//まだ開放しない
			UIManager.I.UIHeader.OnButton();

			// チュートリアルフラグを下げる
			UI_TutoProgStamen.Destroy();
		}

		#endregion

		/// <summary>
		/// 提出時のコールバック
		/// </summary>
		protected void OnSubmit()
		{
			this.m_ui_teamDialog.SetSubmitedData();
		}

		/// <summary>
		/// 提出キャンセル時のコールバック
		/// </summary>
		protected void OnCancel()
		{
		}

		/// <summary>
		/// 売却時
		/// </summary>
		private void OnConfirmSellPlayer(List<long> sell_player_list, System.Action callback)
		{
			// とりあえず演出なしで売却
			callback();
		}

		private void OnGetPlayerTrainingData(long user_card_id, Action<PlayerTrainingData> callback)
		{
			PlayerTrainingData ptd = null;
			// The callback runs only from the skill tree reply, with data built from that reply's
			// model.
			AjaxDeckController.SkillTree.Action(user_card_id, (model) =>
			{
				ptd = new PlayerTrainingData(model);
				callback(ptd);
			});
		}

		private void OnSubmitTraining(bool use_diamond, long userCardId, PlayerTrainingData.PARAMETER_TYPE parameterType, int toLevel, Action<PlayerTrainingData> callback)
		{
			// The parameter type is sent as its integer value, together with the target level and
			// the diamond choice.
			AjaxDeckController.SkillUp.Action(userCardId, (int)parameterType, toLevel, use_diamond, (model) =>
			{
				PlayerTrainingData ptd = new PlayerTrainingData(model);
				PlayerDetailData pdd = new PlayerDetailData(model);
				// FindObjectOfType returns one instance or null, so each open dialog is updated
				// and absent ones are skipped. The training dialog is looked up only when a status
				// dialog is open, and is then stored on the team dialog.
				var player_list_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerListDialog>();
				if (player_list_dialog != null)
				{
					player_list_dialog.UpdataPlayerData(pdd);
				}
				var status_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerStatusDialog>();
				if (status_dialog != null)
				{
					status_dialog.CallBackCallBack();
					var ptDialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerTrainingDialog>();
					if (ptDialog != null)
					{
                        m_ui_teamDialog.PlayerTrainingDialog = ptDialog;
					}
				}
				// The header is refreshed from the reply's user record before the team dialog
				// update, and callback runs last.
				UIManager.I.UIHeader.UpdateUserData(model.user);
				m_ui_teamDialog.UpdateData(pdd);

				// コールバックする
				callback(ptd);
			});
		}

		/// <summary>
		/// Same refresh sequence as OnSubmitTraining, after a limit break request built from the
		/// card id and item id.
		/// </summary>
		private void OnSubmitLimitOver(long userCardId, int itemId, int need_num, Action<PlayerTrainingData> callback)
		{
			AjaxDeckController.LimitBreak.Action(userCardId, itemId, (model) =>
			{
				PlayerTrainingData ptd = new PlayerTrainingData(model);
				PlayerDetailData pdd = new PlayerDetailData(model);
				var player_list_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerListDialog>();
				if (player_list_dialog != null)
				{
					player_list_dialog.UpdataPlayerData(pdd);
				}
				var status_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerStatusDialog>();
				if (status_dialog != null)
				{
					status_dialog.CallBackCallBack();
					var ptDialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerTrainingDialog>();
					if (ptDialog != null)
					{
                        m_ui_teamDialog.PlayerTrainingDialog = ptDialog;
					}
				}
				UIManager.I.UIHeader.UpdateUserData(model.user);
				m_ui_teamDialog.UpdateData(pdd);

				// コールバックする
				callback(ptd);
			});
		}

		private void OnSubmitEquipBreak(long userCardId, int itemId, int need_num, Action<PlayerTrainingData> callback)
		{
			AjaxDeckController.EquipBreak.Action(userCardId, itemId, (model) =>
			{
				PlayerTrainingData ptd = new PlayerTrainingData(model);
				PlayerDetailData pdd = new PlayerDetailData(model);
				var player_list_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerListDialog>();
				if (player_list_dialog != null)
				{
					player_list_dialog.UpdataPlayerData(pdd);
				}
				var status_dialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerStatusDialog>();
				if (status_dialog != null)
				{
					status_dialog.CallBackCallBack();
					var ptDialog = GameObject.FindObjectOfType<Soccer.UI.Dialog.UI_PlayerTrainingDialog>();
					if (ptDialog != null)
					{
                        m_ui_teamDialog.PlayerTrainingDialog = ptDialog;
					}
				}
				UIManager.I.UIHeader.UpdateUserData(model.user);
				// Equipment is updated from userCardEquip before the player detail update; the
				// other two requests have no such step.
				m_ui_teamDialog.UpdateEquipData(model.userCardEquip);
				m_ui_teamDialog.UpdateData(pdd);
				// コールバックする
				callback(ptd);
			});
		}
		/// <summary>
		/// コーチスキル取得ボタンを押したとき
		/// </summary>
		/// <param name="userCardId"></param>
		private void OnButtonTrainingCallBack(long userCardId)
		{
		}

		private void OnCloseTrainingDialog()
		{
		}

		/// <summary>
		/// チーム用BGMを追加
		/// </summary>
		private void AppendBGM()
		{
			SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.TeamBGM());
		}

		/// <summary>
		/// バックキーを押した時の挙動です.
		/// UI認識があり、trueの場合はバックボタンが通常動作します.
		/// falseの場合はなにも返さないのと同じ状態です.
		/// </summary>
		public override bool OnBackButton()
		{
			// During the tutorial the back key quits the application.
			if (TutorialProgress.IsTutorial())
			{
				Native.applicationQuit();
				return true;
			}

			//チーム編成中のバック処理
			if (this.m_ui_teamDialog != null)
				return this.m_ui_teamDialog.OnBackKey();

			// When there is no team dialog yet, for example while assets are still loading, true
			// is returned.
			return true;
		}
	}
}
