/*
 * Drives a 3D deck-view scene in which the current deck's character models stand on a field, and
 * an owning UI_DeckStatusDialog supplies the deck data, icons and overlays. A small state machine
 * runs it: mState is indexed by StateID and mNowState is ticked from Update. The WaitLoad state
 * waits until InitRequest's asset load sets mIsInit, then builds the background, effects,
 * characters and the 3D camera, and moves on to Appear, TutorialView or View; View and Focus drop
 * to Off or FocusOff while another dialog or an organize menu is in front. mTeamChrList,
 * mTeamChrCardList and the deck's playerDataList share slot indices: slots 0 to 10 stand on the
 * pitch at normalized deck positions and slots 11 to 15 on a fixed bench row. Touch input from
 * inputObj becomes taps, flicks, drags and pinches, which orbit the camera through
 * TeamCamInterpolate or pick and cycle a focused character. SetOwnerDialog must come before
 * InitRequest, and SetModelAppear reloads the models after the deck changes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using Soccer.Common;
using Soccer.Common.Util;
using static Soccer.Common.AjaxDeckController.Deck.Model;
using Soccer.UI.Tutorial;
using DG.Tweening;

/// <summary>
/// As a MonoBehaviour, Awake builds the state objects, Update forwards each frame to the current
/// state, and OnDestroy turns the shared header and footer back on after Ready has switched them
/// off.
/// </summary>
public class Team : MonoBehaviour
{
    /// <summary>
    /// Parent of every character model. Awake replaces any inspector value with this component's
    /// own GameObject and renames it, so when Close destroys mChrRoot it also destroys this
    /// component.
    /// </summary>
    [SerializeField]
    private GameObject mChrRoot;
    /// <summary>
    /// Assigned during loading to the generated Camera3D. ScreenPointToRay and WorldToScreenPoint
    /// calls on it only work once LoadData has finished.
    /// </summary>
    [SerializeField]
    private Camera mCam;
    /// <summary>
    /// The Camera3D object created in LoadData.Update; Close destroys it.
    /// </summary>
    [SerializeField]
    private GameObject mCamObj;
    [SerializeField]
    private GameObject mFieldObj;
    [SerializeField]
    public GameObject mBgObj;
    /// <summary>
    /// Awake replaces this with an empty list. Entry i is the model for playerDataList[i] of the
    /// current deck, and most loops here index both lists with the same i.
    /// </summary>
    [SerializeField]
    List<GameObject> mTeamChrList;
    /// <summary>
    /// Filled by SetCard in mTeamChrList order. CallCardDispSwitch and CallCardDispHide read it
    /// with mTeamChrList indices, so it needs at least as many entries as mTeamChrList.
    /// </summary>
    List<TeamChrCard> mTeamChrCardList;
    /// <summary>
    /// Shadow prefab taken from TeamBG during loading. Each character gets a clone, and its rarity,
    /// limit-break and level-max effects are parented under that clone, which is why
    /// CheckRarityEffect searches child paths that begin with this name plus "(Clone)".
    /// </summary>
    [SerializeField]
    GameObject mShadowObj;

    /// <summary>
    /// Effect prefabs for the rarity 4 tier. LoadData.Update overwrites all of them from the TeamBG
    /// component, so values set in the inspector are replaced once loading runs. mRareSel holds the
    /// single instance of the focus selection effect made from mRareSelObj.
    /// </summary>
    [SerializeField]
    GameObject mLimitBreakObj;
    [SerializeField]
    GameObject mLevelMaxObj;
    [SerializeField]
    GameObject mRareEffObj;
    [SerializeField]
    GameObject mRareSelObj;
    [SerializeField]
    GameObject mRareSel;

    /// <summary>
    /// The same set for the rarity 5 tier. SetupCharacter picks it when rarity is above 4 and the
    /// card is not cardType 1.
    /// </summary>
    [SerializeField]
    GameObject mLimitBreakObj5;
    [SerializeField]
    GameObject mLevelMaxObj5;
    [SerializeField]
    GameObject mRareEffObj5;
    [SerializeField]
    GameObject mRareSelObj5;
    [SerializeField]
    GameObject mRareSel5;

    /// <summary>
    /// The Legend set. It is picked whenever cardType is 1, whatever the rarity, and it takes
    /// priority over both rarity tiers in SetupCharacter and CheckRarityEffect.
    /// </summary>
    [SerializeField]
    GameObject mLimitBreakObjLegend;
    [SerializeField]
    GameObject mLevelMaxObjLegend;
    [SerializeField]
    GameObject mRareEffObjLegend;
    [SerializeField]
    GameObject mRareSelObjLegend;
    [SerializeField]
    GameObject mRareSelLegend;

    /// <summary>
    /// Particle systems cached from each selection-effect instance. They are paused at load, played
    /// by Focus.SetRarityAndEffect and stopped on Focus exit. They stay null when the matching
    /// prefab is missing, so the loops over them check the instance first.
    /// </summary>
    ParticleSystem[] mRareSelParticles;
    ParticleSystem[] mRareSel5Particles;
    ParticleSystem[] mRareSelLegendParticles;

    /// <summary>
    /// Base pitch extents. RefleshPosition multiplies them by mScalePositionX and mScalePositionZ:
    /// with the defaults, width is 61.2 * 0.18 = 11.016 and depth is 94.5 * 0.17 = 16.065 world
    /// units.
    /// </summary>
    private static readonly float PTC_WIDTH = 61.2f;
    private static readonly float PTC_HEIGHT = 94.5f;

    [SerializeField]
    float mScalePositionX = 0.18f;
    [SerializeField]
    float mScalePositionZ = 0.17f;
    /// <summary>
    /// Base height of the scene. The field object is placed here, field players rest at its y,
    /// bench and helper models rest 0.36 above it, and Awake adds its y to the focus heights.
    /// </summary>
    [SerializeField]
    Vector3 mCenterOffset = new Vector3(0.0f, -2.4f, 0.0f);

    /// <summary>
    /// Box collider added to every model so the layer-10 raycasts in View and Focus can hit it.
    /// Centring it at y 1 with height 2 makes it span from the feet upward.
    /// </summary>
    private static readonly Vector3 CHARA_COLLIDER_CENTER = new Vector3(0.0f, 1.0f, 0.0f);
    private static readonly Vector3 CHARA_COLLIDER_SIZE = new Vector3(0.75f, 2.0f, 0.75f);
    /// <summary>
    /// Lifts each shadow clone 0.002 above the model origin; TeamShadow's default heights add the
    /// same 0.002.
    /// </summary>
    private static readonly Vector3 CHARA_SHADOW_POS = new Vector3(0.0f, 0.002f, 0.0f);

    /// <summary>
    /// Converts screen pixels to a UI space 1136 units tall; on a 568-pixel-tall screen it is 2.0.
    /// These statics are computed once, when the class is first used, from the Screen size at that
    /// moment.
    /// </summary>
    private static readonly float HEIGHT_PER = 1136f / Screen.height;
    private static readonly float SCREEN_WIDTH_HALF = Screen.width * 0.5f;
    private static readonly float SCREEN_HEIGHT_HALF = Screen.height * 0.5f;
    /// <summary>
    /// captain_icon_up_point is added in screen pixels after projection, and general_icon_up_y is
    /// added in world units above a model's position before projection.
    /// </summary>
    private static readonly float captain_icon_up_point = 3f;
    private static readonly float general_icon_up_y = 3.4f;

    private static readonly Vector2 VECTOR2_ZERO = new Vector2(0f, 0f);
    private static readonly Vector3 VECTOR3_ZERO = new Vector3(0f, 0f, 0f);
    private static readonly Vector3 VECTOR3_ONE = new Vector3(1f, 1f, 1f);
    private static readonly Vector3 VECTOR3_UP = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Replaced during loading by the TeamCamInterpolate added to Camera3D. UpdateCamera and the
    /// Focus state give it target positions instead of moving the camera directly.
    /// </summary>
    [SerializeField]
    TeamCamInterpolate mCamInt;

    /// <summary>
    /// Load descriptors, one per slot. InitLoadData builds them when Open runs and SetModelAppear
    /// rebuilds them. They are passed to ChrModelManager and unloaded in Close.
    /// </summary>
    List<CharaLoadData> mChrLoadData = new List<CharaLoadData>();
    /// <summary>
    /// Card ids in slot order, appended by InitLoadData. SetModelAppear uses its Count as the
    /// number of slots to rebuild and overwrites entries in place, so it keeps the length it had
    /// after the first load.
    /// </summary>
    List<int> mChrLoadCardId = new List<int>(16);

    /// <summary>
    /// Set true in the LoadCollectLoad callback of InitRequest. LoadData.Update polls it and sets
    /// it back to false once the scene is built, so that block runs once per load.
    /// </summary>
    bool mIsInit;

    // 描画カリングのフラグ
    [SerializeField]
    bool mIsCull;

    // カード表示のフラグ
    [SerializeField]
    bool mIsCardDisp;

    // モデル適用のスタック
    int mCallLoadStack;

    /// <summary>
    /// Game data holding cards, persons, userCards and friend/helper details. InitRequest stores
    /// it, and SetupModel, SetTrainingModel and SetFocusPlayerName read from it.
    /// </summary>
    protected Param mModel;


    /// <summary>
    /// Runs the old state's Exit before the new state's Init, so icons the old state disables on
    /// exit can be re-enabled by the new one. For example, View.Exit hides the captain icon and
    /// Focus.Init may show it again. The cast to int works only because Awake adds states in
    /// StateID order.
    /// </summary>
    private void ChangeStatus(StateID phase)
    {
        mNowState.Exit();
        mNowState = mState[(int)phase];
        mNowState.Init();
    }

    UI_DeckStatusDialog mOwnerDialog;

    /// <summary>
    /// Must be called before InitRequest, because Open triggers InitLoadData, and almost every
    /// method here dereferences mOwnerDialog without a check.
    /// </summary>
    public void SetOwnerDialog(UI_DeckStatusDialog dialog)
    {
        mOwnerDialog = dialog;
    }

    /// <summary>
    /// Forces the tutorial view; the current state's Exit runs first.
    /// </summary>
    public void SetTutorialView()
    {
        ChangeStatus(StateID.TutorialView);
    }

    /// <summary>
    /// Starts the pre-match sequence, which ends by invoking OnSubmitGameStart after a fade-out.
    /// </summary>
    public void SetReady()
    {
        ChangeStatus(StateID.Ready);
    }

    /// <summary>
    /// Starts a mCamInt interpolation before switching back to View, so the camera moves through
    /// TeamCamInterpolate from the focus framing to the orbit camera. View.Update ignores input
    /// while IsInterpolate is true. The dialog is then told that focus has ended.
    /// </summary>
    public void Focus2View()
    {
        mCamInt.SetInterpolate(1.0f);
        ChangeStatus(StateID.View);
        mOwnerDialog.CallFocusOut();
    }

    /// <summary>
    /// Resolves the card id to its card record, then to the person record, and delegates to the
    /// person overload.
    /// </summary>
    public static CharaLoadData SetupModel(int card_id, Param model, bool is_captain = false)
    {
        var cm = model.cards.GetValueOrNull(card_id);
        var person = model.persons.GetValueOrNull(cm.PersonId);

        return SetupModel(person, is_captain);
    }

    /// <summary>
    /// Position 4 selects a goalkeeper descriptor built from the person's GK model type, GK uniform
    /// and GK captain mark. Every other position uses the FP fields. The captain mark is 0 unless
    /// is_captain is set, and both branches pass the same glove, spike and uniform number fields.
    /// </summary>
    public static CharaLoadData SetupModel(PersonCustomModel.Param person, bool is_captain = false)
    {
        // ポジションがGKかどうかでモデルタイプを分ける
        if (person.Position == 4)
        {
            return new CharaLoadDataGK(
                person.ModelTypeGK,
                person.ModelId,
                person.UniformIdGK,
                person.GloveNameFix,
                person.SpikeNameFix,
                person.UniformNumber,
                is_captain ? person.captainMarkNoGK : 0,
                false
                );
        }
        else
        {
            return new CharaLoadDataPlayer(
                person.ModelTypeFP,
                person.ModelId,
                person.UniformIdFP,
                person.GloveNameFix,
                person.SpikeNameFix,
                person.UniformNumber,
                is_captain ? person.captainMarkNoFP : 0,
                false
                );
        }
    }


    /// <summary>
    /// Builds one load descriptor per slot of the current deck, marking the captain by comparing
    /// leaderUserCardId with that slot's ExtUserCardId. When isTeam is set or no helper exists, it
    /// stops before slot 15, so at most slots 0 to 14 load. Otherwise every entry loads, including
    /// a helper at 15. Card ids are appended to mChrLoadCardId in the same order.
    /// </summary>
    private void InitLoadData() 
    {
        var result = new List<CharaLoadData>();
        for (int i = 0; i < mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList.Count; i++)
        {
            // Both cutoffs stop at the same index; either condition on its own limits the load to
            // 15 slots.
            if (mOwnerDialog.isTeam)
            {
                if (i >= 15)
                {
                    break;
                }
            }

            if (!mOwnerDialog.IsHelperExist())
            {
                if (i >= 15)
                {
                    break;
                }
            }

            var card_id = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[i].cardId;
            var mdlLd = SetupModel(
                card_id,
                mModel,
                mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].leaderUserCardId.Equals(GetExtUserCardId(i))
                );
            result.Add(mdlLd);
            mChrLoadCardId.Add(card_id);
        }

        mChrLoadData = result;
    }

    /// <summary>
    /// Asks ChrModelManager to load every descriptor under mChrRoot. Everything below runs in its
    /// completion callback: each loaded model is decorated and appended to mTeamChrList in slot
    /// order, then cards are bound, x/z positions set, and either the drop-in animation (not
    /// isTeam) or a plain height snap (isTeam) is applied.
    /// </summary>
    private void CreateCharacter()
    {
        List<CharaLoadData> listMdlLd = mChrLoadData;

        ChrModelManager.I.LoadModels(success => {
            for (int i = 0; i < listMdlLd.Count; i++)
            {
                DeckPlayerData dpd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[i];

                // A helper card has no PlayerListData entry, so both its level-max and limit-break
                // effects are passed as false.
                if (dpd.isHelper)
                {
                    var isLevelMax = false;
                    var mdlGo = ChrModelManager.I.GetModel(0, i);

                    SetupCharacter(mdlGo, listMdlLd[i].chrType == CharaLoadData.CharaType.GK, dpd.isBench, dpd.isHelper, i, dpd.rarity, dpd.cardType, false, isLevelMax);
                    mTeamChrList.Add(mdlGo);
                }
                else
                {
                    // For an owned card, level max means max_level equals level and limit-break
                    // max means limitBreakCount is 4. Both come from the player list, not from the
                    // deck entry.
                    PlayerListData pld = mOwnerDialog.GetPlayerListData(dpd.userCardId);
                    var mdlGo = ChrModelManager.I.GetModel(0, i);

                    SetupCharacter(
                        mdlGo, 
                        listMdlLd[i].chrType == CharaLoadData.CharaType.GK,
                        dpd.isBench,
                        dpd.isHelper,
                        i, 
                        dpd.rarity, 
                        dpd.cardType, 
                        pld.max_level == pld.level,
                        pld.limitBreakCount == 4
                    );
                    mTeamChrList.Add(mdlGo);
                }
            }

            // SetCard needs mTeamChrList filled. RefleshPosition sets only x and z, and the blocks
            // below decide y.
            SetCard();
            RefleshPosition();

            // Drop-in animation. Each model is scaled to zero, lifted 10.5 above its resting
            // height and then, after a per-slot delay, grown over 0.1 s while falling with an
            // InCubic ease.
            if (!mOwnerDialog.isTeam)
            {
                for (int i = 0; i < listMdlLd.Count; i++)
                {
                    bool isCaptain = false;

                    DeckData dd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx];
                    if (dd.leaderUserCardId.Equals(GetExtUserCardId(i)))
                    {
                        isCaptain = true;
                    }

                    var isHelper = false;
                    // The helper icon branch below uses slot index 15, while the delay and height
                    // use dpd.isHelper.
                    if (i == 15)
                    {
                        isHelper = true;
                    }

                    // Rows with smaller position.y land later: position.y 1 gives 0.2 s and
                    // position.y 0.25 gives 0.2 + 0.8 * 0.75 = 0.8 s. Slot 0 is fixed at 0.2 s,
                    // bench at 1.9 s and helper at 2.4 s. The overrides run in this order, so
                    // helper wins over bench.
                    float delay = 0.2f + 0.8f * (1 - dd.playerDataList[i].position.y);

                    if (i == 0)
                    {
                        delay = 0.2f;
                    }

                    if (dd.playerDataList[i].isBench) {
                        delay = 1.9f;
                    }

                    if (dd.playerDataList[i].isHelper) {
                        delay = 2.4f;
                    }

                    var chr = mTeamChrList[i];


                    var transform = chr.transform;
                    transform.localScale = VECTOR3_ZERO;

                    // Bench and helper models start 0.36 higher, matching the raised height they
                    // rest at.
                    if (dd.playerDataList[i].isHelper || dd.playerDataList[i].isBench) {
                        transform.position = new Vector3(
                            transform.position.x,
                            mCenterOffset.y + 10.5f + 0.36f,
                            transform.position.z
                            );
                    } else {
                    transform.position = new Vector3(
                            transform.position.x,
                            mCenterOffset.y + 10.5f,
                            transform.position.z
                            );
                    }

                    transform.DOScale(MODEL_SCALE, 0.1f).SetDelay(delay);

                    //
                    // オーバーヘッドへの吹き出し処理(UIが初期化できていないので、遅延させる)
                    //
                    if (isCaptain)
                    {
                        transform.DOMoveY(mCenterOffset.y, 0.4f).SetDelay(delay).SetEase(Ease.InCubic).OnComplete(() => {
                            if (this == null ||  gameObject == null) { return; }

                            mOwnerDialog.EnableIconCaptain();
                            indigo.SoundManager.SoundManager.I.CallSound("se_sys_118", "__sndmgr_mixer_group_default__");
                        });
                    }
                    else if (isHelper)
                    {
                        transform.DOMoveY(mCenterOffset.y + 0.36f, 0.4f).SetDelay(delay).SetEase(Ease.InCubic).OnComplete(() => {
                            if (this == null ||  gameObject == null) { return; }

                            mOwnerDialog.EnableIconHelper();
                            indigo.SoundManager.SoundManager.I.CallSound("se_sys_118", "__sndmgr_mixer_group_default__");
                        });
                    }
                    else if (dd.playerDataList[i].isBench)
                    {
                        transform.DOMoveY(mCenterOffset.y + 0.36f, 0.4f).SetDelay(delay).SetEase(Ease.InCubic).OnComplete(() => {
                            if (this == null ||  gameObject == null) { return; }

                            indigo.SoundManager.SoundManager.I.CallSound("se_sys_118", "__sndmgr_mixer_group_default__");
                        });
                    }
                    else
                    {
                        transform.DOMoveY(mCenterOffset.y, 0.5f).SetDelay(delay).SetEase(Ease.InCubic).OnComplete(() => {
                            if (this == null ||  gameObject == null) { return; }

                            indigo.SoundManager.SoundManager.I.CallSound("se_sys_118", "__sndmgr_mixer_group_default__");
                        });
                    }
                }
            }
            else
            {
                DeckData dd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx];
                for (int i = 0; i < listMdlLd.Count; i++)
                {
                    var chr = mTeamChrList[i];
                    var transform = chr.transform;

                    if (dd.playerDataList[i].isBench || dd.playerDataList[i].isHelper) {
                        transform.position = new Vector3(
                            transform.position.x,
                            mCenterOffset.y + 0.36f,
                            transform.position.z
                            );
                    } else {
                        transform.position = new Vector3(
                            transform.position.x,
                            mCenterOffset.y,
                            transform.position.z
                            );
                    }
                }
            }

        }, mChrRoot, listMdlLd, 0);
    }

    // レアリティエフェクトのチェック
    public void CheckRarityEffect()
    {
        for (int i = 0; i < mTeamChrList.Count; i++)
        {
            DeckPlayerData dpd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[i];
            PlayerListData pld = mOwnerDialog.GetPlayerListData(dpd.userCardId);

            var chr = mTeamChrList[i];

            // Cards at rarity 3 or below, and helpers, are skipped before the Legend check, so
            // cardType 1 only matters here at rarity 4 and above.
            if( dpd.rarity <= 3 ){
                continue;
            }

            if (dpd.isHelper) {
                continue;
            }

            // The limit-break tier is cardType 1 for Legend, else exactly rarity 5 or exactly
            // rarity 4.
            if (pld.limitBreakCount == 4)
            {
                if (dpd.cardType == 1)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLimitBreakObjLegend.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLimitBreakObjLegend);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
                else if (dpd.rarity == 5)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLimitBreakObj5.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLimitBreakObj5);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
                else if (dpd.rarity == 4)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLimitBreakObj.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLimitBreakObj);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
            }
            
            // The level-max check compares the player list's max_level with the deck entry's
            // level. Its tiers use rarity >= 5 and >= 4 rather than exact values.
            if (pld.max_level == dpd.level)
            {
                if (dpd.cardType == 1)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLevelMaxObjLegend.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLevelMaxObjLegend);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
                else if (dpd.rarity >= 5)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLevelMaxObj5.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLevelMaxObj5);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
                else if (dpd.rarity >= 4)
                {
                    if (chr.transform.FindChild(mShadowObj.name + "(Clone)/" + mLevelMaxObj.name + "(Clone)") == null)
                    {
                        var s = chr.transform.FindChild(mShadowObj.name + "(Clone)");
                        var sou = GameObject.Instantiate(mLevelMaxObj);
                        var sot = sou.transform;
                        sot.SetParent(s);
                        sot.localPosition = VECTOR3_ZERO;
                        sot.localScale = VECTOR3_ONE;
                        TransformTool.SetLayerNo(sot, 10);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Resting scale of every model. All appear tweens grow from zero up to this value.
    /// </summary>
    static readonly Vector3 MODEL_SCALE = new Vector3(1.5f, 1.5f, 1.5f);

    // キャラクター作成後に呼ばれる初期化
    private void SetupCharacter(GameObject mdlGo, bool is_gk, bool is_bench, bool is_helper, int id, int rarity, int type, bool is_levelmax, bool is_limitbreakmax)
    {
        var tr = mdlGo.transform;
        // Layer 10 is the only layer Camera3D renders (cullingMask 1 << 10) and the only layer the
        // tap raycasts test.
        TransformTool.SetLayerNo(tr, 10);

        var boxc = mdlGo.AddComponent<BoxCollider>();
        boxc.center = CHARA_COLLIDER_CENTER;
        boxc.size = CHARA_COLLIDER_SIZE;

        tr.SetParent(mChrRoot.transform);
        tr.localScale = MODEL_SCALE;

        // アニメの初期姿勢の設定
        var anim = mdlGo.AddComponent<TeamChrAnim>();
        if (is_gk)
        {
            anim.SetGKAnimation();
        }
        else
        {
            anim.SetPlayerAnimation();
        }

        //
        // 影
        //
        var s = GameObject.Instantiate(mShadowObj);
        // The prefab's ShadowScript is turned off; a TeamShadow with a default height is added
        // further down.
        var st = s.transform;
        var ss = s.GetComponent<ShadowScript>();
        ss.enabled = false;
        st.SetParent(tr);
        st.localPosition = CHARA_SHADOW_POS;
        st.localScale = VECTOR3_ONE;

        //
        // レアエフェクト
        //
        if (type == 1 && mRareEffObjLegend != null) {
            var ru = GameObject.Instantiate(mRareEffObjLegend);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);            
        } else if (rarity > 4 && mRareEffObj5 != null)
        {
            var ru = GameObject.Instantiate(mRareEffObj5);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }
        else if (rarity > 3 && mRareEffObj != null )
        {
            var ru = GameObject.Instantiate(mRareEffObj);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }

        //
        // 限界突破マックスエフェクト
        //
        if ( type == 1 && is_limitbreakmax && mLimitBreakObjLegend != null ) {
            var ru = GameObject.Instantiate(mLimitBreakObjLegend);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);            
        } else if (rarity > 4 && is_limitbreakmax && mLimitBreakObj5 != null)
        {
            var ru = GameObject.Instantiate(mLimitBreakObj5);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }
        else if (rarity > 3 && is_limitbreakmax && mLimitBreakObj != null)
        {
            var ru = GameObject.Instantiate(mLimitBreakObj);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }


        //
        // レベルMAXエフェクト
        //
        if ( type == 1 && is_levelmax && mLevelMaxObjLegend != null) {
            var ru = GameObject.Instantiate(mLevelMaxObjLegend);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        } else if (rarity > 4 && is_levelmax && mLevelMaxObj5 != null)
        {
            var ru = GameObject.Instantiate(mLevelMaxObj5);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }
        else if (rarity > 3 && is_levelmax && mLevelMaxObj != null)
        {
            var ru = GameObject.Instantiate(mLevelMaxObj);
            var rt = ru.transform;
            rt.SetParent(st);
            rt.localPosition = VECTOR3_ZERO;
            rt.localScale = VECTOR3_ONE;
            TransformTool.SetLayerNo(rt, 10);
        }

        // 影スクリプトにID登録
        var ts = s.AddComponent<TeamShadow>();

        // Slots 11 and above (bench and helper) stand 0.36 higher, the same raise used by
        // RefleshPosition's callers and the appear animations. The extra 0.002 matches
        // CHARA_SHADOW_POS.
        if (id >= 11) //サブメンバーの場合、上ずらし
        {
            ts.SetDefaultHeight(mCenterOffset.y + 0.36f + 0.002f);
        }
        else
        {
            ts.SetDefaultHeight(mCenterOffset.y + 0.002f);
        }
        
        // Applied to the shadow again after the effect clones have been attached under it.
        TransformTool.SetLayerNo(st, 10);

        //
        // カード
        //
        var cobj = new GameObject();
        var ctf = cobj.transform;
        ctf.SetParent(tr);
        ctf.rotation = Quaternion.AngleAxis(180, VECTOR3_UP);
        ctf.position = VECTOR3_ZERO;
        cobj.AddComponent<TeamChrCard>();

        TransformTool.SetLayerNo(ctf, 10);
    }

    // カードの表示物を受け取る
    public void SetCard()
    {
        List<DeckPlayerData> dataList = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList;

        for (int i = 0; i < mTeamChrList.Count; i++)
        {
            var chr = mTeamChrList[i].GetComponentInChildren<TeamChrCard>();
            chr.SetCardId(dataList[i].cardId);
            mTeamChrCardList.Add(chr);
        }
    }


    public bool IsCardDisp()
    {
        return mIsCardDisp;
    }


    // カード表示を切り替え
    public void CallCardDispSwitch()
    {
        if (!mIsCardDisp)
        {
            for (int i = 0; i < mTeamChrList.Count; i++)
            {
                var card = mTeamChrCardList[i];
                if (card == null ) { return; }
                card.Disp();

                var chrTr = mTeamChrList[i].transform;
                var leftTr = chrTr.GetChild(0);
                var rightTr = chrTr.GetChild(1);
                leftTr.DOKill();
                rightTr.DOKill();
                leftTr.DOScale(VECTOR3_ZERO, 0.5f);
                rightTr.DOScale(VECTOR3_ZERO, 0.5f);
            }

            // 上矢印ボタンを無効
            mOwnerDialog.DisableUpHead();

            mIsCardDisp = true;
        }
        else
        {
            CallCardDispHide();

            // 上矢印ボタンを有効
            mOwnerDialog.EnableUpHead();
        }
    }

    /// <summary>
    /// Reverses the card display: hides each card, grows the first two children back to scale one,
    /// always clears mIsCardDisp and refreshes the dialog's card button image. It checks for a null
    /// card list and a null dialog, since View.Exit and Focus.Init call it during state changes.
    /// </summary>
    public void CallCardDispHide()
    {
        if (mTeamChrCardList != null)
        {
            for (int i = 0; i < mTeamChrList.Count; i++)
            {
                var card = mTeamChrCardList[i];
                if (card != null) { card.Hide(); }

                var chrTr = mTeamChrList[i].transform;
                var leftTr = chrTr.GetChild(0);
                var rightTr = chrTr.GetChild(1);
                if (leftTr != null)
                {
                    leftTr.DOKill();
                    leftTr.DOScale(VECTOR3_ONE, 0.5f).SetRecyclable();
                }

                if (rightTr != null)
                {
                    rightTr.DOKill();
                    rightTr.DOScale(VECTOR3_ONE, 0.5f).SetRecyclable();
                }
            }
        }

        mIsCardDisp = false;

        if (mOwnerDialog != null)
        {
            mOwnerDialog.SetCurrentCardButtonImage();
        }
    }


    /// <summary>
    /// Maps a tapped model to its slot and opens the detail dialog for it. Helpers open nothing.
    /// </summary>
    public void CallDetailDialog(GameObject g)
    {
        List<DeckPlayerData> dataList = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList;

        for (int i = 0; i < mTeamChrList.Count; i++)
        {
            if (g == mTeamChrList[i])
            {
                DeckPlayerData dpd = dataList[i];
                if (!dpd.isHelper)
                {
                    mOwnerDialog.CallDetailDialog(dpd.userId, dpd.userCardId);
                }
            }
        }
    }

    // トレーニングモデル初期化
    public TeamTrainingChr SetTrainingModel(long user_card_id)
    {
        var chr = TeamTrainingChr.Build();
        var uc = mModel.userCards.GetValueOrNull(user_card_id);

        chr.Open(mModel);
        chr.SetCard(uc.CardId);

        return chr;
    }

    
    /// <summary>
    /// Drag rotation is 0.1 degree per pixel, so a 100-pixel horizontal drag turns the orbit 10
    /// degrees. A pinch that widens by 50 pixels shortens mCamCtrlDistance by 5.
    /// </summary>
    static readonly float mInputRollScale = 0.1f;
    static readonly float mInputDistScale = 0.1f;
    /// <summary>
    /// Focus framing parameters used by Focus.Update. Awake shifts mFocusHeight by mCenterOffset.y
    /// and sets mFocusHeightWithCard to that plus 1, so the serialized 4.4 is replaced. With
    /// defaults: 1.9 + (-2.4) = -0.5, and -0.5 with the card shown.
    /// </summary>
    public float mFocusOfstX = -0.15f;
    public float mFocusAngX = 10f;
    public float mFocusAngY = -20f;
    public float mFocusDist = 5.5f;
    public float mFocusDistWithCard = 8.0f;

    /// <summary>
    /// Peak sideways rise of the camera arc while switching focus, and the arc's length in seconds.
    /// </summary>
    public float mFocusUpMoveMax = 2.0f;
    public float mFocusHeight = 1.9f;
    public float mFocusHeightWithCard = 4.4f;
    public float mFocusTimeMax = 0.6f;

    /// <summary>
    /// A release counts as a tap when the squared drag length is within 2% of the squared screen
    /// diagonal. On 1080x1920 that is 0.02 * 4852800 = 97056, about 311 pixels. A longer drag
    /// released within 0.3 s is a flick.
    /// </summary>
    static readonly float mTapLimitLengthPercentage = 0.02f;
    static readonly float mFlickMaxTimeLength = 0.3f;

    /// <summary>
    /// Press tracking shared by ExecInput and ExecFocusInput. mIsTap and mFlickVector only hold
    /// their values for the frame in which the release was detected.
    /// </summary>
    bool mIsPress;
    bool mIsTap;
    float mPressTime;
    /// <summary>
    /// Seconds with no touch; View starts rotating the camera by itself after 3 s of it in team
    /// mode.
    /// </summary>
    float mInputWaitTime;

    Vector2 mPrevInputPosition;
    Vector2 mStartInputPosition;
    Vector2 mFlickVector;

    /// <summary>
    /// -1 means there is no pinch baseline. Dropping from two fingers to one resets it, and on that
    /// first one-finger frame ExecInput only records the position, so the camera does not jump by
    /// the distance between fingers.
    /// </summary>
    float mPinchPrevDistance = -1f;

    /// <summary>
    /// Orbit camera controls: the centre is (mCamCtrlMoveX, 0, mCamCtrlMoveZ), yaw is
    /// mCamCtrlRotateY, pitch mCamCtrlRotateX is clamped to 10 to 80, and distance is clamped to 2
    /// to 60 by UpdateCamera.
    /// </summary>
    public float mCamCtrlMoveX;
    public float mCamCtrlMoveZ;
    public float mCamCtrlRotateY;
    public float mCamCtrlDistance = 24f;
    public float mCamCtrlDistanceMin = 2f;
    public float mCamCtrlDistanceMax = 60f;
    public float mCamCtrlRotateX = 25f;
    public float mCamCtrlRotateXLimitUp = 10f;
    public float mCamCtrlRotateXLimitDown = 80f;

    /// <summary>
    /// Source of the touch count and positions read each frame by ExecInput and ExecFocusInput.
    /// </summary>
    public TeamInputInUI inputObj;

    /// <summary>
    /// Builds the eight states in exactly StateID order and points mNowState at WaitLoad without
    /// calling Init; Open does that later. It also fixes the focus heights relative to
    /// mCenterOffset.
    /// </summary>
    void Awake()
    {
        mState = new List<State>(5);
        mState.Add(new LoadData(this));
        mState.Add(new View(this));
        mState.Add(new Focus(this));
        mState.Add(new Off(this));
        mState.Add(new FocusOff(this));
        mState.Add(new TutorialView(this));
        mState.Add(new Ready(this));
        mState.Add(new Appear(this));

        mChrRoot = gameObject;
        mChrRoot.name = "TeamChrRoot";
        mNowState = mState[(int)StateID.WaitLoad];
        mIsInit = false;
        mTeamChrList = new List<GameObject>(16);
        mTeamChrCardList = new List<TeamChrCard>(16);//追加
        mIsPress = false;

        // フォーカス時の高さ調整
        mFocusHeight += mCenterOffset.y;
        mFocusHeightWithCard = mFocusHeight + 1.0f;
    }


    /// <summary>
    /// Runs the current state's Init. At startup that is LoadData, which builds mChrLoadData;
    /// InitRequest relies on this happening before it passes that list on.
    /// </summary>
    public void Open()
    {
        mNowState.Init();
    }

    /// <summary>
    /// Unloads the models and destroys the camera, the root (this GameObject, so this component as
    /// well), the field, the background and the selection effects, then shows the quest screen
    /// background that loading hid. Destroy is deferred to the end of the frame, so the rest of
    /// this method still runs.
    /// </summary>
    public void Close()
    {
        ChrModelManager.I.UnloadCharacter(mChrLoadData);
        mChrLoadData.Clear();
        Destroy(mCamObj);

        Destroy(mChrRoot);
        mTeamChrList.Clear();

        Destroy(mFieldObj);
        Destroy(mBgObj);

        Resources.UnloadUnusedAssets();

        if (mRareSel != null) { Destroy(mRareSel); }
        mRareSel = null;
        if (mRareSel5 != null) { Destroy(mRareSel5); }
        mRareSel5 = null;
        if (mRareSelLegend != null) { Destroy(mRareSelLegend); }
        mRareSelLegend = null;


        // クエスト画面の背景を戻す
        var goQuest = GameObject.Find("UIView/UI_Quest(Clone)/BackGround");

        if (goQuest != null)
        {
            goQuest.SetActive(true);
        }
    }

    /// <summary>
    /// Each frame is handled by whichever state is current.
    /// </summary>
    void Update()
    {
        mNowState.Update();
    }

    /// <summary>
    /// Restores the header buttons and footer that Ready.Init switches off, if the UIManager still
    /// exists.
    /// </summary>
    void OnDestroy()
    {
        if (UIManager.IsValid())
        {
            UIManager.I.UIHeader.OnButton();
            UIManager.I.UIFooter.AllOn();
        }
    }

    // focus中
    public bool IsFocus()
    {
        return (mNowState != null) && (mNowState.GetStateID() == StateID.Focus);
    }

    // モデルデータ準備
    private class LoadData : State
    {
        public LoadData(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.WaitLoad;
        }

        public override void Init()
        {
            P.InitLoadData();
        }

        public override void Update()
        {
            // Runs once per load. mShadowObj and the effect prefabs must be set before
            // CreateCharacter, because SetupCharacter clones them. The selection effects are
            // instantiated once and paused until a character is focused.
            if (P.mIsInit)
            {
                P.mBgObj = (GameObject)Instantiate(Resources.Load("Team/BackGround", typeof(GameObject)));
                P.mRareEffObj = P.mBgObj.GetComponent<TeamBG>().m_temp_rare4eff_obj;
                P.mRareSelObj = P.mBgObj.GetComponent<TeamBG>().m_temp_rare4sel_obj;
                P.mLimitBreakObj = P.mBgObj.GetComponent<TeamBG>().m_temp_limbreak_obj;
                P.mLevelMaxObj = P.mBgObj.GetComponent<TeamBG>().m_temp_levelmax_obj;

                P.mRareEffObj5 = P.mBgObj.GetComponent<TeamBG>().m_temp_rare5eff_obj;
                P.mRareSelObj5 = P.mBgObj.GetComponent<TeamBG>().m_temp_rare5sel_obj;
                P.mLimitBreakObj5 = P.mBgObj.GetComponent<TeamBG>().m_temp_limbreak5_obj;
                P.mLevelMaxObj5 = P.mBgObj.GetComponent<TeamBG>().m_temp_levelmax5_obj;

                P.mRareEffObjLegend = P.mBgObj.GetComponent<TeamBG>().m_temp_legendeff_obj;
                P.mRareSelObjLegend = P.mBgObj.GetComponent<TeamBG>().m_temp_legendsel_obj;
                P.mLimitBreakObjLegend = P.mBgObj.GetComponent<TeamBG>().m_temp_limbreaklegend_obj;
                P.mLevelMaxObjLegend = P.mBgObj.GetComponent<TeamBG>().m_temp_levelmaxlegend_obj;

                if (P.mRareSelObj != null)
                {
                    P.mRareSel = Instantiate(P.mRareSelObj);
                    P.mRareSelParticles = P.mRareSel.GetComponentsInChildren<ParticleSystem>();
                    TransformTool.SetLayerNo(P.mRareSel.transform, 10);

                    for (int i = 0; i < P.mRareSelParticles.Length; i++)
                    {
                        P.mRareSelParticles[i].Pause();
                    }
                }

                if (P.mRareSelObj5 != null)
                {
                    P.mRareSel5 = Instantiate(P.mRareSelObj5);
                    P.mRareSel5Particles = P.mRareSel5.GetComponentsInChildren<ParticleSystem>();
                    TransformTool.SetLayerNo(P.mRareSel5.transform, 10);

                    for (int i = 0; i < P.mRareSel5Particles.Length; i++)
                    {
                        P.mRareSel5Particles[i].Pause();
                    }
                }

                if (P.mRareSelObjLegend != null)
                {
                    P.mRareSelLegend = Instantiate(P.mRareSelObjLegend);
                    P.mRareSelLegendParticles = P.mRareSelLegend.GetComponentsInChildren<ParticleSystem>();
                    TransformTool.SetLayerNo(P.mRareSelLegend.transform, 10);

                    for (int i = 0; i < P.mRareSelLegendParticles.Length; i++)
                    {
                        P.mRareSelLegendParticles[i].Pause();
                    }
                }

                

                P.mShadowObj = P.mBgObj.GetComponent<TeamBG>().m_temp_shadow_obj;

                // 決定処理が登録されているときは背景を隠す
                if (P.mOwnerDialog.OnPreSubmit != null)
                {
                    P.mBgObj.SetActive(false);
                }

                //キャラクターを初期化
                P.CreateCharacter();

                // 背景
                P.mFieldObj = (GameObject)Instantiate(Resources.Load("Team/TeamBG_00", typeof(GameObject)));

                TransformTool.SetLayerNo(P.mFieldObj.transform, 10);
                P.mFieldObj.transform.position = P.mCenterOffset;

                // クエスト画面の背景を隠す
                var goQuest = GameObject.Find("UIView/UI_Quest(Clone)/BackGround");

                if (goQuest != null)
                {
                    goQuest.SetActive(false);
                }

                P.DeckViewOut();


                // 3D用のカメラを作る
                var cameraObj = new GameObject();
                cameraObj.name = "Camera3D";
                var camera = cameraObj.AddComponent<Camera>();
                // A camera that clears nothing draws over whatever is already rendered, and the 1
                // << 10 mask limits it to the scene's layer 10.
                camera.clearFlags = CameraClearFlags.Nothing;
                camera.cullingMask = 1 << 10;
                camera.nearClipPlane = 1.0f;
                camera.farClipPlane = 500f;

                // 背景ステージIDの反映
                var bg = P.mBgObj.GetComponent<TeamBG>();

				// A negative stadium id keeps TeamBG's default stage.
				if( P.mOwnerDialog.bgStadiumId >= 0 ){
					bg.SetStadiumIdLevel( P.mOwnerDialog.bgStadiumId, P.mOwnerDialog.bgStadiumModelId );
				}

                // カメラ回転ラッパーの作成
                P.mCamInt = cameraObj.AddComponent<TeamCamInterpolate>();
                P.mCamInt.SetTargetCam(camera);

                P.mCam = camera;
                
                P.mCamObj = cameraObj;

                // Cleared so this block does not run again on later frames.
                P.mIsInit = false;

				// The tutorial takes precedence. Otherwise a non-team deck plays the Appear intro
				// with its icons hidden until the drop-in completes, and a team deck goes straight
				// to View.
				if( TutorialProgress.IsTutorialStamen() ){
					// チュートリアル
                    P.ChangeStatus(StateID.TutorialView);
                } else {
                    if (!P.mOwnerDialog.isTeam)
                    {
                        // サブメンバー初回演出アニメ
                        P.mOwnerDialog.DisableIconCaptain();
                        P.mOwnerDialog.DisableIconHelper();
                        P.ChangeStatus(StateID.Appear);
                    }
                    else
                    {
                        // 通常
    					P.ChangeStatus(StateID.View);
    				}
    			}

                // チュートリアルは最後尾で
				UI_TutoProgStamen.Next();
            }
        }

        public override void Exit()
        {
        }
    }

    // チュートリアル
    private class TutorialView : State
    {
        public TutorialView(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.TutorialView;
        }

        public override void Init()
        {
            P.mChrRoot.SetActive(true);

            // 上矢印有効化
            P.mOwnerDialog.EnableUpHead();

            // サブメンバーへ吹き出し有効化
            P.mOwnerDialog.EnableIconHelper();

            // 選手への吹き出し有効
            P.mOwnerDialog.EnableIconCaptain();

        }

        public override void Update()
        {
            P.mOwnerDialog.SetIconHelper2DPos(P.GetHelperScreenPos());
            P.mOwnerDialog.SetIconCaptain2DPos(P.GetCaptainScreenPos());

            float depth;
            for (int i = 0; i < P.mTeamChrList.Count; i++)
            {
                if (P.mTeamChrList[i] != null)
                {
                    P.mOwnerDialog.UpdateUpHead(i, P.GetPlayerPosition(i, out depth), depth);
                }
            }

            // キャラ配置の更新
            P.RefleshPosition();

            // カメラ更新
            P.UpdateCamera();
        }

        public override void Exit()
        {
            // サブメンバーへ吹き出し無効
            P.mOwnerDialog.DisableIconHelper();

            // 選手への吹き出し無効
            P.mOwnerDialog.DisableIconCaptain();
        }
    }

    // 通常UI画面
    private class View : State
    {
        public View(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.View;
        }

        public override void Init()
        {
            P.mChrRoot.SetActive(true);

            // サブメンバーへ吹き出し有効
            P.mOwnerDialog.EnableIconHelper();

            // 選手への吹き出し有効
            P.mOwnerDialog.EnableIconCaptain();

            // 上矢印有効化
            P.mOwnerDialog.EnableUpHead();
        }

        /// <summary>
        /// Icon and overhead-arrow positions are pushed to the dialog every frame. When the dialog
        /// is no longer on top, or an organize menu is open, it goes to Off. Otherwise it updates
        /// positions and camera, and reads input only when the camera is not interpolating.
        /// </summary>
        public override void Update()
        {
            P.mOwnerDialog.SetIconHelper2DPos(P.GetHelperScreenPos());
            P.mOwnerDialog.SetIconCaptain2DPos(P.GetCaptainScreenPos());

            float depth;
            for (int i = 0; i < P.mTeamChrList.Count; i++)
            {
                if (P.mTeamChrList[i] != null)
                {
                    P.mOwnerDialog.UpdateUpHead(i, P.GetPlayerPosition(i, out depth), depth);
                }
            }

            if (P.IsBackground())
            {
                // 他Dialog表示
                P.ChangeStatus(StateID.Off);
            }
            else if (P.IsOrganizeMenuActive())
            {
                // デッキ編成メニュー操作
                P.ChangeStatus(StateID.Off);
            }
            else
            {
                // キャラ配置の更新
                P.RefleshPosition();

                // カメラ更新
                P.UpdateCamera();

                if (P.mCamInt.IsInterpolate())
                {
                    return;
                }

                P.ExecInput();

                // The ray is cast from the press point, not the release point. mFocusId must be
                // set before ChangeStatus because Focus.Init reads it. The culling coroutine
                // checks mIsCull only after its 0.5 s wait, so setting the flag after starting it
                // still takes effect.
                if (P.mIsTap)
                {
                    RaycastHit rayHit;
                    var ray = P.mCam.ScreenPointToRay(P.mStartInputPosition);

                    if( Physics.Raycast( ray, out rayHit, Mathf.Infinity, 1<<10 ) )
                    {
                        P.mFocusId = P.GetCharacterListId( rayHit.collider.gameObject );
                        P.SetCurrentCardRarity();
                        SoundUtil.I.CallSysSE_Tap();
                        P.ChangeStatus(Team.StateID.Focus);
                        P.mCamInt.SetInterpolate(1.0f);

                        P.CheckCullingWait(0.5f);
                        P.mIsCull = true;

                        P.mTeamChrList[P.mFocusId].GetComponent<TeamChrAnim>().SetAnimActionOnce();

                        P.mIsChangeFocusCharacter = true;
                    }
                }
                else
                {
                    // 入力がない間はカメラをゆっくり回す
					if (P.mOwnerDialog.isTeam) {
						// Team mode only. From 3 s to 6 s of idle time the yaw speed ramps
						// linearly from 0 to 18 degrees per second, then stays at 18. At 4.5 s
						// idle: 18 * 1.5 / 3 = 9 degrees per second.
						if (P.mInputWaitTime > 3f) {
							if (P.mInputWaitTime < 6f) {
								P.mCamCtrlRotateY += Time.deltaTime * 18f * ( P.mInputWaitTime - 3f ) / 3f;
							} 
							else {
								P.mCamCtrlRotateY += Time.deltaTime * 18f;
							}
						}

					}

                }
            }
        }

        /// <summary>
        /// Returns early once the Team or its dialog is gone. Otherwise it hides the view overlays
        /// and any card display.
        /// </summary>
        public override void Exit()
        {
            if (P == null || P.gameObject == null) { return; }
            if (P.mOwnerDialog == null) { return; }

            // 上矢印無効化
            P.mOwnerDialog.DisableUpHead();

            // サブメンバーへ吹き出し無効
            P.mOwnerDialog.DisableIconHelper();

            // 選手への吹き出し無効
            P.mOwnerDialog.DisableIconCaptain();

            // カードディスプレイ表示しているとき
            P.CallCardDispHide();
        }
    }

    // Focus
    private class Focus : State
    {
        float mFocusTime;

        public Focus(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.Focus;
        }

        /// <summary>
        /// Clears the card display, resets the timer, starts the selection effect for mFocusId,
        /// tells the dialog, then sets the captain and helper icons for that slot.
        /// </summary>
        public override void Init()
        {
            // カードディスプレイ表示しているとき
            P.CallCardDispHide();

            mFocusTime = 0f;

            SetRarityAndEffect();

            P.mOwnerDialog.CallFocusIn(P.mFocusId);

            ChangeFocusId();

            // 上矢印無効化
            P.mOwnerDialog.DisableUpHead();
        }

        public override void Update()
        {
            P.mOwnerDialog.SetIconHelper2DPos(P.GetHelperScreenPos());
            P.mOwnerDialog.SetIconCaptain2DPos(P.GetCaptainScreenPos());

            // The dialog's kira update runs only for rarity 3 and above.
            if (P.GetCurrentCardRarity() > 2)
            {
                P.mOwnerDialog.UpdateKira();
            }

            if (P.IsBackground())
            {
                // 他Dialog表示
                P.mOwnerDialog.CallFocusOutCardOnly();
                P.ChangeStatus(StateID.FocusOff);
            }
            else if (P.IsOrganizeMenuActive())
            {
                // デッキ編成メニュー操作
                P.mOwnerDialog.CallFocusOutCardOnly();
                P.ChangeStatus(StateID.FocusOff);
            }
            else
            {
                // Settled framing is recomputed every frame, so the camera follows the character.
                // The look-at point sits at the character's x and z and at the focus height (the
                // with-card height and no x offset while cards show). The camera sits at look-at +
                // Euler(-mFocusAngX, mFocusAngY) * (0, 0, distance). The unrotated offset and the
                // look-at are stored as the start of the next switch.
                var focusChr = P.mTeamChrList[P.mFocusId];
                if (mFocusTime == 0f)
                {
                    Vector3 lookAtPos;

                    if (P.mIsCardDisp) {
                        lookAtPos = new Vector3(focusChr.transform.position.x, P.mFocusHeightWithCard, focusChr.transform.position.z);
                    } else {
                        lookAtPos = new Vector3(focusChr.transform.position.x + P.mFocusOfstX, P.mFocusHeight, focusChr.transform.position.z);
                    }

                    Vector3 pos1;
                    Quaternion q = Quaternion.Euler(-P.mFocusAngX, P.mFocusAngY, 0f);

                    if (P.mIsCardDisp) {
                        pos1 = new Vector3(0f, 0f, P.mFocusDistWithCard);
                    } else {
                        pos1 = new Vector3(0f, 0f, P.mFocusDist);
                    }

                    P.mCamInt.SetPosLookAt(q * pos1 + lookAtPos, lookAtPos);
                    P.mOldFocusPos = pos1;
                    P.mOldFocusLookAt = lookAtPos;
                }
                else
                {
                    // t runs from 1 down to 0, so the blend starts at the stored old framing and
                    // ends at the new one. The offset's y is replaced by mFocusUpMoveMax * sin(pi
                    // * t), which peaks at 2.0 when t is 0.5 and is 0 at both ends. Input is
                    // ignored until the arc finishes, and then culling runs once.
                    Vector3 lookAtPos;
                    if (P.mIsCardDisp) {
                        lookAtPos = new Vector3(focusChr.transform.position.x, P.mFocusHeightWithCard, focusChr.transform.position.z);
                    } else {
                        lookAtPos = new Vector3(focusChr.transform.position.x + P.mFocusOfstX, P.mFocusHeight, focusChr.transform.position.z);
                    }

                    Vector3 pos1;
                    Quaternion q = Quaternion.Euler(-P.mFocusAngX, P.mFocusAngY, 0f);

                    if (P.mIsCardDisp) {
                        pos1 = new Vector3(0f, 0f, P.mFocusDistWithCard);
                    } else {
                        pos1 = new Vector3(0f, 0f, P.mFocusDist);
                    }

                    float t = mFocusTime / P.mFocusTimeMax;
                    lookAtPos = lookAtPos * (1 - t) + P.mOldFocusLookAt * t;
                    pos1 = pos1 * (1 - t) + P.mOldFocusPos * t;
                    pos1.y = P.mFocusUpMoveMax * Mathf.Sin(Mathf.PI * t);

                    P.mCamInt.SetPos(q * pos1 + lookAtPos);
                    mFocusTime -= Time.deltaTime;

                    if (mFocusTime <= 0f)
                    {
                        mFocusTime = 0f;

                        P.mIsCull = true;
                        P.CheckCulling();
                        P.mIsCull = false;
                    }

                    return;
                }

                // 補間中の入力は飛ばす
                if (P.mCamInt.IsInterpolate())
                {
                    return;
                }

                P.ExecFocusInput();

                // タップしたとき
                if (P.mIsTap)
                {
                    RaycastHit rayHit;
                    var ray = P.mCam.ScreenPointToRay(P.mStartInputPosition);

                    if( Physics.Raycast( ray, out rayHit, Mathf.Infinity, 1<<10 ) )
                    {
                        if (P.mTeamChrList[P.mFocusId] == rayHit.collider.gameObject)
                        {
                            P.Focus2View();
                            SoundUtil.I.CallSysSE_Close();
                        }
                        else
                        {
                            P.mFocusId = P.GetCharacterListId( rayHit.collider.gameObject );
                            ChangeFocusId();
                            SoundUtil.I.CallSysSE_Tap();

                            SetRarityAndEffect();

                            P.ClearCulling();

                            mFocusTime = P.mFocusTimeMax;

                            // モデルアニメーションを動かす
                            P.mTeamChrList[P.mFocusId].GetComponent<TeamChrAnim>().SetAnimActionOnce();

                            P.mIsChangeFocusCharacter = true;

                            P.mOwnerDialog.CallFocusOutAndNext(P.mFocusId);
                        }
                    }
                    else
                    {
                        P.Focus2View();
                        SoundUtil.I.CallSysSE_Close();
                    }


                }
                else if (P.mFlickVector.magnitude > 0f)
                {

                    if (P.mFlickVector.x > 0f)
                    {
                        // 右にフリック
                        P.mFocusId++;

                        if (P.mFocusId >= P.mTeamChrList.Count)
                        {
                            P.mFocusId = 0;
                        }

                        ChangeFocusId();

                        SetRarityAndEffect();

                        mFocusTime = P.mFocusTimeMax;

                        P.ClearCulling();

                        P.mIsChangeFocusCharacter = true;

                        // モデルアニメーションを動かす
                        P.mTeamChrList[P.mFocusId].GetComponent<TeamChrAnim>().SetAnimActionOnce();

                        P.mOwnerDialog.CallFocusOutAndNext(P.mFocusId);

                        SoundUtil.I.CallSysSE_ChangeDeck();
                    }
                    else if (P.mFlickVector.x < 0f)
                    {
                        // 左にフリック
                        P.mFocusId--;

                        if (P.mFocusId < 0)
                        {
                            P.mFocusId = P.mTeamChrList.Count - 1;
                        }

                        ChangeFocusId();

                        SetRarityAndEffect();

                        mFocusTime = P.mFocusTimeMax;

                        P.ClearCulling();

                        P.mIsChangeFocusCharacter = true;

                        // モデルアニメーションを動かす
                        P.mTeamChrList[P.mFocusId].GetComponent<TeamChrAnim>().SetAnimActionOnce();

                        P.mOwnerDialog.CallFocusOutAndNext(P.mFocusId);

                        SoundUtil.I.CallSysSE_ChangeDeck();
                    }

                }
            }
        }

        /// <summary>
        /// Shows all culled characters again, hides the Gac2B effect, turns the icons off, and
        /// clears and stops all three selection effects.
        /// </summary>
        public override void Exit()
        {
            P.ClearCulling();
            EffectUIManager.I.RequestHide(EffectUIManager.EffectType.Gac2B, 0);

            //サブメンバーへ吹き出し無効
            P.mOwnerDialog.DisableIconHelper();

            // 選手への吹き出し無効
            P.mOwnerDialog.DisableIconCaptain();

            // レアエフェクト無効

            if (P.mRareSel != null)
            {
                for (int i = 0; i < P.mRareSelParticles.Length; i++)
                {
                    P.mRareSelParticles[i].Clear();
                    P.mRareSelParticles[i].Stop();
                }

            }

            if (P.mRareSel5 != null)
            {
                for (int i = 0; i < P.mRareSel5Particles.Length; i++)
                {
                    P.mRareSel5Particles[i].Clear();
                    P.mRareSel5Particles[i].Stop();
                }
            }

            if (P.mRareSelLegend != null)
            {
                for (int i = 0; i < P.mRareSelLegendParticles.Length; i++)
                {
                    P.mRareSelLegendParticles[i].Clear();
                    P.mRareSelLegendParticles[i].Stop();
                }
            }
        }

        /// <summary>
        /// The captain and helper icons show only when the focused slot is the leader or the
        /// helper, as the dialog reports.
        /// </summary>
        private void ChangeFocusId()
        {
            // 選手への吹き出し
            if (P.mOwnerDialog.IsFocusLeader(P.mFocusId))
            {
                P.mOwnerDialog.EnableIconCaptain();
            }
            else
            {
                P.mOwnerDialog.DisableIconCaptain();
            }

            // サブメンバーへ吹き出し
            if (P.mOwnerDialog.IsFocusHelper(P.mFocusId))
            {
                P.mOwnerDialog.EnableIconHelper();
            }
            else
            {
                P.mOwnerDialog.DisableIconHelper();
            }
        }

        /// <summary>
        /// Stops all three selection effects, caches the focused rarity, resets the kira, then
        /// plays at most one at the focused model's position: rarity above 5 uses Legend, above 4
        /// uses the rarity 5 effect, above 3 the rarity 4 one, and 3 or below none. For example
        /// rarity 5 plays mRareSel5. The choice here uses rarity alone, not cardType.
        /// </summary>
        private void SetRarityAndEffect()
        {
            if (P.mRareSel != null)
            {
                for (int i = 0; i < P.mRareSelParticles.Length; i++)
                {
                    P.mRareSelParticles[i].Clear();
                    P.mRareSelParticles[i].Stop();
                }
            }

            if (P.mRareSel5 != null)
            {
                for (int i = 0; i < P.mRareSel5Particles.Length; i++)
                {
                    P.mRareSel5Particles[i].Clear();
                    P.mRareSel5Particles[i].Stop();
                }
            }

            if (P.mRareSelLegend != null)
            {
                for (int i = 0; i < P.mRareSelLegendParticles.Length; i++)
                {
                    P.mRareSelLegendParticles[i].Clear();
                    P.mRareSelLegendParticles[i].Stop();
                }
            }

            P.SetCurrentCardRarity();
            P.mOwnerDialog.ResetKira();

            if (P.GetCurrentCardRarity() > 5)
            {
                P.mRareSelLegend.transform.position = P.mTeamChrList[P.mFocusId].transform.position;

                for (int i = 0; i < P.mRareSelLegendParticles.Length; i++)
                {
                    P.mRareSelLegendParticles[i].Play();
                }
            }
            else if (P.GetCurrentCardRarity() > 4)
            {
                P.mRareSel5.transform.position = P.mTeamChrList[P.mFocusId].transform.position;

                for (int i = 0; i < P.mRareSel5Particles.Length; i++)
                {
                    P.mRareSel5Particles[i].Play();
                }
            }
            else if (P.GetCurrentCardRarity() > 3)
            {
                P.mRareSel.transform.position = P.mTeamChrList[P.mFocusId].transform.position;

                for (int i = 0; i < P.mRareSelParticles.Length; i++)
                {
                    P.mRareSelParticles[i].Play();
                }
            }
        }
    }

    // 別Dialogが表示されてるとき
    private class Off : State
    {
        public Off(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.Off;
        }

        public override void Init()
        {
            P.OffAllCharacter();
        }

        public override void Update()
        {
            P.UpdateCamera();

            // An open organize menu keeps this state even when the dialog is on top again.
            if (P.IsOrganizeMenuActive())
            {
                // デッキ編成メニュー操作
            }
            else if(!P.IsBackground())
            {
                P.ChangeStatus(StateID.View);
            }
        }

        public override void Exit()
        {
            P.CheckRarityEffect();
            P.OnAllCharacter();
            P.DeckViewOut();
        }
    }

    // 別Dialogが表示されてるとき
    private class FocusOff : State
    {
        public FocusOff(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.FocusOff;
        }

        public override void Init()
        {
            P.OffAllCharacter();
        }

        public override void Update()
        {
            if (P.IsOrganizeMenuActive())
            {
                // デッキ編成メニュー操作
            }
            else if(!P.IsBackground())
            {
                P.ChangeStatus(StateID.Focus);

                P.mIsCull = true;
                P.CheckCulling();
                P.mIsCull = false;
            }
        }

        public override void Exit()
        {
            P.CheckRarityEffect();
            P.OnAllCharacter();
            P.DeckViewOut();
        }
    }


    /// <summary>
    /// The Appear phases in play order; Appear.Update moves on with phase++, so this declaration
    /// order is the timeline.
    /// </summary>
    private enum AppearState
    {
        WaitBefore,
        WaitBefore2,
        WaitBefore3,
        FocusGK,
        FocusDF,
        FocusMF,
        FocusFW,
        FocusBench,
        FocusHelper,
        End,
        WaitNext
    }

    // Appear
    private class Appear : State
    {

        float t;
        float default_dist;

        private AppearState phase;

        public Appear(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.Appear;
        }

        /// <summary>
        /// Pulls the camera in to distance 15 with the centre moved to z 5, interpolated over 2 s,
        /// and asks the dialog to switch to its Appear layout.
        /// </summary>
        public override void Init()
        {
            P.mChrRoot.SetActive(true);

            // サブメンバーへ吹き出し無効
            P.mOwnerDialog.DisableIconHelper();

            // 選手への吹き出し無効
            P.mOwnerDialog.DisableIconCaptain();

            P.UpdateCamera();
            P.mCamInt.SetInterpolate(2f);

            default_dist = P.mCamCtrlDistance;

            P.mCamCtrlDistance = 15f;
            P.mCamCtrlMoveZ = 5f;

            // 編成画面一旦アウト
            P.mOwnerDialog.DispTransfer.SetDisplayForStateAppear();


            t = 0f;
            phase = AppearState.WaitBefore;
        }

        /// <summary>
        /// t counts down, and each time it goes below zero the current phase runs once and usually
        /// sets the next wait. Timeline: 0.2 s, 0.6 s, four 0.2 s steps, a 0.5 s pan to the bench
        /// (centre z -10), then 0.6 s on the helper (centre x 4.55), about 2.7 s in all. End leaves
        /// t negative, so View follows on the next frame while End's 1 s camera interpolation
        /// finishes.
        /// </summary>
        public override void Update()
        {
            P.mOwnerDialog.SetIconHelper2DPos(P.GetHelperScreenPos());
            P.mOwnerDialog.SetIconCaptain2DPos(P.GetCaptainScreenPos());

            // キャラ配置の更新
            P.RefleshPosition();

            t -= Time.deltaTime;

            if (t < 0) {
                switch (phase) {
                case AppearState.WaitBefore:
                    P.UpdateCamera();
                    phase ++;
                    break;
                case AppearState.WaitBefore2:
                    t = 0.2f;
                    phase ++;
                    break;
                case AppearState.WaitBefore3:
                    t = 0.6f;
                    phase ++;
                    break;
                case AppearState.FocusGK:
                    t = 0.2f;
                    phase ++;
                    break;
                case AppearState.FocusDF:
                    phase ++;
                    t = 0.2f;
                    break;
                case AppearState.FocusMF:
                    phase ++;
                    t = 0.2f;
                    break;
                case AppearState.FocusFW:
                    phase ++;
                    t = 0.2f;
                    break;
                case AppearState.FocusBench:
                    P.mCamCtrlMoveZ = -10f;
                    P.UpdateCameraInterpolate(0.2f);
				
					// With an OnPreSubmit handler, the extra increment skips FocusHelper and goes
					// straight to End.
					if( P.mOwnerDialog.OnPreSubmit != null ){
						phase ++;
					}				
                    phase ++;
                    t = 0.5f;

                    break;
                case AppearState.FocusHelper:
                    phase ++;
                    P.mCamCtrlMoveX = 4.55f;
                    P.UpdateCameraInterpolate(0.2f);
                    t = 0.6f;
                    break;
                // Resets the orbit to centre 0, pitch 10, yaw 0 and distance 18, overriding the
                // default_dist restored just before it.
                case AppearState.End:
                    P.mCamCtrlDistance = default_dist;

                    P.mCamCtrlMoveX = 0f;
                    P.mCamCtrlMoveZ = 0f;
                    P.mCamCtrlRotateX = 10f;
                    P.mCamCtrlRotateY = 0f;
                    P.mCamCtrlDistance = 18f;
                    P.UpdateCameraInterpolate(1f);
                    phase ++;
                    break;
                case AppearState.WaitNext:
                default:
                    P.ChangeStatus(StateID.View);
                    break;
                }
            }
        }

        /// <summary>
        /// Hides both icons and returns the dialog to its post-Appear layout.
        /// </summary>
        public override void Exit()
        {
            P.mOwnerDialog.DisableIconHelper();
            P.mOwnerDialog.DisableIconCaptain();

            // 編成画面一旦アウト
            P.mOwnerDialog.DispTransfer.SetDisplayForStateAppearEnd();
        }
    }

    /// <summary>
    /// Values double as indices into mState, so their order must match the Add calls in Awake.
    /// </summary>
    private enum StateID
    {
        WaitLoad,
        View,
        Focus,
        Off,
        FocusOff,
        TutorialView,
        Ready,
        Appear
    }

    // 試合開始前の演出
    private class Ready : State
    {
        int phase;
        float mTimer;

        public Ready(Team p)
            : base(p)
        {
        }

        public override StateID GetStateID()
        {
            return StateID.Ready;
        }

        public override void Init()
        {
            phase = 0;

            // 選手への吹き出し無効
            P.mOwnerDialog.DisableIconHelper();
            P.mOwnerDialog.DisableIconCaptain();

            UIManager.I.UIHeader.OffButton();
            UIManager.I.UIFooter.AllOff();


            P.mOwnerDialog.DispTransfer.SetDisplayForStateReady();
        }

        public override void Update()
        {
            switch (phase)
            {
                case 0:
                    mTimer = 0f;
                    phase++;
                    break;
                // Ease-out cubic spin: t = (timer/0.3 - 1)^3 + 1. At 0.15 s, (-0.5)^3 + 1 = 0.875,
                // which is 157.5 degrees. The timer is not reset here, so phase 2's 0.5 s test
                // fires about 0.2 s after the spin ends.
                case 1:
                    mTimer += Time.deltaTime;

                    var t = (mTimer / 0.3f) - 1f;
                    t = t * t * t + 1f;
                    for (int i = 0; i < P.mTeamChrList.Count; i++)
                    {
                        P.mTeamChrList[i].transform.rotation = Quaternion.AngleAxis(180 * t, VECTOR3_UP);
                    }

                    if (mTimer > 0.3f)
                    {
                        phase++;
                    }

                    break;
                case 2:
                    mTimer += Time.deltaTime;
                    if (mTimer > 0.5f)
                    {
                        P.mCamInt.SetInterpolatePos(new Vector3(0f, -1.25f,-10), 20);
                        mTimer = 0f;
                        phase++;
                    }
                    break;
                case 3:

                    mTimer += Time.deltaTime;
                    if (mTimer > 0.5f)
                    {
                        // Advancing to phase 4 before the fade starts means the fade and the
                        // OnSubmitGameStart hand-off are requested only once.
                        phase++;

                        /* ここはゲーム開始のフェードアウトとして、弄らないでください */
                        UIManager.I.UIFade.Out(() =>
                            {
                                Action.CallOnce(ref P.OnSubmitGameStart);
                            }, 0.120f
                        );
                    }

                    break;
                case 4:
                    //何もしない。画面遷移中
                    break;
            }
        }

        public override void Exit()
        {
        }
    }


    List<State> mState;
    State mNowState;

    /// <summary>
    /// Base for every state: Init on entry, Update each frame from Team.Update, Exit on leave, with
    /// P pointing back to the owning Team.
    /// </summary>
    abstract class State
    {
        protected Team P;

        public abstract void Init();
        public abstract void Update();
        public abstract void Exit();
        public abstract StateID GetStateID();

        public State(Team p)
        {
            P = p;
        }
    }

    /// <summary>
    /// Set by the caller and handed to Action.CallOnce when Ready's fade-out completes.
    /// </summary>
    public System.Action OnSubmitGameStart;

    /// <summary>
    /// Slot index of the focused character, set by taps and flicks and read by culling, rarity,
    /// names and user card lookups.
    /// </summary>
    int mFocusId;
    int mFocusCardRarity;

    Quaternion mOldFocusQuat;
    /// <summary>
    /// Unrotated camera offset and look-at point from the last settled focus frame; they are the
    /// start of the next switch arc.
    /// </summary>
    Vector3 mOldFocusPos;
    Vector3 mOldFocusLookAt;

    /// <summary>
    /// Set true on every focus target change; nothing in this class clears it.
    /// </summary>
    public bool mIsChangeFocusCharacter;

    /// <summary>
    /// Set by SetModelAppear so that OffModelAndLoad's delayed hide does not deactivate models that
    /// have started reloading.
    /// </summary>
    bool isStartModelAppear;


    /// <summary>
    /// Stores the model data, starts asset collection and queues the Gac2B effect. Open must run
    /// before LoadCollectAppend because Open's InitLoadData fills mChrLoadData. The LoadCollectLoad
    /// callback raises mIsInit for LoadData.Update and forwards the success value that was passed
    /// in.
    /// </summary>
    public void InitRequest(System.Action<bool> onComplete, Param model, bool success)
    {
        mModel = model;

        UI_TutoProgStamen.SetDeckInfo( model );

        AssetBundleManager.I.LoadCollectInit();
        EffectUIManager.I.LoadObjectFromAssetBundle(EffectUIManager.EffectType.Gac2B, 1, 1, 1);
        Open();
    

        ChrModelManager.I.LoadCollectAppend(mChrLoadData, () => {
            return;
        });

        AssetBundleManager.I.LoadCollectLoad(ptrs => {
            mIsInit = true;

            if (onComplete != null) { onComplete(success); }
        });

    }

    // フォーカス中の入力をチェック
    public void ExecFocusInput()
    {
        mIsTap = false;
        mFlickVector = VECTOR2_ZERO;

        if (!mIsPress)
        {
            if (inputObj.mInputCount > 0)
            {
                mIsPress = true;
                mPressTime = Time.time;
                mPrevInputPosition = new Vector2(inputObj.mInputPosition[0].x, inputObj.mInputPosition[0].y);
                mStartInputPosition = mPrevInputPosition;
                mInputWaitTime = 0f;

                if (inputObj.mInputCount >= 2)
                {
                    mPinchPrevDistance = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                }
                else
                {
                    mPinchPrevDistance = -1f;
                }
            }
            else
            {
                // 何もしない
                mInputWaitTime += Time.deltaTime;
            }
        }
        else
        {
            switch (inputObj.mInputCount)
            {
                case 0:
                    mIsPress = false;

                    // On release: t is the press duration and d is the squared distance from the
                    // press point to the last recorded position. Up to 2% of the squared diagonal
                    // is a tap; beyond that, a release within 0.3 s is a flick whose vector is
                    // that drag.
                    float t = Time.time - mPressTime;
                    float d = (mPrevInputPosition - mStartInputPosition).sqrMagnitude;
                    float a = mCam.pixelWidth * mCam.pixelWidth + mCam.pixelHeight * mCam.pixelHeight;

                    if (d <= a * mTapLimitLengthPercentage)
                    {
                        mIsTap = true;
                    }
                    else
                    {
                        if (d >= a * mTapLimitLengthPercentage && t < mFlickMaxTimeLength)
                        {
                            mFlickVector = (mPrevInputPosition - mStartInputPosition);
                        }
                    }

                    break;
                case 1:
                    if (mPinchPrevDistance >= 0)
                    {
                        mPrevInputPosition.x = inputObj.mInputPosition[0].x;
                        mPrevInputPosition.y = inputObj.mInputPosition[0].y;
                    }
                    else
                    {
                        mPrevInputPosition.x = inputObj.mInputPosition[0].x;
                        mPrevInputPosition.y = inputObj.mInputPosition[0].y;
                    }

                    mPinchPrevDistance = -1f;

                    break;
                case 2:
                    if (mPinchPrevDistance < 0f)
                    {
                        mPinchPrevDistance = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                    }
                    else
                    {
                        float len = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                        mCamCtrlDistance -= (len - mPinchPrevDistance) * mInputDistScale;
                        mPinchPrevDistance = len;
                    }
                    break;
            }
        }
    }

    // 非フォーカス中の入力をチェック
    public void ExecInput()
    {
        mIsTap = false;
        mFlickVector = VECTOR2_ZERO;

        if (!mIsPress)
        {
            if (inputObj.mInputCount > 0)
            {
                mIsPress = true;
                mPressTime = Time.time;
                mPrevInputPosition = new Vector2(inputObj.mInputPosition[0].x, inputObj.mInputPosition[0].y);
                mStartInputPosition = mPrevInputPosition;
                mInputWaitTime = 0f;

                if (inputObj.mInputCount >= 2)
                {
                    mPinchPrevDistance = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                }
                else
                {
                    mPinchPrevDistance = -1f;
                }
            }
            else
            {
                // 何もしない
                mInputWaitTime += Time.deltaTime;
            }
        }
        else
        {
            switch (inputObj.mInputCount)
            {
                case 0:
                    mIsPress = false;

                    float t = Time.time - mPressTime;
                    float d = (mPrevInputPosition - mStartInputPosition).sqrMagnitude;
                    float a = mCam.pixelWidth * mCam.pixelWidth + mCam.pixelHeight * mCam.pixelHeight;

                    if (d <= a * mTapLimitLengthPercentage)
                    {
                        mIsTap = true;
                    }
                    else
                    {
                        if (d >= a * mTapLimitLengthPercentage && t < mFlickMaxTimeLength)
                        {
                            mFlickVector = (mPrevInputPosition - mStartInputPosition);
                        }
                    }

                    break;
                case 1:
                    if (mPinchPrevDistance >= 0)
                    {
                        mPrevInputPosition.x = inputObj.mInputPosition[0].x;
                        mPrevInputPosition.y = inputObj.mInputPosition[0].y;
                    }
                    else
                    {
                        // Horizontal drag adds to yaw and vertical drag subtracts from pitch;
                        // UpdateCamera clamps the pitch afterwards.
                        mCamCtrlRotateY += (inputObj.mInputPosition[0].x - mPrevInputPosition.x) * mInputRollScale;
                        mCamCtrlRotateX -= (inputObj.mInputPosition[0].y - mPrevInputPosition.y) * mInputRollScale;
                        mPrevInputPosition.x = inputObj.mInputPosition[0].x;
                        mPrevInputPosition.y = inputObj.mInputPosition[0].y;
                    }

                    mPinchPrevDistance = -1f;

                    break;
                case 2:
                    if (mPinchPrevDistance < 0f)
                    {
                        mPinchPrevDistance = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                    }
                    else
                    {
                        float len = (inputObj.mInputPosition[1] - inputObj.mInputPosition[0]).magnitude;
                        // Spreading the fingers reduces the distance, zooming in.
                        mCamCtrlDistance -= (len - mPinchPrevDistance) * mInputDistScale;
                        mPinchPrevDistance = len;
                    }
                    break;
            }
        }
    }

    // カメラをコントロールする
    public void UpdateCamera()
    {
        var center = new Vector3(mCamCtrlMoveX, 0.0f, mCamCtrlMoveZ);

        if (mCamCtrlRotateX < mCamCtrlRotateXLimitUp)
        {
            mCamCtrlRotateX = mCamCtrlRotateXLimitUp;
        }

        if (mCamCtrlRotateX > mCamCtrlRotateXLimitDown)
        {
            mCamCtrlRotateX = mCamCtrlRotateXLimitDown;
        }

        var q = Quaternion.Euler(-mCamCtrlRotateX, mCamCtrlRotateY, 0);

        if (mCamCtrlDistance > mCamCtrlDistanceMax)
        {
            mCamCtrlDistance = mCamCtrlDistanceMax;
        }

        if (mCamCtrlDistance < mCamCtrlDistanceMin)
        {
            mCamCtrlDistance = mCamCtrlDistanceMin;
        }

        var pos = new Vector3(0.0f, 0.0f, mCamCtrlDistance);

        mCamInt.SetPosLookAt(q * pos + center, center);
    }

    // カメラ回転を補間して、カメラをコントロールする
    public void UpdateCameraInterpolate(float time = 1.0f)
    {
        var center = new Vector3(mCamCtrlMoveX, 0.0f, mCamCtrlMoveZ);

        if (mCamCtrlRotateX < mCamCtrlRotateXLimitUp)
        {
            mCamCtrlRotateX = mCamCtrlRotateXLimitUp;
        }

        if (mCamCtrlRotateX > mCamCtrlRotateXLimitDown)
        {
            mCamCtrlRotateX = mCamCtrlRotateXLimitDown;
        }

        var q = Quaternion.Euler(-mCamCtrlRotateX, mCamCtrlRotateY, 0);

        if (mCamCtrlDistance > mCamCtrlDistanceMax)
        {
            mCamCtrlDistance = mCamCtrlDistanceMax;
        }

        if (mCamCtrlDistance < mCamCtrlDistanceMin)
        {
            mCamCtrlDistance = mCamCtrlDistanceMin;
        }

        var pos = new Vector3(0.0f, 0.0f, mCamCtrlDistance);

        mCamInt.SetInterpolate(time);
        mCamInt.SetPosLookAt(q * pos + center, center, true);
    }

    // キャラクターの配置を再編成する
    public void RefleshPosition()
    {
        Vector3 pos;

        float w = PTC_WIDTH * mScalePositionX;
        float h = PTC_HEIGHT * mScalePositionZ;
        float k = PTC_HEIGHT * 0.01f;

        var dpds = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList;

        GameObject chr;
        // フィールドの11人
        for (int i = 0; i < 11; i++)
        {
            // A missing field slot ends the method, so the bench row is not positioned either.
            if (mTeamChrList.Count <= i || mTeamChrList[i] == null)
            {
                return;
            }

            chr = mTeamChrList[i];
            var tr = chr.transform;
            pos = tr.position;

            if (i == 0)
            {
                pos.x = 0.0f;
                pos.z = (0.6f) * h - k;
            }
            else
            {
                var dpd = dpds[i];
                var dpds_pos = dpd.position;

                pos.x = (-dpds_pos.x + 0.5f) * w;
                pos.z = (dpds_pos.y - 0.5f) * h - k;
            }

            tr.position = pos;
        }

        // ベンチとサブメンバー
        for (int i = 11; i < mTeamChrList.Count; i++)
        {
            chr = mTeamChrList[i];

            if (chr == null)
            {
                continue;
            }

            var tr = chr.transform;
            pos = tr.position;

            // The bench row is fixed at z -11.52, from x -4.55 for slot 11 to 4.55 for slot 15;
            // slots past 15 keep their position.
            switch (i)
            {
                case 11:
                    pos.x = -4.55f;
                    pos.z = -11.52f;
                    break;

                case 12:
                    pos.x = -2.3f;
                    pos.z = -11.52f;
                    break;

                case 13:
                    pos.x = 0f;
                    pos.z = -11.52f;
                    break;
                case 14:
                    pos.x = 2.3f;
                    pos.z = -11.52f;
                    break;
                case 15:
                    pos.x = 4.55f;
                    pos.z = -11.52f;
                    break;
            }

            tr.position = pos;
        }
    }

    void DeckViewOut()
    {
    }

    void DeckViewIn()
    {
    }

    /// <summary>
    /// Counts as background unless the dialog exists, is active and is UIManager's current dialog;
    /// a null dialog counts as background.
    /// </summary>
    bool IsBackground()
    {
        if (mOwnerDialog != null)
        {
            if (mOwnerDialog.gameObject.activeSelf)
            {
                if (UIManager.I.GetCurrentDialog() == mOwnerDialog)
                {
                    return false;
                }
            }
        }

        return true;
    }


    // デッキ編成メニュー操作
    private bool IsOrganizeMenuActive()
    {
        if (mOwnerDialog == null)
        {
            return false;
        }

        if (mOwnerDialog.IsOrganizeMenuActive())
        {
            return true;
        }

        if (mOwnerDialog.IsChangeMembersMenuActive())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns 0 when the object is not one of the characters, so such a raycast hit focuses slot
    /// 0.
    /// </summary>
    int GetCharacterListId(GameObject go)
    {
        for (int i = 0; i < mTeamChrList.Count; i++)
        {
            if (go == mTeamChrList[i])
            {
                return i;
            }
        }

        return 0;
    }

    // キャラをすべて非表示にしてロードに戻る
    public void OffModelAndLoad()
    {
        if (mNowState.GetStateID() == StateID.WaitLoad)
        {
            return;
        }

        mIsCardDisp = false;
        mOwnerDialog.SetCurrentCardButtonImage();

        isStartModelAppear = false;

        // 選手への吹き出し無効
        mOwnerDialog.DisableIconCaptain();
        mOwnerDialog.DisableIconHelper();

        mOwnerDialog.DisableUpHead();

        mTeamChrList[0].transform.DOScale(VECTOR3_ZERO, 0.2f).OnComplete(() => 
        {
            if (this == null ||  gameObject == null) { return; }

            if (isStartModelAppear) { return; }

            for( int i=0, j=mTeamChrList.Count; i<j; i++ ){
                mTeamChrList[i].SetActive(false);
            }
        }
        );

        var porm = mTeamChrList[0].transform.GetComponentsInChildren<ParticleSystem>();
        for (var porm_i = 0; porm_i < porm.Length; ++porm_i)
        {
            porm[porm_i].Clear();
            porm[porm_i].Stop();
        }

        for (int i = 1; i < mTeamChrList.Count; i++)
        {
            var nnc = mTeamChrList[i];
            nnc.transform.DOScale(VECTOR3_ZERO, 0.2f);

            porm = nnc.transform.GetComponentsInChildren<ParticleSystem>();
            for (var porm_i = 0; porm_i < porm.Length; ++porm_i)
            {
                porm[porm_i].Clear();
                porm[porm_i].Stop();
            }
        }
    }

    // 編成後のキャラを読み込み直して出現させる
    public void SetModelAppear()
    {
        ++mCallLoadStack;

        mChrLoadData.Clear();

        var isTeam = mOwnerDialog.isTeam;
        var isHelper = mOwnerDialog.IsHelperExist();

        var di = mOwnerDialog.currentDeckIdx;
        var dd = mOwnerDialog.deckDataList[di];

        var leaderUID = dd.leaderUserCardId.userCardId;

        var cm = ChrModelManager.I;

        int mcll = mChrLoadCardId.Count;
        for (int j = 0; j < mcll; j++)
        {
            if (j >= 15)
            {
                if (isTeam)
                {
                    break;
                }

                if (!isHelper)
                {
                    break;
                }
            }

            var dpd = dd.playerDataList[j];
            var isCaptain = (leaderUID == dpd.userCardId);
            var cardId = dpd.cardId;

            mChrLoadData.Add(SetupModel(cardId, mModel, isCaptain));

            mChrLoadCardId[j] = cardId;

            // Slot j in ChrModelManager is overwritten with the descriptor just added, so
            // descriptor and model indices stay aligned.
            cm.OverwriteModel(0, j, mChrLoadData[j]);
        }

        isStartModelAppear = true;

        cm.CheckAssetBundle(mChrLoadData, () => 
        {
            if (this == null ||  gameObject == null) { return; }

            if (!UI_DeckStatusDialog.sIsExist) { return; }
            if (cm == null || cm.GetPlayersGo() == null) { return; }
            if (mChrLoadData == null || mChrLoadData.Count <= 0) { return; }

            for (int i = 0; i < mChrLoadData.Count; i++)
            {
                if (mChrLoadData[i] == null) { return; }
            }

            --mCallLoadStack;

            // 後から呼ばれた読み込みがあれば、そちらに任せる
            if (mCallLoadStack > 0) { return; }

            // On a successful reload, each slot's model is reactivated, decorated again, stored
            // back into both lists, set to its resting height and grown from zero with an
            // InOutBack ease over 0.5 s. Slot 0 gets the GK pose here. Particles are stopped while
            // a model grows and played when its tween completes.
            cm.ReloadModels(success => 
            {
                if (success)
                {
                    RefleshPosition();

                    for (int i = 0, j=dd.playerDataList.Count; i < j; i++) 
                    {
                        if (i >= 15)
                        {
                            if (isTeam)
                            {
                                break;
                            }

                            if (!isHelper)
                            {
                                break;
                            }
                        }

                        var dpd = dd.playerDataList[i];
                        var mdlGo = cm.GetModel(0, i);
                        mdlGo.SetActive(true);

                        var pld = mOwnerDialog.GetPlayerListData(dpd.userCardId);
                        if (pld == null) 
                        {
                            SetupCharacter(mdlGo, i == 0, dpd.isBench, dpd.isHelper, i, dpd.rarity, dpd.cardType, false, false);
                        } 
                        else 
                        {
                            SetupCharacter(mdlGo, i == 0, dpd.isBench, dpd.isHelper, i, dpd.rarity, dpd.cardType, pld.max_level == pld.level, pld.limitBreakCount == 4);
                        }


                        mTeamChrList[i] = mdlGo;
                        mTeamChrCardList[i] = mdlGo.GetComponentInChildren<TeamChrCard>();

                        var tf = mdlGo.transform;
                        var po = tf.position;
                        if (i >= 11) {
                            po.y = mCenterOffset.y + 0.36f;
                        } else {
                            po.y = mCenterOffset.y;
                        }
                        tf.position = po;

                        // DOKill stops OffModelAndLoad's shrink tween on the same transform before
                        // the scale is reset.
                        tf.DOKill();
                        tf.localScale = VECTOR3_ZERO;

                        if (i == 0)
                        {
                            var chrp = mdlGo.GetComponentsInChildren<ParticleSystem>();
                            for (var chrpi = 0; chrpi < chrp.Length; ++chrpi)
                            {
                                chrp[chrpi].Clear();
                                chrp[chrpi].Stop();
                            }

                            // Slot 0's completion re-enables both icons and reapplies culling if a
                            // character is focused.
                            tf.DOScale(MODEL_SCALE, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => 
                                                                                          {
                                if (this == null ||  gameObject == null) { return; }

                                mOwnerDialog.EnableIconCaptain();
                                mOwnerDialog.EnableIconHelper();

                                if (mNowState.GetStateID() == StateID.Focus)
                                {
                                    mIsCull = true;
                                    CheckCulling();
                                    mIsCull = false;
                                }

                                var chrpp = mdlGo.GetComponentsInChildren<ParticleSystem>(true);

                                for (var chrppi = 0; chrppi < chrpp.Length; ++chrppi)
                                {
                                    chrpp[chrppi].Play();
                                }
                            }
                                                                                      );
                        }
                        else
                        {
                            var repp = mdlGo.GetComponentsInChildren<ParticleSystem>();
                            for (var reppi = 0; reppi < repp.Length; ++reppi)
                            {
                                repp[reppi].Clear();
                                repp[reppi].Stop();
                            }

                            tf.DOScale(MODEL_SCALE, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => 
                                                                                          {
                                var reppp = mdlGo.GetComponentsInChildren<ParticleSystem>(true);
                                for (var repppi = 0; repppi < reppp.Length; ++repppi)
                                {
                                    reppp[repppi].Play();
                                }
                            }
                                                                                      );
                        }
                    }

                    
                    
                    // Binds the reloaded cards. The up arrows return only in View or TutorialView,
                    // and positions are refreshed again now that mTeamChrList holds the reloaded
                    // models.
                    SetCard();

                    //
                    // 上矢印ボタンを有効
                    //
                    var tm = mNowState.GetStateID();
                    if (tm == StateID.View || tm == StateID.TutorialView)
                    {
                        mOwnerDialog.EnableUpHead();
                    }

                    RefleshPosition();

                    Resources.UnloadUnusedAssets();
                }
            }, 0);
        }, false);

        // Runs right away, without waiting for the asset check or the reload.
        UIManager.I.HideDisplayLoading();
    }

    // サブメンバーのスクリーン座標を取得
    public Vector2 GetHelperScreenPos()
    {

        if (!mOwnerDialog.IsHelperExist())
        {
            return VECTOR2_ZERO;
        }
        else
        {
            var dd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx];
            var dpds = dd.playerDataList;

            var plnum = dpds.Count;
            var tclnum = mTeamChrList.Count - 1;

            for( int i=0; i<plnum; ++i ){
                var dpd = dpds[i];

                if (dpd == null || tclnum < i || mTeamChrList[i] == null)
                {
                    return VECTOR2_ZERO;
                }

                if (mOwnerDialog.isTeam)
                {
                    if (i >= 15)
                    {
                        return VECTOR2_ZERO;
                    }
                }

                if (!mOwnerDialog.isTeam && dpd.isHelper)
                {
                    var tcl = mTeamChrList[i];
                    var tclf = tcl.transform;
                    
                    var sp = tclf.position;
                    sp.y += general_icon_up_y;
                    var pos = mCam.WorldToScreenPoint(sp);
                    return GetUIPoint(new Vector2(pos.x, pos.y + captain_icon_up_point));
                }                
            }
        }

        return VECTOR2_ZERO;
    }

    // アイコンをUIオフセットに戻す
    Vector2 GetUIPoint(Vector2 screen)
    {
        screen.x = (screen.x - SCREEN_WIDTH_HALF) * HEIGHT_PER;
        screen.y = (screen.y - SCREEN_HEIGHT_HALF) * HEIGHT_PER;

        return screen;
    }

    // 選手頭上のUI座標と奥行きを取得
    public Vector2 GetPlayerPosition(int id, out float z)
    {
        var cl = mTeamChrList[id].transform;
        var scpos = cl.position;
        scpos.y += general_icon_up_y;
        var pos = mCam.WorldToScreenPoint(scpos);

        z = pos.z;
        return GetUIPoint(new Vector2(pos.x, pos.y));
    }

    // キャプテンのスクリーン座標を取得
    public Vector2 GetCaptainScreenPos()
    {
        DeckData dd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx];
        List<DeckPlayerData> dpds = dd.playerDataList;
        ExtUserCardId euci = dd.leaderUserCardId;
        Vector2 re = VECTOR2_ZERO;

        var tpdn = dpds.Count;
        var tcn = mTeamChrList.Count - 1;

        for( int i=0; i<tpdn; ++i ){
            var dpd = dpds[i];

            if (dpd == null || tcn < i || mTeamChrList[i] == null)
            {
                return VECTOR2_ZERO;
            }

            if (dpd.isHelper)
            {
                continue;
            }

            if (dpd.isBench)
            {
                continue;
            }

            if (euci.userCardId == dpd.userCardId && mTeamChrList[i] != null)
            {
                var cl = mTeamChrList[i].transform;
                var sp = cl.position;
                sp.y += general_icon_up_y;
                var pos = mCam.WorldToScreenPoint(sp);
                re.x = pos.x;
                re.y = pos.y + captain_icon_up_point;

                return GetUIPoint(re);
            }
        }

        return re;
    }

    // キャラクターの描画カリング待機
    void CheckCullingWait(float timer)
    {
        StartCoroutine(CheckCullingCoroutine(timer));
    }

    IEnumerator CheckCullingCoroutine(float timer)
    {
        yield return new WaitForSeconds(timer);
        CheckCulling();
    }


    // フォーカス対象のキャラの描画カリングチェック
    public void CheckCulling()
    {
        if (!mIsCull)
        {
            return;
        }

        if (mFocusId >= mTeamChrList.Count || mFocusId < 0)
        {
            return;
        }

        var pos = mTeamChrList[mFocusId].transform.position;

        for (int i = 0, j=mTeamChrList.Count; i<j; i++)
        {
            var go = mTeamChrList[i];

            if (pos.z < go.transform.position.z - 0.5f)
            {
                go.SetActive(false);
            }
        }
    }

    // すべてのキャラ描画カリングを解除する
    public void ClearCulling()
    {
        for( int i=0, j=mTeamChrList.Count; i<j; i++ ){
            var go = mTeamChrList[i];
            
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }

        mIsCull = false;
    }

    // すべてのキャラクターを表示しない
    public void OffAllCharacter()
    {
        for( int i=0, j=mTeamChrList.Count; i<j; i++ ){
            mTeamChrList[i].SetActive(false);
        }
    }

    // すべてのキャラクターを表示する
    public void OnAllCharacter()
    {
        for( int i=0, j=mTeamChrList.Count; i<j; i++ ){
            mTeamChrList[i].SetActive(true);
        }
    }

    // フォーカス対象のレアリティをセット
    void SetCurrentCardRarity()
    {
        mFocusCardRarity = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[mFocusId].rarity;
    }

    //選手名をはめ込む
    public void SetFocusPlayerName(TeamFocusPanel tfp)
    {
        var dpd = mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[mFocusId];

        if (dpd.userCardId > 0)
        {
            tfp.SetParameter(dpd.player_parameter_list, dpd.rarity, mModel.persons[dpd.personId].Position, mModel.persons[dpd.personId].Name, dpd.level);
        }
        else if (mModel.friend != null)
        {
            var p = mModel.GetHelperDetailData();
            tfp.SetParameter(p.player_base_param_list, p.rarity, p.positionType, p.player_name, p.player_level);
        }
    }

    public void ClearFocusPlayerName(TeamFocusPanel tfp)
    {
        tfp.ClearParameter();
    }

    // フォーカス中の選手のユーザーカードID
    public ExtUserCardId GetCurrentUserCardId()
    {
        return GetExtUserCardId(mFocusId);
    }

    private int GetCurrentCardRarity()
    {
        return mFocusCardRarity;
    }

    /// <summary>
    /// Wraps the current deck's entry for slot id; the captain checks compare it to
    /// leaderUserCardId with Equals.
    /// </summary>
    public ExtUserCardId GetExtUserCardId(int id)
    {
        return new ExtUserCardId(mOwnerDialog.deckDataList[mOwnerDialog.currentDeckIdx].playerDataList[id]);
    }
}
