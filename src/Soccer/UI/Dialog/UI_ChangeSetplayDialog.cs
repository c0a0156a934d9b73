/*
 * Runs a modal dialog in which the player changes the set-play kicker by dragging icons. Init
 * places the eleven non-bench players, one on a kicker icon and the rest on ten change icons, and
 * each icon calls back PickIcon through the interface when touched. Update moves the picked icon
 * with the first touch and highlights a drop target within 40 units. When the touch ends over a
 * target it swaps the two icons' data; otherwise it animates the icon back home. Every frame it
 * recomputes the selected set-play id from the kicker icon's user card id, enabling Submit and
 * Reset only while it differs from the initial id. A long press opens a status panel filled from
 * the match model, and dragging is blocked while that panel is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;
using GameMatchModel = Soccer.Common.GameMatchModel;
using UserCardStatusModel = Soccer.Common.UserCardStatusModel;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// セットプレイ変更ダイアログスクリプト
    /// </summary>
    public class UI_ChangeSetplayDialog : UI_DialogAbstract, UI_PlayerChangeInGameIconInterface
    {
        /// <summary>
        /// True from Awake until Close, while this dialog instance exists.
        /// </summary>
        public static bool sIsExec = false;

        /// <summary>
        /// Reset in Awake and set only on the confirmation dialog's Yes; sIsChangeId then holds the
        /// confirmed set-play id.
        /// </summary>
        public static bool sIsChange = false;
        public static int  sIsChangeId = 0;

        /// <summary>
        /// Invoked through Action.CallOnce: onBack from OnBackButton, and onSubmit with the
        /// selected set-play id after the confirmation dialog's Yes.
        /// </summary>
        public System.Action onBack;
        public System.Action<int> onSubmit;

        // 選んでいるアイコン
        private UI_PlayerChangeInGameIcon mPickedIcon = null;
        // 選んでいるアイコンのインデックス
        private int mPickedIconIndex = 0;
        // 選ばれたのがキッカーかどうか
        private bool mIsPickedKicker = false;
        // 交換されるアイコン
        private UI_PlayerChangeInGameIcon mReceiveIcon = null;
        // プレイヤー位置リスト
        [SerializeField]
        private List<RectTransform>        mChangePlayerListTrans;
        // プレイヤーアイコンリスト
        [SerializeField]
        private List<UI_PlayerChangeInGameIcon>        mChangePlayerListIcon;
        // キッカー位置
        [SerializeField]
        private RectTransform              mKickerPlayerTrans;
        // キッカーアイコン
        [SerializeField]
        private UI_PlayerChangeInGameIcon  mKickerPlayerIcon;
        // 矢印アイコン
        [SerializeField]
        private RectTransform              mArrowTrans;
        /// <summary>
        /// Set-play type label; Init writes it only when a non-empty type is passed, so the reset
        /// path, which passes null, keeps the current text.
        /// </summary>
        [SerializeField]
        private Text mSetplayTypeText;

        // 変更したかどうか
        private bool mIsChange = false;
        // 表示しているステータス
        private int mDispStatusId = 0;

        //--------------------------------------------------------
        // 初期順
        private List<PlayerChangeData> mPlayerList;
        // 初期セットプレイ
        private int mDefaultSetplayId;
        // 選択セットプレイ
        private int mSelectSetplayId;

        [SerializeField]
        private RectTransform mIconRoot;

        // 送信ボタン
        private Button mSubmitButton;
        // リセットボタン
        private Button mResetButton;

        // 初期フィールドユーザーカードID
        private List<long> mDefaultFieldUserCardId;
        // 初期ベンチユーザーカードID
        private List<long> mDefaultBenchUserCardId;

        // ステータスアイコンステータス
        private UserCardStatusModel.Param mIconStatus;

        /// <summary>
        /// Tween targets: ONE is the resting size, PICKSCALE the brief pop on pick, DRAGSCALE the
        /// size held while dragging, and DROPSCALE the size of an icon highlighted as a drop
        /// target.
        /// </summary>
        private static readonly Vector3 VECTOR3_ZERO           = new Vector3(0f, 0f, 0f);
        private static readonly Vector3 VECTOR3_ONE            = new Vector3(1f, 1f, 1f);
        private static readonly Vector3 VECTOR3_PICKSCALE      = new Vector3(1.5f, 1.5f, 1f);
        private static readonly Vector3 VECTOR3_DRAGSCALE      = new Vector3(1.2f, 1.2f, 1f);
        private static readonly Vector3 VECTOR3_DROPSCALE      = new Vector3(1.2f, 1.2f, 1f);

        // 選手位置
        private static readonly List<Vector2> cChangePlayerPosition = new List<Vector2>()
        {
            new Vector2() { x = -200f, y = 100f },
            new Vector2() { x = -100f, y = 100f },
            new Vector2() { x = 0, y = 100f },
            new Vector2() { x = 100f, y = 100f },
            new Vector2() { x = 200f, y = 100f },
            new Vector2() { x = -200f, y = -10f },
            new Vector2() { x = -100f, y = -10f },
            new Vector2() { x = 0, y = -10f },
            new Vector2() { x = 100f, y = -10f },
            new Vector2() { x = 200f, y = -10f }
        };

        /// <summary>
        /// Home anchored position of the kicker, restored by ReleasePickIcon; the ten change-icon
        /// homes above use the same indices as mChangePlayerListTrans, in two rows of five.
        /// </summary>
        private static readonly Vector2 cKickerPosition = new Vector2(0f, -185f);

        //=============================================================
        // ステータス用
        [SerializeField]
        Image mStatIconFace;// フェイスアイコン
        [SerializeField]
        Image mStatIconBody;// ボディアイコン
        [SerializeField]
        Image mStatIconFrame;// フレームアイコン
        [SerializeField]
        Image mStatIconPosition;// ポジションアイコン

        [SerializeField]
        Text mStatName;    // 選手名
        [SerializeField]
        Text mStatLv;      // レベル

        [SerializeField]
        Text mStatParamOff;// 攻撃
        [SerializeField]
        Text mStatParamDef;// 守備
        [SerializeField]
        Text mStatParamTec;// テクニック
        [SerializeField]
        Text mStatParamSpd;// スピード
        [SerializeField]
        Text mStatParamPow;// パワー
        [SerializeField]
        Text mStatParamSta;// スタミナ

        [SerializeField]
        Text mStatParamTotal;// 総戦力

        /// <summary>
        /// One image per limit-break slot; SetStatusInfo gives the first LimitBreakCount slots the
        /// On sprite and the rest the Off sprite.
        /// </summary>
        [SerializeField]
        List<Image> mStatLimitBreak; // リミブレ
        [SerializeField]
        Sprite mStatSpriteLimitBreakOn;
        [SerializeField]
        Sprite mStatSpriteLimitBreakOff;

        [SerializeField]
        // 特技エリア
        UI_StrongPointController mStatSkillArea;
        // 特技説明文
        [SerializeField]
        Text mTextSkill_ActSkillDesc;
        // 特技名
        [SerializeField]
        Text mTextSkill_ActSkillTitle;
        // 特技レベル
        [SerializeField]
        Text mTextSkill_ActSkillLevel;
        // 特技能力名
        [SerializeField]
        List<Text> mTextSkill_AbilityTitles;
        // 特技能力背景
        [SerializeField]
        List<GameObject> mTextSkill_AbilityBG;
        // 特技能力プラス★
        [SerializeField]
        List<GameObject> mTextSkill_AbilityStar;

        // ステータスBG
        [SerializeField]
        RectTransform mStatusBG;
        // 特技能力BG
        [SerializeField]
        RectTransform mAbilityBG;

        // 特技能力無し
        [SerializeField]
        Text mAbilityNoneText;

        // 特技能力入力
        [SerializeField]
        Text mAbilityInputDesc;

        // 特技能力詳細
        [SerializeField]
        List<GameObject> mAbilityDescs;

        [SerializeField]
        Text mAbilityDesc_Title;
        [SerializeField]
        Text mAbilityDesc_Desc;

        [SerializeField]
        GameObject mStatusRoot;

        //============================================================
        // アクション特技
        [SerializeField]
        ScrollRect mActSkillScroll;
        [SerializeField]
        RectTransform mActSkillRootRT;
        [SerializeField]
        GameObject mActSkillPrefab;
        [SerializeField]
        List<RectTransform> mActSkillOffsets;
        /// <summary>
        /// Anchored positions of mActSkillOffsets captured on each SetStatusInfo call, plus the
        /// same positions moved 60 units down for when several action skills are listed.
        /// </summary>
        private List<Vector2> mActSkillOriginalPos;
        private List<Vector2> mActSkillOffsetPos;

        /// <summary>
        /// Extra height added to the status background: 60 when more than one action skill is
        /// listed, otherwise 0.
        /// </summary>
        float mActSkillOffsetHeight;


        /// <summary>
        /// Match data cached in Awake; supplies card statuses by user card id, action and passive
        /// skill definitions, and the uniform icon path.
        /// </summary>
        private GameMatchModel.Param GameMatch;


        /// <summary>
        /// Clears the static result flags so an earlier dialog's confirmation does not carry over,
        /// and starts with display mode 0 and the status panel hidden.
        /// </summary>
        public void Awake()
        {
            base.Awake();

            sIsExec = true;

            sIsChange = false;
            sIsChangeId = 0;

            mDispStatusId = 0;
            // Must start hidden, because an active status root makes IsBackground return true and
            // blocks all dragging.
            mStatusRoot.SetActive(false);

            GameMatch = GameManagerScript.I.GameMatchModel;
        }

        // ----------------------------------------------------- 

        public override void Open()
        {
            //--------------------
            // 送信ボタン/リセットボタンを探す
            mSubmitButton = transform.FindChild( "Contents/ButtonSubmit" ).GetComponentInChildren<Button>();
            mSubmitButton.interactable = false;
            mResetButton = transform.FindChild( "Contents/ButtonReset" ).GetComponentInChildren<Button>();
            mResetButton.interactable = false;

            //--------------------
            // 矢印のアニメーション
            if ( mArrowTrans != null )
            {
                // Moves the arrow 15 units down over one second and restarts from its start
                // position endlessly (-1 loops), so it bobs continuously.
                Vector3 set_pos = mArrowTrans.anchoredPosition;
                set_pos.y -= 15f;
                mArrowTrans.DOAnchorPos( set_pos, 1f ).SetEase( Ease.OutCubic ).SetLoops( -1, LoopType.Restart );
            }
        }

        // -----------------------------------------------------

        public override void Close()
        {
            // Cleared before the GameObject is destroyed, so the flag already reads false when the
            // dialog closes.
            sIsExec = false;

            GameObject.Destroy( gameObject );
        }

        // ----------------------------------------------------- 

        public void OnDestroy()
        {
        }

        // ----------------------------------------------------- 

        // 更新
        public void Update()
        {
            // While the status panel is open or another dialog is on top, any drag in progress is
            // dropped and the button-state check at the end is skipped for that frame.
            if ( IsBackground() )
            {
                ReleasePickIcon();
                return;
            }

            // アイコン位置を設定する
            if ( mPickedIcon != null )
            {
                // Only the first touch drives the drag; with no touches can_chase stays false,
                // which is how the end of a touch is detected.
                bool can_chase = false;
                Vector2 pos = new Vector2();

                if ( Input.touchCount > 0 )
                {
                    can_chase = true;
                    Touch touch = Input.GetTouch( 0 );
                    pos = touch.position;
                }

                if ( can_chase )
                {
                    // CalcRate adjusts pos in place before it is compared with and assigned to
                    // anchored positions.
                    UI_PlayerChangeInGameDialog.CalcRate( ref pos );

                    // A drag begins only once the touch is 10 units or more from the pick
                    // position, and mIsMoved then stays set so small movements keep following.
                    // Example: an offset of (6, 6) is about 8.5 units and is ignored.
                    if ( !mPickedIcon.mIsMoved && ( pos - mPickedIcon.GetPickedPosition() ).magnitude < 10f )
                    {
                    }
                    else
                    {
                        mPickedIcon.mIsMoved = true;

                        RectTransform tr;

                        // A dragged kicker looks for the nearest change icon, and a dragged change
                        // icon looks only at the kicker, so every swap involves the kicker slot.
                        mReceiveIcon = null;
                        UI_PlayerChangeInGameIcon icon = null;
                        if ( mIsPickedKicker )
                        {
                            tr = mKickerPlayerTrans;
                            mReceiveIcon = CheckMostNearIconChange();
                        }
                        else
                        {
                            tr = mChangePlayerListTrans[mPickedIconIndex];
                            mReceiveIcon = CheckMostNearIconKicker( mPickedIconIndex );
                        }

                        // The dragged transform follows the touch directly without a tween;
                        // ReleasePickIcon later tweens it back to its home slot.
                        tr.anchoredPosition = pos;
                        // Shrinks every highlighted icon except the current target back to normal
                        // size.
                        ClearNearIconCheck( mReceiveIcon );
                    }
                }
                else
                {
                    // On release with a highlighted target, the icons swap and mPickedIcon stays
                    // set for one more frame. In that frame ChangeIconInfo returns false because
                    // mReceiveIcon is null, so ReleasePickIcon animates the icon home. Without a
                    // target, the icon goes home at once.
                    if ( ChangeIconInfo() )
                    {
                        mReceiveIcon = null;
                        ClearNearIconCheck( null );
                    }
                    else
                    {
                        ReleasePickIcon();
                    }
                }
            }

            // The selected id is the kicker's position in the list given to Init. The buttons are
            // toggled only when their state should change, not reassigned every frame.
            mSelectSetplayId = GetChangeIconIndex( mKickerPlayerIcon );
            if (mSelectSetplayId != mDefaultSetplayId && !mSubmitButton.interactable)
            {
                mSubmitButton.interactable = true;
                mResetButton.interactable = true;
            }
            else if (mSelectSetplayId == mDefaultSetplayId && mSubmitButton.interactable)
            {
                mSubmitButton.interactable = false;
                mResetButton.interactable = false;
            }
        }

        // ----------------------------------------------------- 

        public void Init(List<PlayerChangeData> pds, int setplay_id, string type)
        {
            // Counts change-icon slots filled so far; each non-kicker player takes the next entry
            // of mChangePlayerListIcon in order.
            int bench_index = 0;

            mPlayerList = pds;
            mDefaultSetplayId = setplay_id;
            mSelectSetplayId = setplay_id;

            if (!string.IsNullOrEmpty(type))
            {
                mSetplayTypeText.text = type;
            }



            // ベンチメンバーを削除
            List<PlayerChangeData> act_card_list = pds.FindAll( x => !x.isBench );

            // 全員分回す
            for ( int i = 0; i < 11; i++ )
            {
                // Exactly eleven non-bench players are read; fewer makes act_card_list[i] throw,
                // and extras are ignored. Example: with setplay_id 3, player 3 goes on the kicker
                // icon and players 0 to 2 and 4 to 10 fill change icons 0 to 9.
                UI_PlayerChangeInGameIcon icon;
                PlayerChangeData pd = act_card_list[i];
                if (setplay_id == i)
                {
                    // キッカー
                    icon = mKickerPlayerIcon;
                }
                else
                {
                    icon = mChangePlayerListIcon[bench_index++];
                    // An idx of -1 hides this change icon, but it is still initialized below like
                    // the others.
                    if ( pd.idx == -1 )
                    {
                        icon.gameObject.SetActive(false);
                    }
                }

                // Each icon gets its card data plus eight labels: level capped at 999, total power
                // at 9999, then the six parameters at 999 each.
                icon.Init( pd.userCardId, pd.modelId, pd.teamId, pd.positionType, pd.rarity, pd.cardType, pd.name, pd.staminaNow, pd.staminaMax, pd.idx, pd.isHelper, this, GameMatch.myTeam.uniformIconPath );
                UserCardStatusModel.Param status = GameMatch.myTeam.userCardStatuses[ pd.userCardId ];
                icon.AddIconNameDisp( "Lv." + Mathf.Clamp( status.Level, 0, 999 ).ToString() );
                icon.AddIconNameDisp( "総:" + Mathf.Clamp( status.GetTotalPower(), 0, 9999 ).ToString() );
                List<int> para_list = status.GetParameterList();
                icon.AddIconNameDisp( "OFS:" + Mathf.Clamp( para_list[ 0 ], 0, 999 ).ToString() );
                icon.AddIconNameDisp( "DFS:" + Mathf.Clamp( para_list[ 1 ], 0, 999 ).ToString() );
                icon.AddIconNameDisp( "TEC:" + Mathf.Clamp( para_list[ 2 ], 0, 999 ).ToString() );
                icon.AddIconNameDisp( "SPD:" + Mathf.Clamp( para_list[ 3 ], 0, 999 ).ToString() );
                icon.AddIconNameDisp( "POW:" + Mathf.Clamp( para_list[ 4 ], 0, 999 ).ToString() );
                icon.AddIconNameDisp( "STM:" + Mathf.Clamp( para_list[ 5 ], 0, 999 ).ToString() );
                // A tap cycles the shown label on all icons; a long press opens the status panel
                // for this icon.
                icon.onClickCallBack = ChangeIconText;
                icon.onLongClickCallBack = SetStatusInfo;

                icon.SetAllOperation();
            }
        }

        // ----------------------------------------------------- 

        public void PickIcon( UI_PlayerChangeInGameIcon icon )
        {
            // Only one icon can be picked at a time, so any earlier pick is released and animated
            // home first.
            if ( mPickedIcon != null )
            {
                ReleasePickIcon();
            }

            mPickedIcon = icon;
            // -1 means the icon was not found among the change icons; if it is still -1 after the
            // loop, the icon is treated as the kicker.
            mPickedIconIndex = -1;

            for ( int i = 0, i_max = mChangePlayerListIcon.Count; i < i_max; i++ )
            {
                if ( mChangePlayerListIcon[i] == icon )
                {
                    mIsPickedKicker = false;
                    mPickedIconIndex = i;
                    // Moving it last among its siblings draws the dragged icon above the others;
                    // DOKill stops any running tween, such as a release, before the pick pop
                    // starts.
                    mChangePlayerListTrans[i].SetAsLastSibling();

                    mChangePlayerListTrans[i].DOKill();
                    mChangePlayerListTrans[i].DOScale( VECTOR3_PICKSCALE, 0.2f ).OnComplete( () =>
                    {
                        // The completion callback can run after the dialog is destroyed; Unity's
                        // overloaded == makes destroyed objects compare equal to null, so this
                        // returns early instead of touching them.
                        if ( this == null || mChangePlayerListTrans == null || mChangePlayerListTrans[i] == null )
                        {
                            return;
                        }
                        mChangePlayerListTrans[i].DOScale( VECTOR3_DRAGSCALE, 0.1f ).SetEase( Ease.OutCubic );
                    } );

                    break;
                }
            }

            if ( mPickedIconIndex == -1 )
            {
                mIsPickedKicker = true;
                // While mIsPickedKicker is true this index is not used to look up a change
                // transform.
                mPickedIconIndex = 0;
                mKickerPlayerTrans.SetAsLastSibling();

                mKickerPlayerTrans.DOKill();
                mKickerPlayerTrans.DOScale( VECTOR3_PICKSCALE, 0.2f ).OnComplete( () =>
                {
                    if ( this == null || mKickerPlayerTrans == null )
                    {
                        return;
                    }
                    mKickerPlayerTrans.DOScale( VECTOR3_DRAGSCALE, 0.1f ).SetEase( Ease.OutCubic );
                } );
            }
        }

        // ----------------------------------------------------- 

        private UI_PlayerChangeInGameIcon CheckMostNearIconChange()
        {
            // The start value exceeds any reachable distance, so the first candidate wins and only
            // the closest visible change icon is kept; it becomes a target only within 40 units.
            // Example: with candidates at 35 and 80 units the one at 35 is chosen; if the closest
            // is at 45, null is returned.
            float near_length = 727040f;
            float cla;
            UI_PlayerChangeInGameIcon target_icon = null;
            RectTransform target_tr = null;
            RectTransform base_tr = mKickerPlayerTrans;
            RectTransform check_tr = null;

            for ( int i = 0, i_max = mChangePlayerListTrans.Count; i < i_max; i++ )
            {
                check_tr = mChangePlayerListTrans[i];
                if ( mChangePlayerListIcon[i].GetIndex() < 0 )
                {
                    continue;
                }

                cla = ( check_tr.anchoredPosition - base_tr.anchoredPosition ).magnitude;
                if ( cla < near_length )
                {
                    target_tr = check_tr;
                    target_icon = mChangePlayerListIcon[i];
                    near_length = cla;
                }
            }

            // If every icon was skipped, near_length keeps its start value and the else branch
            // returns null. mIsReceived stops the grow tween from restarting every frame.
            if ( near_length < 40f )
            {
                if ( !target_icon.mIsReceived )
                {
                    target_tr.DOScale( VECTOR3_DROPSCALE, 0.2f );
                    target_icon.mIsReceived = true;
                }
            }
            else
            {
                target_icon = null;
            }

            return target_icon;
        }

        // ----------------------------------------------------- 

        private UI_PlayerChangeInGameIcon CheckMostNearIconKicker( int index )
        {
            // The kicker is the only candidate for a dragged change icon; this start value is
            // overwritten right away.
            float near_length = 727040f;
            UI_PlayerChangeInGameIcon target_icon = null;
            RectTransform target_tr;
            RectTransform base_tr = mChangePlayerListTrans[index];

            // キッカーとの距離をチェックする
            near_length = ( mKickerPlayerTrans.anchoredPosition - base_tr.anchoredPosition ).magnitude;
            target_tr = mKickerPlayerTrans;
            target_icon = mKickerPlayerIcon;

            if ( near_length < 40f )
            {
                if ( !target_icon.mIsReceived )
                {
                    mKickerPlayerTrans.DOScale( VECTOR3_DROPSCALE, 0.2f );
                    target_icon.mIsReceived = true;
                }
            }
            else
            {
                target_icon = null;
            }

            return target_icon;
        }

        // ----------------------------------------------------- 

        // アイコンの位置情報を交換する
        private bool ChangeIconInfo()
        {
            // Nothing swaps unless a target is highlighted and an icon is still picked; false
            // tells Update to release the icon instead.
            if ( mReceiveIcon == null )
            {
                return false;
            }

            if ( mPickedIcon == null )
            {
                return false;
            }

            SoundUtil.I.CallSysSE_Tap();

            // Swap exchanges the icons' contents while each transform stays in its slot, so the
            // kicker slot now shows the other player. Both icons are refreshed to the current
            // label mode because their contents changed.
            mReceiveIcon.Swap( mPickedIcon );
            mPickedIcon.SetDisp( mDispStatusId );
            mReceiveIcon.SetDisp( mDispStatusId );

            // キッカーが変わっているか確認
            mSelectSetplayId = GetChangeIconIndex(mKickerPlayerIcon);

            return true;
        }

        // ----------------------------------------------------- 

        // 距離が一番近いアイコンをなしにする
        private void ClearNearIconCheck( UI_PlayerChangeInGameIcon icon )
        {
            // Resets every highlighted change icon except icon; passing null resets them all.
            for ( int i = 0, i_max = mChangePlayerListIcon.Count; i < i_max; i++ )
            {
                if ( mChangePlayerListIcon[i].mIsReceived && mChangePlayerListIcon[i] != icon )
                {
                    mChangePlayerListTrans[i].DOScale( VECTOR3_ONE, 0.2f );
                    mChangePlayerListIcon[i].mIsReceived = false;
                }
            }

            // キッカーがチェックされているならチェックアウトする
            if ( mKickerPlayerIcon.mIsReceived && mKickerPlayerIcon != icon )
            {
                mKickerPlayerTrans.DOScale( VECTOR3_ONE, 0.2f );
                mKickerPlayerIcon.mIsReceived = false;
            }
        }

        // ----------------------------------------------------- 

        // アイコンの選択を解除
        public void ReleasePickIcon()
        {
            if ( mPickedIcon != null )
            {
                if ( !mIsPickedKicker )
                {
                    // mPickedIconIndex selects the home position, so cChangePlayerPosition needs
                    // an entry for every change transform.
                    RectTransform rt = mChangePlayerListTrans[mPickedIconIndex];
                    rt.DOKill();
                    rt.DOScale( VECTOR3_ONE, 0.2f );
                    rt.DOAnchorPos( cChangePlayerPosition[mPickedIconIndex], 0.2f );
                }
                else
                {
                    RectTransform rt = mKickerPlayerTrans;
                    rt.DOKill();
                    rt.DOScale( VECTOR3_ONE, 0.2f );
                    rt.DOAnchorPos( cKickerPosition, 0.2f );
                }
                mPickedIcon = null;

                // Guarded by mPickedIcon, so the sound plays once per release even though Update
                // calls this every background frame.
                SoundUtil.I.CallSE( 106 );
            }

            // Runs even with no pick, clearing highlights other than mReceiveIcon.
            ClearNearIconCheck( mReceiveIcon );
        }

        // ----------------------------------------------------- 

        // 背後にある
        private bool IsBackground()
        {
            // An open status panel counts as background even when this dialog is current, which
            // blocks dragging underneath it.
            if ( mStatusRoot.activeSelf )
            {
                return true;
            }

            // this != null covers the destroyed-object case before gameObject is read.
            if ( this != null && gameObject.activeSelf && global::Soccer.Common.UIManager.I.GetCurrentDialog() == this )
            {
                return false;
            }
            return true;
        }

        // ----------------------------------------------------- 

        // 初期リストでのアイコンの位置を返す
        private int GetChangeIconIndex( UI_PlayerChangeInGameIcon icon )
        {
            // 初期と比較
            for ( int i = 0, i_max = mPlayerList.Count; i < i_max; i++ )
            {
                // Searches the full list given to Init, bench included, and returns the first
                // match; -1 if the icon's card is not in it.
                if ( icon.GetUserCardId() == mPlayerList[i].userCardId )
                {
                    return i;
                }
            }

            return -1;
        }

        // ----------------------------------------------------- 

        // 表示ステータスを切り替える
        private void ChangeIconText( UI_PlayerChangeInGameIcon icon )
        {
            // Cycles the display mode through 0 to 8 and applies it to every icon, kicker
            // included; the icon argument is not read, so OnResetButton can pass null.
            mDispStatusId++;
            if ( mDispStatusId >= 9 )
            {
                mDispStatusId = 0;
            }

            for ( int i = 0, i_max = mChangePlayerListIcon.Count; i < i_max; i++ )
            {
                mChangePlayerListIcon[i].SetDisp( mDispStatusId );
            }
            mKickerPlayerIcon.SetDisp( mDispStatusId );
        }

        // ----------------------------------------------------- 

        #region - Standard -

        // ----------------------------------------------------- 

        // 送信ボタン
        public void OnSubmitButton()
        {
            // Modaliseダイアログ呼んで送信
            UI_ConfirmDialog newDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>( ResourceInfo.UI.Common.CreateConfirmDialog(), true );
            // On Yes the statics are stored before onSubmit runs, so a handler reading sIsChange
            // already sees it set.
            newDialog.SetCallback(
                () =>   // Yesで
                {
                    sIsChange = true;
                    sIsChangeId = mSelectSetplayId;
                    Soccer.Common.Util.Action.CallOnce<int>( ref onSubmit, mSelectSetplayId );
                    newDialog.Close();
                },
                () =>   // Noで閉じる
                {
                    newDialog.Close();
                }
           );
            newDialog.message.text = "変更を確定します\nよろしいですか？";
            // Open
            newDialog.Open();   // Close時点でNullを返すので、ローカルで受けてコールバックしたら閉じる
        }

        // ----------------------------------------------------- 

        // 戻るボタン
        // 呼ばれたときに、インゲームに戻りたいか聞く
        public override void OnBackButton()
        {
            // Back first closes an open status panel and stops there; otherwise it hides ability
            // details and notifies onBack.
            if ( mStatusRoot.activeSelf )
            {
                OnTapStatusWindow();
                return;
            }

            OnTapAbilityOut(false);

            Soccer.Common.Util.Action.CallOnce( ref onBack );
        }

        // ----------------------------------------------------- 

        // リセットボタン
        // 呼ばれたときに、本当にリセットしていいか
        public void OnResetButton()
        {
            // Confirmダイアログ呼んでリセット
            UI_ConfirmDialog newDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
            newDialog.SetCallback(
                () =>   // Yesで
                {
                    // Init re-applies the original player data to the same icons, and type null
                    // keeps the label. Setting 8 makes the following ChangeIconText wrap to 0 and
                    // refresh every icon.
                    newDialog.Close();
                    // 初期化
                    Init( mPlayerList, mDefaultSetplayId, null );
                    mDispStatusId = 8;  // 加算後に0になるようにする
                    ChangeIconText( null );
                    mSubmitButton.interactable = false;
                    mResetButton.interactable = false;
                    mIsChange = false;
                },
                () =>   // Noで閉じる
                {
                    newDialog.Close();
                }
           );
            newDialog.message.text = "これまでの操作をリセットします\nよろしいですか？";
            // Open
            newDialog.Open();   // Close時点でNullを返すので、ローカルで受けてコールバックしたら閉じる
        }

        /// <summary>
        /// Long-press handler that fills and shows the status panel for the icon's card. It records
        /// the current offset positions as originals, so it relies on OnTapStatusWindow having
        /// restored them after the previous opening.
        /// </summary>
        private void SetStatusInfo( UI_PlayerChangeInGameIcon icon )
        {
            icon.SetIconSprite( mStatIconFace, mStatIconBody, mStatIconFrame, mStatIconPosition );

            UserCardStatusModel.Param inStatus = GameMatch.myTeam.userCardStatuses[icon.GetUserCardId()];
            this.mIconStatus = inStatus;

            mStatusRoot.SetActive( true );

            mActSkillOriginalPos = new List<Vector2>( mActSkillOffsets.Count );
            mActSkillOffsetPos = new List<Vector2>( mActSkillOffsets.Count );
            for ( int i = 0, i_max = mActSkillOffsets.Count; i < i_max; i++ )
            {
                mActSkillOriginalPos.Add( mActSkillOffsets[i].anchoredPosition );
                // Placed 60 units lower, matching the 60 added to mActSkillOffsetHeight when
                // several action skills are listed.
                Vector2 pos = new Vector3( mActSkillOffsets[i].anchoredPosition.x, mActSkillOffsets[i].anchoredPosition.y - 60f );
                mActSkillOffsetPos.Add( pos );
            }

            if ( !string.IsNullOrEmpty( inStatus.SpecialName ) )
            {
                mStatName.text = "[" + inStatus.SpecialName + "] " + inStatus.Name;
            }
            else
            {
                mStatName.text = inStatus.Name;
            }

            mStatLv.text = "Lv." + inStatus.Level.ToString();

            List<int> list;

            list = inStatus.GetParameterList();
            mStatParamOff.text = Mathf.Clamp( list[ 0 ], 0, 9999 ).ToString();
            mStatParamDef.text = Mathf.Clamp( list[ 1 ], 0, 9999 ).ToString();
            mStatParamTec.text = Mathf.Clamp( list[ 2 ], 0, 9999 ).ToString();
            mStatParamSpd.text = Mathf.Clamp( list[ 3 ], 0, 9999 ).ToString();
            mStatParamPow.text = Mathf.Clamp( list[ 4 ], 0, 9999 ).ToString();
            mStatParamSta.text = Mathf.Clamp( list[ 5 ], 0, 9999 ).ToString();

            // Example: with LimitBreakCount 2 and four images, slots 0 and 1 get On and slots 2
            // and 3 get Off.
            int limitbreak_count = inStatus.LimitBreakCount;
            for ( int i = 0, i_max = mStatLimitBreak.Count; i < i_max; i++ )
            {
                if ( limitbreak_count > i )
                {
                    mStatLimitBreak[i].sprite = mStatSpriteLimitBreakOn;
                }
                else
                {
                    mStatLimitBreak[i].sprite = mStatSpriteLimitBreakOff;
                }
            }

            mStatParamTotal.text = Mathf.Clamp( inStatus.GetTotalPower(), 0, 99999 ).ToString();

            // Ids and levels are collected under the same non-zero checks, so index i in both
            // lists refers to the same skill slot. Empty slots are dropped, so if only
            // ActionSkillId3 is set it ends up at index 0.
            List<int> actSkillIds = new List<int>( 5 );
            if ( inStatus.ActionSkillId != 0 )
            {
                actSkillIds.Add( inStatus.ActionSkillId );
            }
            if ( inStatus.ActionSkillId2 != 0 )
            {
                actSkillIds.Add( inStatus.ActionSkillId2 );
            }
            if ( inStatus.ActionSkillId3 != 0 )
            {
                actSkillIds.Add( inStatus.ActionSkillId3 );
            }
            if ( inStatus.ActionSkillId4 != 0 )
            {
                actSkillIds.Add( inStatus.ActionSkillId4 );
            }
            if ( inStatus.ActionSkillId5 != 0 )
            {
                actSkillIds.Add( inStatus.ActionSkillId5 );
            }
            List<int> actSkillLvs = new List<int>( 5 );
            if ( inStatus.ActionSkillId != 0 )
            {
                actSkillLvs.Add( inStatus.ActionSkillLv );
            }
            if ( inStatus.ActionSkillId2 != 0 )
            {
                actSkillLvs.Add( inStatus.ActionSkillLv2 );
            }
            if ( inStatus.ActionSkillId3 != 0 )
            {
                actSkillLvs.Add( inStatus.ActionSkillLv3 );
            }
            if ( inStatus.ActionSkillId4 != 0 )
            {
                actSkillLvs.Add( inStatus.ActionSkillLv4 );
            }
            if ( inStatus.ActionSkillId5 != 0 )
            {
                actSkillLvs.Add( inStatus.ActionSkillLv5 );
            }
            // 特技
            RectTransform scBase = mActSkillScroll.gameObject.GetComponent<RectTransform>();

            // Old entries are removed first; Destroy is deferred to the end of the frame, so they
            // still exist while the new ones are added.
            for ( int i = mActSkillRootRT.childCount - 1; i >= 0; i-- )
            {
                GameObject.Destroy( mActSkillRootRT.GetChild( i ).gameObject );
            }

            // Two or more action skills use instantiated copies in a scrolling list with a
            // 216-unit view; one or none reuse the prefab's own fields in a 160-unit view.
            if ( actSkillIds.Count > 1 )
            {
                // The prefab is active only while it is copied, so the clones start active; it is
                // hidden again afterwards.
                mActSkillPrefab.SetActive( true );
                for ( int i = 0, i_max = actSkillIds.Count; i < i_max; i++ )
                {
                    if ( actSkillIds[i] == 0 ) continue;

                    GameObject skill = Instantiate( mActSkillPrefab );
                    skill.transform.FindChild( "ActSkillName" ).GetComponent<Text>().text = GameMatch.actionSkills[actSkillIds[i]].Name;
                    // Levels are shown one higher than stored, so a stored 0 reads Lv.1.
                    skill.transform.FindChild( "ActSkillLv" ).GetComponent<Text>().text = "Lv." + ( actSkillLvs[i] + 1 ).ToString();
                    skill.transform.FindChild( "ActSkillDesc" ).GetComponent<Text>().text = GameMatch.actionSkills[actSkillIds[i]].Description;
                    skill.GetComponentInChildren<UI_StrongPointController>().SetStrongPointBit( GameMatch.actionSkills[actSkillIds[i]].PlayerGridArea );

                    skill.GetComponent<RectTransform>().SetParent( mActSkillRootRT );
                    skill.GetComponent<RectTransform>().localScale = new Vector3( 1f, 1f, 1f );
                    mActSkillScroll.enabled = true;
                }
                mActSkillScroll.verticalNormalizedPosition = 1f;
                mActSkillPrefab.SetActive( false );

                scBase.sizeDelta = new Vector2( scBase.sizeDelta.x, 216f );
                for ( int i = 0, i_max = mActSkillOffsets.Count; i < i_max; i++ )
                {
                    mActSkillOffsets[i].anchoredPosition = mActSkillOffsetPos[i];
                }
                mActSkillOffsetHeight = 60f;
            }
            else if ( actSkillIds.Count == 1 )
            {
                // With a single skill, the prefab object itself is shown and filled through the
                // mTextSkill fields, and scrolling is turned off.
                mActSkillPrefab.SetActive( true );
                mTextSkill_ActSkillTitle.text = GameMatch.actionSkills[actSkillIds[0]].Name;
                mTextSkill_ActSkillDesc.text = GameMatch.actionSkills[actSkillIds[0]].Description;
                mStatSkillArea.SetStrongPointBit( GameMatch.actionSkills[actSkillIds[0]].PlayerGridArea );
                mTextSkill_ActSkillLevel.text = "Lv." + ( actSkillLvs[0] + 1 ).ToString();
                mActSkillScroll.enabled = false;

                scBase.sizeDelta = new Vector2( scBase.sizeDelta.x, 160f );
                for ( int i = 0, i_max = mActSkillOffsets.Count; i < i_max; i++ )
                {
                    mActSkillOffsets[i].anchoredPosition = mActSkillOriginalPos[i];
                }
                mActSkillOffsetHeight = 0f;
            }
            else
            {
                // With no skill, the title reads 無し, the other texts are empty and the
                // strong-point area is set to 0.
                mActSkillPrefab.SetActive( true );
                mTextSkill_ActSkillTitle.text = "無し";
                mTextSkill_ActSkillDesc.text = string.Empty;
                mTextSkill_ActSkillLevel.text = string.Empty;
                mStatSkillArea.SetStrongPointBit( 0 );

                scBase.sizeDelta = new Vector2( scBase.sizeDelta.x, 160f );
                for ( int i = 0, i_max = mActSkillOffsets.Count; i < i_max; i++ )
                {
                    mActSkillOffsets[i].anchoredPosition = mActSkillOriginalPos[i];
                }
                mActSkillOffsetHeight = 0f;
            }

            // skillCount ends as the index of the last filled passive slot, not the number of
            // filled slots; it stays 0 when none or only the first slot is filled.
            int skillCount = 0;

            bool is_ptn_input = false;

            for ( int i = 0, i_max = mTextSkill_AbilityTitles.Count; i < i_max; i++ )
            {
                // Passive skill ids are numbered from 1, so UI slot i reads id i+1; ids missing
                // from passiveSkills are shown as empty slots.
                int ptnId = inStatus.GetPasiveSkillId( i + 1 );
                if ( ptnId > 0 && GameMatch.passiveSkills.ContainsKey( ptnId ) )
                    {
                    mTextSkill_AbilityBG[i].SetActive( true );
                    mTextSkill_AbilityStar[i].SetActive( true );
                    mTextSkill_AbilityTitles[i].text = GameMatch.passiveSkills[ptnId].Name;
                    skillCount = i;
                    is_ptn_input = true;
                }
                else
                {
                    mTextSkill_AbilityTitles[i].text = string.Empty;
                    mTextSkill_AbilityBG[i].SetActive( false );
                    mTextSkill_AbilityStar[i].SetActive( false );
                }
            }

            if ( is_ptn_input )
            {
                mAbilityNoneText.text = string.Empty;
            }
            else
            {
                mAbilityNoneText.text = "無し";
                mAbilityInputDesc.text = string.Empty;
            }

            // Each size band adds 42 units. Example: a last filled slot index of 2 with several
            // action skills gives a status background of 528 + 60 = 588 and an ability background
            // of 133.
            if ( skillCount < 2 )
            {
                mStatusBG.sizeDelta = new Vector2( mStatusBG.sizeDelta.x, 486f + mActSkillOffsetHeight );
                mAbilityBG.sizeDelta = new Vector2( mAbilityBG.sizeDelta.x, 91f );
            }
            else if ( skillCount < 4 )
            {
                mStatusBG.sizeDelta = new Vector2( mStatusBG.sizeDelta.x, 528f + mActSkillOffsetHeight );
                mAbilityBG.sizeDelta = new Vector2( mAbilityBG.sizeDelta.x, 133f );
            }
            else
            {
                mStatusBG.sizeDelta = new Vector2( mStatusBG.sizeDelta.x, 570f + mActSkillOffsetHeight );
                mAbilityBG.sizeDelta = new Vector2( mAbilityBG.sizeDelta.x, 175f );
            }
        }

        /// <summary>
        /// Shows every detail object and fills the title and description for passive id, clearing
        /// both texts for unknown ids. It reads mIconStatus, so SetStatusInfo must have run first.
        /// </summary>
        public void OnTapAbility( int id )
        {
            SoundUtil.I.CallSysSE_Tap();

            for ( int i = 0, i_max = mAbilityDescs.Count; i < i_max; i++)
            {
                mAbilityDescs[i].SetActive( true );
            }

            int ptnId = mIconStatus.GetPasiveSkillId( id );
            if ( ptnId > 0 && GameMatch.passiveSkills.ContainsKey( ptnId ) )
            {
                mAbilityDesc_Title.text = GameMatch.passiveSkills[ptnId].Name;
                mAbilityDesc_Desc.text = GameMatch.passiveSkills[ptnId].Description;
            }
            else
            {
                mAbilityDesc_Title.text = string.Empty;
                mAbilityDesc_Desc.text = string.Empty;
            }
        }

        /// <summary>
        /// Hides ability details; the close sound plays only when is_se is true, and the back and
        /// status-close paths pass false.
        /// </summary>
        public void OnTapAbilityOut( bool is_se )
        {
            if ( is_se )
            {
                SoundUtil.I.CallSysSE_Close();
            }

            for ( int i = 0, i_max = mAbilityDescs.Count; i < i_max; i++)
            {
                mAbilityDescs[i].SetActive( false );
            }
        }

        /// <summary>
        /// Restoring the offsets before hiding means SetStatusInfo records the true originals next
        /// time. This relies on mActSkillOriginalPos, which only SetStatusInfo fills.
        /// </summary>
        public void OnTapStatusWindow()
        {

            OnTapAbilityOut( false );

            for ( int i = 0, i_max = mActSkillOffsets.Count; i < i_max; i++ )
            {
                mActSkillOffsets[i].anchoredPosition = mActSkillOriginalPos[i];
            }

            mStatusRoot.SetActive( false );
        }
        #endregion
    }
}
