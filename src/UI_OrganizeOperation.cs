/*
 * Drives drag-and-drop rearranging of player icons on a squad screen, as a two-state machine.
 * PickUpBegin records the dragged icon and enters PickUp, Update then marks the nearest
 * overlapping icon as the drop target every frame, and PickUpEnd applies the swap or snaps the
 * icon back before returning to None. SetPlayerIconList must run first, since it fills the lists
 * that Update, SetCaptain and the drop logic index without checks. After a swap, the code
 * recomputes captain frames, helper markers and the member total shown by the owning dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;
using DG.Tweening;
using Soccer.UI.Dialog;
using Soccer.UIScene;

public class UI_OrganizeOperation : MonoBehaviour
{
    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// 状態ID
    /// </summary>
    public enum StateId
    {
        None,
        PickUp,
        Change,
    }

    //===============================================================
    //  フィールドエリア
    //===============================================================
    private List<UI_PlayerController> m_receive_list = null;
    /// <summary>
    /// Field and bench icons, in that order; set-play icons are kept out of it. It is used for
    /// captain marking, snap-back distance checks and the member total.
    /// </summary>
    private List<UI_PlayerController> m_player_list = null;
    /// <summary>
    /// Both lists hold the caller's list objects as passed to SetPlayerIconList, not copies, so the
    /// caller's changes show up here.
    /// </summary>
    private List<UI_PlayerController> m_bench_list = null;
    private List<UI_PlayerController> m_setplay_list = null;
    /// <summary>
    /// Icon currently being dragged; it is non-null between PickUpBegin and PickUpEnd.
    /// </summary>
    private UI_PlayerController m_select_icon = null;
    private RectTransform m_select_icon_trans = null;
    /// <summary>
    /// Candidate drop target that Update picked and scaled up to 1.2; PickUpEnd acts on it.
    /// </summary>
    private UI_PlayerController m_receivable_icon = null;
    private UI_DeckStatusDialog m_ownerdialog = null;
    /// <summary>
    /// Index 0 is the left and index 1 the right change-member zone, both found as children in
    /// Awake.
    /// </summary>
    private List<GameObject> m_changememberzone = null;

    /// <summary>
    /// iconChangeCallback fires only after a data swap onto a receiver whose setPositionType is
    /// NONE. iconMoveCallback fires each time a drag begins.
    /// </summary>
    public Action iconChangeCallback = null;
    public Action iconMoveCallback = null;

    /// <summary>
    /// Holds the most recently awakened instance.
    /// </summary>
    public static UI_OrganizeOperation I = null;

    // 状態フラグ
    public StateId m_state_id = StateId.None;

    //===============================================================
    //  初期化エリア
    //===============================================================

    public bool IsDragNow()
    {
        // IsDragNow tests the state flag, while IsPickUp tests m_select_icon. The two normally
        // agree, because both are set together in PickUpBegin and cleared together in PickUpEnd.
        if (m_state_id == StateId.PickUp)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// If an instance was already registered, its component is destroyed before this one takes its
    /// place. The child paths must exist, or the FindChild lookups fail.
    /// </summary>
    void Awake()
    {
        //多重起動
        if (I != null)
        {
            Destroy(I);
        }

        m_receive_list = new List<UI_PlayerController>(32);

        m_player_list = new List<UI_PlayerController>(32);

        m_select_icon = null;

        m_receivable_icon = null;

        m_state_id = StateId.None;

        m_changememberzone = new List<GameObject>();
        m_changememberzone.Add(transform.FindChild("Contents/OrganizeMenu/ChangeMemberZone_L").gameObject);
        m_changememberzone.Add(transform.FindChild("Contents/OrganizeMenu/ChangeMemberZone_R").gameObject);

        I = this;
    }

    /// <summary>
    /// If a previous drag never ended, that icon is told to end its drag first, so at most one icon
    /// is tracked at a time.
    /// </summary>
    public void PickUpBegin(UI_PlayerController go)
    {
        if (m_select_icon != null)
        {
            // イベント送信
            m_select_icon.GetComponent<UI_PlayerController>().EndDragExecution();
            m_select_icon = null;
            m_select_icon_trans = null;
        }

        m_state_id = StateId.PickUp;

        m_select_icon = go;
        // The RectTransform is cached because Update reads its anchoredPosition every frame while
        // picking up.
        m_select_icon_trans = m_select_icon.GetComponent<RectTransform>();

        // ヘルパーの場合
        if (go.isHelper)
        {
            // While a helper is dragged, both change-member zones are hidden. PickUpEnd shows them
            // again.
            m_changememberzone[0].SetActive(false);
            m_changememberzone[1].SetActive(false);

        }

        //Call Update Position Event
        Util.Action.Call(iconMoveCallback);
    }

    /// <summary>
    /// 選手ドラッグ中かどうか
    /// </summary>
    public bool IsPickUp()
    {
        if (m_select_icon != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks for the first helper among all bench icons except the last and calls ChangePlayerData
    /// on it with the last bench icon. For example, with five bench icons and a helper at index 1,
    /// it calls bench[1].ChangePlayerData(bench[4]). Nothing happens on an empty bench, when no
    /// helper is found, or when the only helper is last.
    /// </summary>
    private void SortHelperBench()
    {
        int index = -1;

        for (int i = 0, l = m_bench_list.Count - 1; i < l; i++)
        {
            if (m_bench_list[i].isHelper)
            {
                index = i;
                break;
            }
        }

        if (index < 0 || index == m_bench_list.Count - 1)
        {
            return;
        }

        m_bench_list[index].ChangePlayerData(m_bench_list[m_bench_list.Count - 1]);
    }

    /// <summary>
    /// Resolves the drop. With a target, it either swaps player data (setPositionType NONE) or
    /// assigns a set position. Without a target, it resets the icon or only refreshes the total. It
    /// then restores the zones and snaps the icon to a nearby slot.
    /// </summary>
    public void PickUpEnd()
    {
        if (m_receivable_icon != null)
        {
            RectTransform tempRecvTrans = m_receivable_icon.GetComponent<RectTransform>();
            tempRecvTrans.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic);
        }

        if (m_receivable_icon != null)
        {
            UI_PlayerController receive_icon = m_receivable_icon;
            UI_PlayerController select_icon = m_select_icon;

            // The swap path runs when the receiver has no set-position type. A receiver with a
            // set-position type takes the other path and only gets SetSetPosition.
            if (receive_icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
            {
                // ベンチから先発選択したらここ
                if (!receive_icon.playerData.isBench || !select_icon.playerData.isBench)
                {
                    // GKの場合
                    if (receive_icon.playerData.positionType == 4 &&
                      !(select_icon.playerData.positionType == 4) ||
                      select_icon.playerData.positionType == 4 &&
                      !(receive_icon.playerData.positionType == 4))
                    {
                        Singleton<SoundUtil>.I.CallSysSE_Close();
                        Singleton<UIManager>.I.UIDialog.Show("GKは\nGK以外と入替できません", null, null);
                        m_select_icon.SetPosition(m_select_icon.playerData.position);
                        m_select_icon = null;
                        m_state_id = StateId.None;
                        if (m_changememberzone[0] != null)
                        {
                            m_changememberzone[0].SetActive(true);
                        }

                        if (m_changememberzone[1] != null)
                        {
                            m_changememberzone[1].SetActive(true);
                        }

                        // This early return skips the common tail. m_receivable_icon stays set
                        // here until Update's None case clears it on the next frame.
                        return;
                    }
                }

                Singleton<SoundUtil>.I.CallSysSE_Tap();

                // 選手登録編集
                receive_icon.ChangePlayerData(select_icon);
                // The drop target is passed as CheckSetPlay's first parameter (named select_icon
                // there). The call comes after ChangePlayerData, so it reads the swapped data.
                CheckSetPlay(receive_icon, select_icon);
                // ベンチ要員をソート
                SortHelperBench();
                // キャプテン要員をセット
                SetCaptain();
                // ヘルパー表示更新
                CheckHelper();

                // 登録人数表示更新
                CalcNowMemberTotal();

                //Call Update Event
                Util.Action.Call(iconChangeCallback);
            }
            else
            {
                Singleton<SoundUtil>.I.CallSysSE_Tap();

                receive_icon.SetSetPosition(select_icon);
                // キャプテン要員をセット
                SetCaptain();

                // ヘルパー表示更新
                CheckHelper();

                // 登録人数表示更新
                CalcNowMemberTotal();
            }
        }
        else
        {
            // If no drop target exists, a non-member-change icon is sent back with ResetPosition.
            // Otherwise, and also when nothing was being dragged, only the member total is
            // refreshed.
            if (m_select_icon != null && m_select_icon.isMemberChange == false)
            {
                m_select_icon.ResetPosition();
            }
            else
            {
                // 登録人数表示更新
                CalcNowMemberTotal();
            }
        }

        if (m_changememberzone[0] != null)
        {
            m_changememberzone[0].SetActive(true);
        }

        if (m_changememberzone[1] != null)
        {
            m_changememberzone[1].SetActive(true);
        }

        m_receivable_icon = null;

        // This needs at least one entry in m_receive_list, which is a field icon whenever the
        // field list was not empty.
        m_receive_list[0].SetGKPosition();

        {
            // Finds the non-bench icon in m_player_list closest to the dropped icon, among those
            // with a CalcDistance below 1.0. If none qualifies, setPos stays 0, so index 0 is
            // still tested for collision.
            var near_dist = 1.0f;
            var setPos = 0;
            for (var cnt = 0; cnt < m_player_list.Count; ++cnt)
            {
                // ベンチを見ない
                if (m_player_list[cnt].isBench) continue;
                // 自分と比較しない
                if (m_select_icon == m_player_list[cnt]) continue;

                if (m_select_icon != null)
                {
                    var dist = m_select_icon.CalcDistance(m_player_list[cnt]);
                    if (near_dist > dist)
                    {
                        near_dist = dist;
                        setPos = cnt;
                    }
                }
            }

            if (m_select_icon != null && m_select_icon.IsCollide(m_player_list[setPos]))
            {
                m_select_icon.SetPrePositionRate();
            }
        }

        m_state_id = StateId.None;
        m_select_icon = null;
    }

    public void SetOwnerDialog(UI_DeckStatusDialog dialog)
    {
        m_ownerdialog = dialog;
    }

    /// <summary>
    /// Rebuilds the lists. m_receive_list holds field, then set-play, then bench icons, so a
    /// non-empty field list puts a field icon at index 0. Only field and bench icons get
    /// organizeCtrl set.
    /// </summary>
    public void SetPlayerIconList(
        List<UI_PlayerController> mFieldPlayerList,
        List<UI_PlayerController> mSetPlayerList,
        List<UI_PlayerController> mBenchPlayerList)
    {
        // 初期化
        m_receive_list.Clear();
        m_player_list.Clear();

        if (mFieldPlayerList != null)
        {
            foreach (var momo in mFieldPlayerList)
            {
                // 可変リストに登録
                m_player_list.Add(momo);
                // コントローラー登録
                momo.organizeCtrl = this;
                m_receive_list.Add(momo);
            }
        }

        if (mSetPlayerList != null)
        {
            foreach (var momo in mSetPlayerList)
            {
                m_receive_list.Add(momo);
            }
        }

        // ベンチリストを追加
        if (mBenchPlayerList != null)
        {
            foreach (var momo in mBenchPlayerList)
            {
                m_player_list.Add(momo);
                momo.organizeCtrl = this;
                m_receive_list.Add(momo);
            }
        }

        m_setplay_list = mSetPlayerList;
        m_bench_list = mBenchPlayerList;

        // ヘルパー表示更新
        CheckHelper();
    }

    /// <summary>
    /// 受け取れるアイコンかどうか判定する
    /// </summary>
    private bool CheckIconReceivable(UI_PlayerController pc)
    {
        // 先発リスト内にあるか
        for (int i = 0, l = m_setplay_list.Count; i < l; ++i)
        {
            // The icon is refused only if it is a set-play slot and either the dragged icon is on
            // the bench or a helper is dragged onto slot 0, the captain slot. Icons outside the
            // set-play list are always accepted. m_select_icon must be non-null.
            UI_PlayerController setpc = m_setplay_list[i];
            if (pc == setpc)
            {
                // ベンチ要員が選手に重なったら
                if (m_select_icon.isBench)
                {
                    // 受け取れない
                    return false;
                }

                // ヘルパーが先発キャプテンに重なったら
                if (m_select_icon.isHelper && i == 0)
                {
                    // 受け取れない
                    return false;
                }

                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// The captain is whoever sits in set-play slot 0. If that is a helper, the slot is replaced
    /// with the data of the first non-helper in m_player_list, so a helper never stays captain.
    /// </summary>
    public void SetCaptain()
    {
        // 先発キャプテンの選手IDを Cache
        long cap_id = m_setplay_list[0].playerData.userCardId;
        if (m_setplay_list[0].playerData.isHelper)
        {
            // ヘルパーの時
            for (int i = 0, l = m_player_list.Count; i < l; i++)
            {
                if (!m_player_list[i].isHelper)
                {
                    m_setplay_list[0].UpdateData(m_player_list[i].playerData);
                    cap_id = m_setplay_list[0].playerData.userCardId;
                    break;
                }
            }
        }

        // Every icon whose userCardId matches gets the captain frame, so several icons can get it
        // if they share an id.
        for (int i = 0; i < m_player_list.Count; i++)
        {
            if (m_player_list[i].playerData.userCardId == cap_id)
            {
                // キャプテン（キーパー）をセット
                m_player_list[i].SetCaptain();
            }
            else
            {
                // 通常の選手
                m_player_list[i].DisableCaptain();
            }
        }

        // ベンチは通常フレームのみ
        for (int i = 0; i < m_bench_list.Count; i++)
        {
            m_bench_list[i].DisableCaptain();
        }
    }

    /// <summary>
    /// Each list is null-checked, so this is safe to call from SetPlayerIconList even before
    /// set-play and bench lists are supplied.
    /// </summary>
    public void CheckHelper()
    {
        if (m_player_list != null)
        {
            for (int i = 0, l = m_player_list.Count; i < l; i++)
            {
                m_player_list[i].CheckHelper();
            }
        }
        if (m_bench_list != null)
        {
            for (int i = 0, l = m_bench_list.Count; i < l; i++)
            {
                m_bench_list[i].CheckHelper();
            }
        }

        if (m_setplay_list != null)
        {
            for (int i = 0, l = m_setplay_list.Count; i < l; i++)
            {
                m_setplay_list[i].CheckHelper();
            }
        }
    }

    /// <summary>
    /// For each participant that is a bench icon, any set-play slot holding that icon's userCardId
    /// is re-pointed through SetSetPosition to the other participant.
    /// </summary>
    private void CheckSetPlay(UI_PlayerController select_icon, UI_PlayerController receive_icon)
    {
        // 先発交代
        {
            // 受け側がベンチだった場合
            if (receive_icon.isBench)
            {
                for (int i = 0, l = m_setplay_list.Count; i < l; i++)
                {
                    var playerController = m_setplay_list[i];
                    if (playerController.playerData.userCardId == receive_icon.playerData.userCardId)
                    {
                        playerController.SetSetPosition(select_icon);
                    }
                }
            }

            // 選択側がベンチだった場合
            if (select_icon.isBench)
            {
                for (int i = 0, l = m_setplay_list.Count; i < l; i++)
                {
                    var playerController = m_setplay_list[i];
                    if (playerController.playerData.userCardId == select_icon.playerData.userCardId)
                    {
                        playerController.SetSetPosition(receive_icon);
                    }
                }
            }
        }
    }

    //===============================================================
    //  メイン処理エリア
    //===============================================================
    void Update()
    {
        // None clears the candidate and re-applies the GK position every frame. PickUp tracks the
        // candidate under the dragged icon.
        switch (m_state_id)
        {
            case StateId.None:
                {
                    // 受け取り候補の選手アイコンを解除
                    m_receivable_icon = null;

                    if (m_receive_list != null && (m_receive_list.Count >= 1))
                    {
                        m_receive_list[0].SetGKPosition();
                    }
                }
                break;

            case StateId.PickUp:
                {
                    // 選手と選手の当たり判定の可不可

                    // 受信側
                    var near_pc = (UI_PlayerController)null;
                    // Nearest icon by squared anchored-position distance. It gives the same order
                    // as true distance without a square root. For example, an offset of (3, 4)
                    // gives 25 and (6, 0) gives 36, so the first is nearer.
                    float near_dist = float.MaxValue;
                    {
                        Vector3 p1 = m_select_icon_trans.anchoredPosition;

                        for (int i = 0, l = m_receive_list.Count; i < l; i++)
                        {
                            var receive_pc = m_receive_list[i];
                            if (receive_pc == m_select_icon)
                            {
                                continue;
                            }

                            RectTransform receiveTrans = receive_pc.GetComponent<RectTransform>();
                            Vector3 p2 = receiveTrans.anchoredPosition;
                            p2.x -= p1.x;
                            p2.y -= p1.y;
                            p2.z -= p1.z;
                            float d = p2.sqrMagnitude;
                            if (d < near_dist)
                            {
                                near_dist = d;
                                near_pc = receive_pc;
                            }
                        }
                    }

                    // A candidate is only replaced when it changes. A refused candidate leaves
                    // m_receivable_icon null, so the check is repeated each frame while the
                    // overlap lasts.
                    if (m_select_icon.IsCollidePixel(near_pc))
                    {
                        // 選手が重なった場合

                        if (m_receivable_icon != near_pc)
                        {
                            RectTransform tempRecvTrans;

                            if (m_receivable_icon != null)
                            {
                                tempRecvTrans = m_receivable_icon.GetComponent<RectTransform>();
                                // The previous candidate shrinks back to scale 1 over 0.2 seconds
                                // before the new one grows to 1.2.
                                tempRecvTrans.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic);
                                m_receivable_icon = null;
                            }

                            if (CheckIconReceivable(near_pc))
                            {
                                // 受信側を設定
                                m_receivable_icon = near_pc;

                                tempRecvTrans = m_receivable_icon.GetComponent<RectTransform>();
                                tempRecvTrans.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
                            }
                        }
                    }
                    else
                    {
                        // This uses Unity's object-to-bool conversion, which is false for null or
                        // destroyed objects.
                        if (m_receivable_icon)
                        {
                            RectTransform recvTrans = m_receivable_icon.GetComponent<RectTransform>();
                            recvTrans.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic);
                        }

                        m_receivable_icon = null;
                    }
                }
                break;
        }
    }


    //登録選手数カウントの更新
    public void CalcNowMemberTotal() {
        
        // Collects playerData from field and bench icons and passes it with the captain's card id
        // from set-play slot 0. SetOwnerDialog must have been called first.
        List<DeckPlayerData> updateData = new List<DeckPlayerData>();
        
        for (int i = 0; i < m_player_list.Count; i++ ) {
            updateData.Add(m_player_list[i].playerData);
        }
        
        m_ownerdialog.UpdatePanel(updateData, m_setplay_list[0].playerData.userCardId);
    }

}
