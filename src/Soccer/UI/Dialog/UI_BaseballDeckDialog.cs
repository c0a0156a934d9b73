/*
 * Shows the user's baseball member cards as a paged list that can be filtered by position, next to
 * a row of selection slots, and lets the game start only once every slot holds a card.
 * CreateDialog sets the start and back callbacks and then calls Init. Init draws the minimap, the
 * large map and the kick areas, fills the slots from the saved lineup and shows page one. The
 * filter and page handlers reset tempMembers, count and max and then call SetData, which refreshes
 * the list nodes and ends in UpdateSelectedCard. The nodes call back into UpdateSelectedCard and
 * OnDragging, and submitting asks for confirmation before handing userCardIds to onGameStart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;

// 野球シーンのメンバー選択画面
namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_BaseballDeckDialog : UI_DialogAbstract
    {
        /// <summary>
        /// The active list filter. All pages the full member list, and FW, MF, DF and GK keep only
        /// members whose Position is 1, 2, 3 or 4.
        /// </summary>
        private enum MemberType
        {
            All,
            FW,
            MF,
            DF,
            GK,
        }

        [SerializeField]
        UI_BaseballNode[] m_DeckPlayers;
        [SerializeField]
        UI_BaseballNode[] m_TrainingPlayers;
        [SerializeField]
        Text m_PageCurrent;
        [SerializeField]
        Text m_PageMax;
        [SerializeField]
        Text m_Title;
        [SerializeField]
        Text m_Description;
        [SerializeField]
        Button m_SubmitBtn;
        [SerializeField]
        UI_BaseballField m_Minimap;
        [SerializeField]
        UI_BaseballKickArea m_KickArea;
        [SerializeField]
        CanvasGroup m_LargeMapObj;
        [SerializeField]
        UI_BaseballField m_Largemap;
        [SerializeField]
        UI_BaseballKickArea m_MiniKick;

        /// <summary>
        /// The message shown in the confirmation dialog that OnClickSubmit opens before the game
        /// starts.
        /// </summary>
        private readonly string TRAINING_START_CONFIRM_MESSAGE = "メンバーを決定します\nよろしいですか？";

        TrainingTipsData tips;
        AjaxQuestController.PhaseInfo.Model.Param mParam;
        /// <summary>
        /// The list currently being paged: either mParam.userBaseballMembers itself or a filtered
        /// copy built by one of the filter handlers.
        /// </summary>
        List<UserBaseballMemberModel.Param> tempMembers;
        /// <summary>
        /// count is the zero-based page on show and max is the last page index. Both are reset
        /// whenever tempMembers changes.
        /// </summary>
        int count, max;
        MemberType mMemberType;

		/// <summary>
		/// Rebuilt by UpdateSelectedCard from the selection slots and passed to every list node so
		/// it can mark members that are already chosen.
		/// </summary>
		private List<int> personIds = new List<int>();

        /// <summary>
        /// The same list instance is handed to onGameStart. It holds one card id per selection
        /// slot, in slot order, as of the last UpdateSelectedCard run.
        /// </summary>
        List<long> userCardIds = new List<long>();
        /// <summary>
        /// The kick area shown on the mini kick area when no drag is in progress: -1 under the All
        /// filter, and 0 to 3 under FW, MF, DF and GK.
        /// </summary>
        int selectedDefaultKick = -1;

        public System.Action onBack;
        public System.Action<List<long>> onGameStart;

        /// <summary>
        /// ダイアログを生成
        /// </summary>
        public static UI_BaseballDeckDialog CreateDialog(AjaxQuestController.PhaseInfo.Model.Param param, TrainingTipsData tip_data, System.Action<List<long>> submit, System.Action close)
        {
            var ctrl = Common.UIManager.I.CreateDialog<UI_BaseballDeckDialog>(new ResourceInfo("UI/Dialog/Quest/UI_BaseballDeckDialog"), true);
            ctrl.onGameStart = submit;
            ctrl.onBack = close;
            // The callbacks are assigned before Init runs, so the dialog is fully wired by the
            // time the caller gets it back.
            ctrl.Init(param, tip_data);
            return ctrl;
        }

        public override void Open()
        {
            // チュートリアル中なら強制的に野球デッキ画面を閉じて、野球リザルトダイアログを表示する
            Tutorial.TutorialProgress.FirstBaseballDeck();
        }

        public override void Close()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// ダイアログ初期化
        /// </summary>
        public void Init(AjaxQuestController.PhaseInfo.Model.Param param, TrainingTipsData tip_data)
        {
            mParam = param;
            tips = tip_data;
            m_Title.text         = tips.title;
            m_Description.text   = tips.description;

            // Both field maps are built from the place list of the first entry in mFiledPlaces
            // only, while the kick areas receive the whole place info.
            BaseballPlaceInfo bi = new BaseballPlaceInfo(param.questTrainingSet.PlaceInfo);
            List<BB_PlaceBase> places = bi.mFiledPlaces[0].mPalces;
            m_Minimap.Init(places);
            m_KickArea.InitArea(bi);
            m_MiniKick.InitArea(bi);

            mMemberType = MemberType.All;
            count = 0;
            tempMembers = mParam.userBaseballMembers;
            // Page count with ten members per page. For example, 23 members give (23-1)/10 = 2, so
            // pages 0 to 2 and a label of 3. An empty list gives -1/10 = 0 under C# truncation, so
            // one empty page.
            max = (tempMembers.Count - 1) / 10;
            m_PageMax.text      = (max + 1).ToString();

            // The saved lineup is placed in the slots first, so the UpdateSelectedCard run at the
            // end of SetData already sees those slots and sets the submit button accordingly.
            SetDefaultData();
            SetData(tempMembers, count);

            
            // 各枠に対してアップデートメンバーコールバックを登録する
            for (int i = 0; i < m_DeckPlayers.Length; i++)
            {
                // Every list node and every selection slot reports member changes to
                // UpdateSelectedCard and drag state to OnDragging, so the selection lists stay in
                // step whichever side changed.
                m_DeckPlayers[i].onUpadteMember = UpdateSelectedCard;

                m_DeckPlayers[i].onDragging = this.OnDragging;
            }

            for (int i = 0; i < m_TrainingPlayers.Length; i++)
            {
                m_TrainingPlayers[i].onUpadteMember = UpdateSelectedCard;

                m_TrainingPlayers[i].onDragging = this.OnDragging;
            }
            // The large map starts fully transparent and with raycasts off, so it takes no clicks
            // until OpenMap runs.
            m_LargeMapObj.alpha = 0.0f;
            m_LargeMapObj.blocksRaycasts = false;
            m_Largemap.Init(places);

            // Starts with no kick area highlighted, which matches the initial selectedDefaultKick
            // of -1 under the All filter.
            m_MiniKick.SetArea(-1, 100);
        }

        /// <summary>
        /// ドラッグ中なら、mini側のキックエリアを示す
        /// </summary>
        /// <param name="isDragStart"></param>
        /// <param name="position"></param>
        /// <param name="rarity"></param>
        private void OnDragging(bool isDragStart, int position, int rarity)
        {
            // While a card is being dragged, the mini kick area shows the dragged card's position
            // and rarity. When the drag ends, it returns to the current filter's default area.
            if (isDragStart)
            {
                m_MiniKick.SetArea(position, rarity);
            }
            else
            {
                m_MiniKick.SetArea(selectedDefaultKick, 100);
            }
        }

        /// <summary>
        /// デフォメンバーをデッキから探す
        /// </summary>
        public void SetDefaultData()
        {
            // Without a saved lineup the slots are left as they are, and the submit button stays
            // off until the user fills them all.
            if (mParam.userBaseballPlayer == null) return;

            // Each of the saved card ids 1 to 9 is looked up in the member list and copied into
            // the slot with the matching index. A card that is not found leaves its slot
            // unchanged. This requires at least nine selection slots.
            var memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId1; });
            if (memberData != null){
                m_TrainingPlayers[0].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId2; });
            if (memberData != null){
                m_TrainingPlayers[1].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId3; });
            if (memberData != null){
                m_TrainingPlayers[2].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId4; });
            if (memberData != null){
                m_TrainingPlayers[3].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId5; });
            if (memberData != null){
                m_TrainingPlayers[4].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId6; });
            if (memberData != null){
                m_TrainingPlayers[5].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId7; });
            if (memberData != null){
                m_TrainingPlayers[6].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId8; });
            if (memberData != null){
                m_TrainingPlayers[7].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
            memberData = mParam.userBaseballMembers.Find( (p) => { return p.UserCardId == mParam.userBaseballPlayer.UserCardId9; });
            if (memberData != null){
                m_TrainingPlayers[8].SetData(mParam.user.Id, memberData.UserCardId, memberData.ModelId, memberData.PersonId, mParam.user.TeamId, memberData.Rarity, memberData.CardType, memberData.Position, mParam.uniformIconPath, memberData.Name);
            }
        }

        /// <summary>
        /// 選択中メンバーを更新
        /// </summary>
        private void UpdateSelectedCard()
        {
            // Both lists are rebuilt from scratch on each call, so they always mirror the current
            // slots and never carry stale ids.
            personIds.Clear();
            userCardIds.Clear();
            bool allSelected = true;
            for (int i = 0; i < m_TrainingPlayers.Length; i++)
            {
                personIds.Add(m_TrainingPlayers[i].PersonId);
                userCardIds.Add(m_TrainingPlayers[i].UserCardId);
                // A slot whose UserCardId is 0 or less counts as empty. One empty slot is enough
                // to keep the submit button disabled.
                if (m_TrainingPlayers[i].UserCardId <= 0)
                    allSelected = false;
            }
            for (int i = 0; i < m_DeckPlayers.Length; i++)
            {
                m_DeckPlayers[i].CheckSelected(personIds, userCardIds);
            }
            m_SubmitBtn.interactable = allSelected;
        }

        public void OpenMap()
        {
            // The fade takes 0.3 seconds, but raycast blocking switches at once, so the map takes
            // input while it is still fading in and releases it as soon as it starts fading out.
            m_LargeMapObj.DOFade(1.0f, 0.3f);
            m_LargeMapObj.blocksRaycasts = true;
        }
        public void CloseMap()
        {
            m_LargeMapObj.DOFade(0.0f, 0.3f);
            m_LargeMapObj.blocksRaycasts = false;
        }

        // 戻るボタンが押されたとき
        public void OnClickBack() 
        {
            // onBack is passed by ref to Util.Action.CallOnce and is then followed by Close, which
            // destroys the dialog.
            Util.Action.CallOnce(ref onBack);
            this.Close();
        }

        // ゲームスタートボタンが押されたとき
        public void OnClickSubmit()
        {
            var dialog = Common.UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmMiniDialog());
            dialog.message.text = TRAINING_START_CONFIRM_MESSAGE;
            // Confirming closes the confirmation dialog and passes userCardIds to onGameStart.
            // Cancelling only closes it, leaving this dialog and its selection as they were.
            dialog.SetCallback(() =>
            {
                dialog.Close();
                Util.Action.CallOnce<List<long>>(ref onGameStart, userCardIds);
            }, () =>
            {
                dialog.Close();
            });
            dialog.Open();
        }

        // 左を押したとき
        public void OnClickLeft()
        {
            // Paging is guarded at both ends (count 0 here and count == max on the right), so
            // paging never runs past the list and SetData is not re-run for the same page.
            if (count == 0) return;
            count = Mathf.Clamp(count - 1, 0, max);
            SetData(tempMembers, count);
        }

        // 右を押したとき
        public void OnClickRight()
        {
            if (count == max) return;
            count = Mathf.Clamp(count + 1, 0, max);
            SetData(tempMembers, count);
        }

        // すべてにセットされる
        public void OnClickAllMember(bool isOn = true)
        {
            // Calls with isOn false are ignored, so switching a toggle off changes nothing. Only
            // the newly selected filter's handler acts.
            if (isOn)
            {
                // Picking the filter that is already active returns early, so the current page is
                // kept instead of going back to page one.
                if (mMemberType == MemberType.All) return;
                mMemberType = MemberType.All;
                count = 0;
                tempMembers = mParam.userBaseballMembers;
                max = (tempMembers.Count - 1) / 10;
                m_PageMax.text = (max + 1).ToString();
                SetData(tempMembers, count);
                selectedDefaultKick = -1;
                m_MiniKick.SetArea(-1, 100);
            }
        }

        //FWが押された時
        public void OnClickFWMember(bool isOn = true)
        {
            if (isOn)
            {
                if (mMemberType == MemberType.FW) return;
                mMemberType = MemberType.FW;
                count = 0;
                // FW keeps Position 1 members and sets default kick area 0. MF, DF and GK below
                // follow the same steps with Position 2, 3, 4 and areas 1, 2, 3.
                tempMembers = mParam.userBaseballMembers.Where(p => p.Position == 1).ToList();
                max = (tempMembers.Count - 1) / 10;
                m_PageMax.text = (max + 1).ToString();
                SetData(tempMembers, count);
                selectedDefaultKick = 0;
                m_MiniKick.SetArea(0, 100);
            }
        }

        //MFが押された時
        public void OnClickMFMember(bool isOn = true)
        {
            if (isOn)
            {
                if (mMemberType == MemberType.MF) return;
                mMemberType = MemberType.MF;
                count = 0;
                tempMembers = mParam.userBaseballMembers.Where(p => p.Position == 2).ToList();
                max = (tempMembers.Count - 1) / 10;
                m_PageMax.text = (max + 1).ToString();
                SetData(tempMembers, count);
                selectedDefaultKick = 1;
                m_MiniKick.SetArea(1, 100);
            }
        }

        //DFが押された時
        public void OnClickDFMember(bool isOn = true)
        {
            if (isOn)
            {
                if (mMemberType == MemberType.DF) return;
                mMemberType = MemberType.DF;
                count = 0;
                tempMembers = mParam.userBaseballMembers.Where(p => p.Position == 3).ToList();
                max = (tempMembers.Count - 1) / 10;
                m_PageMax.text = (max + 1).ToString();
                SetData(tempMembers, count);
                selectedDefaultKick = 2;
                m_MiniKick.SetArea(2, 100);
            }
        }

        //GKが押された時
        public void OnClickGKMember(bool isOn = true)
        {
            if (isOn)
            {
                if (mMemberType == MemberType.GK) return;
                mMemberType = MemberType.GK;
                count = 0;
                tempMembers = mParam.userBaseballMembers.Where(p => p.Position == 4).ToList();
                max = (tempMembers.Count - 1) / 10;
                m_PageMax.text = (max + 1).ToString();
                SetData(tempMembers, count);
                selectedDefaultKick = 3;
                m_MiniKick.SetArea(3, 100);
            }
        }

        // テンポラリーメンバーにデータが参照される
        private void SetData(List<UserBaseballMemberModel.Param> members, int offset)
        {
            for (int i = 0; i < m_DeckPlayers.Length; i++)
            {
                // Page offset picks members offset*10 onward. For example, page 2 shows indices 20
                // to 29. Nodes with no member behind them are deactivated, so the last page can be
                // partly empty.
                if (i + offset * 10 < members.Count)
                {
                    m_DeckPlayers[i].gameObject.SetActive(true);
                    var data = members[i + offset * 10];
                    m_DeckPlayers[i].SetData(mParam.user.Id, data.UserCardId, data.ModelId, data.PersonId, mParam.user.TeamId, data.Rarity, data.CardType, data.Position, mParam.uniformIconPath, data.Name);
                }
                else
                {
                    m_DeckPlayers[i].gameObject.SetActive(false);
                }
            }
            // The page label is taken from the count field rather than the offset argument, so
            // callers set count before calling SetData.
            m_PageCurrent.text = (count + 1).ToString();
            // Refreshing the selection after the nodes are rebound lets the newly shown members
            // mark themselves as chosen or not.
            UpdateSelectedCard();
        }

        #region シュートエリア 4パターン
        public void OnClickFwKick(bool isON)
        {
            // These four handlers drive the main kick area, not the mini one, and act only when
            // their toggle turns on, with areas 0 to 3.
            if(isON)m_KickArea.SetArea(0, 100);
        }
        public void OnClickMfKick(bool isON)
        {
            if (isON) m_KickArea.SetArea(1, 100);
        }
        public void OnClickDfKick(bool isON)
        {
            if (isON) m_KickArea.SetArea(2, 100);
        }
        public void OnClickGkKick(bool isON)
        {
            if (isON) m_KickArea.SetArea(3, 100);
        }
        #endregion
    }
}
