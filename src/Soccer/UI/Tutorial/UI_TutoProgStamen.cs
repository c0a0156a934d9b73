/*
 * Runs a step-by-step tutorial over the team organize screen. The player presses the organize
 * button, drags one highlighted player icon onto ChangeMemberZone_L, chooses the first entry of
 * the player list, confirms, and then changes to the next tutorial scene. Outside code reaches the
 * single instance through static calls (Build, Setup, SetDeckInfo, SetPlayerList, Next, Destroy),
 * while message end callbacks call TapNext. mProgressCount holds the current step for all of them,
 * with Update watching the drag itself. Buttons are found by GameObject.Find paths, so the named
 * dialog must be open when each step runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI.Dialog;
using DG.Tweening;

namespace Soccer.UI.Tutorial
{
    public class UI_TutoProgStamen : UI_TutorialProgressInSceneBase
    {

        //--------------------------------
        //シーン遷移を通してチュートリアルを実行中
        private static bool s_is_exec_tutorial = false;

        /// <summary>
        /// The current step, stored as an int cast of TutoProgStamen; Next, TapNext, Update and the
        /// IconOff coroutine all read and write it.
        /// </summary>
        private int mProgressCount = (int)TutoProgStamen.BEFOREINIT;

        /// <summary>
        /// Id returned by AddOffButtonListImage for the organize button; ButtonOnImage and
        /// ButtonOffImage take it to toggle just that entry.
        /// </summary>
        private int mMaskButtonIdFormation = 0;
        /// <summary>
        /// Same kind of id, for the confirm button registered in OffFormationButton; it is turned
        /// back on at the decide step.
        /// </summary>
        private int mMaskButtonIdDecide = 0;
        /// <summary>
        /// Position type that IconOff's second search pass matches; SetPlayerList sets it.
        /// </summary>
        private int mChangePos = 0;
        /// <summary>
        /// Registration number of the newest player found by SetPlayerList; IconOff's first pass
        /// looks for the icon whose person has this number.
        /// </summary>
        private int mRegistrationNumber = 0;

        private GameObject mIconRoot;
        /// <summary>
        /// The one icon left draggable. Update, SetArrowOnIcon, SetFingerMove and SelectableIconOff
        /// all act on it, so they rely on IconOff having chosen it first.
        /// </summary>
        private UI_PlayerController mChangeIcon;
        /// <summary>
        /// The chosen icon's starting position; Update puts the icon back here when a drag ends
        /// without the step moving on.
        /// </summary>
        private Vector2 mIconDefaultPos;
        private Vector2 mFingerStartPos;
        /// <summary>
        /// Fixes the finger's start after the first SetFingerMove call, so later calls reuse it
        /// even if the icon has moved.
        /// </summary>
        private bool mIsSetFingerStartPos = false;

        /// <summary>
        /// Steps in order. Values after START_MES2 do not match message indices, because SetMessage
        /// is called with the plain indices 3 to 6; for example, DRAGDROP_MES3 has the value 4 but
        /// shows message 3.
        /// </summary>
        private enum TutoProgStamen
        {
            BEFOREINIT = -1,					///<SOができるまでの待機
            START_MES0 = 0,                     ///<開始メッセージ１
            START_MES1 = 1,						///<開始メッセージ２
            START_MES2 = 2,						///<開始メッセージ３

            WAIT_PRESSFORMATION,				///<陣形ボタンを押したメッセージ
            DRAGDROP_MES3,						///<ドラッグ＆ドロップのメッセージ
            DRAGDROP_WAITLOAD,					///<ドラッグ＆ドロップの待ち受け
            DRAGDROP_DRAGSETUP,					///<ドラッグ＆ドロップのドラッグ
            DRAGDROP_WAITDRAG,					///<ドラッグ＆ドロップのドラッグ待ち受け
            DRAGDROP_WAITDROP,					///<ドラッグ＆ドロップのドロップ待ち受け

            CHANGEPLAYERLIST_MES4,				///<選手交代のメッセージ
            CHANGEPLAYERLIST_WAITLOAD,          ///<選手交代のリストから選択待ち受け
            CHANGEPLAYERLIST_WAITPRESS,         ///<選択した選手の詳細が開くので決定ボタン待ち
            CHANGEPLAYERLIST_MES5,              ///<決定を押してくださいメッセージ
            CHANGEPLAYERLIST_DECIDE,            ///<決定ボタン

            TOP_MES6,                           ///<戦術シーンです
            NEXT,

        };

        /// <summary>
        /// Finger cursor that loops from the chosen icon to the change zone; it stays hidden until
        /// SetFingerMove.
        /// </summary>
        [SerializeField]
        private RectTransform mIconCursor = null;

        private global::Soccer.Common.AjaxDeckController.Deck.Model.Param mModel;

        private TutorialSO mSO;
        /// <summary>
        /// These two flags let whichever comes last, the first Next call or the asset load, start
        /// message 1.
        /// </summary>
        private bool mIsFadeInEnd = false;
        private bool mIsLoadingEnd = false;

        /// <summary>
        /// Seconds that pass while the icon still reports dragging but no mouse button or touch is
        /// held; it resets whenever input is seen.
        /// </summary>
        private float timer;

        /// <summary>
        /// The live instance. Static entry points check it for null, and Destroy clears it.
        /// </summary>
        private static UI_TutoProgStamen I = null;
        //----------------------------------------------------------------------------------------------------------
        /// <summary>
        /// チュートリアルを実行するか
        /// </summary>
        public static void Build()
        {
            // Creates the dialog only when tutorial progress says this step is due; otherwise the
            // flag is cleared.
            if (TutorialProgress.IsTutorialStamen())
            {
                s_is_exec_tutorial = true;
                var v = Singleton<UIManager>.I.CreateDialog<UI_TutoProgStamen>(global::Soccer.Common.ResourceInfo.UI.TutorialDialog.CreateTutoProgStamen(), true);
            }
            else
            {
                s_is_exec_tutorial = false;
            }
        }
        //----------------------------------------------------------------------------------------------------------
        /// <summary>
        /// 3D描画シーンに移行出来たタイミングで初期化する
        /// </summary>
        public static void Setup()
        {
            // Runs once the 3D scene is ready. It turns the header buttons off, routes taps to
            // TapNext, masks input and locks the team screen buttons.
            if(I != null)//チュートリアル中にこちらが発動するとエラー->エディターで起動時にエラーが出るのはチュートリアル自体は外部に用意されていないので
            {
                Singleton<global::Soccer.Common.UIManager>.I.UIHeader.OffButton();
                I.mTapExecution = I.TapNext;
                I.EnableInputMask();
                I.OffStamenTopButton();
            }
        }

        public static void SetDeckInfo(global::Soccer.Common.AjaxDeckController.Deck.Model.Param mdl)
        {
            if(I != null)//チュートリアル中にこちらが発動するとエラー->エディターで起動時にエラーが出るのはチュートリアル自体は外部に用意されていないので
            {
                // Must be set before SetPlayerList and IconOff, because both index mModel.persons
                // by person id.
                I.mModel = mdl;
            }
        }
        //----------------------------------------------------------------------------------------------------------
        /// <summary>
        /// シーンに
        /// </summary>
        public static void Destroy()
        {
            if (I != null)
            {
                I.Close();
                I = null;
            }
        }
        //----------------------------------------------------------------------------------------------------------
        /// <summary>
        /// 初期
        /// </summary>
        protected override void Awake()
        {
            // Assigned before base.Awake so the static calls can reach this instance from its
            // first frame.
            I = this;
            base.Awake();

            this.mIconCursor.gameObject.SetActive(false);
            // Starts in the waiting step: nothing advances until both the load below and the first
            // Next call have happened.
            this.mProgressCount = (int)TutoProgStamen.BEFOREINIT;

            this.mIsFadeInEnd = false;
            this.mIsLoadingEnd = false;

            this.mIsSetFingerStartPos = false;

            // The load is asynchronous, so mSO and mMessage stay unset until this callback runs.
            Singleton<AssetBundleManager>.I.LoadAsset(AssetBundleManager.Tutorial.Tuto.TutoProgStamen(), Path.GetFileName(AssetBundleManager.Tutorial.Tuto.TutoProgStamen()), (asset) =>
            {
                mSO = (TutorialSO)asset;

                UI_TutorialOverlapDescription.ReplaceNewline(mSO);

                mMessage = TutorialMessage.CopyListFromPortable(mSO.messageList);

                foreach (var m in mMessage)
                {
                    // A message with an end callback calls TapNext when it finishes; this is how
                    // TapNext's message steps are reached.
                    if (m.end_message_callback != null)
                    {
                        m.end_message_callback.AddListener(TapNext);
                    }
                }

                mNaviMdlId = mSO.naviChrId;
                mNaviMdlAnimId = mSO.naviChrAnimId;

                Open();

                // Marks loading as done. If Next already saw the fade-in end, message 1 starts
                // here; otherwise Next's BEFOREINIT case starts it.
                this.mIsLoadingEnd = true;
                if (this.mIsFadeInEnd)
                {
                    I.mProgressCount = (int)TutoProgStamen.START_MES1;

                    I.SetMessage((int)TutoProgStamen.START_MES1);
                }
            }, "prefab");
        }

        private IEnumerator InitializeTutorialSO()
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null; // wait 5 frame

            // 放ってくれるだけで改行するように!
            UI_TutorialOverlapDescription.ReplaceNewline(mSO);

            // 読む!
            mMessage = TutorialMessage.CopyListFromPortable(mSO.messageList);

            foreach (var m in mMessage)
            {
                if (m.end_message_callback != null)
                {
                    m.end_message_callback.AddListener(TapNext);
                }
            }

            mNaviMdlId = mSO.naviChrId;
            mNaviMdlAnimId = mSO.naviChrAnimId;

            Open();

            // 続行!
            if (this.mIsFadeInEnd)
            {
                I.mProgressCount = (int)TutoProgStamen.START_MES1;

                I.SetMessage((int)TutoProgStamen.START_MES1);
            }
            else
            {
                this.mProgressCount = (int)TutoProgStamen.START_MES0;
            }
        }
        //--------------------------------
        /// <summary>
        /// 戦術決定ボタンを無効化する
        /// </summary>
        public void OffStamenTopButton()
        {
            // Only the organize button's id is kept, so it alone can be turned back on later; the
            // card, list and deck arrow buttons stay locked, and the deck swipe areas are
            // deactivated.
            this.mMaskButtonIdFormation = AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonOrganize"));
            AddOffButtonList(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonCard"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonPlayerList"));
            AddOffButtonList(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonDeckLeft"));
            AddOffButtonList(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonDeckRight"));

            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonDeckLeftField").SetActive(false);
            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/ButtonDeckRightField").SetActive(false);
            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/DeckSelectMenu/SwipeTarget").SetActive(false);
        }
        //--------------------------------
        /// <summary>
        /// フォーメーションボタンを無効化する
        /// </summary>
        public void OffFormationButton()
        {
            // Locks every organize menu button and deactivates its swipe areas; the confirm
            // button's id is kept for the decide step.
            this.mMaskButtonIdDecide = AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonConfirm"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonBack"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonTactics"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonFormation"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonAutoOrganize"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonDeckRight"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonDeckLeft"));
            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonDeckRightField").SetActive(false);
            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ButtonDeckLeftField").SetActive(false);
            GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/SwipeTarget").SetActive(false);
        }
        //--------------------------------
        /// <summary>
        /// 選手リストボタンを無効化する
        /// </summary>
        public void OffPlayerListButton()
        {
            // Needs the change-player list dialog to be open; Next calls it when the drop step
            // completes.
            AddOffButtonListImage(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ButtonChangeStatusView"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ButtonBack"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ButtonSortMenu"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ParameterBg/ButtonLeft"));
            AddOffButtonListImage(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ParameterBg/ButtonRight"));
        }
        //--------------------------------
        /// <summary>
        /// 選手詳細ボタンを無効化する
        /// </summary>
        public void OffPlayerDetailButton()
        {
        }
        //----------------------------------------------------------------------------------------------------------

        public override void Open()
        {
            base.Open();
        }
        //----------------------------------------------------------------------------------------------------------

        public override void Close()
        {
            // The arrow may be parented under a player icon or a list entry, so it is moved back
            // under mAnchor before this object is destroyed.
            if (this.mArrow != null)    //次のビルドで案内マークのアサインに失敗するビルドが出てしまったので、その保険
            {
                this.mArrow.transform.SetParent(this.mAnchor.transform, false);
            }

            // Restores the header buttons turned off in Setup.
            Singleton<global::Soccer.Common.UIManager>.I.UIHeader.OnButton();

            base.Close();
            // This call resolves to UnityEngine.Object.Destroy, because the parameterless static
            // Destroy in this class takes no argument.
            Destroy(this.gameObject);
        }
        //----------------------------------------------------------------------------------------------------------

        ///<summary>タッチ時の処理を記載 引数にint値で次何を行うかを渡してやる</summary>    
        public void TapNext()
        {
            // Handles steps that end when a message finishes. Steps waiting on a screen event do
            // nothing here; Next or Update advances them.
            switch ((TutoProgStamen)mProgressCount)
            {
                //開始メッセージを読んでいる最中
                case TutoProgStamen.START_MES0:
                    break;
                // Message 1 is done: turn the organize button back on and show message 2.
                case TutoProgStamen.START_MES1:
                    this.mProgressCount = (int)TutoProgStamen.START_MES2;
                    this.ButtonOnImage(this.mMaskButtonIdFormation);
                    this.SetMessage((int)TutoProgStamen.START_MES2);
                    break;
                // Message 2 is done: clear the overlay so the organize button can be pressed, with
                // the finger pointing at it; Next's WAIT_PRESSFORMATION case continues after the
                // press.
                case TutoProgStamen.START_MES2:
                    this.mTapFinger.SetActive(true);
                    this.mTapFinger.GetComponent<RectTransform>().anchoredPosition = new Vector2(65,150);          //タップ指誘導 タップ位置調整
                    this.ClearArrow();

                    ClearWindow();
                    ClearImage();
                    ClearInputMask();

                    this.mProgressCount = (int)TutoProgStamen.WAIT_PRESSFORMATION;
                    break;

                case TutoProgStamen.WAIT_PRESSFORMATION:
                    break;

                // Message 3 is done: clear the overlay and wait. IconOff sets DRAGDROP_DRAGSETUP
                // once it has chosen the icon.
                case TutoProgStamen.DRAGDROP_MES3:

                    this.mTapFinger.SetActive(false);

                    this.ClearArrow();
                    ClearWindow();
                    ClearImage();
                    ClearInputMask();

                    this.mProgressCount = (int)TutoProgStamen.DRAGDROP_WAITLOAD;

                    break;

                case TutoProgStamen.DRAGDROP_WAITLOAD:
                    break;

                // Restarts the finger loop and waits for a drag, and asks every child of the field
                // position root to run ResetStatusDisp where one exists.
                case TutoProgStamen.DRAGDROP_DRAGSETUP:

                    this.SetFingerMove();

                    this.mProgressCount = (int)TutoProgStamen.DRAGDROP_WAITDRAG;
                    GameObject.Find("UI_TeamDialog(Clone)/Contents/OrganizeMenu/Field/Position").BroadcastMessage("ResetStatusDisp", null, SendMessageOptions.DontRequireReceiver);

                    break;

                case TutoProgStamen.DRAGDROP_WAITDRAG:
                    break;

                case TutoProgStamen.DRAGDROP_WAITDROP:
                    break;

                // Message 4 is done: scrolling is locked so the first entry, where the arrow
                // points, stays in place, and the step waits for Next. CHANGEPLAYERLIST_WAITLOAD
                // is skipped.
                case TutoProgStamen.CHANGEPLAYERLIST_MES4:
                    this.mTapFinger.SetActive(true);
                    this.mTapFinger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 177);          //タップ指誘導 タップ位置調整
                    this.ClearArrow();

                    ClearWindow();
                    ClearImage();
                    ClearInputMask();

                    GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ScrollView").GetComponent<ScrollRect>().enabled = false;
                    GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/Scrollbar").GetComponent<Scrollbar>().enabled = false;
                    this.mProgressCount = (int)TutoProgStamen.CHANGEPLAYERLIST_WAITPRESS;
                    break;

                case TutoProgStamen.CHANGEPLAYERLIST_WAITLOAD:
                    break;

                case TutoProgStamen.CHANGEPLAYERLIST_WAITPRESS:
                    break;

                // Message 5 is done: clear the overlay so the confirm button, turned back on in
                // Next, can be pressed.
                case TutoProgStamen.CHANGEPLAYERLIST_MES5:
                    this.mTapFinger.SetActive(true);
                    this.ClearArrow();

                    ClearWindow();
                    ClearImage();
                    ClearInputMask();

                    this.mProgressCount = (int)TutoProgStamen.CHANGEPLAYERLIST_DECIDE;
                    break;

                case TutoProgStamen.CHANGEPLAYERLIST_DECIDE:
                    break;

                // Moving to NEXT first makes any later TapNext fall through to default, so
                // NextProgress is requested only once; the scene changes only when it reports
                // success.
                case TutoProgStamen.TOP_MES6:
                    this.mProgressCount = (int)TutoProgStamen.NEXT;
                    TutorialProgress.NextProgress((result) =>
                    {
                        if (result)
                        {
                            Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.OutGameTuto);
                        }
                    });
                    break;
                default:
                    break;
            }

        }
        //---------------------------------------------------
        /// <summary>
        /// 表示されているァイコンをすべて非表示にして、タッチなどを受け付けなくしていく。
        /// </summary>
        private void IconOffStart() { StartCoroutine(IconOff()); }

        /// <summary>
        /// Locks every field icon, then picks one for the drag lesson and places the arrow and
        /// finger on it. There are up to three search passes over icons sorted lowest rarity first,
        /// each requiring setPositionType NONE, and each pass after the first runs only if nothing
        /// was found. The chosen icon becomes draggable, reactive, drawn above the others and
        /// white.
        /// </summary>
        private IEnumerator IconOff()
        {
            this.mIconRoot = GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/Field/Position");

            bool isComp = true;

            var icons = this.mIconRoot.GetComponentsInChildren<UI_PlayerController>();
            for (int i = 0; i < icons.Length; ++i)
            {
                var icon = icons[i];

                // Only the first icon in the list is moved, before any other change is made.
                if (i == 0)
                {
                    // まず一人目をここでずらしておく。
                    icon.SetPositionNI(new Vector2(0.5f, 1.06f));
                }

                if (icon.isDraggable)
                {
                    icon.isDraggable = false;
                }

            }

            // With 19 or more icons, every one is greyed and stops reacting; with fewer, they keep
            // their colours and the coroutine only waits one frame.
            if (icons.Length >= 19)
            {

                foreach (var icon in icons)
                {
                    icon.isReaction = false;

                    icon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.gray;
                    icon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.gray;
                    icon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.gray;
                    icon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.gray;
                }

            }
            else
            {
                yield return null;
            }

            // Turns off the team dialog's UI_OrganizeOperation component when it is found.
            var so = GameObject.Find("/UIView/UI_TeamDialog(Clone)").GetComponent<UI_OrganizeOperation>();
            if (so != null)
            {
                so.enabled = false;
            }
            else
            {
                yield return null;
            }

            // The icons are fetched again after the frame waits above and sorted by rarity, so
            // each pass below takes the lowest-rarity match first.
            icons = this.mIconRoot.GetComponentsInChildren<UI_PlayerController>();

            Array.Sort(icons, delegate(UI_PlayerController x, UI_PlayerController y)
            {
                return x.playerData.rarity < y.playerData.rarity ? -1 : 1;
            });


            foreach (var icon in icons)
            {
                // First pass: the newest player's registration number, taken from SetPlayerList.
                if (this.mModel.persons[icon.playerData.personId].RegistrationNumber == this.mRegistrationNumber &&
                    icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
                {
                    icon.isDraggable = true;
                    icon.isReaction = true;

                    icon.SetCallBack(null);

                    isComp = false;

                    this.mChangeIcon = icon;
                    this.mIconDefaultPos = this.mChangeIcon.playerData.position;

                    // Making it the last sibling draws it above the greyed icons.
                    this.mChangeIcon.gameObject.transform.SetAsLastSibling();

                    icon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.white;
                    icon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.white;
                    icon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.white;
                    icon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.white;

                    break;
                }
            }

            if (isComp)
            {
                foreach (var icon in icons)
                {
                    // Second pass: a non-bench icon with the same position type as the newest
                    // player.
                    if (icon.playerData.positionType == this.mChangePos &&
                        !icon.playerData.isBench && icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE &&
                        isComp)
                    {
                        icon.isDraggable = true;
                        icon.isReaction = true;

                        icon.SetCallBack(null);

                        isComp = false;

                        this.mChangeIcon = icon;
                        this.mIconDefaultPos = this.mChangeIcon.playerData.position;

                        this.mChangeIcon.gameObject.transform.SetAsLastSibling();

                        icon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.white;

                        break;
                    }
                }
            }

            if (isComp)
            {
                foreach (var icon in icons)
                {
                    // Third pass: any non-bench field player who is not the goalkeeper.
                    if (icon.playerData.positionType != (int)PersonPosition.GK &&
                        !icon.playerData.isBench && icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE &&
                        isComp)
                    {
                        icon.isDraggable = true;
                        icon.isReaction = true;

                        icon.SetCallBack(null);

                        isComp = false;

                        this.mChangeIcon = icon;
                        this.mIconDefaultPos = this.mChangeIcon.playerData.position;

                        this.mChangeIcon.gameObject.transform.SetAsLastSibling();

                        icon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.white;
                        icon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.white;

                        break;
                    }
                }
            }

            if (this.mProgressCount == (int)TutoProgStamen.DRAGDROP_WAITLOAD)
            {
            }
            else
            {
                yield return null;
            }

            // The arrow and finger go on the chosen icon, then the step becomes
            // DRAGDROP_DRAGSETUP, where TapNext starts waiting for the drag.
            I.SetArrowOnIcon();
            this.SetFingerMove();

            this.mProgressCount = (int)TutoProgStamen.DRAGDROP_DRAGSETUP;

            this.mProgressCount = (int)TutoProgStamen.DRAGDROP_DRAGSETUP;
            yield return null;

        }
        //--------------------------------
        /// <summary>
        /// 一つのアイコンだけ操作出来るように全部を無効にして対象を有効化する
        /// </summary>
        public void SelectableIconOff()
        {

            // Used at the decide step. The dragged icon stops taking input, and each of its four
            // images pulses from grey to white over one second, looping back and forth endlessly
            // (-1 loops, yoyo).
            this.mChangeIcon.isDraggable = false;
            this.mChangeIcon.isReaction = false;

            this.mChangeIcon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.gray;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo); ;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.gray;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo); ;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.gray;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo); ;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.gray;
            this.mChangeIcon.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().DOColor(Color.white, 1).SetLoops(-1, LoopType.Yoyo); ;

        }

        //--------------------------------

        /// <summary>
        /// アイコンの上に案内マークを出す
        /// </summary>
        public void SetArrowOnIcon()
        {
            // Parenting the arrow to the icon makes it follow the icon while it is dragged; DOKill
            // stops any earlier bob, so only the new one runs, from y 120 to 88 each second.
            this.mArrow.SetActive(true);
            this.mArrow.transform.SetParent(this.mChangeIcon.gameObject.transform);
            this.mArrow.GetComponent<RectTransform>().transform.localScale = Vector3.one;

            this.mArrow.GetComponent<RectTransform>().DOKill();
            this.mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 120);
            this.mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 88), 1).SetLoops(-1, LoopType.Restart);
        }
        //--------------------------------
        /// <summary>
        /// 各ベースに向かうタップ指を表示して動かす
        /// </summary>
        public void SetFingerMove()
        {
            // The cursor loops every two seconds from the icon's first known position to
            // ChangeMemberZone_L.
            this.mIconCursor.gameObject.SetActive(true);
            var gmBase = GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ChangeMemberZone_L").transform.position;
            var rectBase = this.mIconCursor.gameObject.GetComponent<RectTransform>();

            // Zeroing the anchored position first makes the converted points offsets from the
            // cursor's rest position, which are then used directly as anchored positions.
            rectBase.anchoredPosition = Vector2.zero;
            // ベースの座標空間に変換
            // 開始位置
            if (!this.mIsSetFingerStartPos)
            {
                // Captured only once; after a failed drag the icon is put back, and the finger
                // keeps this start.
                var posA = rectBase.InverseTransformPoint(this.mChangeIcon.gameObject.transform.position);
                this.mFingerStartPos = new Vector2(posA.x, posA.y);
                this.mIsSetFingerStartPos = true;
            }
            // 対象位置
            var posB = rectBase.InverseTransformPoint(gmBase);


            this.mIconCursor.DOKill();
            this.mIconCursor.anchoredPosition = this.mFingerStartPos;
            this.mIconCursor.DOAnchorPos(new Vector2(posB.x, posB.y), 2).SetLoops(-1, LoopType.Restart);

        }

        //--------------------------------
        /// <summary>
        /// 選択中のアイコンを指すように待機地点に案内マークを置く
        /// </summary>
        public void SetArrowOnChangeArea()
        {
            // Once the drag starts, the arrow moves to the change zone and the finger cursor is
            // hidden.
            this.mArrow.transform.SetParent(GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/OrganizeMenu/ChangeMemberZone_L").transform);
            this.mArrow.transform.localScale = Vector3.one;

            this.mArrow.GetComponent<RectTransform>().DOKill();
            this.mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 96);
            this.mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 64), 1).SetLoops(-1, LoopType.Restart);


            this.mIconCursor.gameObject.SetActive(false);
        }

        //----------------------------------------------------------
        void Update()
        {
            base.Update();

            // The drag has started: point at the drop zone and wait for the drop.
            if (this.mProgressCount == (int)TutoProgStamen.DRAGDROP_WAITDRAG)
            {
                if (this.mChangeIcon.isDragging)
                {
                    this.SetArrowOnChangeArea();
                    this.mProgressCount = (int)TutoProgStamen.DRAGDROP_WAITDROP;
                    this.timer = 0;
                }
            }
            else if (this.mProgressCount == (int)TutoProgStamen.DRAGDROP_WAITDROP)
            {
                // The drag ended while the step is still WAITDROP, so Next has not moved on: go
                // back to waiting for a drag, restore the arrow and finger, and return the icon to
                // its start.
                if (!this.mChangeIcon.isDragging)
                {
                    this.mProgressCount = (int)TutoProgStamen.DRAGDROP_WAITDRAG;

                    this.SetArrowOnIcon();
                    this.mIconCursor.gameObject.SetActive(true);

                    this.mChangeIcon.SetPosition(this.mIconDefaultPos);

                }
                else
                {
                    // The icon is still marked as dragging but no mouse button or touch is held.
                    // Once more than one second has passed (at 60 frames per second, about 61 idle
                    // frames), OnEndDrag(null) ends the drag.
                    if (!Input.GetMouseButton(0) && Input.touchCount == 0)
                    {
                        this.timer += Time.deltaTime;
                        if (this.timer > 1)
                        {
                            this.mChangeIcon.OnEndDrag(null);
                        }
                    }
                    else { this.timer = 0; }
                }
            }
        }
        //-------------------------------------------------------------
        /// <summary>
        /// このシーンが出来たタイミングでチェック
        /// </summary>
        /// <param name="list"></param>
        public static void SetPlayerList(List<UIScene.PlayerListData> list)
        {
            // Picks the newest player by getdate. The strict greater-than means the first of equal
            // dates wins, and a getdate of 0 or less is never picked, which leaves mChangePos at 4
            // and mRegistrationNumber unchanged. Example: dates 100, 300, 300 pick the second
            // entry.
            if (s_is_exec_tutorial && I != null)
            {
                I.mChangePos = 4;

                long lastDate = 0;
                UIScene.PlayerListData lastPlayer = null;
                foreach (UIScene.PlayerListData player in list)
                {
                    if (lastDate < player.getdate)
                    {
                        lastDate = player.getdate;
                        lastPlayer = player;
                    }
                }
                if (lastPlayer != null)
                {
                    I.mChangePos = lastPlayer.positionType;
                    // Needs mModel from SetDeckInfo; the result drives IconOff's first search
                    // pass.
                    I.mRegistrationNumber = I.mModel.persons[lastPlayer.personId].RegistrationNumber;
                }
            }
        }
        //---------------------------------------------------
        /// <summary>
        /// チュートリアル用にチーム更新
        /// </summary>
        public void Set3DViewTutorial()
        {
            // Needs a TeamChrRoot object with a Team component in the scene.
            GameObject.Find("/TeamChrRoot").GetComponent<Team>().SetTutorialView();
        }
        //-------------------------------------------------------------
        /// <summary>
        /// 会話進行
        /// </summary>
        public static void Next()
        {
            // Advances the steps that wait on something outside this dialog: the fade-in, the
            // organize press, the drop, the list choice and the confirm press.
            if (s_is_exec_tutorial && I != null)
            {
                switch ((TutoProgStamen)I.mProgressCount)
                {
                    // 喋ってる間に戦術画面がロードし終わった。
                    case TutoProgStamen.BEFOREINIT:
                        // The fade-in has ended: if the load is done, start message 1 now;
                        // otherwise the load callback in Awake will start it.
                        I.mIsFadeInEnd = true;
                        if (I.mIsLoadingEnd)
                        {
                            I.mProgressCount = (int)TutoProgStamen.START_MES1;
                            I.SetMessage((int)TutoProgStamen.START_MES1);
                        }
                        break;
                    // ロード完了前にメッセージ送りした
                    case TutoProgStamen.START_MES0:
                        I.mProgressCount = (int)TutoProgStamen.START_MES1;
                        I.SetMessage((int)TutoProgStamen.START_MES1);
                        break;
                    case TutoProgStamen.START_MES1:

                    case TutoProgStamen.START_MES2:
                        break;

                    case TutoProgStamen.WAIT_PRESSFORMATION:

                        // The organize button was pressed: show message 3, lock the organize menu
                        // and the organize button, and start IconOff; the step becomes
                        // DRAGDROP_MES3, which is WAIT_PRESSFORMATION + 1.
                        I.SetMessage(3);

                        I.OffMask();

                        I.OffFormationButton();

                        I.mTapFinger.SetActive(false);
                        I.ButtonOffImage(I.mMaskButtonIdFormation);

                        I.mProgressCount = (int)TutoProgStamen.WAIT_PRESSFORMATION + 1;
                        I.IconOffStart();
                        break;

                    case TutoProgStamen.DRAGDROP_MES3:
                        break;

                    case TutoProgStamen.DRAGDROP_WAITLOAD:

                    case TutoProgStamen.DRAGDROP_DRAGSETUP:

                    case TutoProgStamen.DRAGDROP_WAITDRAG:
                        // ドラッグ中あるは完了する

                        break;

                    case TutoProgStamen.DRAGDROP_WAITDROP:

                        // ドロップ完了時に、案内矢印、タップ指、レイヤー、選手リストボタンの解放、メッセージ送りを行う

                        I.mProgressCount = (int)TutoProgStamen.CHANGEPLAYERLIST_MES4;

                        // The arrow goes back under mAnchor before ClearArrow, then moves under
                        // the first list entry.
                        I.mArrow.transform.SetParent(I.mAnchor.transform, false);
                        I.ClearArrow();

                        I.OffPlayerListButton();

                        I.SetMessage(4);

                        I.mArrow.transform.SetParent(GameObject.Find("/UIView/UI_ChangePlayerListDialog(Clone)/Contents/ScrollView/Content").transform.GetChild(0), false);
                        // Turning off maskable keeps the scroll view's mask from hiding the arrow.
                        I.mArrow.GetComponent<Image>().maskable = false;
                        I.mArrow.transform.localScale = Vector3.one;

                        I.mTapFinger.SetActive(false);
                        break;

                    case TutoProgStamen.CHANGEPLAYERLIST_MES4:
                        break;

                    case TutoProgStamen.CHANGEPLAYERLIST_WAITLOAD:

                        break;

                    case TutoProgStamen.CHANGEPLAYERLIST_WAITPRESS:

                        // A list entry was chosen: the arrow moves to the decide area, message 5
                        // shows, the dragged icon is locked and pulses, and the confirm button is
                        // turned back on.
                        I.mArrow.transform.SetParent(I.mAnchor.transform, false);
                        I.OffPlayerDetailButton();

                        I.mArrow.GetComponent<RectTransform>().DOKill();
                        I.mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(205, -368);
                        I.mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(205, -400), 1).SetLoops(-1, LoopType.Restart);

                        I.SetTapFingerAnimReverse();
                        I.mTapFinger.GetComponent<RectTransform>().anchoredPosition = new Vector2(205, -464);
                        I.mTapFinger.SetActive(false);

                        I.mProgressCount = (int)TutoProgStamen.CHANGEPLAYERLIST_MES5;

                        I.SetMessage(5);

                        I.SelectableIconOff();
                        I.ButtonOnImage(I.mMaskButtonIdDecide);

                        break;

                    case TutoProgStamen.CHANGEPLAYERLIST_MES5:
                        break;

                    case TutoProgStamen.CHANGEPLAYERLIST_DECIDE:

                        // Confirm was pressed: mask the screen, show message 6, switch the 3D team
                        // view and move to TOP_MES6, whose message end lets TapNext leave the
                        // scene.
                        I.mTapFinger.SetActive(false);

                        I.OnMask();

                        I.SetMessage(6);

                        I.ButtonOffImage(I.mMaskButtonIdFormation);


                        I.Set3DViewTutorial();

                        I.mProgressCount = (int)TutoProgStamen.CHANGEPLAYERLIST_DECIDE + 1;

                        break;

                }

            }
        }

    }
}
