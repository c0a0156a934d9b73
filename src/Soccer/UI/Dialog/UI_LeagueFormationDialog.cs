/*
 * Shows a league entry's team card and formation, either for the player's own team or for another
 * team. ShowEnemyFormation builds the dialog behind a screen fade and calls Init. Init fills the
 * header from the league record, using either the current score or the best score, and then asks
 * the server for the formation. The reply is turned into DeckPlayerData and laid out by
 * SetFormation. For the own team, a comment button lets the user type a comment, have the server
 * validate it, confirm it and save it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UIScene;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueFormationDialog : UI_DialogAbstract
    {
		/// <summary>
		/// N0 adds group separators and drops decimals. For example, 12345 becomes "12,345pt" in a
		/// culture that uses commas.
		/// </summary>
		const string FORMAT_POINT = "{0:N0}pt";
		const string FORMAT_LEAGUE = "{0}クラス";

		[SerializeField]
		private Image m_Emblem;
		[SerializeField]
		private UI_RankNumber m_Ranking;
		[SerializeField]
		private ImageSelector[] selectors;
		[SerializeField]
		private ImageSelector fieldSelector;

		[SerializeField]
		private Text m_TeamName;
		[SerializeField]
		private Text m_UserName;
		[SerializeField]
		private Text m_TotalPower;
		[SerializeField]
		private Text m_Comment;
		[SerializeField]
		private Text m_Point;
		[SerializeField]
		private Text m_Hiscore;
		[SerializeField]
		private Text m_League;
		[SerializeField]
		private GameObject m_CommentBtn;

		[SerializeField, Space(10)]
		private GameObject mFormationRoot;
		[SerializeField]
		private GameObject mBenchRoot;

		public System.Action onClose;

        public UI_LeagueFormationDialog()
        {

        }

		public static void ShowEnemyFormation(UserLeagueModel.Param userLeague, UserCommonModel.Param user, bool isMe, bool isHiscore, System.Action close)
		{
			// The dialog is created inside the fade-out callback, so it appears while the screen
			// is covered. Each fade lasts 0.12 s.
			UIManager.I.UIFade.OutCoroutine(() =>
            {
                ResourceInfo res = ResourceInfo.UI.LeagueDialog.CreateLeagueFormationDialog();
                var dialog = UIManager.I.CreateDialog<UI_LeagueFormationDialog>(res, true);
                dialog.onClose = close;
                dialog.Init(userLeague, user, isMe, isHiscore);
                dialog.Open();
                UIManager.I.UIFade.InCoroutine(null, 0.12f);
            },0.12f);
		}

        protected override void Awake()
        {
            base.Awake();
            var contents = transform.FindChild ("Contents");
        }

        public override void Open()
        {
            
        }

        public override void Close()
        {
            // The callback and Destroy also run behind the fade. The null check skips Destroy if
            // the object is already gone when the fade ends.
            UIManager.I.UIFade.OutCoroutine(() =>
            {
                Soccer.Common.Util.Action.CallOnce(ref onClose);
                if (this != null && gameObject != null)
                {
                    GameObject.Destroy(this.gameObject);
                }
                UIManager.I.UIFade.InCoroutine(null, 0.12f);
            },0.12f);
        }

        public void OnBackButton()
        {
            this.Close();
        }

		public void Init(UserLeagueModel.Param userLeague, UserCommonModel.Param user, bool isMe, bool isHiscore)
		{
			int point, rank;
			// Hiscore mode uses the best score and the ranking held at that score. Otherwise it
			// uses the current point and ranking.
			if (isHiscore){
				point = userLeague.MaxScore;
				rank = userLeague.MaxScoreRanking;
			}else{
				point = userLeague.Point;
				rank = userLeague.Ranking;
			}
			SetData(rank, user.TeamId, user.Name, user.UserName, userLeague.AppealComment, userLeague.StatusTotalValue, point, userLeague.LeagueRankName, isMe, isHiscore);
			m_CommentBtn.SetActive(isMe);

			// The formation arrives asynchronously, so the header is filled before the players
			// appear.
			AjaxDeckController.FormationInfo.Action(user.Id, (model) =>
            {
                SetFormation(isMe, model.team.Id, CreateDeckPlayerData(user.Id, model.userDeck, model.userCards, model.cards, model.persons, model.userCardStatusesTotal, model.uniformIconPath, model.enemyCardEquips));
            }, null);
		}

		private void SetData(int ranking, int team_id, string teamname, string username, string comment, int total, int point, string league, bool isMe, bool isHiscore)
        {
			fieldSelector.SetImage(isMe ? 1 : 0);

			m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(team_id));
            if (selectors.Length > 0){
				// Every selector gets the same index. The own team gets the last image. Otherwise
				// the ranking is used when it is below the last index, and 0 when it is not. With
				// 4 images: rank 2 gives 2, rank 5 gives 0 and the own team gives 3. Only the
				// first selector's ImageCount is checked.
				var selector = 0;
				if (isMe){
					selector = selectors[0].ImageCount - 1;
				}else if (ranking < selectors[0].ImageCount - 1){
					selector = ranking;
				}
				foreach (var s in selectors){
					s.SetImage(selector);
				}
			}
			m_Ranking.SetRank(ranking);
			m_TeamName.text = teamname;
			m_UserName.text = username;
			m_TotalPower.text = total.ToString ();
			m_Comment.text = comment;
			// 順位・ハイスコア表示切り替え
			if (isHiscore){
				// Only the label that matches the mode stays visible and shows the point value.
				m_Point.gameObject.SetActive(false);
				m_Hiscore.text = string.Format (FORMAT_POINT, point);
			}else{
				m_Point.text = string.Format (FORMAT_POINT, point);
				m_Hiscore.gameObject.SetActive(false);
			}
			m_League.text = string.Format (FORMAT_LEAGUE, league);
		}

		private List<DeckPlayerData> CreateDeckPlayerData(int userId, UserDeckModel.Param deck, Dictionary<long, UserCardModel.Param> userCards, Dictionary<int, CardModel.Param> cards, Dictionary<int, PersonCustomModel.Param> persons, Dictionary<long, UserCardStatusModel.Param>statuses, string uniformPath, List<Soccer.Common.UserCardEquipmentModelAbstract.Param> enemyCardEquips)
		{
			List<DeckPlayerData> ret = new List<DeckPlayerData>();
			long[] curIds = deck.UserCardIds;

			// The loop covers every deck id; the card, person and status tables are looked up by key.
			for (int i = 0; i < curIds.Length; i++)
			{
				long id = curIds[i];
				// The dictionary indexers throw KeyNotFoundException when a key is missing. Every
				// deck id therefore needs entries in userCards and statuses, and each card and
				// person id must resolve.
				UserCardModel.Param userCard = userCards[id];
				CardModel.Param card = cards[userCard.CardId];
				PersonCustomModel.Param person = persons[card.PersonId];
				UserCardStatusModel.Param status = statuses[id];
				// Positions are read from one-based slots, mirrored on both axes and scaled to the
				// range 0–1. For example, a stored x of 30 and z of 80 become (0.7, 0.2).
				DeckPlayerData prm = new DeckPlayerData(i, userId, curIds[i], new Vector2(100 - deck.GetPositionX(i + 1), 100 - deck.GetPositionZ(i + 1)) / 100.0f, card, person, status, uniformPath);

				if(enemyCardEquips != null){
					// A player is marked awakened when any equipment entry for its user card has a
					// SlotNum above 0 and at least one non-zero equip id. A null list leaves every
					// player unmarked.
					for (int j = 0, _count = enemyCardEquips.Count; j < _count; j++) {
						if(enemyCardEquips[j].UserCardId == prm.userCardId){
							if(enemyCardEquips[j].SlotNum > 0){
								if (enemyCardEquips[j].EquipCard1 != 0L
									|| enemyCardEquips[j].EquipCard2 != 0L
									|| enemyCardEquips[j].EquipCard3 != 0L
									|| enemyCardEquips[j].EquipCard4 != 0L){
									prm.isAwaken = true;
								}
							}
						}
					}
				}
				ret.Add(prm);
			}
			return ret;
		}

		void SetFormation(bool isMe, int clubId, List<DeckPlayerData> playerList)
		{
			var fieldRect = mFormationRoot.GetComponent<RectTransform>().rect;

			CanvasGroup canvasGroup = null;
			var playerObj = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;

			// The first eleven entries must exist and are placed on the field. Only these icons
			// receive isMe in InitData and an awakening marker.
			for (int i = 0; i < 11; i++)
			{
				var player = this.InstantiateChild(playerObj, mFormationRoot);
				var ctrl = player.AddComponent<UI_PlayerController>();
				player.GetComponent<CanvasGroup>().blocksRaycasts = false;
				ctrl.fieldRect = fieldRect;
				ctrl.InitData(i, clubId, playerList[i], UI_PlayerController.SETPOSITION_TYPE.NONE, isMe);
				ctrl.SetPositionSelf();
				ctrl.EnableName();
				ctrl.SetLevel(playerList[i].level);
				ctrl.SetLimitBreak(playerList[i].limitBreakCount);
				if (playerList[i].isAwaken){
					ctrl.SetAwaken();
				}else{
					ctrl.DisableAwaken();
				}
				// The first entry keeps its x and gets a y of 0.9 for the own team or -0.07
				// otherwise. This is applied after SetPositionSelf.
				if (i == 0){
					if(isMe){
						ctrl.GetComponent<UI_PlayerController>().SetPosition(new Vector2(playerList[0].position.x, 0.9f));
					}else{
						ctrl.GetComponent<UI_PlayerController>().SetPosition(new Vector2(playerList[0].position.x, -0.07f));
					}
				}
			}

			// Bench icons get no field positioning and no awakening marker, and always receive
			// false for isMe.
			for (int i = 11; i < playerList.Count; i++)
			{
				var player = this.InstantiateChild(playerObj, mBenchRoot);
				var ctrl = player.AddComponent<UI_PlayerController>();
				player.GetComponent<CanvasGroup>().blocksRaycasts = false;
				ctrl.fieldRect = fieldRect;
				ctrl.InitData(i, clubId, playerList[i], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
				ctrl.EnableName();
				ctrl.SetLevel(playerList[i].level);
				ctrl.SetLimitBreak(playerList[i].limitBreakCount);
			}
		}

		public void OnCommentEdit()
		{
            var dialog = UIManager.I.CreateDialog<UI_LargeInputDialog>(ResourceInfo.UI.Common.CreateLargeInputDialog(), true);
			// The input dialog starts from the current comment and caps the length at 20
			// characters.
			dialog.SetData("コメント入力", "コメントを入力してください", "※コメントは最長20文字までです", m_Comment.text, 20, (input_text) =>
			{
                // Stops here if this dialog was destroyed while the input dialog was open.
                if (this == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(input_text))
                {
                    UIManager.I.UIDialog.Show("入力欄が空欄です");
                    return;
                }
				// The validated text from the server replaces the typed text. That replaced text
				// is what the confirm dialog shows and what gets saved.
				AjaxLeagueController.CommentValidate.Action(input_text, (result) =>
                {
                    input_text = result.comment;

                    var confirm_dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                    confirm_dialog.message.text = string.Format("コメントは\n\n{0}\n\nでよろしいですか？", input_text);
                    confirm_dialog.SetCallback(() =>
                    {
                        // Both dialogs close before the update request is sent. The label and the
                        // league scene's stored record change only in the update's callback.
                        dialog.Close();
                        confirm_dialog.Close();

                        AjaxLeagueController.UpdateComment.Action(input_text, (model) =>
						{
							m_Comment.text = input_text;
							// If a UI_League object exists in the scene, its stored userLeague is
							// replaced with the record returned by the update.
							var lleague = GameObject.FindObjectOfType<Soccer.UIScene.UI_League>();
							if(lleague != null){
								lleague.leagueTopModel.userLeague = model.userLeague;
							}
						});
					}, () => {
						confirm_dialog.Close();
					});
                    confirm_dialog.Open();
				});
			});
			dialog.Open();
		}
    }
}
