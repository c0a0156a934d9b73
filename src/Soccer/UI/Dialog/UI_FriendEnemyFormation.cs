/*
 * Shows an opponent's lineup and total power before a friend match, and can then start that match.
 * ShowMatchDialog fades the screen out, fetches the opponent's match info, turns it into player
 * data with CreateDeckPlayerData, creates the dialog and calls Init, then fades in and runs
 * StartAnim. Init must come before StartAnim, because StartAnim animates the hidden icons and the
 * power total that Init prepares. The quick match button goes through StartMatch, which loads the
 * user's own deck, sends the match start request and moves to the InGame scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer.Common;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_FriendEnemyFormation : UI_DialogAbstract
    {
        [SerializeField]
        private GameObject mFormationRoot = null;
        [SerializeField]
        private GameObject mBenchRoot = null;
        [SerializeField]
        private Text mTextFormationEnemyClubName = null;
        [SerializeField]
        private Image mFormationEnemyClubIcon = null;
        [SerializeField]
        private Text mEnemyTotalPowerNum = null;
        /// <summary> スタジアム名 </summary>
        [SerializeField] private Text m_StadiumName = null;
        [SerializeField] private Image m_StadiumBg = null;
        /// <summary>
        /// Created in Awake and filled by Init, starters first and bench after, in playerList
        /// order; StartAnim reveals every entry.
        /// </summary>
        private List<CanvasGroup> mPlayerCanvasGroupList = null;
        /// <summary>
        /// Sum of every player's total_param, set by Init and used as the final value of the
        /// count-up.
        /// </summary>
        private int totalPow = 0;
        /// <summary>
        /// Reset to false at the start of each count-up; while true, the count-up loop ends early
        /// and shows the final number.
        /// </summary>
        private bool isSkip = false;

        private static TweenCallback cdt;

        /// <summary>
        /// Opponent's user id, set by ShowMatchDialog and sent again by the quick match button.
        /// </summary>
        public int m_userId;
        /// <summary>
        /// Kept from Init and copied into SceneData only after the match start request succeeds.
        /// </summary>
        private DataManager.MatchType m_MatchType;

        public static void ShowMatchDialog(int userId, DataManager.MatchType matchType)
        {
            Singleton<UIManager>.I.UIFade.Out(() =>
            {
                /// スタジアム情報込で相手情報を取得
                AjaxFriendController.MatchInfo.Action(userId, false, (model) =>
                {
                    // The dialog is created inside the response callback, so it never exists
                    // without the opponent data.
                    var dialog = Singleton<UIManager>.I.CreateDialog<UI_FriendEnemyFormation>(new ResourceInfo("UI/Dialog/Friend/UI_FriendEnemyFormation"));
                    dialog.m_userId = userId;
                    dialog.Open();

                    // Open does nothing here, so Init does all the setup, while the screen is
                    // still faded out.
                    dialog.Init(model.enemyUser.Name, model.enemyUser.TeamId, CreateDeckPlayerData(model), matchType
                                , model.stadiumId, model.stadiumModelId, model.stadiumNameEnemy);
                    Singleton<UIManager>.I.UIFade.In(() =>
                    {
                        // The reveal starts only after the fade-in, so the player sees the icons
                        // appear.
                        dialog.StartAnim();
                    });
                });
            });
        }

        protected override void Awake()
        {
            base.Awake();
            // Unity calls Awake when the prefab is instantiated, which is before Init adds to this
            // list.
            this.mPlayerCanvasGroupList = new List<CanvasGroup>();
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            // Closing destroys the object, so each match preview builds a new dialog.
            Destroy(this.gameObject);
        }

        public void Init(string enemyClubName, int enemyClubId, List<DeckPlayerData> playerList, DataManager.MatchType matchType
                        , int stadium_id, int stadium_model_id, string stadium_name)
        {
            m_StadiumBg.SetAssetBundleSprite(AssetBundleManager.Quest.VS_BG(stadium_id, stadium_model_id));
            m_StadiumName.text = stadium_name;
            m_MatchType = matchType;
            this.mTextFormationEnemyClubName.text = enemyClubName;
            this.mFormationEnemyClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(enemyClubId));

            // For example, players with 1200, 950 and 1100 give 3250.
            this.totalPow = 0;
            foreach (DeckPlayerData player in playerList)
            {
                this.totalPow += player.total_param;
            }

            // Shows zero until StartAnim counts up to totalPow.
            this.mEnemyTotalPowerNum.text = 0.ToString();

            var rt_formationRoot = this.mFormationRoot.GetComponent<RectTransform>();
            // The same rect is given to starter and bench icons, so both are placed against the
            // formation area.
            Rect fieldRect_Formation = rt_formationRoot.rect; // NOTE:ここではcanvasGroupを積んでる親オブジェクトにサイズを設定しているのでrectにはサイズがふくまれているのは正しい動作

            CanvasGroup l_CanvasGroup = null;
            var cardIconRes = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
            int loopCount = 0;
            // The first eleven entries are the starters; playerList needs at least eleven items,
            // or the indexing throws.
            for (loopCount = 0; loopCount < 11; loopCount++)
            {
                GameObject l_IconGameObject = this.InstantiateChild(cardIconRes, mFormationRoot);
                UI_PlayerController l_uipc = l_IconGameObject.AddComponent<UI_PlayerController>();
                // Icons ignore raycasts, so they don't block clicks on the dialog buttons behind
                // them.
                l_IconGameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                l_uipc.fieldRect = fieldRect_Formation;
                l_uipc.InitData(loopCount, enemyClubId, playerList[loopCount], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
                l_uipc.EnableName();
                l_uipc.SetLevel(playerList[loopCount].level);
                l_uipc.SetLimitBreak(playerList[loopCount].limitBreakCount);

                l_CanvasGroup = l_IconGameObject.GetComponent<CanvasGroup>();
                // Hidden until StartAnim fades it in.
                l_CanvasGroup.alpha = 0.0f;
                this.mPlayerCanvasGroupList.Add(l_CanvasGroup);
            }

            var l_uipc_GK = this.mPlayerCanvasGroupList[0].GetComponent<UI_PlayerController>();
            // Keeps the first starter's x but overrides its y with -0.09.
            l_uipc_GK.SetPosition(new Vector2(playerList[0].position.x, -0.09f));

            // Entries after the eleventh go under the bench root with the same setup; with exactly
            // eleven players the bench stays empty.
            for (loopCount = 11; loopCount < playerList.Count; loopCount++)
            {
                GameObject iconObject = this.InstantiateChild(cardIconRes, mBenchRoot);
                UI_PlayerController uipc = iconObject.AddComponent<UI_PlayerController>();
                iconObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                uipc.fieldRect = fieldRect_Formation;
                uipc.InitData(loopCount, enemyClubId, playerList[loopCount], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
                uipc.EnableName();
                uipc.SetLevel(playerList[loopCount].level);
                uipc.SetLimitBreak(playerList[loopCount].limitBreakCount);

                l_CanvasGroup = iconObject.GetComponent<CanvasGroup>();
                l_CanvasGroup.alpha = 0.0f;
                this.mPlayerCanvasGroupList.Add(l_CanvasGroup);
            }
        }

        public void StartAnim()
        {
            // Each icon fades from 0 to 1 over 0.5s while scaling down from 1.5 to its current
            // scale; all icons start at the same time.
            int count = 0, countMax = this.mPlayerCanvasGroupList.Count;
            for (count = 0; count < countMax; count++)
            {
                var canvasGroup = this.mPlayerCanvasGroupList[count];
                canvasGroup.alpha = 0.0f;

                var sequence = DOTween.Sequence();
                sequence
                    .Append(
                        canvasGroup.DOFade(1.0f, 0.5f))
                    .Join(
                        canvasGroup.transform
                        .DOScale(1.5f, 0.5f)
                        .From()
                        .OnStart(() =>
                    {
                    })
                     );
            }
            // No delay and 0.5s, so the number counts up together with the icon fade.
            StartCoroutine(this.coTotalPowerCountUp(this.totalPow, 0, 0.5f));
        }

        /// <summary>
        /// 敵合計戦力カウントアップ
        /// </summary>
        private IEnumerator coTotalPowerCountUp(int totalPower, float delay, float showTime)
        {
            yield return new WaitForSeconds(delay);

            float StartTime = Time.time;
            this.isSkip = false;
            while ((Time.time - StartTime) < showTime && !this.isSkip)
            {
                // Linear interpolation truncated to int; with 3250 total and 0.25s of 0.5s gone,
                // it shows 1625.
                this.mEnemyTotalPowerNum.text = ((int)(totalPower * (Time.time - StartTime) / showTime)).ToString();
                // The count sound plays once per frame, only while the dialog is active.
                if (this.isActiveAndEnabled)
                {
                    Singleton<SoundUtil>.I.CallSE(SoundUtil.SE.POWER_COUNT);
                }

                yield return null;
            }
            // The loop exits before the exact value is reached, so this sets the final number.
            this.mEnemyTotalPowerNum.text = totalPower.ToString();
            yield break;
        }

        /// <summary>
        /// 戻るボタンを押した時
        /// </summary>
        public void OnBackButton()
        {
            this.Close();
        }

        /// <summary>
        /// クイックマッチボタンを押した時
        /// </summary>
        public void OnClickQuickMatch()
        {
            this.StartMatch(m_userId);
        }

        public void StartMatch(int userId)
        {
            Singleton<UIManager>.I.UIFade.Out(() =>
            {
                AjaxDeckController.Deck.Action(-1, (result) =>
                     {
                         ModelCacheAbstrcat<Common.UserModelCache, Common.UserModel.Param>.I.Get((userModel) =>
                         {
                             // DeckNo is 1-based; DeckNo 2 selects userDecks[1].
                             UserDeckModel.Param userDeck = result.userDecks[userModel.DeckNo - 1];
                             DeckData deck = new DeckData(
                                 userDeck, result.userCards, result.cards
                               , result.persons, result.userCardStatusesTotal
                               , null, false, result.uniformIconPath
                             );

                             // Sends the opponent id and the chosen deck's formation, positions,
                             // leader and set-piece takers.
                             AjaxFriendController.MatchStart.Action(userId, false, false, deck.userDeckId, deck.formationId, deck.getPlayerPositionList(), deck.leaderUserCardId
                             , deck.cornerKickUserCardId, deck.freeKickUserCardId, deck.penaltyKickUserCardId,
                             (model) =>
                             {
                                 // Set before any scene change, so the match type is in place when
                                 // InGame loads.
                                 Singleton<DataManager>.I.SceneData.MatchType = m_MatchType;

                                 // When the server sends a goalkeeper change message, the scene
                                 // changes only after that dialog's callback runs.
                                 if (model.gkChangeMessage != string.Empty)
                                 {
                                     Singleton<UIManager>.I.UIDialog.Show(model.gkChangeMessage, () =>
                                     {
                                         Singleton<UIManager>.I.UIFade.Out(() =>
                                         {
                                             Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.InGame, false);
                                         });
                                     });
                                 }
                                 else
                                 {
                                     Singleton<UIManager>.I.UIFade.Out(() =>
                                     {
                                         Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.InGame, false);
                                     });
                                 }
                             }, (error) =>
                             {
                                 // If the match start fails, the screen fades back in and the
                                 // dialog stays open.
                                 Singleton<UIManager>.I.UIFade.In();
                             }
                             );
                         },
                         false);
                     }
                    , (error) =>
                    {
                        // If the deck request fails, the screen fades back in and nothing else
                        // changes.
                        Singleton<UIManager>.I.UIFade.In();
                    }
                    );
            }, 0.12f);
        }

        // 9:相手のデッキのPlayer情報を作る(CreateInGamePlayerDataと似ている)
        private static List<DeckPlayerData> CreateDeckPlayerData(AjaxFriendController.MatchInfo.Model.Param p)
        {
            var playerDataList = new List<DeckPlayerData>();

            // Only the opponent's first deck is read.
            var userDeck = p.enemyDeckInfo.userDecks[0];
            var userCardIds = userDeck.UserCardIds;
            for (int i = 0; i < userCardIds.Length; i++)
            {
                // A slot is skipped if its card, master card, person or status lookup is missing,
                // so the result can be shorter than UserCardIds.
                var userCard = p.enemyDeckInfo.userCards.GetValueOrNull(userCardIds[i]);
                if (userCard == null) { continue; }
                var card = p.enemyDeckInfo.cards.GetValueOrNull(userCard.CardId);
                if (card == null) { continue; }
                var person = p.enemyDeckInfo.persons.GetValueOrNull(card.PersonId);
                if (person == null) { continue; }
                var userCardStatus = p.enemyDeckInfo.userCardStatusesTotal.GetValueOrNull(userCardIds[i]);
                if (userCardStatus == null) { continue; }
                // Slots are 1-based and each position is flipped then scaled: X 30 and Z 20 give
                // (0.7, 0.8).
                DeckPlayerData data = new DeckPlayerData(i, p.enemyUser.Id, userCardIds[i]
                    , new Vector2((100 - userDeck.GetPositionX(i + 1)), (100 - userDeck.GetPositionZ(i + 1))) / 100
                    , card, person, userCardStatus
                    , p.enemyUniformIconPath
                );

                // With no equip list, no player is marked awakened.
                if (p.enemyCardEquips != null)
                {
                    for (int jj = 0, jjMax = p.enemyCardEquips.Count; jj < jjMax; jj++)
                    {
                        // A player is awakened if any of its equip rows with SlotNum above zero
                        // has a nonzero EquipCard1 to 4.
                        if (p.enemyCardEquips[jj].UserCardId == data.userCardId && p.enemyCardEquips[jj].SlotNum > 0)
                        {
                            if (p.enemyCardEquips[jj].EquipCard1 != 0 || p.enemyCardEquips[jj].EquipCard2 != 0 || p.enemyCardEquips[jj].EquipCard3 != 0 || p.enemyCardEquips[jj].EquipCard4 != 0)
                            {
                                data.isAwaken = true;
                            }
                        }
                    }
                }
                playerDataList.Add(data);
            }
            return playerDataList;
        }
    }
}
