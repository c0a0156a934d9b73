/*
 * Drives one placed town building in Unity: its server record, master and level data, 3D model,
 * collider and a per-frame state machine. Each Update reads the town's input state, commits any
 * selection change in FlagCheck, runs the handler for mPhase0 with mPhase1 and mPhase2 as
 * sub-steps, then applies distance-based model scaling. Moving, building, cancelling, levelling
 * up, finishing with diamonds and storing go through the Town script or AjaxTownController
 * requests, whose callbacks update the local record and set the next phase. SwitchMdl swaps models
 * asynchronously and destroys the previous model only once the replacement is set up. Time checks
 * compare record timestamps with server time in Unix seconds from GetOffsetTime.
 */
using UnityEngine;
using Soccer.Common;
using Soccer.UI.Dialog;
using System;
using DG.Tweening;

/// <summary>
/// There is one instance per building on the map. Init must run before the first Update, because
/// the INIT phase reads mUserTownBuilding. UpdateDbParam in turn needs mTownScr, which Awake fills.
/// </summary>
public class TownObj : MonoBehaviour
{
    #region PublicMethod

    public const int BID_LVUP_VACANT = 1;
    public const int BID_LVUP_FOLLOW = 2;
    public const int BID_LUVP_PLAYER_SPACE = 3;

    public static Vector3 OBJ_OFFSET = new Vector3( -0.05f, 0.0f, -0.07f );
    /// <summary>
    /// Uniform scale applied to each model in ModelInit and again when standby resets the model,
    /// keeping it 1% under its unscaled size.
    /// </summary>
    public static Vector3 OBJ_SCALE = new Vector3( 0.99f, 0.99f, 0.99f );

    #region PropertyOrGetter

    /// <summary>
    /// 建物レベル設定
    /// </summary>
    public Soccer.Common.TownBuildingLevelModel.Param TownBuildLevelParam { get { return mTownBuildingLevel; } }
    /// <summary>
    /// 建物レベル設定(ON GETの場合参照できない)
    /// </summary>
    public Soccer.Common.TownBuildingLevelModel.Param TownBuildLevelParamNext { get { return mTownBuildingLevelNext; } }

    /// <summary>
    /// 建設待機用
    /// </summary>
    public bool IsBuildInStore { get { return mIsBuildInStore; } set { mIsBuildInStore = value; } }

    /// <summary>
    /// 現在の位置情報
    /// </summary>
    public Grid Pos { get { return mPos; } set { mPos = value; } }
    public Soccer.Common.UserTownBuildingModel.Param UserTownBuilding { get { return mUserTownBuilding; } set { mUserTownBuilding = value; } }
    /// <summary>
    /// マスター情報
    /// </summary>
    public Soccer.Common.TownBuildingModelAbstract.Param TownBuilding { get { return mTownBuilding; } }

    /// <summary>
    /// 設定するとセット/アンセットフラグが発動
    /// </summary>
    public bool IsSelect { get { return mIsSelected; } set { mIsSelectTmp = value; } }

    /// <summary>
    /// この前のUPDATEで選択されたか
    /// </summary>
    public bool IsSelected { get { return mIsSelected && mIsSelectTrig; } }
    /// <summary>
    /// この前のUPDATEで選択以下になったか
    /// </summary>
    public bool IsUnselected { get { return !mIsSelected && mIsSelectTrig; } }
    /// <summary>
    /// 移動中か
    /// </summary>
    public bool IsMoveNow { get { return mIsMoveNow; } }

    /// <summary>
    /// 購入直後か更地化直後か
    /// </summary>
    public bool IsNewItem { get { return mIsNewItem; } set { mIsNewItem = value; } }
    /// <summary>
    /// ここに建設が可能か
    /// </summary>
    public bool IsBuildable { get { return mIsBuildable; } }

    /// <summary>
    /// 移動中かどうか
    /// </summary>
    public bool IsMoveSelect { get { return mIsMoveSelect; } }


    /// <summary>
    /// 吹き出しが付いているか
    /// </summary>
    public bool HasBalloon { get { return mBlnScr != null; } }
    /// <summary>
    /// Read by TObjStandBy only while a balloon exists: setting it true sends the building to
    /// GET_RESOURCE on the next standby frame, and the flag is then cleared.
    /// </summary>
    public bool IsCheckBalloon { set { mIsCheckBalloon = value; } }


    /// <summary>
    /// 選択できるか
    /// </summary>
    public bool IsSelectAble
    {
        get
        {
            // Selection is refused while the reselect countdown set through ReselectWait is still
            // above zero. It is also refused in any phase other than STANDBY, CONSTRUCT or MOVE,
            // so INIT, SELECT_ACT, GET_RESOURCE and the demo removal are not selectable.
            if ( IsReselectWaitNow )
            {
                return false;
            }

            if ( mPhase0 != TownPhase.STANDBY && mPhase0 != TownPhase.CONSTRUCT && mPhase0 != TownPhase.MOVE )
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 建設待機状態かどうか
    /// </summary>
    public bool IsBuildWait { get { return mIsBuildWait; } set { mIsBuildWait = value; } }

    /// <summary>
    /// モデルがロードされたかどうか
    /// </summary>
    public bool IsModelReady { get { return mMdlGo != null; } }

    #endregion


    #region FuncCheckDb

    public bool IsConstructionNow()
    {
        // Status 0 is the construction state. This reads only the stored record and does not
        // compare BuildEndAt with the clock, so a building whose end time has passed still counts
        // until its record changes.
        if ( mUserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 建築終了時間なのに、UPADTEしていない状態か
    /// </summary>
    /// <returns></returns>
    public bool IsConstructionCompleteWait()
    {
        if ( IsConstructionNow() == false )
        {
            return false;
        }

        // mPhase1 above 2 means TObjBuild has reached the step that waits for the completion tap
        // (3), the post-tap step (4) or the parked value 1000. mPhase1 is shared by every phase,
        // so the value carries this meaning only while mPhase0 is CONSTRUCT.
        if ( 2 < mPhase1 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 倉庫に入れることが可能か
    /// </summary>
    /// <returns></returns>
    public bool IsKeepOk()
    {
        // A Keep value of 0 in the master data forbids storing. Any other value allows it unless
        // the building is still under construction.
        if ( mTownBuilding.Keep == 0 )
        {
            return false;
        }

        if ( IsConstructionNow() )
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 移動が可能か
    /// </summary>
    /// <returns></returns>
    public bool IsMoveOk()
    {
        if ( mTownBuilding.Move == 0 )
        {
            return false;
        }

        // Move value 2 marks buildings that must stay placed: moving is refused when the town
        // reports this object as the first of its category. Move 0 forbids moving outright, and
        // other values allow it.
        if ( mTownBuilding.Move == 2 ) // 配置必須
        {
            if ( mTownScr.IsCategoryFirstItem( this ) )
            {
                return false;
            }
        }

        return true;
    }

    #endregion

    #endregion

    #region Enum

    /// <summary>
    /// Integer values stored in UserTownBuilding.Status. TObjInit also writes -1, outside this
    /// enum, for a record whose Level arrived as -1.
    /// </summary>
    public enum BuildingStatus
    {
        BUILDING_STATUS_CONSTRUCTION = 0,   // 建築中
        BUILDING_STATUS_COMPLETE,           // 建築済み
        BUILDING_STATUS_KEEP,               // 倉庫
    };

    /// <summary>
    /// Top-level state kept in mPhase0; MovePhase runs one handler per value each frame. Every
    /// SetPhase call also resets the sub-steps mPhase1 and mPhase2, to 0 unless other values are
    /// given.
    /// </summary>
    public enum TownPhase
    {
        INIT,
        STANDBY,

        MOVE,
        SELECT_ACT,
        CONSTRUCT,

        GET_RESOURCE,
        DEMO_COMBINATION_REMOVE,        // for demo 結合削除
    };

    //街効果用.
    public enum TownEffectParam
    {
        TOWN_EFFECT_PARAM_OFFENSE = 0,
        TOWN_EFFECT_PARAM_DEFENSE,
        TOWN_EFFECT_PARAM_TECHNIQUE,
        TOWN_EFFECT_PARAM_STAMINA,
        TOWN_EFFECT_PARAM_SPEED,
        TOWN_EFFECT_PARAM_POWER,

        TOWN_EFFECT_PARAM_MAX,
    }

    //街効果用.
    public enum TownEffectPosition
    {
        TOWN_EFFECT_POSITION_GK = 0,
        TOWN_EFFECT_POSITION_DF,
        TOWN_EFFECT_POSITION_MF,
        TOWN_EFFECT_POSITION_FW,

        TOWN_EFFECT_POSITION_MAX,
    }

    /// <summary>
    /// Chooses the DOTween punch in SetPunch. OBJ_REMOVE additionally shrinks the model to zero
    /// once the punch ends.
    /// </summary>
    public enum PunchType
    {
        OBJ_TAP = 0,            // 軽くタッチ
        OBJ_COMPLATE,           // 完成時
        OBJ_REMOVE,             // 結合再配置
    }


    const int TOBJBUILD_COMPLATE_WAIT = 2;

    #endregion

    #region Memver
    //---------------------------------------------------------
    // ユーザー建物情報
    private Soccer.Common.UserTownBuildingModel.Param mUserTownBuilding;
    // マスター建物情報
    private Soccer.Common.TownBuildingModelAbstract.Param mTownBuilding;
    // レベル情報
    private Soccer.Common.TownBuildingLevelModel.Param mTownBuildingLevel;
    // 次のレベルのレベル情報
    private Soccer.Common.TownBuildingLevelModel.Param mTownBuildingLevelNext;
    // この建物の位置情報
    Grid mPos = new Grid();
    /// <summary>
    /// Grid the object stood on when a move began, copied in TObjMoveCtrl step 0; SetMoveCancel
    /// restores it.
    /// </summary>
    Grid mPrevPos = new Grid();
    /// <summary>
    /// Result of Town.IsBuild for the current position. It is refreshed on entering standby and
    /// every frame while moving, and TObjMoveCtrl step 3 sends a build or move request only when it
    /// is true.
    /// </summary>
    bool mIsBuildable;

    // モデルゲームオブジェクト    
    GameObject mMdlGo;

    Town mTownScr;
    TownCamera mCamScr;

    // 街の状態取得用
    TownCtrlState mState;


    // 選択状態仮値
    bool mIsSelectTmp;
    // 選択状態
    bool mIsSelected;
    // 選択信号
    bool mIsSelectTrig;

    // 移動操作中
    bool mIsMoveSelect;
    // 移動中か
    bool mIsMoveNow;

    // 新規追加かどうか
    bool mIsNewItem;

    // 建物保管を動かすときに立つ。街きせかえの時に使う
    bool mIsBuildInStore;

    // 吹き出しチェックフラグ.
    bool mIsCheckBalloon;

    // 建設待機状態(拡張ダイアログ表示中とか)
    bool mIsBuildWait;

    // タップメッセージが表示を操作.カメラと建物の距離で変化
    float mCurrCameraObjScale = 1.0f;
    // 吹き出し表示を操作.
    int mCameraObjScaleStep;

    // 結合建設中
    bool mIsCombinationBuild;


    // 選択中に次の選択を受け付けるスイッチ
    bool mSelectChangeAble = true;
    /// <summary>
    /// One-frame delayed copy of mSelectChangeAble. FlagCheck sets it false for the frame after any
    /// code cleared mSelectChangeAble, then re-arms mSelectChangeAble, so code must clear it every
    /// frame to keep selection changes blocked.
    /// </summary>
    bool mSelectChangeAbleTrig;
    
    // 木が押されたときのパンチ
    bool mPunchNow;

    /// <summary>
    /// Failsafe countdown for mPunchNow. It decreases only on SetPunch calls made while a punch is
    /// still flagged.
    /// </summary>
    float mPunchOffTimer;

    // モデルが変わったか
    bool mModelChanged = true;

    //---------------------------------------------------------
    // ステート
    [SerializeField]
    TownPhase mPhase0;

    //------
    [SerializeField]
    int mPhase1;
    //------
    [SerializeField]
    int mPhase2;
    //------

    //タイマー汎用.
    [SerializeField]
    float mTimer1;

    //再度選択できるようになるまでの残り時間.
    float mReselectWait;

    //---------------------------------------------------------
    TownBalloonPanel mBlnScr;
    // デバッグ表示文字列
    [SerializeField]
    string debugString = string.Empty;

    // 建設開始音抑制用.
    bool mNoBuildSound;
    // 土地レベル
    int mLandLevel = 1;
    // 基準オフセット位置
    Vector3 mCtrlOffset = Vector3.zero;
    // 建築サウンド用に一つ前の座標保存.
    Grid mOldGrid = new Grid();
    // 選択開始時のスケールを記憶する.
    float mObjSel_Scale;


    // 売上げ金表示.
    int mCoinBlnCheckStep;
    // 売上げ金表示再チェックまでの時間.
    float mCoinBlnRecheckInterval;

    // デモ用結合削除演出ウエイト.
    float mDemoCombinationRemoveWait;
    // デモ用結合削除演出エフェクト.
    GameObject mDemoCmbEffGo;
    // デモ用結合削除演出エフェクト.
    ParticleSystem mDemoEffPs;

    #endregion

    #region colMethod

    /// <summary>
    /// Looks up the town controller and the camera by GameObject name. If either object is missing,
    /// Find returns null and GetComponent throws, so both must exist before any TownObj wakes.
    /// </summary>
    void Awake()
    {
        GameObject goBase = GameObject.Find( "TownBase" );
        mTownScr = goBase.GetComponent<Town>();

        goBase = GameObject.Find( "TownCamera" );
        mCamScr = goBase.GetComponent<TownCamera>();
    }

    #endregion

    #region MonoMethod

    // Update is called once per frame
    void Update()
    {
        // 街制御用ステートの取得
        mState = mTownScr.GetCtrlState();

        // The order matters. FlagCheck commits the selection requested through IsSelect before the
        // phase handler reads IsSelected, IsUnselected and mIsSelectTrig. Flags that handlers
        // clear during this frame reach FlagCheck only on the next frame.
        FlagCheck();
        MovePhase();
        CameraObjScaleCheck();
    }

    #endregion

    #region PbiMethod

    /// <summary>
    /// Step 1 scales the model down as the camera comes closer than tapMsgTownObjHideStartDist, and
    /// step 2 grows it back to 1 at tapMsgTownObjReturnSpeed per second. Step 0 leaves the scale
    /// alone; steps 1 and 2 dereference mMdlGo.
    /// </summary>
    void CameraObjScaleCheck()
    {
        switch ( mCameraObjScaleStep )
        {
            case 0:
                break;
            case 1: // 縮尺変化中
                {
                    float dist = (gameObject.transform.position - mCamScr.transform.position).magnitude;
                    // Beyond the start distance the scale is not recomputed, and the last value is
                    // reapplied. Example with start 10 and end 2: at distance 8, 8 - 2 = 6 is not
                    // below 2, so the scale becomes 6 / (10 - 2) = 0.75. At distance 3, 3 - 2 = 1
                    // is below 2, so the scale becomes 0.
                    if ( dist < mTownScr.TownConfig.tapMsgTownObjHideStartDist )
                    {
                        dist -= mTownScr.TownConfig.tapMsgTownObjHideEndDist;
                        if ( dist < mTownScr.TownConfig.tapMsgTownObjHideEndDist )
                        {
                            mCurrCameraObjScale = 0.0f;
                        }
                        else
                        {
                            mCurrCameraObjScale = dist / ( mTownScr.TownConfig.tapMsgTownObjHideStartDist - mTownScr.TownConfig.tapMsgTownObjHideEndDist );
                        }
                    }
                    mMdlGo.transform.localScale = new Vector3( mCurrCameraObjScale, mCurrCameraObjScale, mCurrCameraObjScale );
                }
                break;
            case 2:
                {
                    mCurrCameraObjScale += mTownScr.TownConfig.tapMsgTownObjReturnSpeed * Time.deltaTime;
                    // Once the scale passes 1 it is clamped and the step returns to 0. Distance
                    // scaling then stays off until CameraObjScaleEnable(true) is called again.
                    if ( 1.0f < mCurrCameraObjScale )
                    {
                        mCurrCameraObjScale = 1.0f;
                        mCameraObjScaleStep = 0;
                    }
                    mMdlGo.transform.localScale = new Vector3( mCurrCameraObjScale, mCurrCameraObjScale, mCurrCameraObjScale );
                }
                break;
        }
    }

    /// <summary>
    /// カメラとの距離でモデルを小さくしたり戻したりするタイミング
    /// </summary>
    /// <param name="">enable 小さくするならtrue。戻すならfalse。</param>
    public void CameraObjScaleEnable( bool enable )
    {
        if ( enable )
        {
            mCameraObjScaleStep = 1;
        }
        else
        {
            mCameraObjScaleStep = 2;
        }
    }

    /// <summary>
    /// カメラとの距離
    /// </summary>
    /// <param name="">distance</param>
    public float GetCameraDist()
    {
        return ( gameObject.transform.position - mCamScr.transform.position ).magnitude;
    }

    #endregion

    #region Method

    //--------------------------------------------------------
    // セット、アンセット信号管理化

    void FlagCheck()
    {
        // mIsSelectTrig is true for exactly one Update after the requested selection differs from
        // the committed one. IsSelected and IsUnselected report this as a rising or a falling
        // edge.
        mIsSelectTrig = false;
        if ( mIsSelectTmp != mIsSelected )
        {
            mIsSelectTrig = true;
            mIsSelected = mIsSelectTmp;
        }

        // mSelectChangeAbleTrig ends up false only when some code set mSelectChangeAble to false
        // since the last check; mSelectChangeAble is then reset to true.
        mSelectChangeAbleTrig = true;
        if ( !mSelectChangeAble )
        {
            mSelectChangeAbleTrig = false;
            mSelectChangeAble = true;
        }
    }

    #endregion

    #region PublicMethod

    /// <summary>
    /// DBパラメータの設定とパラメータ更新
    /// </summary>
    public void UpdateDbParam( Soccer.Common.UserTownBuildingModel.Param param )
    {
        // Replaces the whole record reference, then reloads the master row by BuildingId and the
        // level rows for Level and Level + 1. TownBuilding, TownBuildLevelParam and
        // TownBuildLevelParamNext therefore follow the last record passed here.
        mUserTownBuilding = param;

        mTownBuilding = mTownScr.GetBuildingParam( param.BuildingId );
        mTownBuildingLevel = GetLevelBuiding( param.Level );

        mTownBuildingLevelNext = GetLevelBuiding( param.Level + 1 );
    }

    /// <summary>
    /// 現在のマップ情報から座標を設定
    /// </summary>
    public void UpdatePosition()
    {
        // Places the transform at the footprint centre: half the footprint in world units is added
        // to the grid corner from Grid.ToWorldPosXZ, less 0.3 on X and Z, at a fixed height of
        // 0.1. For a 2 x 3 building that adds ONE_GRID_WIDTH - 0.3 on X and 1.5 * ONE_GRID_HEIGHT
        // - 0.3 on Z.
        Vector3 basePos = Grid.ToWorldPosXZ( mPos, true );

        this.transform.position = new Vector3(
            basePos.x + ( Grid.ONE_GRID_WIDTH * mTownBuilding.GridX ) / 2.0f - 0.3f,
            0.1f,
            basePos.z + ( Grid.ONE_GRID_HEIGHT * mTownBuilding.GridZ ) / 2.0f - 0.3f );
    }

    /// <summary>
    /// 有効なレベルを取得。建設中出ないなら
    /// </summary>
    /// <returns></returns>
    public int GetValidLevel()
    {
        // The effective level excludes a level still being built. A first build (Level 1 or less,
        // under construction) gives -1. An upgrade in progress gives the previous level, so Level
        // 3 under construction gives 2. Any other status gives Level itself.
        if ( UserTownBuilding.Level <= 1 && UserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION )   // 初期からレベル上げ実行なら
        {
            return -1;
        }
        else if ( UserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION )  // 建築中なら
        {
            return mUserTownBuilding.Level - 1;
        }

        return mUserTownBuilding.Level;
    }

    /// <summary>
    /// 現在有効なレベル時のレベルパラメータを取得
    /// </summary>
    /// <returns></returns>
    public Soccer.Common.TownBuildingLevelModel.Param GetValidTownBuildLevelParam()
    {
        // -1 means no level is finished yet, so there is no level row to look up and the caller
        // gets null.
        int level = GetValidLevel();
        if ( level == -1 )
        {
            return null;
        }

        return mTownScr.GetBuildingLevelParam( mUserTownBuilding.BuildingId, level );
    }


    /// <summary>
    /// フォロワー数を取得
    /// </summary>
    /// <returns></returns>
    public int GetFollowUpCount()
    {
        int level = GetValidLevel();

        if ( level == -1 )
        {
            return 0;
        }

        // Scales linearly with the effective level. FollowUpNumByLevel 5 at a finished Level 3
        // gives 15, during the upgrade to Level 3 it gives 2 * 5 = 10, and during a first build it
        // gives 0.
        return level * mTownBuilding.FollowUpNumByLevel;
    }

    /// <summary>
    /// ユーザー数を取得
    /// </summary>
    /// <returns></returns>
    public int GetPersonUpCount()
    {
        int level = GetValidLevel();
        if ( level == -1 )
        {
            return 0;
        }

        // Same rule as GetFollowUpCount, using PersonUpNumByLevel.
        return level * mTownBuilding.PersonUpNumByLevel;
    }

    /// <summary>
    /// 決定する処理
    /// </summary>
    public void SetBuildOk()
    {
        // Restores the tappable layer, which move mode replaced with TownObjSelect.
        TransformTool.SetLayerNo( transform, (int)Layer.Mask.Town3dButton );

        // Only a newly placed item can go to CONSTRUCT. One from storage or one already complete
        // is set down in STANDBY, while a fresh purchase starts its construction display. A
        // building that was only moved always returns to STANDBY.
        if ( mIsNewItem )
        {
            if ( mIsBuildInStore )
            {
                SetPhase( TownPhase.STANDBY );
            }
            else if ( mUserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_COMPLETE )
            {
                SetPhase( TownPhase.STANDBY );
            }
            else
            {
                SetPhase( TownPhase.CONSTRUCT );
            }
        }
        else
        {
            SetPhase( TownPhase.STANDBY );
        }

        // Writes the chosen grid back into the local record, so later InitObj or UpdatePosition
        // calls use the confirmed spot.
        mUserTownBuilding.PosX = mPos.x;
        mUserTownBuilding.PosZ = mPos.z;

        mIsNewItem = false;

        // Deselects through the town and ends move mode. IsTreasureToucheEnable is restored here
        // and in each cancel path.
        mTownScr.SelectTownObject( null, 0.0f );

        mIsMoveSelect = false;
        mTownScr.IsTreasureToucheEnable = true;
    }
    /// <summary>
    /// 建物購入をキャンセルする
    /// </summary>
    /// <param name="onError"></param>
    public void SetBuildCancel( System.Action onSuccess, System.Action onError )
    {
        // When this callback runs, SetReqBuildCancel may already have replaced mUserTownBuilding
        // with the server's record (when Level was above 1). The checks below therefore see the
        // post-cancel data.
        SetReqBuildCancel(
            () =>
            {
                mTownScr.SelectTownObject( null, 0.0f );
                mIsMoveSelect = false;
                mTownScr.IsTreasureToucheEnable = true;

                // A first build being cancelled has nothing to revert to, so the object is
                // removed. Otherwise the level model is reloaded, and STANDBY is set and onSuccess
                // called only after that load.
                if ( mUserTownBuilding.Level == 1 && mUserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION )
                {
                    mTownScr.RemoveObject( this );
                    onSuccess();
                }
                else
                {
                    SwitchMdl( 2, () =>
                    {
                        SetPhase( TownPhase.STANDBY );
                        onSuccess();
                    } );
                }
            },
            () =>
            {
                onError();
            } );
    }

    /// <summary>
    /// 配置中の移動をキャンセル
    /// </summary>
    public void SetMoveCancel()
    {
        // A new item has no earlier place, so it is removed. A moved building goes back to
        // mPrevPos, saved when the move started, and the camera returns to normal framing.
        mTownScr.SelectTownObject( null, 0.0f );
        mIsMoveSelect = false;
        mTownScr.IsTreasureToucheEnable = true;

        if ( IsNewItem )
        {
            mTownScr.RemoveObject( this );
        }
        else
        {
            mPos.Set( mPrevPos );
            UpdatePosition();
            mCamScr.SetCamera( TownCamera.CamStep.NORMAL );

            SetPhase( TownPhase.STANDBY );
        }
    }

    /// <summary>
    /// レベルアップ中断をリクエスト
    /// </summary>
    public void SetReqLevelUp( System.Action onSuccess, System.Action onError )
    {
        // Deselects before the request, so no selection stays on this object while the reply is
        // pending.
        mTownScr.SelectTownObject( null, 0.0f );

        AjaxTownController.LevelUp.Action(
            UserTownBuilding.Id,
            false,
            0,
            result =>
            {
                // アイテム情報更新
                for ( int i = 0; i < mTownScr.mUserItems.Count; i++ )
                {
                    // Only entries already in mUserItems with a matching ItemId are replaced.
                    // Updated items that the town list does not hold are not added, and entries
                    // absent from the result keep their values.
                    UserItemModelAbstract.Param u = result.updatedUserItems.Find( ui => ui.ItemId == mTownScr.mUserItems[i].ItemId );
                    if ( u != null )
                    {
                        mTownScr.mUserItems[i] = u;
                    }
                }

                // The server's record sets the new level parameters first. The town's copy and the
                // user totals are then refreshed before the phase change shows construction.
                UpdateDbParam( result.userTownBuilding );
                mTownScr.UpdateLocalUserTownBuilding( result.userTownBuilding );

                mTownScr.UpdateUser( result.user );
                SetPhase( TownPhase.CONSTRUCT );

                onSuccess();
            },
            error =>
            {
                onError();
            } );
    }

    /// <summary>
    /// 建設 移動のキャンセル通信
    /// </summary>
    /// <param name="success"></param>
    /// <param name="onError"></param>
    public void SetReqBuildCancel( System.Action success, System.Action onError )
    {
        AjaxTownController.Cancel.Action(
            (int)mUserTownBuilding.Id,
            ( result ) =>
            {
                // After a successful cancel, an upgrade (Level above 1) takes the server's record,
                // and a first build under construction is dropped from the town's local list. Any
                // other state keeps its data, and success runs in all three cases; errors only
                // forward to onError.
                if ( 1 < mUserTownBuilding.Level )
                {
                    UpdateDbParam( result.userTownBuilding );
                    mTownScr.UpdateLocalUserTownBuilding( result.userTownBuilding );
                }
                else if ( mUserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION )
                {
                    mTownScr.RemoveLocalUserTownBuilding( result.userTownBuilding );
                }

                success();
            },
            ( error ) =>
            {
                onError();
            } );
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    public void SetReqBuildNowByDia( System.Action onSuccess, System.Action onError )
    {
        UI_ConfirmDiaGachaDialog dlg = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDiaGachaDialog>( ResourceInfo.UI.GachaDialog.CreateConfirmDiaGachaDialog(), true );
        // The price shown and passed to the dialog is NeedDia of the current level row, read once
        // when the dialog is made.
        int use_dia = mTownBuildingLevel.NeedDia;

        dlg.ChangeTitle( "建設確認" );
        dlg.ChangeOKButtonText( "建設する" );
        // OK hands the purchase to the town script. IsBuildWait stops TObjMoveCtrl from reacting
        // to touches while the request is pending, and IsCompleteDemoNow is raised for the wait.
        dlg.okCallback = () =>
        {
            dlg.Close();
            IsBuildWait = true;
            mTownScr.IsCompleteDemoNow = true;
            mTownScr.SelectTownObject( null, 0.0f );
            mTownScr.SendRequestBuildByDia(
                this, () =>
                {
                    // SetBuildOk settles position and selection but may choose STANDBY, so
                    // CONSTRUCT is forced afterwards to start the construction display.
                    SetBuildOk();
                    SetPhase( TownPhase.CONSTRUCT );
                    IsBuildWait = false;
                    onSuccess();

                }, () =>
                {
                    // On failure the placement is undone: a new item is removed, a moved one goes
                    // back to its last grid, and the town menu is reopened.
                    IsBuildWait = false;
                    mTownScr.IsCompleteDemoNow = false;
                    SetMoveCancel();
                    UI_TownMenuDialog.Create();
                    onError();
                } );

        };

        dlg.cancelCallback = () => {
            IsBuildWait = false;
            mTownScr.IsCompleteDemoNow = false;
            SetMoveCancel();
            UI_TownMenuDialog.Create();
            dlg.Close();
        };

        // The dialog is initialised and opened only after the user model arrives, so its balance
        // shows the fetched Gold value.
        ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get( ( model ) =>
        {
            dlg.Init( "<color=red>Jダイヤ" + use_dia + "個</color>で\n建設しますか？", model.ext.Gold, use_dia );
            dlg.Open();
        }, false );
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    public void SetReqLevelUpByDia( UI_TownObjInfoDialog tarDlg, System.Action onSuccess )
    {
        UI_ConfirmDiaGachaDialog dlg = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDiaGachaDialog>( ResourceInfo.UI.GachaDialog.CreateConfirmDiaGachaDialog(), true );
        int use_dia = mTownBuildingLevel.NeedDia;

        dlg.ChangeTitle( "レベルアップ確認" );
        dlg.ChangeOKButtonText( "レベルアップ" );
        dlg.okCallback = () =>
        {
            // The balance check uses the locally cached user model without a request. With too
            // little, the confirm dialog stays open and the shop flow starts.
            UserModel.Param userParam = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
            if ( userParam.ext.Gold < use_dia )
            {
                ShowBuyDiaDialog( userParam.ext.Gold, use_dia, () =>
                {
                    // After the shop closes, the user model is fetched again, and both this dialog
                    // and the info dialog get the new Gold so the player can press OK again.
                    ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get( ( model2 ) =>
                    {
                        dlg.setPossesion( model2.ext.Gold );

                        UI_TownObjInfoDialog.UpdateCostCurrent( tarDlg, model2.ext.Gold );
                    }, false );
                } );
            }
            else
            {
                // With enough diamonds the dialog closes, selection is cleared with 1.5 as
                // SelectTownObject's second argument, and the menu is recreated before the request
                // is sent. Failure only lowers IsCompleteDemoNow.
                dlg.Close();
                mTownScr.IsCompleteDemoNow = true;
                mTownScr.SelectTownObject( null, 1.5f );

                UI_TownMenuDialog.Create();

                mTownScr.SendRequestLevelupByDia(
                    this, () =>
                    {
                        SetPhase( TownPhase.CONSTRUCT );
                        onSuccess();
                    }, () =>
                    {
                        mTownScr.IsCompleteDemoNow = false;
                    } );
            }
        };

        dlg.cancelCallback = () => {
            dlg.Close();
        };

        ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get( ( model ) =>
        {
            dlg.Init( "<color=red>Jダイヤ" + use_dia + "個</color>で\nレベルアップしますか？", model.ext.Gold, use_dia );
            dlg.Open();
        }, false );
    }

    /// <summary>
    /// ダイヤ不足が通知された時呼ばれる
    /// </summary>
    /// <param name="dia"></param>
    public void ShowBuyDiaDialog( int dia, int needDia, Action onClose )
    {
        // Asks with the translated GACHA_BUY_DIA_CHECK text filled with the held and needed
        // amounts. Only Yes opens the diamond shop, and onClose runs when that shop closes, not
        // when No is chosen.
        string message = Singleton<TextManager>.I.Translate( Lang.GACHA_BUY_DIA_CHECK, dia, needDia );
        Singleton<UIManager>.I.UIDialog.ShowYesNo(
            message,
            () =>
            {
                UI_ShopDiamondDialog dlg = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>( ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true );
                dlg.onClose += () =>
                {
                    onClose();
                };
                dlg.Open();
            },
            null );
    }

    /// <summary>
    /// Sends the completion request with true as its second argument, where SetReqComplete passes
    /// false. On success the town's level-up handling runs for this object; on failure the demo
    /// flag is lowered.
    /// </summary>
    public void SetReqCompleteByDia()
    {
        mTownScr.SelectTownObject( null, 0.0f );
        mTownScr.IsCompleteDemoNow = true;

        mTownScr.SendRequestComplate( this, true, () =>
         {
             mTownScr.CallLvupTObj( this );
         }, () =>
         {
             mTownScr.IsCompleteDemoNow = false;
         } );
    }

    /// <summary>
    /// 完成時間にダイヤを使う
    /// </summary>
    public void SetReqComplete( System.Action onSuccess, System.Action onError )
    {
        mTownScr.SelectTownObject( null, 0.0f );
        mTownScr.IsCompleteDemoNow = true;

        // Status 1 is BUILDING_STATUS_COMPLETE: no request is sent, the placement is confirmed
        // locally, and the level-up handling and onSuccess run at once. Other statuses go to the
        // server, and a failure lowers IsCompleteDemoNow before onError.
        if ( UserTownBuilding.Status == 1 )  // 倉庫から
        {
            SetBuildOk();
            mTownScr.CallLvupTObj( this );
            onSuccess();
        }
        else
        {
            mTownScr.SendRequestComplate(
                this,
                false,
            () =>
            {
                mTownScr.CallLvupTObj( this );
                onSuccess();
            }, () =>
            {
                mTownScr.IsCompleteDemoNow = false;
                onError();
            } );
        }
    }

    /// <summary>
    /// 倉庫へ移動
    /// </summary>
    public void SetReqKeep()
    {
        // On success the town's maximum money, follower and card values and its bonus parameters
        // are replaced with those in the response. The object is then deselected and removed.
        // Errors are ignored, leaving the building in place.
        AjaxTownController.Keep.Action(
            UserTownBuilding.Id,
            ( result ) =>
            {
                // 常設ボーナスの更新
                mTownScr.mMaxTownMoney = result.maxTownMoney;
                mTownScr.mMaxFollowNum = result.maxFollowNum;
                mTownScr.mMaxCardNum = result.maxCardNum;
                mTownScr.mTownBonusParams = result.townParams;

                mTownScr.UpdateLocalUserTownBuilding( result.userTownBuilding );

                mTownScr.SelectTownObject( null, 0.0f );
                mIsMoveSelect = false;
                mTownScr.IsTreasureToucheEnable = true;

                mTownScr.RemoveObject( this );
            },
            ( error ) =>
            {
            } );
    }

    public bool IsCombinationBuild { get { return mIsCombinationBuild; } }

    public void SetMoveStart( bool isCombinationBuild = false )
    {
        // Clears the camera's build target; TObjMoveCtrl points it at this object when the move
        // actually begins. mIsMoveSelect is picked up by TObjStandBy or TObjSelect, which switch
        // to MOVE.
        mCamScr.SetDistBuild( null );

        mIsMoveSelect = true;

        mIsCombinationBuild = isCombinationBuild;
    }

    /// <summary>
    /// 名前の変更をリクエスト
    /// </summary>
    /// <param name="name"></param>
    /// <param name="onSuccess"></param>
    public void SetReqChangeName( string name, System.Action<UserTownBuildingModel.Param> onSuccess )
    {
        // Errors are ignored. On success the town's copy is replaced first, and onSuccess then
        // receives the updated record.
        AjaxTownController.StadiumName.Action(
            UserTownBuilding.Id,
            name,
            ( result ) =>
            {
                mTownScr.UpdateLocalUserTownBuilding( result.userTownBuilding );
                onSuccess( result.userTownBuilding );
            },
            ( error ) =>
            {
            } );
    }

    /// <summary>
    /// 建設物のオブジェクト名からサイズ取得
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Grid MakeSizeFromName( string name )
    {
        // Reads the footprint from the last underscore-separated part of a name, ignoring anything
        // from '(' on. For example, "Shop_3x4(Clone)" gives "3x4(Clone)", then "3x4", then x = 3
        // and z = 4. A part without 'x' throws IndexOutOfRangeException, and non-digits make
        // int.Parse throw FormatException.
        Grid ret = new Grid();

        string[] sp = name.Split( '_' ); // _で分割

        sp = sp[sp.Length - 1].Split( '(' ); // (で分割
        sp = sp[0].Split( 'x' );

        ret.x = int.Parse( sp[0] );
        ret.z = int.Parse( sp[1] );

        return ret;
    }

    /// <summary>
    /// レベルパラメータを探す
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public Soccer.Common.TownBuildingLevelModel.Param GetLevelBuiding( int level )
    {
        return mTownScr.GetBuildingLevelParam( mUserTownBuilding.BuildingId, level );
    }
    public Soccer.Common.TownBuildingLevelModel.Param GetCurrLevelBuilding() // 現在のレベルのパラメータ
    {
        return GetLevelBuiding( mUserTownBuilding.Level );
    }

    public Soccer.Common.TownBuildingModelAbstract.Param GetCurrBuildingModel() // 現在のマスタパラメータ
    {
        return mTownScr.GetBuildingParam( mUserTownBuilding.BuildingId );
    }


    //選択中の選択を受け付けるかどうか.
    public bool IsSelectChangeAble()
    {
        // False only during the frame after some phase handler cleared mSelectChangeAble; see
        // FlagCheck.
        return mSelectChangeAbleTrig;
    }

    /// <summary>
    /// 建設にかかる残り分を砂時計1秒ごとの容量を元に結晶数に変換
    /// </summary>
    /// <returns></returns>
    public int GetBuildCompleteNeedCrystal()
    {
        // A rate of zero or less would divide by zero, so a fixed 1000 is returned instead.
        if ( mTownScr.mCompleteCrystalPerSecond <= 0 )
        {
            return 1000;
        }

        // A building not yet placed is priced on the full Level 1 build time, plus one.
        if ( mIsNewItem ) // 新規建物なら
        {
            return ( GetLevelBuiding( 1 ).BuildTime / mTownScr.mCompleteCrystalPerSecond ) + 1;
        }

        int crystal = 0;
        // Remaining seconds are divided by the seconds one crystal covers, and one is added, so
        // any positive remainder costs at least 1. For example, 125 seconds at 60 per crystal
        // gives 2 + 1 = 3, while an end time already reached gives 0.
        long remain = mUserTownBuilding.BuildEndAt - GetOffsetTime();
        if ( 0 < remain )
        {
            crystal = ( (int)( remain / mTownScr.mCompleteCrystalPerSecond ) ) + 1;
        }

        return crystal;
    }

    /// <summary>
    /// 次のレベルのビルド時間
    /// </summary>
    /// <returns></returns>
    public Soccer.Common.TownBuildingLevelModel.Param GetTownBuildingLevelParamNext()
    {
        Soccer.Common.TownBuildingLevelModel.Param param = mTownScr.GetBuildingLevelParam( mUserTownBuilding.BuildingId, mUserTownBuilding.Level + 1 );

        return param;
    }

    /// <summary>
    /// Building別に見た目の大きさの比率を持たせる。
    /// </summary>
    /// <returns></returns>
    public int GetObjSize()
    {
        // Size class from the footprint cell count: 3 x 3 = 9 gives 0, 4 x 4 = 16 gives 1, and 5 x
        // 4 = 20 gives 2. AttachCollider uses it to make taller boxes for bigger sites.
        int gxz = mTownBuilding.gx * mTownBuilding.gz;
        if ( gxz <= 9 ) // 小
        {
            return 0;
        }
        else if ( gxz <= 16 ) // 中
        {
            return 1;
        }
        return 2; // 大
    }

    /// <summary>
    /// 触ると揺れるタイミングはここで設定する
    /// </summary>
    public void SetPunch( PunchType type )
    {
        // A new punch starts only when none is flagged, and the tween's OnComplete clears
        // mPunchNow. While one is flagged, each further call only counts down the 5 second
        // failsafe by the frame time, so the flag also clears once such calls span about 5
        // seconds.
        if ( mPunchNow == false )
        {
            mPunchOffTimer = 5.0f;
            mPunchNow = true;
            switch ( type )
            {
                case PunchType.OBJ_TAP:
                    mMdlGo.transform.DOPunchScale( new Vector3( 0.1f, -0.1f, 0.1f ), 0.2f, 2, 0.5f ).OnComplete( () => { mPunchNow = false; } );
                    break;
                case PunchType.OBJ_COMPLATE:
                    mMdlGo.transform.DOPunchScale( new Vector3( 0.1f, -0.5f, 0.1f ), 0.4f, 4, 0.5f ).OnComplete( () => { mPunchNow = false; } );
                    break;
                case PunchType.OBJ_REMOVE:
                    mMdlGo.transform.DOPunchScale( new Vector3( 0.1f, -0.5f, 0.1f ), 0.4f, 4, 0.5f ).OnComplete( () =>
                    {
                        // For removal, the model is scaled to zero after the punch, and mPunchNow
                        // stays set until that shrink ends.
                        mMdlGo.transform.DOScale( 0.0f, 0.3f ).OnComplete( () => { mPunchNow = false; } );
                    }
                    );
                    break;
            }
        }
        else
        {
            mPunchOffTimer -= Time.deltaTime;
            if ( mPunchOffTimer < 0.0f )
            {
                mPunchNow = false;
            }
        }
    }

    /// <summary>
    /// 当たり判定のアタッチ
    /// </summary>
    /// <param name="to"></param>
    public static void AttachCollider( TownObj to )
    {
        // Reuses an existing BoxCollider or adds one, then sizes it from the footprint and the
        // record's status.
        BoxCollider bc = to.gameObject.GetComponent<BoxCollider>();
        if ( bc == null )
        {
            bc = to.gameObject.AddComponent<BoxCollider>();
        }

        if ( to.UserTownBuilding.Status == 0 ) // 建築中のマンションのためのコリジョン調整
        {
            // A site still in construction status whose end time has passed gets a tall box,
            // centred at half its height and 80% of the footprint wide. For size class 1 that is
            // 3.6 + 0.3 = 3.9 high, with centre y at 1.95.
            if ( to.IsConstructEnd() )
            {
                float height = 3.6f + ( ( to.GetObjSize() ) * 0.3f );
                float xz = 0.8f;
                bc.center = new Vector3( 0.0f, height / 2, 0.0f );
                bc.size = new Vector3(
                    to.TownBuilding.GridX * Grid.ONE_GRID_WIDTH * xz,
                    height,
                    to.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT * xz );
            }
            else
            {
                // Otherwise the box spans the footprint minus the configured cut on X and Z, at
                // the configured height. It is shifted by minus half the cut, so the trimmed
                // amount comes off one side only.
                bc.center = new Vector3( -to.mTownScr.TownConfig.townObjTouchColliderCutXZ[0] / 2.0f, to.mTownScr.TownConfig.townObjTouchColliderHeight / 2.0f, -to.mTownScr.TownConfig.townObjTouchColliderCutXZ[1] / 2.0f );
                bc.size = new Vector3(
                    to.TownBuilding.GridX * Grid.ONE_GRID_WIDTH - to.mTownScr.TownConfig.townObjTouchColliderCutXZ[0],
                    to.mTownScr.TownConfig.townObjTouchColliderHeight,
                    to.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT - to.mTownScr.TownConfig.townObjTouchColliderCutXZ[1] );
            }
        }
        else
        {
            bc.center = new Vector3( -to.mTownScr.TownConfig.townObjTouchColliderCutXZ[0] / 2.0f, to.mTownScr.TownConfig.townObjTouchColliderHeight / 2.0f, -to.mTownScr.TownConfig.townObjTouchColliderCutXZ[1] / 2.0f );
            bc.size = new Vector3(
                to.TownBuilding.GridX * Grid.ONE_GRID_WIDTH - to.mTownScr.TownConfig.townObjTouchColliderCutXZ[0],
                to.mTownScr.TownConfig.townObjTouchColliderHeight,
                to.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT - to.mTownScr.TownConfig.townObjTouchColliderCutXZ[1] );
        }


        // レイヤーを変更する。全て変更しておかないと当たり判定が取れない
        Transform[] tfs = to.gameObject.GetComponentsInChildren<Transform>();
        // This runs after the box is sized and also replaces the Town layer that SwitchMdl gives
        // scaffold models.
        foreach ( Transform tf in tfs )
        {
            tf.gameObject.layer = (int)Layer.Mask.Town3dButton;
        }
    }


    /// <summary>
    /// オフセット時間込みの時間取得
    /// </summary>
    /// <returns>秒単位のオフセットされた時間</returns>
    public static long GetOffsetTime( long offsetSecond = 0 )
    {
        // Converts the server's current time to UTC and counts seconds since the Unix epoch,
        // truncated to long, then adds offsetSecond. BuildEndAt, BuildStartAt and RefreshedAt are
        // compared against this value.
        System.DateTime localTm = Singleton<DataManager>.I.TimeData.GetServerNow();         // サーバー時間を取得
        System.DateTime gmTm = new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );
        long offsetTm = (long)( localTm.ToUniversalTime() - gmTm ).TotalSeconds + offsetSecond;

        return offsetTm;
    }

    /// <summary>
    /// 購入時用モデルのみ建物位置の中心に合わせるために使用。
    /// </summary>
    /// <param name="go"></param>
    public static void AdjstObjectPosAndSize( GameObject go )
    {
        // 街の大きさに対してちょっと小さ目にする
        go.transform.localScale = OBJ_SCALE;
    }

    public static void MakeBillboard( TexturePacker texPack, Texture2D texBase, Texture2D texFlag, Texture2D texL0, Texture2D texL1, Texture2D texS0, Texture2D texS1 )
    {
        // Each texture that is not null is added to the packer at its own fixed fractional
        // coordinates; a null texture is skipped and its area stays empty. The base texture uses 0
        // and 1 on both axes.
        if ( texBase != null )
        {
            texPack.AddTex( texBase, 0.0f, 1.0f, 1.0f, 0.0f );
        }

        if ( texFlag != null )
        {
            texPack.AddTex( texFlag, 0.0f, 1.0f, 0.5f, 0.5f );
        }

        if ( texL0 != null )
        {
            texPack.AddTex( texL0, 0.5f, 0.5f, 1.0f, 0.375f );
        }

        if ( texL1 != null )
        {
            texPack.AddTex( texL1, 0.5f, 0.375f, 1.0f, 0.25f );
        }

        if ( texS0 != null )
        {
            texPack.AddTex( texS0, 0.5f, 0.25f, 0.75f, 0.125f );
        }

        if ( texS1 != null )
        {
            texPack.AddTex( texS1, 0.5f, 0.125f, 0.75f, 0.0f );
        }
    }



    public void Init( UserTownBuildingModel.Param userTownBuildParam, GameObject mdlGo )
    {
        // The record is stored before UpdateDbParam, which reads it. A supplied model is adopted
        // and placed at once; a null one leaves loading to the INIT phase, which checks mMdlGo.
        mUserTownBuilding = userTownBuildParam;
        UpdateDbParam( userTownBuildParam );

        if ( mdlGo != null )
        {
            mMdlGo = mdlGo;
            ModelInit( mMdlGo );
        }
    }

    /// <summary>
    /// モデルが変わったか
    /// </summary>
    public bool ModelChaged { get { return mModelChanged; } }
    /// <summary>
    /// Type 0 loads the construction scaffold and type 1 the completion model, both chosen by
    /// footprint size. Type 2 loads the model for the current level row's ModelId. The previous
    /// model is kept until the new one is set up, and is destroyed just before onLoadEnd runs.
    /// </summary>
    public void SwitchMdl( int mdlType, System.Action onLoadEnd = null )
    {
        GameObject oldMdl = mMdlGo;
        switch ( mdlType )
        {
            case 0:
                {
                    int sizeX = mTownBuilding.GridX;
                    int sizeZ = mTownBuilding.GridZ;
                    // mMdlGo is replaced synchronously from the cache, before textures are bound,
                    // so callers such as TObjInit can use it right after this call. ModelInit and
                    // the old model's removal wait for BindTexture.
                    string ab = AssetBundleInfo.Town.Construction( sizeX, sizeZ ).path;
                    mMdlGo = mTownScr.InstantiateFromCache( ab );

                    mTownScr.MatBinder.Set( () =>
                    {
                        mTownScr.MatBinder.BindTexture( ( ( success ) =>
                        {
                            // Scaffold models go on the Town layer here; AttachCollider later
                            // moves all children to Town3dButton.
                            TransformTool.SetLayerNo( mMdlGo.transform, (int)Layer.Mask.Town );

                            ModelInit( mMdlGo );
                            if ( oldMdl != null )
                            {
                                Destroy( oldMdl );
                            }

                            if ( onLoadEnd != null )
                            {
                                onLoadEnd();
                            }
                        } ) );
                    },
                        ab,
                        mMdlGo );
                }
                break;
            case 1:
                {
                    int sizeX = mTownBuilding.GridX;
                    int sizeZ = mTownBuilding.GridZ;
                    string ab = AssetBundleInfo.Town.Complete( sizeX, sizeZ ).path;
                    mMdlGo = mTownScr.InstantiateFromCache( ab );

                    mTownScr.MatBinder.Set( () =>
                    {
                        mTownScr.MatBinder.BindTexture( ( ( success ) =>
                        {
                            // The construction effect is parented to the new model and turned 90
                            // degrees about Y; a null effect is skipped.
                            GameObject effGo = mTownScr.CreateConstructEffect( sizeX, sizeZ );
                            if ( effGo != null )
                            {
                                TransformExtender.SetChild( mMdlGo, effGo, true );
                                effGo.transform.rotation *= Quaternion.Euler( 0, 90.0f, 0 );
                            }


                            ModelInit( mMdlGo );
                            if ( oldMdl != null )
                            {
                                Destroy( oldMdl );
                            }

                            if ( onLoadEnd != null )
                            {
                                onLoadEnd();
                            }
                        } ) );
                    },
                        ab,
                        mMdlGo );
                }
                break;

            case 2:
                {
                    // mModelChanged stays false while the level model loads. ModelChaged reports
                    // false to outside code until the load callback sets it back to true.
                    mModelChanged = false;
                    TownModelLoadModelAbstract.Param modelParam = mTownScr.GetTownModelLoadParam( mTownBuildingLevel.ModelId );
                    string path = modelParam.Path;

                    // The next level's row is handed to both loaders together with the current
                    // level's model path.
                    TownBuildingLevelModel.Param levelParam = mTownScr.GetBuildingLevelParam( mUserTownBuilding.BuildingId, mUserTownBuilding.Level + 1 );

                    // Building id 1 goes to the club house loader with the user's team id, using 1
                    // when the team id is 0. mMdlGo is replaced only in the callback, so the old
                    // model stays in use until loading ends.
                    if ( mUserTownBuilding.BuildingId == 1 ) // クラハウの場合
                    {
                        mTownScr.CheckABAndInstantiateClubHouse(
                            AssetBundleInfo.Town.Building( path ).path,
                            mTownScr.mUser.TeamId == 0 ? 1 : mTownScr.mUser.TeamId,
                            ( mdlGo ) =>
                            {
                                mMdlGo = mdlGo;

                                ModelInit( mMdlGo );
                                if ( oldMdl != null )
                                {
                                    Destroy( oldMdl );
                                }
                                if ( onLoadEnd != null )
                                {
                                    onLoadEnd();
                                }
                                mModelChanged = true;
                            },
                            levelParam );
                    }
                    else
                    {
                        string ab = AssetBundleInfo.Town.Building( path ).path;
                        mTownScr.CheckABAndInstantiateModel(
                            ab,
                        ( go ) =>
                        {
                            // Here mMdlGo switches before textures are bound, and
                            // AssingSpecialScript runs on it before ModelInit.
                            mMdlGo = go;

                            mTownScr.MatBinder.Set( () =>
                            {
                                mTownScr.MatBinder.BindTexture( ( ( success ) =>
                                {
                                    mTownScr.AssingSpecialScript( mMdlGo );

                                    ModelInit( mMdlGo );
                                    if ( oldMdl != null )
                                    {
                                        Destroy( oldMdl );
                                    }
                                    if ( onLoadEnd != null )
                                    {
                                        onLoadEnd();
                                    }
                                    mModelChanged = true;
                                } ) );
                            },
                                ab,
                                mMdlGo );
                        }, levelParam, true );
                    }
                }
                break;
        }
    }

    void ModelInit( GameObject mdl )
    {
        // Parents the model under this object at its position, activates it and names it Model. It
        // is then turned 180 degrees about Y and given OBJ_SCALE through AdjstObjectPosAndSize.
        mdl.transform.SetParent( this.transform );
        mdl.transform.position = this.transform.position;

        mdl.SetActive( true );
        mdl.name = "Model";

        mdl.transform.localRotation = Quaternion.Euler( 0, 180, 0 );

        AdjstObjectPosAndSize( mdl );
    }

    public void SetModelScaleY( float scale )
    {
        mMdlGo.transform.SetLocalScaleY( scale );
    }

    //------------------------------------------
    // 再度選択できるようになるまでの残り時間.
    public float ReselectWait { set { mReselectWait = value; } }
    /// <summary>
    /// MovePhase reduces mReselectWait every frame, and it may go negative, so the wait ends as
    /// soon as it falls to zero or below.
    /// </summary>
    public bool IsReselectWaitNow { get { return 0.0f < mReselectWait; } }

    void ShowLog()
    {
    }



    /// <summary>
    /// Always resets both sub-steps, so entering the same phase again restarts it from step 0
    /// unless phase1 or phase2 is given. mTimer1 is not reset.
    /// </summary>
    public void SetPhase( TownPhase phase, int phase1 = 0, int phase2 = 0 )
    {
        mPhase0 = phase;
        mPhase1 = phase1;
        mPhase2 = phase2;
    }

    void MovePhase()
    {
        mReselectWait -= Time.deltaTime;
        switch ( mPhase0 )
        {
            case TownPhase.INIT:
                TObjInit();
                break;
            case TownPhase.STANDBY:
                TObjStandBy();
                break;

            case TownPhase.MOVE:
                TObjMove();
                break;
            case TownPhase.SELECT_ACT:
                TObjSelect();
                break;
            case TownPhase.CONSTRUCT:
                TObjBuild();
                break;

            case TownPhase.GET_RESOURCE:
                TObjGetResource();
                break;

            case TownPhase.DEMO_COMBINATION_REMOVE:
                TObjDemoCombinationRemove();
                break;
        }
    }


    void TObjInit()
    {
        // Step 0 runs once and moves to step 1, which does nothing. The phase is left only through
        // the callbacks or branches below.
        switch ( mPhase1 )
        {
            case 0:
                mPhase1++;

                // A stored building is treated as new and placed from storage. A record with Level
                // -1 becomes Level 1 with Status -1, a marker outside BuildingStatus that routes
                // it into the placement branch below.
                if ( mUserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_KEEP ) // 店舗情報がない場合は倉庫
                {
                    mIsBuildInStore = true;
                    mIsNewItem = true;
                }
                else if ( mUserTownBuilding.Level == -1 ) // 店舗情報がない場合は再配置かつ更地化
                {
                    mUserTownBuilding.Level = 1;
                    mUserTownBuilding.Status = -1;
                    mIsNewItem = true;
                }
                else
                {
                    mIsNewItem = false;
                }

                UpdateDbParam( mUserTownBuilding );

                switch ( mUserTownBuilding.Status )
                {
                    // Both cases load the level model while 3D touches are blocked, then enter
                    // MOVE in move mode so the player places the building.
                    case -1:
                    case (int)BuildingStatus.BUILDING_STATUS_KEEP:
                        mTownScr.Set3dNoTouch( true, 0.1f );
                        SwitchMdl( 2, () =>
                        {
                            mTownScr.Set3dNoTouchASecond( 0.1f );
                            mIsMoveSelect = true;
                            InitObj();
                            SetPhase( TownPhase.MOVE );
                        } );
                        break;
                    case (int)BuildingStatus.BUILDING_STATUS_COMPLETE:
                        // A finished building loads a model only when Init did not supply one.
                        if ( mMdlGo == null )
                        {
                            SwitchMdl( 2, () =>
                            {
                                InitObj();
                                SetPhase( TownPhase.STANDBY );
                            } );
                        }
                        else
                        {
                            InitObj();
                            SetPhase( TownPhase.STANDBY );
                        }
                        break;
                    case (int)BuildingStatus.BUILDING_STATUS_CONSTRUCTION:
                        if ( mMdlGo == null )
                        {
                            // SwitchMdl(0) sets mMdlGo at once, so InitObj can run in the same
                            // frame while textures bind.
                            SwitchMdl( 0 );
                        }
                        InitObj();
                        mNoBuildSound = true;

                        // mNoBuildSound suppresses the unlock sound for the completion this object
                        // reaches after loading. If the end time has already passed, TObjBuild
                        // starts at step 2 with mTimer1 at 10, above that step's 0.5 threshold, so
                        // completion begins on the next frame.
                        if ( IsConstructEnd() ) // もう終わっていたら
                        {
                            mTimer1 = 10.0f;
                            SetPhase( TownPhase.CONSTRUCT, 2 );   // 終了待機
                        }
                        else
                        {
                            SetPhase( TownPhase.CONSTRUCT );
                        }
                        break;
                }

                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// 初期化後の作業
    /// </summary>
    void InitObj()
    {
        // モデルの再設定
        mMdlGo.name = "Model";
        // Needs mMdlGo set. The collider is sized before the position is updated, and the grid
        // position comes from the record's PosX and PosZ.
        mMdlGo.transform.localRotation = Quaternion.Euler( 0, 180, 0 );

        // 当たり判定初期化
        AttachCollider( this );

        // モデルの座標をゲームオブジェクトに設定
        mMdlGo.transform.SetParent( this.gameObject.transform );
        mMdlGo.transform.position = this.gameObject.transform.position;

        // 位置指定
        mPos.Set( mUserTownBuilding.PosX, mUserTownBuilding.PosZ );
        UpdatePosition();
    }

    /// <summary>
    /// 普通の時の処理
    /// </summary>
    void TObjStandBy()
    {
        switch ( mPhase1 )
        {
            // Runs once on entering STANDBY: makes the object tappable, refreshes buildability,
            // ends the moving flag and resets the model scale.
            case 0:
                TransformTool.SetLayerNo( transform, (int)Layer.Mask.Town3dButton );
                mIsBuildable = mTownScr.IsBuild( this );
                mIsMoveNow = false;
                mMdlGo.transform.localScale = OBJ_SCALE;
                mPhase1++;
                break;
            case 1:
                // Coin balloons are checked only in the player's own town.
                if ( Town.isFriendTownCurr == false )
                {
                    CoinBalloonCheck();
                }
                break;
        }

        // あまチケ回収吹き出しを押してたらマネー吹き出しチェック
        if ( mBlnScr != null )
        {
            // A tapped balloon and a request through IsCheckBalloon both lead to GET_RESOURCE. The
            // tap returns at once, so selection is not handled in the same frame.
            if ( mBlnScr.IsTouchTrig == true )
            {
                SetPhase( TownPhase.GET_RESOURCE );
                return;
            }
            if ( mIsCheckBalloon == true )
            {
                mIsCheckBalloon = false;
                SetPhase( TownPhase.GET_RESOURCE );
            }
        }

        // A fresh selection plays the tap sound and moves to SELECT_ACT. A fresh deselection
        // resets the scale to 1 and sets the model height to 0.05, undoing the selection's scale
        // and height changes.
        if ( IsSelected )
        {
            Singleton<SoundUtil>.I.CallSysSE_Town_TapBuilding();
            SetPhase( TownPhase.SELECT_ACT );
            return;
        }
        else if ( IsUnselected ) // 一個前に選択されていて今は選択されていない=今選択が外れたか
        {
            mMdlGo.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
            mMdlGo.transform.position = new Vector3( this.transform.position.x, 0.05f, this.transform.position.z );
        }

        // mIsMoveSelect, set by SetMoveStart, TObjSelect or TObjInit, sends the building to MOVE.
        if ( mIsMoveSelect ) // 移動開始
        {
            SetPhase( TownPhase.MOVE );
            return;
        }
    }

    /// <summary>
    /// 移動中
    /// </summary>
    void TObjMove()
    {
        // Buildability is refreshed every frame while moving, so step 3 of TObjMoveCtrl sees the
        // current spot.
        mIsBuildable = mTownScr.IsBuild( this );

        switch ( mPhase1 )
        {
            case 0:
                // Step 0 reads the land level used for the move limits and opens the move dialog
                // for the town's selected object.
                mLandLevel = mTownScr.GetLandLevel();
                UI_TownMoveDialog.Create( mTownScr.GetSelectTownObject() );
                mPhase1++;
                break;
            case 1:
                TObjMoveCtrl();
                break;
        }
    }

    /// <summary>
    /// 移動操作
    /// </summary>
    void TObjMoveCtrl()
    {
        // Clearing this every frame keeps IsSelectChangeAble false for the whole move; see
        // FlagCheck.
        mSelectChangeAble = false;

        switch ( mPhase2 )
        {
            // Step 0 prepares the move once. It drops any balloon, puts the object on the
            // TownObjSelect layer and has the camera follow it. It also saves the start grid for
            // cancel and the sound check, shrinks and lifts the model, and sets the touch offset
            // to half the footprint.
            case 0:
                // 吹き出し削除
                if ( mBlnScr != null )
                {
                    mBlnScr.SetDestroy();
                    mBlnScr = null;
                }

                // 移動対象を持つまでの画面移動
                TransformTool.SetLayerNo( transform, (int)Layer.Mask.TownObjSelect );

                mCamScr.SetDistBuild( this.gameObject );
                mPrevPos.Set( mPos );

                mOldGrid.Set( mPos );

                mMdlGo.transform.localScale = new Vector3( 0.8f, 0.8f, 0.8f );
                mMdlGo.transform.position = new Vector3( this.transform.position.x, 0.2f, this.transform.position.z );

                mCtrlOffset.x = mTownBuilding.GridX / 2.0f;
                mCtrlOffset.z = mTownBuilding.GridZ / 2.0f;
                mPhase2++;
                break;
            // Step 1 waits for a press that hits this object, and does nothing while IsBuildWait
            // is set during a pending purchase.
            case 1: // 建物に触れるまで待機
                // 触れないうちは移動アップにも入らない
                if ( IsBuildWait == true )
                {
                    break;
                }

                if ( mState.isDown )
                {
                    if ( mTownScr.IsTouchTownObj( this ) )
                    {
                        mIsMoveNow = true;
                        mCamScr.SetCamera( TownCamera.CamStep.EDIT );
                        mPhase2++;
                    }
                }
                break;
            case 2:
                // Step 2 follows the finger; releasing ends the drag and goes to step 3.
                if ( !mState.isTch ) // 触り終わった
                {
                    mCamScr.SetCamera( TownCamera.CamStep.NORMAL );
                    mIsMoveNow = false;
                    mPhase2++;
                }
                else
                {
                    Vector3 hitPos;
                    if ( mCamScr.GetTouchedGround( out hitPos, mState.posOrig[0] ) ) // 地面に触れているか
                    {
                        // The touched ground point minus the offset becomes a grid cell.
                        // Grid.ClampMoveArea then limits it with halved camera limits for the land
                        // level. For example, land level 3 uses index 2, so a right limit of 20
                        // passes 10; a land level of -1 uses index 0.
                        Vector3 newPos = hitPos - mCtrlOffset;

                        Grid tPos = Grid.ToGridPosXZ( newPos );
                        int baseLevel = ( mLandLevel == -1 ) ? 0 : mLandLevel - 1;
                        int x = (int)( mTownScr.TownConfig.cameraLimitRightArray[baseLevel] / 2.0f );
                        int z = (int)( mTownScr.TownConfig.cameraLimitTopArray[baseLevel] / 2.0f );
                        int sx = (int)( mTownScr.TownConfig.cameraLimitLeftArray[baseLevel] / 2.0f );
                        int sz = (int)( mTownScr.TownConfig.cameraLimitBottomArray[baseLevel] / 2.0f );

                        Grid.ClampMoveArea( tPos, x, z, sx, sz );
                        mPos.Set( tPos );

                        // 建築サウンド用
                        if ( ( mOldGrid.x != mPos.x ) ||
                             ( mOldGrid.z != mPos.z ) )
                        {
                            // The moving sound plays once per change of cell, not every frame.
                            mOldGrid.Set( mPos );
                            Singleton<SoundUtil>.I.CallSysSE_Town_Moving();
                        }

                        // 高さは地面と同じ――だけど、とりあえず0固定
                        UpdatePosition();
                    }
                }
                break;
            case 3: // タッチ終了。建設物の状態に応じて移動
                // Step 3: a moved building on a buildable spot sends the build or move request and
                // waits in step 4, whose error path leaves through SetMoveCancel. An unbuildable
                // spot or a new item goes back to step 1 to be dragged again.
                if ( !mIsNewItem )
                {
                    if ( mIsBuildable )
                    {
                        mTownScr.SendRequestBuildOrMove( this, () =>
                         {
                             Singleton<SoundUtil>.I.CallSysSE_Town_Installation();
                             UI_TownMenuDialog.Create();
                         }, () =>
                         {
                             SetMoveCancel();
                             UI_TownMenuDialog.Create();
                         } );

                        mPhase2++;
                    }
                    else
                    {
                        mPhase2 = 1;
                    }
                }
                else
                {
                    mPhase2 = 1;
                }
                break;
            case 4:
                break;
        }
    }

    public void TObjSelect()
    {
        Vector3 rot;
        switch ( mPhase1 )
        {
            case 0:
                // Step 0: a new item goes straight to move mode; any other building opens the
                // selection dialog.
                mObjSel_Scale = 1.0f;

                mPhase1++;

                if ( mIsNewItem ) // 新規追加なら移動開始
                {
                    mIsMoveSelect = true;
                }
                else
                {
                    // 選択後つまみダイアログを開く
                    UI_TownSelectedDialog.Create( this );
                }
                break;
            case 1:
                mObjSel_Scale += 0.5f * Time.deltaTime;
                if ( mObjSel_Scale < 1.2f ) // 押された演出
                {
                    mObjSel_Scale = 1.2f;
                    rot = mMdlGo.transform.position;
                    rot.y = 0.1f;
                    mMdlGo.transform.position = rot;
                    mPhase1++;
                }
                mMdlGo.transform.localScale = new Vector3( mObjSel_Scale, mObjSel_Scale, mObjSel_Scale );
                break;
            case 2: // 押されて引っ込む
                // Step 2 shrinks the model at 1 per second down to 0.9, so from 1.2 it takes 0.3
                // seconds.
                mObjSel_Scale -= 1.0f * Time.deltaTime;
                if ( mObjSel_Scale < 0.9f )
                {
                    mObjSel_Scale = 0.9f;
                    mPhase1++;
                }
                mMdlGo.transform.localScale = new Vector3( mObjSel_Scale, mObjSel_Scale, mObjSel_Scale );
                break;
            case 3:
                mTimer1 = 0.2f;
                mPhase1++;
                break;
            case 4: // 選択ダイアログからの信号
                // Step 4 reacts to the selection dialog. Deselection returns to STANDBY, a release
                // on this object plays a tap punch, and a move request switches to MOVE, which
                // wins if both happen in one frame.
                if ( !IsSelect )
                {
                    SetPhase( TownPhase.STANDBY );
                }
                else if ( mState.isUp && IsTouchSelf( mState.posOrig[0] ) )
                {
                    SetPunch( PunchType.OBJ_TAP );
                }

                if ( mIsMoveSelect )
                {
                    SetPhase( TownPhase.MOVE );
                }
                break;
        }
    }

    public void TObjGetResource()
    {
        switch ( mPhase1 )
        {
            case 0:
                // TObjStandBy enters this phase only while mBlnScr is set, and this step
                // dereferences it. The step asks the town to collect, attaches the coin effect,
                // plays the sound and removes the balloon.
                mTownScr.AddCoinReqest( this );

                {
                    GameObject effGo = mTownScr.CreateCoinEffect();
                    TransformExtender.SetChild( gameObject, effGo, true );
                }
                Singleton<SoundUtil>.I.CallSysSE_Town_GetGold();

                mBlnScr.SetDestroy();
                mBlnScr = null;
                mTimer1 = 1.0f;
                mPhase1++;
                break;
            case 1:
                // After 1 second the building returns to STANDBY, whose step 0 runs again.
                mTimer1 -= Time.deltaTime;
                if ( mTimer1 < 0.0f ) // 吹き出し消えた後の少し間
                {
                    SetPhase( TownPhase.STANDBY );
                }
                break;
        }
    }

    public bool IsConstructEnd()
    {
        return IsConstructEnd( mUserTownBuilding );
    }
    public static bool IsConstructEnd( Soccer.Common.UserTownBuildingModel.Param target )
    {
        // Compares with server Unix seconds; an end time equal to now counts as finished.
        if ( target.BuildEndAt <= GetOffsetTime() )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// ビルド終了客にメニューを閉じるかどうかの判断
    /// </summary>
    /// <returns></returns>
    bool IsMenuCloseWhenBuildEnd() //trueで閉じる
    {
        // With no current dialog there is nothing to close.
        UI_DialogAbstract d = Singleton<UIManager>.I.GetCurrentDialog();
        if ( d == null )
        {
            return false;
        }

        TownObj sel = mTownScr.GetSelectTownObject();
        bool myBuildObj = this.Equals( sel );

        // Town menus, build and move dialogs, confirmations and balloon dialogs are never closed
        // by a completion.
        if ( d as UI_TownEventBannerDialog )
        {
            return false;
        }
        else if ( d as UI_TownMenuDialog )
        {
            return false;
        }
        else if ( d as UI_ConfirmDiaGachaDialog )
        {
            return false;
        }
        else if ( d as UI_TownBuildSelectDialog )
        {
            return false;
        }
        else if ( d as UI_TownFriendListDialog )
        {
            return false;
        }
        else if ( d as UI_TownMoveDialog )
        {
            return false;
        }
        else if ( d as UI_TownBuildLastCheckDialog )
        {
            return false;
        }
        else if ( d as UI_TownBalloonDialog )
        {
            return false;
        }
        else if ( d as UI_TownAddMrBuildDialog )
        {
            return false;
        }
        else if ( !myBuildObj )
        {
            // The info, build-now, input, selected, shop and age dialogs are kept when this object
            // is not the selected one.
            if ( d as UI_TownObjInfoDialog )
            {
                return false;
            }
            else if ( d as UI_TownBuildNowDialog )
            {
                return false;
            }
            else if ( d as UI_InputDialog )
            {
                return false;
            }
            else if ( d as UI_TownSelectedDialog )
            {
                return false;
            }
            else if ( d as UI_ShopDiamondDialog )
            {
                return false;
            }
            else if ( d as UI_InputAgeDialog ) // 年齢選択ダイアログ
            {
                return false;
            }
        }

        // Otherwise an input dialog, reached here only while this object is selected, or a
        // UI_TownDialog is closed. Any other dialog stays.
        if ( d as UI_InputDialog )
        {
            return true;
        }
        else if ( d as UI_TownDialog )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 建設中の動作
    /// </summary>
    public void TObjBuild()
    {
        switch ( mPhase1 )
        {
            case 0: // 通常モデルで生成する
                // The remaining-time panel is shown only in the player's own town and only for a
                // positive build duration.
                if ( Town.isFriendTownCurr == false && 0 < UserTownBuilding.BuildEndAt - UserTownBuilding.BuildStartAt )
                {
                    TownTimePanel.Create( this );
                }

                // 建築中を表示する吹き出しをキル
                if ( mBlnScr != null )
                {
                    mBlnScr.SetDestroy();
                    mBlnScr = null;
                }


                // A record already complete on entry skips the wait. mPhase1 1000 matches no step,
                // so the handler idles while the completion model loads. The callback then sets
                // step 4 and calls SetReqComplete, which for Status 1 confirms locally without a
                // request.
                if ( UserTownBuilding.Status == (int)BuildingStatus.BUILDING_STATUS_COMPLETE )
                {
                    mPhase1 = 1000;

                    mTownScr.IsCompleteDemoNow = true;  // ビルド終了演出開始フラグ
                    SwitchMdl( 1, () =>
                    {
                        mPhase1 = 4; // クリアーデモをキル

                        // 演出用のモデルをつけた状態でビルド終了通信をしてコールバックで目的のモデルに変化させる
                        SetReqComplete( () =>
                        {
                        }, () =>
                        {
                        } );
                        mSelectChangeAble = false;

                        // 必要ならメニューを閉じる
                        if ( IsMenuCloseWhenBuildEnd() )
                        {
                            mTownScr.SelectTownObject( null, 0.5f );
                            Singleton<UIManager>.I.CloseAllDialog();
                            Singleton<UIManager>.I.UIDialog.ForceClose();  // 各画面を閉じる

                            UI_TownMenuDialog.Create(); // 建設メニューを残す
                        }

                        mTownScr.GetFreeCarpenterNum( true );   // 全体で使えている大工を取得
                    } );
                }
                else
                {
                    // Otherwise the scaffold model loads and the collider is sized again after it.
                    // Step 1 starts at once, without waiting for the load.
                    SwitchMdl( 0, () => {
                        mTownScr.IsCompleteDemoNow = false;  // ビルド終了演出開始フラグ

                        // 足場で完成サイズにしちゃう場合があるので当たり判定の再設定
                        AttachCollider( this );
                    } );

                    mPhase1++;
                }
                break;
            case 1: // 通常待機
                // Step 1: while selected, a release on this object punches it and reopens the
                // selection dialog. Once the end time passes, step 2 begins.
                if ( IsSelect )
                {
                    if ( mState.isUp )
                    {
                        if ( mTownScr.IsTouchTownObj2( mState.posOrig[0], this ) )
                        {
                            SetPunch( PunchType.OBJ_TAP );
                            UI_TownSelectedDialog.Create( this );
                        }
                    }
                }
                if ( IsConstructEnd( mUserTownBuilding ) ) // もう終わっていたら
                {
                    mPhase1++;
                }
                break;
            case 2: // 時間の余裕はある
                // mTimer1 counts up from whatever it holds, because SetPhase does not reset it.
                // After it passes 0.5, dialogs may be closed, the free carpenter count is
                // refreshed and the completion model is loaded. The unlock sound plays unless
                // mNoBuildSound is set.
                mTimer1 += Time.deltaTime;

                if ( 0.5f < mTimer1 )
                {
                    if ( IsMenuCloseWhenBuildEnd() )
                    {
                        mTownScr.SelectTownObject( null, 0.5f );
                        Singleton<UIManager>.I.CloseAllDialog();
                        Singleton<UIManager>.I.UIDialog.ForceClose();  // 各画面を閉じる

                        UI_TownMenuDialog.Create(); // 建設メニューを残す
                    }

                    mTownScr.GetFreeCarpenterNum( true );   // 全体で使えている大工を取得

                    SwitchMdl( 1, () =>
                    {
                        if ( gameObject.Equals( mTownScr.GetSelectTownObject() ) ) // 選択中の物は選択状態を解除する
                        {
                            mTownScr.SelectTownObject( null, 0.0f );
                        }

                        if ( mNoBuildSound == false )
                        {
                            Singleton<SoundUtil>.I.CallSE( SoundUtil.SE.UNLOCK );
                        }
                        mNoBuildSound = false;

                        AttachCollider( this );
                    } );
                    mPhase1++;
                }
                break;
            case 3: // すぐに終わるかもしれないから演出中も派生を見る
                // Step 3 blocks selection changes each frame and drops this object's selection. It
                // waits while the town forbids selection or phase changes, or while a completion
                // demo runs.
                mSelectChangeAble = false;
                if ( mTownScr.GetSelectTownObject() != null && mTownScr.GetSelectTownObject().Equals( this ) )
                {
                    mTownScr.SelectTownObject( null, 0.0f );
                }

                if ( mTownScr.IsSelectChangeAble( this ) == false || mTownScr.IsPhaseChangeCallOK() == false )
                {
                    break;
                }

                if ( mTownScr.IsCompleteDemoNow == true )
                {
                    break;
                }

                // The completion request is sent only in the player's own town, on the frame the
                // selection changed, when a release hits this object. On failure the step returns
                // to 3 and selection changes are allowed again.
                if ( ( Town.isFriendTownCurr == false ) && // 他の街じゃなくて
                    ( mIsSelectTrig && mState.isUp && IsTouchSelf( mState.posOrig[0] ) ) ) // でもタッチされていて
                {
                    Singleton<SoundUtil>.I.CallSE( SoundUtil.SE.SYSTEM_TRUE );
                    SetPunch( PunchType.OBJ_COMPLATE );

                    mSelectChangeAble = false;
                    mPhase1++;
                    // ビルド終了
                    SetReqComplete( () =>
                    {

                    }, () =>
                    {
                        mPhase1 = 3;
                        mSelectChangeAble = true;
                    } );
                }
                break;
            case 4: // すぐに見た目を変える
                break;
        }

    }


    /// <summary>
    /// 自分がタッチされたかどうか
    /// </summary>
    /// <param name="">touchPos</param>
    public bool IsTouchSelf( Vector2 pos )
    {
        GameObject go = null;
        // True only when the camera's touch test reports a town object equal to this GameObject.
        if ( mCamScr.GetTouchedTownObj( out go, pos ) )
        {
            if ( go.Equals( this.gameObject ) )
            {
                return true;
            }
        }
       
        return false;
    }

    /// <summary>
    /// 獲得できるお金の計算
    /// </summary>
    /// <returns></returns>
    public int GetAddMoney()
    {
        // Income accrues from RefreshedAt at AddMoney per second, is rounded up to a whole coin
        // and is clamped between 0 and AddMoneyMax. For example, AddMoney 0.25 over 10 seconds
        // gives 2.5, rounded to 3, and with AddMoneyMax 2 the result is 2. A RefreshedAt in the
        // future gives a negative value, which becomes 0.
        long offsetTm = GetOffsetTime();
        long diff = offsetTm - mUserTownBuilding.RefreshedAt;

        float val = mTownBuildingLevel.AddMoney * diff;
        if ( 0.0f < val - (int)val ) // この時点での小数点以下が0より大きい=切り上げ設定
        {
            val = (int)val + 1;
        }

        // クランプ
        if ( mTownBuildingLevel.AddMoneyMax < val )
        {
            val = mTownBuildingLevel.AddMoneyMax;
        }
        else if ( val < 0.0f )
        {
            val = 0.0f;
        }

        return (int)val;
    }

    public float GetAddMoneyRate()
    {
        return GetAddMoney() / mTownBuildingLevel.AddMoneyMax;
    }

    void CoinBalloonCheck()
    {
        // Only buildings with a positive AddMoney get coin balloons. Step 0 shows one once at
        // least 10 coins are waiting, and step 1 waits until collection or a move clears mBlnScr.
        // Step 2 then waits 2 seconds before checking again.
        if ( 0.0f < mTownBuildingLevel.AddMoney ) // 時間取得建物なら
        {
            switch ( mCoinBlnCheckStep )
            {
                case 0:
                    if ( 10 <= GetAddMoney() ) // 一定時間ごとに見にくくなるからなくす
                    {
                        mCoinBlnCheckStep++;

                        mBlnScr = TownBalloonPanel.Create( mTownScr.GetSpuiGo(), this.gameObject, TownBalloonPanel.Type.COIN );
                    }
                    break;
                case 1:
                    if ( mBlnScr == null )
                    {
                        mCoinBlnCheckStep++;
                        mCoinBlnRecheckInterval = 2.0f;
                    }
                    break;
                case 2: // キル直後は再表示まで少し時間をあける
                    mCoinBlnRecheckInterval -= Time.deltaTime;
                    if ( mCoinBlnRecheckInterval < 0.0f )
                    {
                        mCoinBlnCheckStep = 0;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// デモ用 結合削除演出のウエイト
    /// </summary>
    /// <param name="wait"></param>
    public void SEtDemoCombinationRemoveWait( float wait = 0.0f )
    {
        // Delay in seconds before the removal demo starts its punch, copied into mTimer1 by
        // TObjDemoCombinationRemove step 0.
        mDemoCombinationRemoveWait = wait;
    }

    public void TObjDemoCombinationRemove()
    {
        switch ( mPhase1 )
        {
            // Step 0 copies the delay into mTimer1 and attaches the removal effect, turned -90
            // degrees about Y, keeping its particle system to stop later.
            case 0:
                mPhase1++;
                mTimer1 = mDemoCombinationRemoveWait;

                mDemoCmbEffGo = mTownScr.CreateCombinationRemoveEffect( TownBuilding.GridX, TownBuilding.GridZ );
                if ( mDemoCmbEffGo != null )
                {
                    mDemoEffPs = mDemoCmbEffGo.GetComponentInChildren<ParticleSystem>();
                    TransformExtender.SetChild( gameObject, mDemoCmbEffGo, true );
                    mDemoCmbEffGo.transform.rotation *= Quaternion.Euler( 0, -90.0f, 0 );
                }
                break;
            case 1: // 待ち
                mTimer1 -= Time.deltaTime;
                if ( mTimer1 < 0.0f )
                {
                    mPhase1++;
                }
                break;
            case 2: // 動く
                // Step 2 parks at 100, which does no work, while the punch and shrink tweens run.
                // Their final callback replaces the 2.5 in mTimer1 with a 0.5 second wait, sets
                // step 3 and stops the particles.
                mPhase1 = 100;
                mTimer1 = 2.5f;

                SetPunch( PunchType.OBJ_REMOVE );
                mMdlGo.transform.DOPunchScale( new Vector3( 0.1f, -0.5f, 0.1f ), 0.2f, 4, 0.5f ).OnComplete( () =>
                {
                    mMdlGo.transform.DOScale( 0.0f, 0.3f ).OnComplete( () =>
                        {
                            mPhase1 = 3;
                            mTimer1 = 0.5f;
                            if ( mDemoEffPs != null )
                            {
                                mDemoEffPs.Stop();
                            }
                        } );
                } );
                break;
            case 3: // 待ち後消去
                mTimer1 -= Time.deltaTime;
                if ( mTimer1 < 0.0f )
                {
                    mPhase1++;
                }
                break;
            case 4: // 再配置を待つため非表示待機
                // The last step destroys the whole building GameObject. It is reached only after
                // the tween callback and the 0.5 second wait.
                Destroy( gameObject );
                break;
            case 100:
                break;
        }
    }

    #endregion
}
