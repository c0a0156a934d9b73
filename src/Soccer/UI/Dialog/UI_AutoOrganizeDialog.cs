/*
 * Shows a dialog where the user picks one of four auto-organize styles, hands that choice to an
 * outside handler and previews the returned lineup with a before/after total power. Init must run
 * before a style is picked: it builds the working deck, copies the entry at index 15 when any
 * entry is flagged as helper, and records the starting total power. Each style button goes through
 * ProcAutoOrganization, which passes the style number and OnDialogAutoDeckCallBack to
 * onSubmitDialogAutoDeck. The callback writes the result into the working deck, lays it out on the
 * 16 icons built in Awake and swaps the menu panel for the result panel. Confirm passes the deck
 * to onConfirmAutoOrganize and closes after a fade, while Back returns to the menu.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// オートデッキダイアログ表示処理
	/// </summary>
	public class UI_AutoOrganizeDialog : UI_DialogAbstract
	{
		/// <summary>
		/// The numeric values, not the names, are what ProcAutoOrganization casts to int and sends
		/// to onSubmitDialogAutoDeck.
		/// </summary>
		private enum ORGANIZE_TYPE
		{
			OFFENSE		= 1,
			DEFENSE		= 2,
			BALANCE		= 3,
			TEAM		= 4
		}

		/// <summary>
		/// Found lazily in the callback the first time a result is shown; OnButtonBack relies on
		/// both being set by then.
		/// </summary>
		GameObject mCaptionBgObj;
		GameObject mButtonClose;
		GameObject mOrganizeMenuObj;
		GameObject mOrganizeResultObj;
		GameObject mFieldObj;
		GameObject mUpObj;
		GameObject mDownObj;
		RectTransform mWindowRT;
		UI_SpriteNum mTextPreTotalStatus;
		UI_SpriteNum mTextResultTotalStatus;

		DeckData mDeckData;
		DeckPlayerData mHelperData;
		List<FormationModel.Param> mformationMaster;
		/// <summary>
		/// Sixteen icons built once in Awake and reused for every result.
		/// </summary>
		List<UI_PlayerController> mStamenMembers;		
		/// <summary>
		/// Total power of the deck as built in Init, the baseline the result is compared against.
		/// </summary>
		int mPreTotalPower;
		int mUserTeamId;

		/// <summary>
		/// 自動編成確認時のイベント.
		/// </summary>
		public Action<DeckData> onConfirmAutoOrganize;

		/// <summary>
		/// 自動編成の実行要求.
		/// </summary>
		public UI_DeckStatusDialog.onSubmitDialogAutoDeck onSubmitDialogAutoDeck;

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			mStamenMembers = new List<UI_PlayerController>();

			/////////////////////////////////////////////////////////////////////////
			//キャッシュ化しておく
			var contents = GetComponent<UI_DialogWindowController>().Contents.transform;
			mOrganizeMenuObj = contents.FindChild("OrganizeMenu").gameObject;
			mOrganizeResultObj = contents.FindChild("OrganizeResult").gameObject;
			mFieldObj = mOrganizeResultObj.transform.FindChild("Field").gameObject;
			mUpObj = mOrganizeResultObj.transform.FindChild("UpDownArrow/Up").gameObject;
			mDownObj = mOrganizeResultObj.transform.FindChild("UpDownArrow/Down").gameObject;
			mTextPreTotalStatus = mOrganizeResultObj.transform.FindChild("LabelPreTotalStatus/PreTotalStatus").GetComponent<UI_SpriteNum>();
			mTextResultTotalStatus = mOrganizeResultObj.transform.FindChild("LabelResultTotalStatus/ResultTotalStatus").GetComponent<UI_SpriteNum>();

			//フィールドの矩形を初期化
			var rect = mFieldObj.GetComponent<RectTransform>().rect;

			var icon = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
			var BENCH_MEMBER_OFFSET_POS = new Vector2(-5.0f, 30.0f);
			// One icon per slot index the callback may show; a formation with more than 16
			// positions would index past mStamenMembers.
			for (int i = 0; i < 16; i++)
			{
				GameObject playerObj = MonoBehaviourExtensions.InstantiateChild(this, icon, mFieldObj);
				var playerController = playerObj.AddComponent<UI_PlayerController>();
				playerController.EnableName();
				playerController.fieldRect = rect;
				playerController.benchOffset = BENCH_MEMBER_OFFSET_POS;
				playerController.isReaction = false;
				mStamenMembers.Add(playerController);
			}

			// The result panel stays hidden until the first callback arrives.
			mOrganizeResultObj.SetActive(false);
		}

		/// <summary>
		/// オープン.
		/// </summary>
		public override void Open()
		{
			Tutorial.TutorialProgress.FirstStamenAutoOrganize();
			// Cached here for the callback and OnButtonBack, which both resize the window, so
			// neither works before Open has run.
			this.mWindowRT = base.gameObject.transform.FindChild("UI_DialogWindow(Clone)/Window").GetComponent<RectTransform>();
		}

		/// <summary>
		/// クローズ.
		/// </summary>
		public override void Close()
		{
			Destroy(this.gameObject);
		}

		/// <summary>
		/// ダイアログを初期化します.
		/// </summary>
		/// <param name="user_tam_id"></param>
		/// <param name="deck_data"></param>
		/// <param name="player_data_list"></param>
		/// <param name="formation_master"></param>
		public void Init(
			int user_tam_id,
			DeckData deck_data, 
			List<PlayerListData> player_data_list,
			List<FormationModel.Param> formation_master)
		{
			this.mUserTeamId = user_tam_id;
			this.mDeckData = new DeckData(deck_data);
			this.mHelperData = null;
			for ( int i = 0; i < deck_data.playerDataList.Count; i++ )
			{
				// When any entry is flagged as helper, the entry at index 15 is copied, so the
				// list needs at least 16 entries; with no flagged entry mHelperData stays null.
				if ( deck_data.playerDataList[i].isHelper )
				{
					// ヘルパーは16th控えに強制的に移動する
					this.mHelperData = new DeckPlayerData(deck_data.playerDataList[15]);
				}
			}
			this.mformationMaster = formation_master;
			// Baseline for the arrows and result colour chosen in the callback.
			mPreTotalPower = this.mDeckData.GetTotalPower();
		}

		/// <summary>
		/// ダイアログのコールバック関数.
		/// </summary>
		/// <param name="formationId"></param>
		/// <param name="deckPlayerDataList"></param>
		/// <param name="leaderUserCardId"></param>
		/// <param name="cornerKickUserCardId"></param>
		/// <param name="freeKickUserCardId"></param>
		/// <param name="penaltyKickUserCardId"></param>
		private void OnDialogAutoDeckCallBack(int formationId, List<DeckPlayerData> deckPlayerDataList, ExtUserCardId leaderUserCardId, ExtUserCardId cornerKickUserCardId, ExtUserCardId freeKickUserCardId, ExtUserCardId penaltyKickUserCardId)
		{
			// Unity's == reports a destroyed object as null, so a result arriving after Close has
			// destroyed the dialog is ignored.
			if(this == null || this.gameObject == null)
			{
				return;
			}

			mDeckData.formationId = formationId;
			mDeckData.playerDataList = deckPlayerDataList;
			mDeckData.leaderUserCardId = leaderUserCardId;
			mDeckData.cornerKickUserCardId = cornerKickUserCardId;
			mDeckData.freeKickUserCardId = freeKickUserCardId;
			mDeckData.penaltyKickUserCardId = penaltyKickUserCardId;

			// Find returns null for an unknown id, which would throw on the next line, so the id
			// must exist in the formation master.
			var formationData = mformationMaster.Find(x => x.Id == formationId);

			// Only the first positions.Count entries get a position and an icon; each index must
			// exist both in the player list and in the 16 icons.
			for(int i = 0; i<formationData.positions.Count; i++)
			{
				mDeckData.playerDataList[i].position = formationData.positions[i];
				this.mStamenMembers[i].gameObject.SetActive(true);
				// A negative card id marks an empty slot: it is hidden when there is no helper,
				// otherwise filled with the helper entry, and every empty slot receives that same
				// helper object.
				if (mDeckData.playerDataList[i].userCardId < 0)
				{
					if (this.mHelperData == null)
					{
						this.mStamenMembers[i].gameObject.SetActive(false);
					}
					else
					{
						this.mDeckData.playerDataList[i] = this.mHelperData;
						this.mStamenMembers[i].InitData(
							i, this.mUserTeamId,
							this.mDeckData.playerDataList[i],
							UI_PlayerController.SETPOSITION_TYPE.NONE,
							false);
						this.mStamenMembers[i].CheckHelper();
					}
				}
				else
				{
					mStamenMembers[i].InitData(
						i, this.mUserTeamId,
						mDeckData.playerDataList[i],
						UI_PlayerController.SETPOSITION_TYPE.NONE,
						false);
				}
			}

			if (this.mHelperData == null)
			{
				// Walks backwards so RemoveAt does not shift entries not yet checked; removing
				// index 9 leaves indices 0 to 8 where they were.
				for (int i = formationData.positions.Count - 1; i >= 0; i--)
				{
					if (mDeckData.playerDataList[i].userCardId < 0)
					{
						mDeckData.playerDataList.RemoveAt(i);
					}
				}
			}

			//ここでキャプションと閉じるボタンを一時的に消すよ
			if(mButtonClose == null)
			{
				mButtonClose = transform.FindChild("UI_DialogWindow(Clone)/Window/CloseButton").gameObject;
			}
			mButtonClose.SetActive(false);
			
			if(mCaptionBgObj == null)
			{
				mCaptionBgObj = transform.FindChild("UI_DialogWindow(Clone)/Window/Caption").gameObject;
			}
			mCaptionBgObj.SetActive(false);

			mOrganizeMenuObj.SetActive(false);
			mOrganizeResultObj.SetActive(true);
			// Taller window to fit the result panel; OnButtonBack restores a height of 710.
			this.mWindowRT.sizeDelta = new Vector2( 600.0f ,930.0f );

			//総合力をテキストに表示
			int totalpower   = this.mDeckData.GetTotalPower();

			Color color      = Color.white;
			// Cyan with the Up arrow when power rose, red with Down when it fell, white with no
			// arrow when equal; going from 12000 to 12500 shows cyan and Up.
			if (this.mPreTotalPower < totalpower)
			{
				color = Color.cyan;
			}
			else if (this.mPreTotalPower > totalpower)
			{
				color = Color.red;
			}
			this.mTextResultTotalStatus.Color = color;
			// Clamped to 0 to 99999 for display only; the stored values are unchanged.
			this.mTextResultTotalStatus.Value = Mathf.Clamp (totalpower,0,99999);
			this.mTextPreTotalStatus.Value = Mathf.Clamp( this.mPreTotalPower, 0, 99999);
			mUpObj.SetActive(this.mPreTotalPower < totalpower);
			mDownObj.SetActive(this.mPreTotalPower > totalpower);
		}

		/// <summary>
		/// オートオーガナイズの処理を開始する.
		/// </summary>
		/// <param name="type"></param>
		private void ProcAutoOrganization(ORGANIZE_TYPE type)
		{
			// onSubmitDialogAutoDeck must be assigned before any style button is pressed, or
			// Invoke throws.
			this.onSubmitDialogAutoDeck.Invoke((int)type, OnDialogAutoDeckCallBack);
		}

		/// <summary>
		/// ダイアログを閉じます
		/// </summary>
		public void OnButtonClose()
		{
			Singleton<UIManager>.I.UIFade.Out(
				() =>
				{
					this.Close();
				}, 0.12f, 0f);
		}

		/// <summary>
		/// 攻撃重視のオートオーガナイズ.
		/// </summary>
		public void OnButtonOffense()
		{
			ProcAutoOrganization(ORGANIZE_TYPE.OFFENSE);
		}
			
		/// <summary>
		/// 守備重視のオートオーガナイズ.
		/// </summary>
		public void OnButtonDefense()
		{
			ProcAutoOrganization(ORGANIZE_TYPE.DEFENSE);
		}

		/// <summary>
		/// バランス重視のオートオーガナイズ.
		/// </summary>
		public void OnButtonBalance()
		{
			ProcAutoOrganization(ORGANIZE_TYPE.BALANCE);
		}
			
		/// <summary>
		/// 同じチーム数重視のオートオーガナイズ.
		/// </summary>
		public void OnButtonTeam()
		{
			ProcAutoOrganization(ORGANIZE_TYPE.TEAM);
		}

		/// <summary>
		/// オーガナイズの確認.
		/// </summary>
		public void OnButtonConfirm()
		{
			// The deck is handed over before the fade starts; Close runs only once the fade-out
			// finishes, and the fade-in then restores the screen.
			Soccer.Common.Util.Action.CallOnce(ref onConfirmAutoOrganize, this.mDeckData);

			// ウィンドウが開いてから閉じるまでフェードする
			Singleton<UIManager>.I.UIFade.Out(
				() =>
				{
					this.Close();
					Singleton<UIManager>.I.UIFade.In();
				}, 0.12f, 0f);
		}

		/// <summary>
		/// オートオーガナイズから戻る
		/// </summary>
		public void OnButtonBack()
		{
			// The callback sets mButtonClose and mCaptionBgObj, and it always runs before the
			// result panel can be active.
			mButtonClose.SetActive(true);
			mCaptionBgObj.SetActive(true);
			mOrganizeMenuObj.SetActive(true);
			mOrganizeResultObj.SetActive(false);
			this.mWindowRT.sizeDelta = new Vector2( 600.0f ,710.0f );
		}

		public override void OnBackButton()
		{
			// The device back action steps from the result panel to the menu first, and closes the
			// dialog only from the menu.
			if(this.mOrganizeResultObj.activeInHierarchy)
			{
				OnButtonBack();
			}
			else
			{
				Close();
			}
		}
	}
}
