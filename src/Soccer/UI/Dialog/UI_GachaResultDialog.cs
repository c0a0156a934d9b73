/*
 * Shows the result of a gacha draw. Init takes a GachaResultData, switches the result panels
 * indexed by RESULT_MAIN, and fills the cards, replay buttons and change-player button; Open then
 * staggers the card show animations for multi draws. Update places sparkle effects over new cards
 * of rarity 3 or more, once for each time a grid becomes visible, gated by mIsEffectActive and
 * isShowDetail. Clicking a grid card fades into the single detail view filled by SetPlayerData,
 * and the back path either returns to the grid or fades out and calls onBackCallBack. Replay
 * checks the user's gold from UserModelCache first, and the diamond counter follows cache
 * notifications between Awake and OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.UIScene;
using Soccer.Common;

using SceneManager = Soccer.Common.SceneManager;
using UserModel = Soccer.Common.UserModel;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// Implements IModelEventLisitener so UserModelCache can push user model changes into the
    /// diamond counter; the listener is registered in Awake and removed in OnDestroy.
    /// </summary>
    public class UI_GachaResultDialog : UI_DialogAbstract , IModelEventLisitener<UserModel.Param >
    {
        /// <summary>
        /// Scale passed to LegendCameraController when a legend card is shown in the single detail
        /// view; used together with SINGLE_LEGEND_CARD_POS and SINGLE_LEGEND_CARD_DEPTH.
        /// </summary>
        private const float SINGLE_LEGEND_CARD_SCALE = 2.85f;
        /// <summary>
        /// Depth passed only on the first LegendCameraController.Create; later legend cards go
        /// through AddCard, which takes no depth.
        /// </summary>
        private const float SINGLE_LEGEND_CARD_DEPTH = 25f;

        /// <summary>
        /// Values index mResultMainList, so their order must match the order in which Awake adds
        /// the four panel objects.
        /// </summary>
        private enum RESULT_MAIN
        {
            SINGLE_CHARACTER,
            SINGLE_CRYSTAL,
            MULTI,
            MULTI6,
        };

        /// <summary>
        /// Gacha component found in the gacha main prefab; it supplies card textures, button
        /// images, the kira material and the result character or crystal shown on the gacha screen.
        /// </summary>
        private Gacha mGachaScr = null;

        //リザルトデータ
        private UIScene.GachaResultData mGachaResultData = null;

        //リプレイ確認のダイアログ
        private UI_ConfirmDialog mConfirmDialog = null;

        //その他のパーツ
        private List<GameObject> mResultMainList = null;                //リザルトのメインオブジェクト汎用
        /// <summary>
        /// Replay controls for a one-card result; exactly one of this and mReplayMulti is active
        /// after Init.
        /// </summary>
        private GameObject mReplaySingle = null;                        //リプレイのシェアボタン
        private GameObject mReplayMulti = null;                         //リプレイのシェアボタン
        /// <summary>
        /// Diamond counter; set from have_diamond in Init and then from model.ext.Gold on every
        /// cache notification.
        /// </summary>
        private UI_SpriteNum mDiamondNum = null;
        /// <summary>
        /// Grid nodes for multi draws other than six cards, reordered in Awake; results are placed
        /// at an offset of 1 for even card counts and 0 for odd ones.
        /// </summary>
        private UI_GachaResultNode[] mMultiGachaResultNodeList = null;  //マルチ結果カード
        /// <summary>
        /// Nodes for six-card draws, reordered the same way as the multi grid; result i always goes
        /// to node i.
        /// </summary>
        private UI_GachaResultNode[] mMulti6GachaResultNodeList = null;  //6連結果カード
        private UI_PlayerCardController mPlayerCard = null;

        private Text mTextPlayerName = null;            //選手名
        private Text mTextSpecialname = null;           //化身名
        private Text mTextReleaseDate = null;           //リリース日
        private Text mTextActionSkill = null;           //アクションスキル名
        private UI_LoopText mLoopActionSkills = null;   //アクションスキル名ループテキスト
        private Text mTextCaptainSkill = null;          //キャプテンスキル名
        private Toggle[] mRarityStarList = null;        //レアリティトグル
        private List<GameObject> mPositionTypeList = null;  //ポジションリスト;
        private List<Text> mPlayerStatusNumList = null; //ステータスの数値テキスト;
        //以下の画像
        //0番目：フォワード
        //1番目：ミッドフィルダー
        //2番目：ディフェンダー
        //3番目：ゴールキーパー
        private bool isShowDetail = false;                       //選手詳細の表示をしているか否か

        /// <summary>
        /// Not read or written by any method in this class.
        /// </summary>
        private bool mIsInPresentBox = false;                    //ガチャの結果でプレゼントボックスに入ったか否か
        /// <summary>
        /// Whether the change-player button belongs on the grid; computed in Init and restored when
        /// leaving the detail view, since SetPlayerData always hides the button.
        /// </summary>
        private bool mIsStamenButtonEnable = false;              //無駄選手ボタンが表示するか否か(タグ連動で変更)

        public Action onBackCallBack = null;                    // ガチャ画面に戻る処理
        public Action onReplayGachaCallBack = null;             // 同じガチャをリプレイする
        /// <summary>
        /// Not invoked by any method in this class; the shortage path opens the shop dialog
        /// directly.
        /// </summary>
        public Action<Action<int>> onBuyDiamondCallBack = null; // ダイアモンドが足りないのでダイアモンドを購入するコールバック

        //ガチャのキラキラスクリプト
        private GachaKira mKiraSingleScr = null;

        //New
        private GameObject mSingleNew = null;
        private GameObject mSingleNew4 = null;

        //リプレイボタンのUI_ButtonController - different in 11 / 1 cards
        [SerializeField]
        private UI_ButtonController oneReplayBtn = null;
        [SerializeField]
        private UI_ButtonController elevenReplayBtn = null;
        [SerializeField]
        private GameObject sendBoxMsgGo = null;
        [SerializeField]
        private GameObject buttonChangePlayerGo = null;
        [SerializeField]
        private GameObject panelParametersGo = null;
        [SerializeField]
        private GameObject panelCrystalGo = null;

        /// <summary>
        /// Screen position for a legend card, passed to both LegendCameraController.Create and
        /// AddCard.
        /// </summary>
        private readonly UnityEngine.Vector2 SINGLE_LEGEND_CARD_POS = new UnityEngine.Vector2(0, 192);
        /// <summary>
        /// Created on the first legend card shown in detail and reused afterwards; it lives outside
        /// this dialog's hierarchy, so OnDestroy destroys its GameObject separately.
        /// </summary>
        private LegendCameraController mLegendCamera = null;


        private float KIRA_EFF_0_X = -2.5f;
        private float[] KIRA_EFF_START_X = new float[] {-7.0f, 2.0f};     // 偶数、奇数の時の起動位置
        private float  KIRA_EFF_START_Y = 13.5f;        // 一枚目のカードのy軸
        private float  KIRA_EFF_Y_BETWEEN = 3.8f;       // カード一つ分のy軸サイズ
        
        /// <summary>
        /// Number of results from Init; a count of exactly 6 selects the six-card grid everywhere
        /// in this class.
        /// </summary>
        private int mCardCount = 0;
        /// <summary>
        /// Set after Update has placed effects for the visible grid; cleared by OnButtonBack when
        /// returning from detail, so the effects are placed again on the next frame.
        /// </summary>
        private bool mIsEffectActive = false;
        /// <summary>
        /// Set in Init when the replay gacha type was 4; keeps the multi replay items hidden when
        /// returning from detail.
        /// </summary>
        private bool mIsNoReply10 = false;
        /// <summary>
        /// Cleared once a replay is confirmed so OnCheckAndBack ignores further back requests; set
        /// again if the replay confirmation is cancelled.
        /// </summary>
        private bool mIsBackAble = true;
        /// <summary>
        /// Remembered from Init so returning from detail hides the replay window again for ticket
        /// draws.
        /// </summary>
        private bool mUseTicket = false;

        private bool mStopReplyButton = false;
        /// <summary>
        /// リプレイボタンを押せなくするか
        /// </summary>
        public bool StopReplayButton
        {
            // Checked at the start of OnReplayGacha; there is no getter.
            set
            {
                mStopReplyButton = value;
            }
        }
        /// <summary>
        /// 初期化
        /// </summary>
        protected override
        void Awake()
        {
            // Base initialization runs before this class looks up its children.
            base.Awake();

            mIsBackAble = true;

            // ガチャ画面 GameObject取得
            var gachaObj = GameObject.Find( "GachaMain_prefab(Clone)" );
            if( gachaObj == null ) {
                gachaObj = GameObject.Find( "GachaMain_prefab" );
            }
            mGachaScr = gachaObj.GetComponentInChildren<Gacha>();

            mResultMainList = new List<GameObject>();
            mPositionTypeList = new List<GameObject>();
            mPlayerStatusNumList = new List<Text>();

            // All later child lookups start from this Contents transform, so the prefab must
            // contain every named path below it.
            var contents = TransformTool.GetTargetTransformEquals( base.transform, "Contents", false, false );
            mDiamondNum = contents.FindChild( "DiamondNum" ).GetComponent<UI_SpriteNum>();
            // Starts at zero until Init or a cache notification supplies the real balance.
            mDiamondNum.Value  =  0;

            // Added in RESULT_MAIN order: character, crystal, multi, multi6.
            mResultMainList.Add( contents.FindChild( "SingleResoultMain_Character" ).gameObject );
            mResultMainList.Add( contents.FindChild( "SingleResultMain_Crystal" ).gameObject );
            mResultMainList.Add( contents.FindChild( "MultiResultMain" ).gameObject );
            mResultMainList.Add( contents.FindChild("Multi6ResultMain").gameObject);

            mMultiGachaResultNodeList = mResultMainList[(int)RESULT_MAIN.MULTI].GetComponentsInChildren<UI_GachaResultNode>();

            //順番調整用
            var bottomElement = mMultiGachaResultNodeList[0];

            for( int i = 0 ;i < mMultiGachaResultNodeList.Length - 1 ; i++ )
            {
                mMultiGachaResultNodeList[i] = mMultiGachaResultNodeList[i+1];
            }
            mMultiGachaResultNodeList[mMultiGachaResultNodeList.Length - 1 ] = bottomElement;

            foreach( var node in mMultiGachaResultNodeList )
            {
                // Every grid node reports clicks to the same handler, which opens the detail view.
                node.onClickCallBack = OnClickPlayerIconCallBack;
            }

            mMulti6GachaResultNodeList = mResultMainList[(int)RESULT_MAIN.MULTI6].GetComponentsInChildren<UI_GachaResultNode>();

            // Same rotation as for the multi grid: the first six-card node found becomes the last.
            bottomElement = mMulti6GachaResultNodeList[0];

            for( int i = 0; i < mMulti6GachaResultNodeList.Length - 1; i++ )
            {
                mMulti6GachaResultNodeList[i] = mMulti6GachaResultNodeList[i + 1];
            }
            mMulti6GachaResultNodeList[mMulti6GachaResultNodeList.Length - 1] = bottomElement;

            foreach( var node in mMulti6GachaResultNodeList )
            {
                node.onClickCallBack = OnClickPlayerIconCallBack;
            }

            mReplaySingle = contents.FindChild("ReplaySingle").gameObject;
            mReplayMulti = contents.FindChild("ReplayMulti").gameObject;

            var singleResultPlayer = mResultMainList[(int)RESULT_MAIN.SINGLE_CHARACTER].transform;

            var playerCard = singleResultPlayer.FindChild("PlayerCard").gameObject;
            // The card controller and GachaKira are added at runtime, so the prefab's PlayerCard
            // object does not need them.
            mPlayerCard = playerCard.AddComponent<UI_PlayerCardController>();

            mKiraSingleScr = playerCard.AddComponent<GachaKira>();
            // Uses the Gacha screen's kira material; the effect is stopped until SetPlayerData
            // starts it for rarity above 3.
            mKiraSingleScr.SetMaterial( mGachaScr.CardKiraUIMaterial , true );
            mKiraSingleScr.StopEffect();

            mSingleNew  = singleResultPlayer.GetTargetTransformEq( "New" ).gameObject;
            mSingleNew4 = singleResultPlayer.GetTargetTransformEq( "New4" ).gameObject;

            var status = singleResultPlayer.FindChild("Parameters");
            mTextPlayerName = status.FindChild( "TextPlayerName" ).GetComponent<Text>();
            mTextSpecialname = status.FindChild("TextSpecialName").GetComponent<Text>();
            mTextReleaseDate = status.FindChild("TextReleaseDate").GetComponent<Text>();
            // Star toggles in child order; SetPlayerData switches on the first rarity of them.
            mRarityStarList = status.FindChild("RarityStars").GetComponentsInChildren<Toggle>();

            // Order matters: SetPlayerData shows entry i when positionType equals i + 1, so FW is
            // 1 and GK is 4.
            mPositionTypeList.Add( status.FindChild( "PositionTypes/FW" ).gameObject );
            mPositionTypeList.Add( status.FindChild( "PositionTypes/MF" ).gameObject );
            mPositionTypeList.Add( status.FindChild( "PositionTypes/DF").gameObject );
            mPositionTypeList.Add( status.FindChild( "PositionTypes/GK").gameObject );

            // Order matters: entry i shows player_param_list[i], so the parameter list must follow
            // offense, defense, technique, speed, power, stamina and hold at least six values.
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Offense/Value").GetComponent<Text>() );
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Defense/Value").GetComponent<Text>() );
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Technique/Value").GetComponent<Text>() );
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Speed/Value").GetComponent<Text>() );
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Power/Value").GetComponent<Text>() );
            mPlayerStatusNumList.Add( status.FindChild("Profiles/Parameter/Stamina/Value").GetComponent<Text>() );

            mTextActionSkill = status.FindChild("Profiles/TextActionSkillName").GetComponent<Text>();
            mLoopActionSkills = mTextActionSkill.gameObject.GetComponent<UI_LoopText>();
            mTextCaptainSkill = status.FindChild("Profiles/TextCaptainSkillName").GetComponent<Text>();

            var newTransform = mResultMainList[(int)RESULT_MAIN.SINGLE_CHARACTER].transform.FindChild("New");
            // Both New marks pulse forever between normal scale and 1.25 in x and y, every 0.5
            // seconds with yoyo looping; SetNewMark only decides which one is visible.
            newTransform.DOScale(new UnityEngine.Vector3(1.25f, 1.25f, 1.0f), 0.5f).SetLoops(-1, LoopType.Yoyo);

            var newTransform4 = mResultMainList[(int)RESULT_MAIN.SINGLE_CHARACTER].transform.FindChild("New4");
            newTransform4.DOScale(new UnityEngine.Vector3(1.25f, 1.25f, 1.0f), 0.5f).SetLoops(-1, LoopType.Yoyo);

            // From here on OnModelCacheNotify keeps the diamond counter current; OnDestroy removes
            // the listener.
            UserModelCache.I.AddEventListener(this);
        }

        /// <summary>
        /// 終了！
        /// </summary>
        void OnDestroy()
        {
            // The legend camera is a separate object, so it is destroyed here rather than with
            // this dialog.
            if( mLegendCamera != null )
            {
                UnityEngine.Object.Destroy( mLegendCamera.gameObject );
            }
            mLegendCamera = null;
            UserModelCache.I.RemoveEventListener(this);
        }
        /// <summary>
        /// 更新
        /// </summary>
        private
        void
        Update()
        {
            // Runs its body once per grid display; mGachaResultData must already be set by Init,
            // since the body reads it every time it runs.
            if (isShowDetail == false && mIsEffectActive == false)
            {
                // Six-card draws use their own node list and effect offsets in UpdateMulti6.
                if (mCardCount == 6)
                {
                    UpdateMulti6();
                    mIsEffectActive = true;
                }
                else
                {
                    // Matches the placement offset in Init: with 10 results, result 0 sits on node
                    // 1; with 11, on node 0.
                    int startCallIndex = (mGachaResultData.resultCharDataList.Count % 2 == 0) ? 1 : 0;

                    Camera main = UI.Common.UI_CameraManager.I.GetCamera();
                    // A one-card draw places no grid effects here; its effects come from
                    // SetPlayerData.
                    if (1 < mGachaResultData.resultCharDataList.Count)
                    {
                        UnityEngine.Vector2 offset = new UnityEngine.Vector2( KIRA_EFF_0_X, 0f );

                        int dataCount = mGachaResultData.resultCharDataList.Count;
                        for (int i = 0; i < dataCount; ++i)
                        {
                            // Only new cards of rarity 3 or higher get effects; a rarity-4 card
                            // that is not new gets none.
                            if (mGachaResultData.resultCharDataList[i].is_new == false)
                            {
                                continue;
                            }

                            if (mGachaResultData.resultCharDataList[i].rarity < 3)
                            {
                                continue;
                            }

                            // キラキラ位置調整
                            float cx = 0;
                            float cy = 0;

                            // 何枚目のカードなのかを計算
                            int call = i + startCallIndex;
                            if (call == 10)
                            {
                                cx = KIRA_EFF_0_X;
                                cy = KIRA_EFF_START_Y;
                            }
                            else
                            {
                                cx = KIRA_EFF_START_X[call % 2];
                                cy = KIRA_EFF_START_Y - (call / 2) * KIRA_EFF_Y_BETWEEN - KIRA_EFF_Y_BETWEEN;
                            }

                            // The front effect is anchored on the node's screen position with a
                            // fixed offset of (KIRA_EFF_0_X, 0).
                            SetEffectUI(main, EffectUIManager.EffectType.Gac1F, mMultiGachaResultNodeList[call].gameObject, offset);

                            // Rarity above 3 gets a back effect in addition to the front one.
                            if (mGachaResultData.resultCharDataList[i].rarity > 3)
                            {
                                SetEffectUI(main, EffectUIManager.EffectType.Gac1B, mMultiGachaResultNodeList[call].gameObject, offset);
                            }
                        }
                    }
                    // Set even when no card qualified, so a single draw or a grid without new
                    // cards does no further work each frame.
                    mIsEffectActive = true;
                }
            }
        }

        /// <summary>
        /// Places effects over the six-card grid with the same rules as Update: new and rarity 3 or
        /// more gets the front effect, above 3 also gets the back effect. It reads results 0 to 5
        /// directly, so the result list must hold at least six entries.
        /// </summary>
        public void UpdateMulti6()
        {
            int dataCount = 6;  // 6連なので固定

            Camera main = UI.Common.UI_CameraManager.I.GetCamera();
            // Fixed offset added to each node's projected position for the six-card effect types.
            UnityEngine.Vector2 offset = new UnityEngine.Vector2(-0.8f, 1.2f);

            for (int i = 0; i < dataCount; ++i)
            {
                if (mGachaResultData.resultCharDataList[i].is_new == false)
                {
                    continue;
                }

                if (mGachaResultData.resultCharDataList[i].rarity < 3)
                {
                    continue;
                }

                SetEffectUI(main, EffectUIManager.EffectType.Gac5Ren1F, mMulti6GachaResultNodeList[i].gameObject, offset);

                if (mGachaResultData.resultCharDataList[i].rarity > 3)
                {
                    SetEffectUI(main, EffectUIManager.EffectType.Gac5Ren1B, mMulti6GachaResultNodeList[i].gameObject, offset);
                }
            }
        }

        /// <summary>
        /// 開く
        /// </summary>
        public
        override void
        Open()
        {
            // Single results are already fully shown by Init, so only multi draws need the
            // staggered show animation.
            int dataNum = mGachaResultData.resultCharDataList.Count;
            if( 1 < dataNum ) {
                StartCoroutine( PlayMultiResultShow( dataNum ) );
            }
        }
        /// <summary>
        /// Called by UserModelCache on user model changes; copies the current gold into the diamond
        /// counter if Awake has set it up.
        /// </summary>
        public void OnModelCacheNotify(UserModel.Param model)
        {
            if (mDiamondNum != null)
            {
                mDiamondNum.Value =  model.ext.Gold;
            }
        }
        /// <summary>
        /// 初期化(開く前に使いたい）
        /// </summary>
        public
        void
        Init( UIScene.GachaResultData data , bool useTicket = false )
        {
            // Reset on every Init, so a previous type-4 replay does not carry over.
            mIsNoReply10 = false;
            mUseTicket = useTicket;
            // More than one result means a grid view; exactly one means the single detail view.
            bool isMulti = data.resultCharDataList.Count > 1;

            mCardCount = data.resultCharDataList.Count;
            mGachaResultData = data;

            // Initial balance from the result data; later cache notifications overwrite it.
            mDiamondNum.Value = mGachaResultData.have_diamond;

            if ( isMulti )
            {
                //リザルト系
                mResultMainList[ (int)RESULT_MAIN.SINGLE_CHARACTER ].SetActive( false );
                mResultMainList[ (int)RESULT_MAIN.SINGLE_CRYSTAL ].SetActive( false );

                // The multi replay button takes the image for the replay gacha type, before type 4
                // is rewritten further down.
                elevenReplayBtn.SetBtnImage(mGachaScr.GetGachaButton(mGachaResultData.reply_gacha.Type, true));
                // Despite the name, this counts results whose crystal_id is 0, that is character
                // results; the change-player button needs at least one.
                int crystalCount = 0;
                if (mCardCount == 6)
                {
                    for (int i = 0, iMax = data.resultCharDataList.Count; i < iMax; ++i)
                    {
                        // list_idx is the index into resultCharDataList, so a click can find the
                        // data even where the node slot differs.
                        mMulti6GachaResultNodeList[i].SetData(
                            user_team_id: mGachaResultData.resultCharDataList[i].teamId,
                            list_idx: i,
                            data: mGachaResultData.resultCharDataList[i],
                            texCard: mGachaScr.GetCardTexSmall(mGachaResultData.resultCharDataList[i].cardId),
                            useSpecialNameArea: true
                            );

                        // Sparkle material only on cards above rarity 3 and only when
                        // DeviceManager.isRichEffect() allows it.
                        if (mGachaResultData.resultCharDataList[i].rarity > 3 && DeviceManager.isRichEffect())
                        {
                            mMulti6GachaResultNodeList[i].SetKiraKira(mGachaScr.CardKiraUIMaterial);
                        }

                        if (mGachaResultData.resultCharDataList[i].crystal_id == 0)
                        {
                            crystalCount++;
                        }
                    }
                }
                else
                {
                    // Even counts start at node 1 so they fill the reordered grid from the same
                    // side Update and PlayMultiResultShow expect; for example 10 results fill
                    // nodes 1 to 10.
                    int startIdx = (mGachaResultData.resultCharDataList.Count % 2 == 0) ? 1 : 0;

                    //詳細へ
                    for (int i = 0, iMax = data.resultCharDataList.Count; i < iMax; ++i)
                    {
                        mMultiGachaResultNodeList[i + startIdx].SetData(
                            user_team_id: mGachaResultData.resultCharDataList[i].teamId,
                            list_idx: i,
                            data: mGachaResultData.resultCharDataList[i],
                            texCard: mGachaScr.GetCardTexSmall(mGachaResultData.resultCharDataList[i].cardId),
                            useSpecialNameArea: false
                            );

                        if (mGachaResultData.resultCharDataList[i].rarity > 3 && DeviceManager.isRichEffect())
                        {
                            mMultiGachaResultNodeList[i + startIdx].SetKiraKira(mGachaScr.CardKiraUIMaterial);
                        }

                        if (mGachaResultData.resultCharDataList[i].crystal_id == 0)
                        {
                            crystalCount++;
                        }
                    }
                }

                // The change-player button is hidden when the draw went to the present box or
                // produced no characters; otherwise it is shown.
                if (mGachaResultData.send_present_box == true)
                {
                    mIsStamenButtonEnable = false;
                }
                else if (crystalCount == 0)
                {
                    mIsStamenButtonEnable = false;
                }
                else
                {
                    mIsStamenButtonEnable = true;
                }
                buttonChangePlayerGo.SetActive(mIsStamenButtonEnable);
            }
            else
            {
                // A crystal result in a single draw never shows the change-player button.
                bool isCrystal = mGachaResultData.resultCharDataList[0].crystal_id > 0;
                oneReplayBtn.SetBtnImage(mGachaScr.GetGachaButton(mGachaResultData.reply_gacha.Type, true));

                //new
                SetNewMark(
                    rarity: mGachaResultData.resultCharDataList[0].rarity,
                    isNew: mGachaResultData.resultCharDataList[0].is_new
                );

                // The character panel is used for crystal results too; SetPlayerData switches
                // between the parameter and crystal sub-panels inside it.
                mResultMainList[ (int)RESULT_MAIN.SINGLE_CHARACTER ].SetActive( true);
                mResultMainList[ (int)RESULT_MAIN.SINGLE_CRYSTAL ].SetActive( false );

                //詳細へ
                SetPlayerData( mGachaResultData.resultCharDataList[0] );

                // Crystal is checked first, then present box; only a non-crystal result not sent
                // to the present box gets the button.
                if (isCrystal == true)
                {
                    mIsStamenButtonEnable = false;
                }
                else if (mGachaResultData.send_present_box == true)
                {
                    mIsStamenButtonEnable = false;
                }
                else
                {
                    mIsStamenButtonEnable = true;
                }
                buttonChangePlayerGo.SetActive(mIsStamenButtonEnable);
            }

            // The six-card grid is chosen by count alone; the multi grid only when there is more
            // than one result.
            if (mCardCount == 6)
            {
                mResultMainList[(int)RESULT_MAIN.MULTI].SetActive(false);
                mResultMainList[(int)RESULT_MAIN.MULTI6].SetActive(true);
            }
            else
            {
                mResultMainList[(int)RESULT_MAIN.MULTI6].SetActive(false);
                mResultMainList[(int)RESULT_MAIN.MULTI].SetActive(isMulti);
            }

            // These states are adjusted again by ShowReplayWindow below.
            mReplaySingle.SetActive(!isMulti);
            mReplayMulti.SetActive(isMulti);

            isShowDetail = false;

            // Ticket draws hide the whole replay window, including the diamond counter.
            if (useTicket)
            {
                ShowReplayWindow(false);
            }
            else
            {
                // For six-card draws and replay type 4 the window is shown, but the diamond
                // counter and multi replay button are hidden again right after.
                if (mCardCount == 6 || mGachaResultData.reply_gacha.Type == 4)
                {
                    ShowReplayWindow(true);
                    ShowMultiReplayWindowItems(false);

                    if (mGachaResultData.reply_gacha.Type == 4)
                    {
                        mIsNoReply10 = true;    // 11個目は表示しない
                        // This rewrite changes the shared result data, so any later replay reads
                        // type 1.
                        mGachaResultData.reply_gacha.Type = 1; // ガチャタイプをお試し招集に変更
                    }
                }
                else
                    ShowReplayWindow(true);
            }

        }
        /// <summary>
        /// Shows the rarity-4-and-above New mark or the normal one for new cards, and neither for
        /// cards already owned; the two marks are never both on.
        /// </summary>
        private void SetNewMark(int rarity, bool isNew)
        {
            if (isNew == true)
            {
                if (rarity > 3)
                {
                    mSingleNew4.SetActive(true);
                    mSingleNew.SetActive(false);
                }
                else
                {
                    mSingleNew4.SetActive(false);
                    mSingleNew.SetActive(true);
                }
            }
            else
            {
                mSingleNew4.SetActive(false);
                mSingleNew.SetActive(false);
            }
        }
        /// <summary>
        /// 閉じる
        /// </summary>
        public
        override void
        Close()
        {
            // Closing destroys the dialog object, which in turn triggers OnDestroy and its
            // cleanup.
            if( gameObject != null )
                GameObject.Destroy( gameObject );
        }
        //スタートアニメーション
        IEnumerator PlayMultiResultShow( int cardCount )
        {
            // Short delay before the first card so the dialog is in place before animating.
            float time = 0.1f;

            yield return new WaitForSeconds( time );

            if (cardCount == 6)
            {
                for (int i = 0; i < cardCount; ++i)
                {
                    var duration = mMulti6GachaResultNodeList[i].PlayShowAnimation();

                    // With a 0.5 second show animation, the next card starts 0.05 seconds later.
                    yield return new WaitForSeconds(duration / 10f);
                }
            }
            else
            {
                // Uses the same even/odd slot offset as Init, so only nodes that received data are
                // animated; 10 cards play nodes 1 to 10.
                int offset = (cardCount % 2 == 0) ? 1 : 0;
                //奇数は一番端からだから
                for (int i = offset; i < cardCount + offset; ++i)
                {
                    var duration = mMultiGachaResultNodeList[i].PlayShowAnimation();

                    yield return new WaitForSeconds(duration / 10f);
                }
            }
            
            yield break;
        }
        /// <summary>
        /// エフェクト
        /// </summary>
        /// <param name="type"></param>
        public void SetEffectUI( EffectUIManager.EffectType type , float x = 0 , float y = 0 )
        {
            // Coordinates are in the effect manager's space; SetPlayerData passes 0,0 for centered
            // effects.
            EffectUIManager.I.RequestShow( type , x , y );
        }
        /// <summary>
        /// Projects a UI object's world position into the effect manager's coordinates and adds an
        /// offset before requesting the effect.
        /// </summary>
        public void SetEffectUI( Camera cam , EffectUIManager.EffectType type , GameObject target , UnityEngine.Vector2 offset )
        {
            // Viewport coordinates run 0 to 1; subtracting 0.5 on both axes centers them, so the
            // screen middle becomes (0, 0).
            UnityEngine.Vector2 p = (UnityEngine.Vector2)cam.WorldToViewportPoint( target.transform.position ) - UnityEngine.Vector2.one / 2;
            // Scaling: a node at viewport x 0.75 with aspect 16:9 gives 0.25 × 17.3 × 1.778 × 2 ≈
            // 15.38, plus offset.x; y uses the same factor without the aspect.
            float x = p.x * 17.3f * cam.aspect * 2 + offset.x;
            float y = p.y  * 17.3f * 2 + offset.y;
            
            this.SetEffectUI( type , x , y );
        }

        public void HideEffectUI()
        {
            // Hides every effect the manager shows, not only those requested here.
            EffectUIManager.I.RequestHideAll();
        }

        //ガチャ確認ダイアログ(使い回し用ガチャに使う。）
        //同じものを使いまわすことにしました。
        private void
        ShowGachaReplayConfirmationDialog( string gacha_name, int replay_cost, int have_diamond )
        {
            // Opens a replay confirmation with the replay cost and the current balance;
            // OnReplayGacha calls it only when the balance covers the cost.
            UI_ConfirmDiaGachaDialog dlg =
                UIManager.I.CreateDialog<UI_ConfirmDiaGachaDialog>( ResourceInfo.UI.GachaDialog.CreateConfirmDiaGachaDialog(), true );

            //ガチャ確認ダイアログの書き込み系処理
            dlg.Init(
                TextManager.I.Translate( Lang.GACHA_CONFIRM_AGAIN_SINGLE_BY_GOLD_FORMAT , replay_cost)
                ,have_diamond,replay_cost
                );

            dlg.okCallback             = ( ) => {
                                            // Blocks OnCheckAndBack while the replay is running;
                                            // cleanup happens before onReplayGachaCallBack is
                                            // passed to Util.Action.CallOnce.
                                            mIsBackAble = false;
                                            // ガチャ決定
                                            dlg.Close();
                                            HideEffectUI();
                                            Util.Action.CallOnce( ref onReplayGachaCallBack );
                                         };

            // Cancelling allows back requests again and leaves the result dialog as it was.
            dlg.cancelCallback         =   ( ) => {
                                            // ガチャキャンセル
                                            mIsBackAble = true;
                                            dlg.Close();
                                         };

            dlg.Open();
        }

        /// <summary>
        /// リプレイ関連をアクティブにする
        /// </summary>
        void ShowReplayWindow( bool is_on )
        {
            // The diamond counter follows the replay window, which is why ticket draws hide it
            // too.
            mDiamondNum.gameObject.SetActive( is_on );

            if( mGachaResultData.resultCharDataList.Count > 1 )
            {
                // The present-box message is hidden first and is only shown with the window when
                // the draw was sent to the present box.
                sendBoxMsgGo.SetActive( false );
                if ( mGachaResultData.send_present_box == true ) {
                    sendBoxMsgGo.SetActive(is_on );
                }
                mReplayMulti.SetActive( is_on );
            }
            else
            {
                sendBoxMsgGo.SetActive( false );
                if ( mGachaResultData.send_present_box == true )
                {
                    sendBoxMsgGo.SetActive(is_on );
                }
                mReplaySingle.SetActive( is_on );
            }
        }

        /// <summary>
        /// Only hides or shows the diamond counter and multi replay button; callers run it after
        /// ShowReplayWindow to override what that method just switched on.
        /// </summary>
        void ShowMultiReplayWindowItems(bool is_on)
        {
            mDiamondNum.gameObject.SetActive(is_on);
            mReplayMulti.gameObject.SetActive(is_on);
        }

        /// <summary>
        /// 結晶データをセットする
        /// </summary>
        void SetCrystalData( UIScene.GachaGainCharData data )
        {
            // ガチャ画面更新
            mGachaScr.ShowResultChar( -1 );
            // Clears the shown character with -1 and shows a crystal of the given rarity on the
            // gacha screen.
            mGachaScr.ShowResultCrystal( data.rarity );
        }

        /// <summary>
        /// 選手データをセットする
        /// </summary>
        void SetPlayerData( UIScene.GachaGainCharData data )
        {
            // crystal_id 0 marks a character result; any other value takes the crystal branch.
            if( data.crystal_id == 0 )
            {
                // ガチャ画面更新
                mGachaScr.ShowResultChar( data.personId );

                // The parameter panel and crystal panel are mutually exclusive inside the
                // character panel.
                panelCrystalGo.SetActive(false);
                panelParametersGo.SetActive(true);

                SetNewMark( rarity: data.rarity, isNew: data.is_new );
            }
            else
            {
                // ガチャ画面更新（結晶）
                mGachaScr.ShowResultChar( -1 );
                mGachaScr.ShowResultCrystal( data.rarity );

                panelCrystalGo.SetActive(true);
                panelCrystalGo.transform.GetTargetTransformEq("TextCrystalName").GetComponent<Text>().text = data.crystal_name;
                panelParametersGo.SetActive(false);

                // Crystals never show a New mark.
                mSingleNew4.SetActive(false);
                mSingleNew.SetActive(false);
            }

            // Always hidden in the detail view; OnButtonBack restores it from
            // mIsStamenButtonEnable.
            buttonChangePlayerGo.SetActive(false);
            // Stopped first so a previously viewed high-rarity card does not leave the sparkle
            // running.
            mKiraSingleScr.StopEffect();
            // Rarity 3 gets the front effect only; rarity 4 and above also gets the back effect
            // and the card sparkle.
            if ( data.rarity > 2 ) {
                SetEffectUI( EffectUIManager.EffectType.Gac2F , 0 , 0 );
            }
            if( data.rarity > 3 )
            {
                SetEffectUI( EffectUIManager.EffectType.Gac2B , 0.0f , 0f );
                mKiraSingleScr.StartEffect();
            }
            // In a multi draw the present-box message stays hidden in the detail view.
            if (1 < mGachaResultData.resultCharDataList.Count)
            {
                sendBoxMsgGo.SetActive(false);
            }

            if (data.is_legend)
            {
                // Legend cards are rendered by the legend camera instead of the flat player card.
                mPlayerCard.gameObject.SetActive(false);

                ShowLegendCamera(true);

                // The first legend card creates the camera; later ones reuse it with AddCard.
                if ( mLegendCamera == null )
                {
                    mLegendCamera = LegendCameraController.Create( data.cardId , SINGLE_LEGEND_CARD_POS , SINGLE_LEGEND_CARD_SCALE , SINGLE_LEGEND_CARD_DEPTH );
                }
                else
                {
                    mLegendCamera.AddCard( data.cardId , SINGLE_LEGEND_CARD_POS , SINGLE_LEGEND_CARD_SCALE);
                }
            }
            else
            {
                //選手画像
                mPlayerCard.gameObject.SetActive(true);
                // Hides any legend camera left from an earlier detail view.
                ShowLegendCamera( false );
                mPlayerCard.SetData( mGachaScr.GetCardTexLarge( data.cardId) );
            }

            mTextPlayerName.text = data.player_name;

            // A non-empty special name is prefixed in brackets, for example "[X] Name".
            if( 0 < data.player_specialname.Length )
            {
                mTextPlayerName.text = "[" + data.player_specialname + "] " + data.player_name;
            }

            mTextSpecialname.text = data.player_specialname;
            mTextReleaseDate.text  = data.release_date;

            for( int i = 0 , iMax = mRarityStarList.Length ; i < iMax ; i ++ )
            {
                // Stars below the rarity are on: rarity 4 turns on stars 0 to 3 and leaves the
                // rest off.
                mRarityStarList[i].isOn = i < data.rarity;
            }

            for( int i = 0 , iMax = mPositionTypeList.Count ; i < iMax ; i ++ )
            {
                // positionType is 1-based; a value outside 1 to 4 shows no position icon.
                mPositionTypeList[i].SetActive( i + 1 == data.positionType );
            }

            for( int i = 0 ,iMax = mPlayerStatusNumList.Count ; i < iMax ; i ++ )
            {
                mPlayerStatusNumList[i].text = data.player_param_list[i].ToString();
            }

            //アクションスキル
            if( data.action_skill_names == null || data.action_skill_names.Count == 0 )
            {
                List<string> skillNames = new List<string>();
                skillNames.Add("無し");

                mLoopActionSkills.SetText( skillNames );
            }
            else
            {
                mLoopActionSkills.SetText( data.action_skill_names );
            }

            mTextCaptainSkill.text = data.captain_skill_name;
        }
        public void OnCheckAndBack()
        {
            // Ignored while a confirmed replay is in progress.
            if( mIsBackAble )
            {
                OnButtonBack();
            }
        }

        /// <summary>
        /// Does nothing until a legend card has created the camera.
        /// </summary>
        private void ShowLegendCamera( bool show )
        {
            if( mLegendCamera != null )
            {
                mLegendCamera.gameObject.SetActive( show );
            }
        }
        /// <summary>
        /// 戻るボタン(詳細ウインドウのみ）
        /// </summary>
        public
        void
        OnButtonBack()
        {
            // From the detail view, return to the grid the draw came from; otherwise leave the
            // dialog.
            if ( isShowDetail == true )
            {
                mResultMainList[(int)RESULT_MAIN.SINGLE_CHARACTER].SetActive(false);
                mResultMainList[(int)RESULT_MAIN.SINGLE_CRYSTAL].SetActive(false);

                // Restores the change-player button that SetPlayerData hid.
                buttonChangePlayerGo.SetActive( mIsStamenButtonEnable);

                // Six-card draws return to the MULTI6 view; other multi draws return to the
                // MULTI view.
                if ( mCardCount == 6 )
                {
                    mResultMainList[(int)RESULT_MAIN.MULTI6].SetActive(true);
                    // Ticket draws keep the replay window hidden; the multi replay items stay
                    // hidden for six-card draws.
                    ShowReplayWindow(!mUseTicket);
                    ShowMultiReplayWindowItems(false);
                }
                else
                {
                    mResultMainList[(int)RESULT_MAIN.MULTI].SetActive(true);
                    ShowReplayWindow(!mUseTicket);
                    // Type-4 replays keep the diamond counter and multi replay button hidden, as
                    // Init set them.
                    if (mIsNoReply10)
                    {
                        ShowMultiReplayWindowItems(false);
                    }
                }
                ShowLegendCamera(false);
                isShowDetail = false;
                // Clearing this lets Update place the grid effects again on the next frame.
                mIsEffectActive = false;
            }
            else
            {
                // Fades the screen out over 0.12 seconds before handing control back through
                // onBackCallBack.
                UIManager.I.UIFade.Out( () =>
                {
                    Util.Action.CallOnce( ref onBackCallBack );
                }, 0.12f );
                
            }
            // Runs on both paths, so effects from the detail view or the grid are cleared.
            HideEffectUI();
        }

        /// <summary>
        /// ガチャリスト作成
        /// </summary>
        private List<int> MakeGachaList() {
            // Collects the card ids of character results, skipping crystals (crystal_id above 0),
            // in result order; the list is empty when every result is a crystal.
            List<int> list = new List<int>();

            // 結晶データ以外の戦術IDを取得
            for (int i = 0; i < mGachaResultData.resultCharDataList.Count; ++i ) {
                if (mGachaResultData.resultCharDataList[i].crystal_id <= 0) {
                    list.Add(mGachaResultData.resultCharDataList[i].cardId);
                }
            }

            return list;
        }

        /// <summary>
        /// 無駄選手管理ボタン
        /// </summary>
        public
        void
        OnGotoStamenWithGacha()
        {
            // ガチャリスト作成
            List<int> cards = MakeGachaList();

            // The ids are handed over through the static UI_Team.s_card_ids before the scene
            // change, since the Team scene reads them from there; with no character results
            // nothing happens.
            if( cards.Count > 0 ) {
                // 無駄選手ガチャ結果を元に、各データを用意
                UI_Team.s_card_ids = cards;

                // シーンの切り替え
                SceneManager.I.ChangeScene(SceneManager.Scene.Team);
            }
            else {
                // ガチャデータが存在しない。
            }

            return ;
        }

        /// <summary>
        /// リプレイ関連ボタン
        /// </summary>
        public
        void
        OnReplayGacha()
        {
            // StopReplayButton can block replays entirely.
            if( mStopReplyButton ) {
                return;
            }

            // Reads the current user model so the cost is compared with the latest gold, not with
            // have_diamond from the result data.
            UserModelCache.I.Get( (model) =>
            {
                //ガチャを回すにはお金が足りない場合
                if (mGachaResultData.replay_cost > model.ext.Gold) {
                    mConfirmDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                    mConfirmDialog.message.text = string.Format(UI_Gacha.GACHA_LACK_OF_DIAMOND_MESSAGE);
                    mConfirmDialog.SetCallback(() =>
                    {
                        mConfirmDialog.Close();

                        var dialog = UIManager.I.CreateDialog<UI_ShopDiamondDialog>
                            (ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
                        dialog.Open();
                    },
                        ()=>
                    {
                        mConfirmDialog.Close();
                    });

                    mConfirmDialog.Open();
                }
                // お金が足りてる
                else
                {
                    ShowGachaReplayConfirmationDialog(mGachaResultData.gacha_name, mGachaResultData.replay_cost, model.ext.Gold);
                }
            }, false);

        }
        //選手カードクリック
        private void OnClickPlayerIconCallBack( int idx )
        {
            // idx indexes resultCharDataList, matching the list_idx given to the node in Init.
            UIScene.GachaGainCharData data =  mGachaResultData.resultCharDataList[idx];
            // Set before the fade so Update stops placing grid effects right away.
            isShowDetail = true;

            // The view swap happens while the screen is faded out over 0.12 seconds, and the fade
            // back in comes after the data is set.
            UIManager.I.UIFade.Out( ( ) => 
            {
                HideEffectUI();

                if( mCardCount == 6 )
                {
                    mResultMainList[(int)RESULT_MAIN.MULTI6].SetActive(false);
                }
                else
                {
                    mResultMainList[(int)RESULT_MAIN.MULTI].SetActive(false);
                }

                // The detail view hides replay controls; OnButtonBack shows them again.
                ShowReplayWindow( false );
                SetNewMark(
                    rarity: data.rarity,
                    isNew: data.is_new
                );

                // 選手、戦術ガチャリザルト表示
                mResultMainList[(int)RESULT_MAIN.SINGLE_CHARACTER].SetActive(true);
                SetPlayerData(data);

                UIManager.I.UIFade.In();

            }, 0.12f);
        }
        public override void OnBackButton()
        {
            // Plays sound 104, then follows the same path as the back button.
            SoundUtil.I.CallSE(104);
            OnButtonBack();
        }

    }
}
