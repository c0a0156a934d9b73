/*
 * Runs an in-match dialog where the user drags player icons between a field, a bench row and three
 * set-piece kicker slots to make substitutions, move players and pick kickers. Init builds the
 * icons from a PlayerChangeData list. After that, Update follows the first touch each frame to
 * drag the picked icon. When the finger lifts, Update applies the swap or repositioning through
 * ChangeIconInfo, recounts substitutions and switches the submit button on or off. Field and bench
 * icons are held in parallel icon and RectTransform lists whose indices match, and field positions
 * are kept separately in mFieldPosition in canvas units. After confirmation, OnSubmitButton writes
 * the formation and kicker choices back to FormManager and GameManagerScript and hands a
 * ChangePlayerResult to onSubmit; a long click on an icon opens a status window filled by
 * SetStatusInfo.
 */
namespace Soccer.UI.Dialog
{
    using DG.Tweening;
    using Soccer.Common;
    using Soccer.Common.Util;
    using Soccer.UI.Common;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Each icon receives this dialog in its Init call. PickIcon starts a drag and ReleasePickIcon
    /// ends one, while Update drives everything in between.
    /// </summary>
    public class UI_PlayerChangeInGameDialog : UI_DialogAbstract, UI_PlayerChangeInGameIconInterface
    {
        /// <summary>
        /// Despite its name, this holds the number of substitutions already made. Update sets it to
        /// the count of original field players now on the bench, and ChangeIconInfo compares it
        /// with mRestChangeNumDefault to block further substitutions.
        /// </summary>
        private int mRestChangeNum;
        /// <summary>
        /// Number of substitutions allowed, taken from Init. The label shows this value minus
        /// mRestChangeNum, over this value.
        /// </summary>
        private int mRestChangeNumDefault;
        private int mChangeNum;
        /// <summary>
        /// Icon being dragged, or null when nothing is picked. Update returns early while this is
        /// null.
        /// </summary>
        private UI_PlayerChangeInGameIcon mPickedIcon;
        /// <summary>
        /// Index into the field lists when mIsPickedField is true, otherwise into the bench lists.
        /// </summary>
        private int mPickedIconIndex;
        private bool mIsPickedField;
        /// <summary>
        /// Nearest drop target within 40 units of the dragged icon, found each drag frame. It stays
        /// null when nothing is close enough.
        /// </summary>
        private UI_PlayerChangeInGameIcon mReceiveIcon;
        private List<PlayerChangeData> mPlayerList;
        private UserDeckMatchModel.Param mDeck;
        /// <summary>
        /// The field RectTransform list and mFieldPlayerListIcon are filled together in
        /// MakePlayerIcon, so entry i of each belongs to the same icon GameObject; the bench pair
        /// below follows the same rule.
        /// </summary>
        private List<RectTransform> mFieldPlayerListTrans;
        private List<UI_PlayerChangeInGameIcon> mFieldPlayerListIcon;
        private List<RectTransform> mBenchPlayerListTrans;
        private List<UI_PlayerChangeInGameIcon> mBenchPlayerListIcon;
        /// <summary>
        /// Set-piece kicker icons. ChangeIconInfo tells them apart only by GameObject name
        /// ("CornerKicker", "FreeKicker", "PenaltyKicker"), so the scene objects must keep exactly
        /// these names.
        /// </summary>
        [SerializeField]
        private UI_PlayerChangeInGameIcon mCornerKickIcon;
        [SerializeField]
        private RectTransform mCornerKickTrans;
        [SerializeField]
        private UI_PlayerChangeInGameIcon mFreeKickIcon;
        [SerializeField]
        private RectTransform mFreeKickTrans;
        [SerializeField]
        private UI_PlayerChangeInGameIcon mPenaltyKickIcon;
        [SerializeField]
        private RectTransform mPenaltyKickTrans;
        /// <summary>
        /// When false, one fewer bench icon is created than there are bench entries in the player
        /// list.
        /// </summary>
        private bool mHasHelper;
        /// <summary>
        /// Set once a field position or kicker choice differs from its start value. It stays true
        /// until OnResetButton clears it.
        /// </summary>
        private bool mIsMove;
        /// <summary>
        /// True while at least one original field player sits on the bench, as recomputed by Update
        /// after each drop.
        /// </summary>
        private bool mIsChange;
        private bool mIsPositionChange;
        /// <summary>
        /// Display mode shared by every icon. It cycles from 0 to 8 in ChangeIconText.
        /// </summary>
        private int mDispStatusId;
        /// <summary>
        /// Kicker ids index the field icon list; a negative value means no kicker is assigned and
        /// the matching icon is hidden.
        /// </summary>
        private int mCornerKickId;
        private int mFreeKickId;
        private int mPenaltyKickId;
        /// <summary>
        /// Instantiated once for every field and bench icon in MakePlayerIcon.
        /// </summary>
        [SerializeField]
        private GameObject mIconPrefab;
        [SerializeField]
        private RectTransform mIconRoot;
        /// <summary>
        /// Field size in canvas units. It maps normalized formation coordinates to anchored
        /// positions and clamps free repositioning to plus or minus half of each size.
        /// </summary>
        [SerializeField]
        private float mFieldWidth;
        [SerializeField]
        private float mFieldHeight;
        [SerializeField]
        private Text mTextRestChangeNum;
        [SerializeField]
        private Text mSubmitButtonText;
        private Button mSubmitButton;
        private Button mResetButton;
        /// <summary>
        /// Shows the strong-point grid of the picked icon and is cleared with AllOff when the pick
        /// ends.
        /// </summary>
        [SerializeField]
        private UI_PositionGridController mPosGridCtrl;
        [SerializeField]
        private GameObject mChangePanelRoot;
        [SerializeField]
        private Image mStatIconFace;
        [SerializeField]
        private Image mStatIconBody;
        [SerializeField]
        private Image mStatIconFrame;
        [SerializeField]
        private Image mStatIconPosition;
        [SerializeField]
        private Text mStatName;
        [SerializeField]
        private Text mStatLv;
        [SerializeField]
        private Text mStatParamOff;
        [SerializeField]
        private Text mStatParamDef;
        [SerializeField]
        private Text mStatParamTec;
        [SerializeField]
        private Text mStatParamSpd;
        [SerializeField]
        private Text mStatParamPow;
        [SerializeField]
        private Text mStatParamSta;
        [SerializeField]
        private Text mStatParamTotal;
        [SerializeField]
        private List<Image> mStatLimitBreak;
        [SerializeField]
        private Sprite mStatSpriteLimitBreakOn;
        [SerializeField]
        private Sprite mStatSpriteLimitBreakOff;
        [SerializeField]
        private UI_StrongPointController mStatSkillArea;
        [SerializeField]
        private Text mTextSkill_ActSkillDesc;
        [SerializeField]
        private Text mTextSkill_ActSkillTitle;
        [SerializeField]
        private Text mTextSkill_ActSkillLevel;
        [SerializeField]
        private List<Text> mTextSkill_AbilityTitles;
        [SerializeField]
        private List<GameObject> mTextSkill_AbilityBG;
        [SerializeField]
        private List<GameObject> mTextSkill_AbilityStar;
        [SerializeField]
        private RectTransform mStatusBG;
        [SerializeField]
        private RectTransform mAbilityBG;
        [SerializeField]
        private Text mAbilityNoneText;
        [SerializeField]
        private Text mAbilityInputDesc;
        [SerializeField]
        private List<GameObject> mAbilityDescs;
        [SerializeField]
        private Text mAbilityDesc_Title;
        [SerializeField]
        private Text mAbilityDesc_Desc;
        /// <summary>
        /// While this status window is active, IsBackground reports true, so Update drops any drag.
        /// </summary>
        [SerializeField]
        private GameObject mStatusRoot;
        [SerializeField]
        private ScrollRect mActSkillScroll;
        [SerializeField]
        private RectTransform mActSkillRootRT;
        [SerializeField]
        private GameObject mActSkillPrefab;
        /// <summary>
        /// These elements are shifted down 60 units while more than one action skill is listed, and
        /// moved back from mActSkillOriginalPos when the window closes.
        /// </summary>
        [SerializeField]
        private List<RectTransform> mActSkillOffsets;
        /// <summary>
        /// Captured in SetStatusInfo each time the window opens, so the positions always come from
        /// the layout as it stands then.
        /// </summary>
        private List<Vector2> mActSkillOriginalPos;
        private List<Vector2> mActSkillOffsetPos;
        /// <summary>
        /// Extra status background height, either 60 or 0, added to the base heights chosen at the
        /// end of SetStatusInfo.
        /// </summary>
        private float mActSkillOffsetHeight;
        /// <summary>
        /// Invoked through CallOnce after the user confirms leaving the dialog.
        /// </summary>
        public System.Action onBack;
        /// <summary>
        /// Invoked through CallOnce on confirmed submit. It receives null in position-change mode
        /// and the list of substitutions otherwise.
        /// </summary>
        public Action<ChangePlayerResult> onSubmit;
        /// <summary>
        /// Current anchored position of each field slot. ReleasePickIcon tweens icons back here, so
        /// a drop only moves an icon if this list is updated first.
        /// </summary>
        private List<Vector2> mFieldPosition;
        /// <summary>
        /// Start positions, compared against mFieldPosition in Update to detect a formation move.
        /// </summary>
        private List<Vector2> mDefaultPosition;
        /// <summary>
        /// User card ids of the players on the field and on the bench when the dialog was built.
        /// Substitutions are counted and limited against these ids.
        /// </summary>
        private List<long> mDefaultFieldUserCardId;
        private List<long> mDefaultBenchUserCardId;
        /// <summary>
        /// Status of the card last opened in the status window. OnTapAbility reads it, so the
        /// window must have been filled first.
        /// </summary>
        private UserCardStatusModel.Param mIconStatus;
        /// <summary>
        /// Bench slot positions. Bench icon i is laid out at entry i, so at most five bench icons
        /// have a slot.
        /// </summary>
        private static readonly List<Vector2> cBenchPosition;
        private static readonly Vector3 VECTOR3_ZERO;
        private static readonly Vector3 VECTOR3_ONE;
        private static readonly Vector3 VECTOR3_PICKSCALE;
        private static readonly Vector3 VECTOR3_DRAGSCALE;
        private static readonly Vector3 VECTOR3_DROPSCALE;
        private GameMatchModel.Param GameMatch;

        /// <summary>
        /// Builds five bench slots on one row at y = -392, spaced 95 units apart from x = -170 to x
        /// = 210, and the scale vectors used by the pick and drop tweens.
        /// </summary>
        static UI_PlayerChangeInGameDialog()
        {
            List<Vector2> list = new List<Vector2>();
            Vector2 benchPos = new Vector2();
            benchPos.x = -170f;
            benchPos.y = -392f;
            list.Add(benchPos);
            benchPos = new Vector2();
            benchPos.x = -75f;
            benchPos.y = -392f;
            list.Add(benchPos);
            benchPos = new Vector2();
            benchPos.x = 20f;
            benchPos.y = -392f;
            list.Add(benchPos);
            benchPos = new Vector2();
            benchPos.x = 115f;
            benchPos.y = -392f;
            list.Add(benchPos);
            benchPos = new Vector2();
            benchPos.x = 210f;
            benchPos.y = -392f;
            list.Add(benchPos);
            cBenchPosition = list;
            VECTOR3_ZERO = new Vector3(0f, 0f, 0f);
            VECTOR3_ONE = new Vector3(1f, 1f, 1f);
            // A picked icon grows briefly to 1.5 and then settles at 1.2 while dragged. A drop
            // target under it is enlarged to 1.2.
            VECTOR3_PICKSCALE = new Vector3(1.5f, 1.5f, 1f);
            VECTOR3_DRAGSCALE = new Vector3(1.2f, 1.2f, 1f);
            VECTOR3_DROPSCALE = new Vector3(1.2f, 1.2f, 1f);
        }

        /// <summary>
        /// Caches GameMatch, which every card-status lookup in this class reads, so this must run
        /// before Init. It also starts with the grid cleared and the status window hidden.
        /// </summary>
        public void Awake()
        {
            base.Awake();
            this.mDispStatusId = 0;
            this.mPosGridCtrl.AllOff();
            this.mStatusRoot.SetActive(false);
            this.GameMatch = Singleton<GameManagerScript>.I.GameMatchModel;
        }

        /// <summary>
        /// Converts a screen pixel position in place into canvas units centred on the origin, with
        /// a canvas height of 1136 and a width that follows the screen aspect. For example, on a
        /// 640x1136 screen, touch (320, 568) becomes (0, 0) and (0, 0) becomes (-320, -568).
        /// </summary>
        public static void CalcRate(ref Vector2 press_pos)
        {
            Camera cam = Camera.main;
            // Falls back to the UI camera when no main camera is tagged.
            if (cam == null)
            {
                cam = Singleton<UI_CameraManager>.I.GetCamera();
            }
            // On a 750x1334 screen, y = 667 becomes 667 / 1334 * 1136 = 568, and then 0 after the
            // centring step below.
            press_pos.y = (press_pos.y / cam.pixelHeight) * 1136f;
            press_pos.y -= 0.5f * 1136f;
            // The canvas width scales with aspect, so a 750x1334 screen gives about 0.562 * 1136 ≈
            // 639 units.
            float aspect = cam.pixelWidth / ((float) cam.pixelHeight);
            float canvasWidth = aspect * 1136f;
            press_pos.x = (press_pos.x / cam.pixelWidth) * canvasWidth;
            press_pos.x -= 0.5f * canvasWidth;
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Runs the drag state machine each frame. While a finger is down, the picked icon follows
        /// it and the nearest target is highlighted. On the first frame with no touch, the drop is
        /// applied, the pick is released and the counters and buttons are refreshed. After that
        /// mPickedIcon is null, so later frames return early until the next PickIcon.
        /// </summary>
        public void Update()
        {
            // A status window, an inactive object or another dialog on top ends any drag at once,
            // without applying it.
            if (this.IsBackground())
            {
                this.ReleasePickIcon();
                return;
            }
            if (this.mPickedIcon == null)
            {
                return;
            }
            // Only the first touch counts. With no touch at all, this frame is treated as the
            // finger lifting.
            bool isTouched = false;
            Vector2 touchPos = new Vector2();
            if (Input.touchCount > 0)
            {
                isTouched = true;
                Touch touch = Input.GetTouch(0);
                touchPos = touch.position;
            }
            if (isTouched)
            {
                CalcRate(ref touchPos);
                // Dragging starts only after the finger moves 10 or more canvas units from where
                // the icon was picked. Once mIsMoved is set, it stays set, so moving back inside
                // that range does not stop the drag.
                if (this.mPickedIcon.mIsMoved || ((touchPos - this.mPickedIcon.GetPickedPosition()).magnitude >= 10f))
                {
                    this.mPickedIcon.mIsMoved = true;
                    RectTransform pickedTrans;
                    // Field icons may target field, bench and kicker slots. Bench icons may target
                    // only field icons.
                    if (this.mIsPickedField)
                    {
                        pickedTrans = this.mFieldPlayerListTrans[this.mPickedIconIndex];
                        this.mReceiveIcon = this.CheckMostNearIconField(this.mPickedIconIndex);
                    }
                    else
                    {
                        pickedTrans = this.mBenchPlayerListTrans[this.mPickedIconIndex];
                        this.mReceiveIcon = this.CheckMostNearIconBench(this.mPickedIconIndex);
                    }
                    // The icon follows the finger directly. Its stored slot in mFieldPosition is
                    // not touched until the drop.
                    pickedTrans.anchoredPosition = touchPos;
                    // Shrinks every previously enlarged target except the current one, so at most
                    // one target stays highlighted.
                    this.ClearNearIconCheck(this.mReceiveIcon);
                }
                return;
            }
            // A successful swap or kicker assignment clears all highlights. If it fails or there
            // was no target, the code below may treat the drop as a free move.
            if (this.ChangeIconInfo())
            {
                this.mReceiveIcon = null;
                this.ClearNearIconCheck(null);
            }
            else if (this.mIsPickedField && (this.mPickedIcon.GetPositionType() != (int)PersonPosition.GK))
            {
                // Only non-goalkeeper field icons may be freely moved. Goalkeepers and bench icons
                // just snap back in ReleasePickIcon.
                RectTransform dropTrans = this.mFieldPlayerListTrans[this.mPickedIconIndex];
                Vector2 dropPos = new Vector2(dropTrans.anchoredPosition.x, dropTrans.anchoredPosition.y);
                // Clamps the drop point to the field rectangle. For example, with mFieldWidth 600,
                // x = -350 becomes -300.
                if (dropPos.x < (-this.mFieldWidth / 2f))
                {
                    dropPos.x = -this.mFieldWidth / 2f;
                }
                if (dropPos.x > (this.mFieldWidth / 2f))
                {
                    dropPos.x = this.mFieldWidth / 2f;
                }
                if (dropPos.y < (-this.mFieldHeight / 2f))
                {
                    dropPos.y = -this.mFieldHeight / 2f;
                }
                if (dropPos.y > (this.mFieldHeight / 2f))
                {
                    dropPos.y = this.mFieldHeight / 2f;
                }
                // The move is refused if the drop point is within 40 units of any other field
                // icon, to prevent overlap.
                bool isOverlapped = false;
                int index = 0;
                int count = this.mFieldPlayerListTrans.Count;
                while (index < count)
                {
                    if ((index != this.mPickedIconIndex) && ((dropPos - this.mFieldPlayerListTrans[index].anchoredPosition).magnitude < 40f))
                    {
                        isOverlapped = true;
                        break;
                    }
                    index++;
                }
                // A refused move leaves mFieldPosition as it was, so the tween in ReleasePickIcon
                // returns the icon to its old slot.
                if (!isOverlapped)
                {
                    this.mFieldPosition[this.mPickedIconIndex] = dropPos;
                }
            }
            // Always runs after a drop, so the icon animates to its stored slot whatever happened
            // above.
            this.ReleasePickIcon();
            // Counts bench icons that now hold a player from the original field list, i.e.
            // substitutions made. Two field players dragged onto the bench give 2.
            int changedNum = 0;
            int benchIndex = 0;
            int benchCount = this.mBenchPlayerListIcon.Count;
            while (benchIndex < benchCount)
            {
                int defaultIndex = 0;
                int defaultCount = this.mDefaultFieldUserCardId.Count;
                while (defaultIndex < defaultCount)
                {
                    if (this.mBenchPlayerListIcon[benchIndex].GetUserCardId() == this.mDefaultFieldUserCardId[defaultIndex])
                    {
                        changedNum++;
                    }
                    defaultIndex++;
                }
                benchIndex++;
            }
            // The label changes, with a short pop animation, only when the count differs from the
            // last one. With 3 allowed and 1 made it reads "2/3"; with 3 made it reads 0 over 3,
            // with the 0 wrapped in red rich-text tags.
            if (changedNum != this.mRestChangeNum)
            {
                int restNum = this.mRestChangeNumDefault - changedNum;
                if (restNum <= 0)
                {
                    this.mTextRestChangeNum.text = "<color=red>" + restNum.ToString() + "</color>/" + this.mRestChangeNumDefault.ToString();
                }
                else
                {
                    this.mTextRestChangeNum.text = restNum.ToString() + "/" + this.mRestChangeNumDefault.ToString();
                }
                RectTransform restTrans = this.mTextRestChangeNum.gameObject.GetComponent<RectTransform>();
                // Kills a running pop so that repeated drops restart it from scale 1.5.
                restTrans.DOKill(false);
                restTrans.localScale = VECTOR3_ONE * 1.5f;
                restTrans.DOScale(VECTOR3_ONE, 0.2f);
            }
            if (changedNum == 0)
            {
                this.mIsChange = false;
            }
            else
            {
                this.mIsChange = true;
            }
            this.mRestChangeNum = changedNum;
            // Once mIsMove is true, these checks are skipped. It is cleared only by OnResetButton.
            if (!this.mIsMove)
            {
                int posIndex = 0;
                int posCount = this.mFieldPosition.Count;
                while (posIndex < posCount)
                {
                    if (this.mFieldPosition[posIndex] != this.mDefaultPosition[posIndex])
                    {
                        this.mIsMove = true;
                        break;
                    }
                    posIndex++;
                }
                // A kicker id that differs from the one stored in GameManagerScript also counts as
                // a move, so a kicker change alone enables submit.
                if (Singleton<GameManagerScript>.I.mtcT0CfgCkKickPlNo != this.mCornerKickId)
                {
                    this.mIsMove = true;
                }
                if (Singleton<GameManagerScript>.I.mtcT0CfgFkKickPlNo != this.mFreeKickId)
                {
                    this.mIsMove = true;
                }
                if (Singleton<GameManagerScript>.I.mtcT0CfgPkKickPlNo != this.mPenaltyKickId)
                {
                    this.mIsMove = true;
                }
            }
            // Enables submit, and the reset button with it, the first time anything changes. If
            // everything is back to its start, only submit is disabled and reset stays as it was.
            if ((this.mIsChange || this.mIsMove) && !this.mSubmitButton.interactable)
            {
                this.mSubmitButton.interactable = true;
                this.mSubmitButtonText.text = "決定";
                RectTransform submitTrans = this.mSubmitButtonText.gameObject.GetComponent<RectTransform>();
                submitTrans.DOKill(false);
                submitTrans.localScale = VECTOR3_ONE * 1.5f;
                submitTrans.DOScale(VECTOR3_ONE, 0.2f);
                this.mResetButton.interactable = true;
            }
            else if (!this.mIsChange && !this.mIsMove && this.mSubmitButton.interactable)
            {
                this.mSubmitButton.interactable = false;
            }
        }

        /// <summary>
        /// Starts a drag for an icon. Any previous pick is released first, then the icon is looked
        /// up in the field list and then in the bench list to set mIsPickedField and
        /// mPickedIconIndex.
        /// </summary>
        public void PickIcon(UI_PlayerChangeInGameIcon icon)
        {
            if (this.mPickedIcon != null)
            {
                this.ReleasePickIcon();
            }
            this.mPickedIcon = icon;
            // The grid shows the icon's strong points for as long as it stays picked.
            this.mPosGridCtrl.SetStrongPoint(icon.GetStrongPointList());
            // The index stays -1 if the icon is in neither list, for example a set-piece icon. In
            // that case nothing stays picked.
            this.mPickedIconIndex = -1;
            int index = 0;
            int count = this.mFieldPlayerListIcon.Count;
            while (index < count)
            {
                if (this.mFieldPlayerListIcon[index] == icon)
                {
                    int fieldIndex = index;
                    this.mIsPickedField = true;
                    this.mPickedIconIndex = fieldIndex;
                    // Moving the icon to last sibling makes it draw above the other icons while it
                    // is dragged.
                    this.mFieldPlayerListTrans[fieldIndex].SetAsLastSibling();
                    this.mFieldPlayerListTrans[fieldIndex].DOKill(false);
                    // Pops to 1.5 and then eases to the drag scale 1.2. The callback bails out if
                    // the dialog is destroyed or Close has nulled the lists before the tween ends.
                    this.mFieldPlayerListTrans[fieldIndex].DOScale(VECTOR3_PICKSCALE, 0.2f).OnComplete(delegate {
                        if ((this == null) || (this.mFieldPlayerListTrans == null) || (this.mFieldPlayerListTrans[fieldIndex] == null))
                        {
                            return;
                        }
                        this.mFieldPlayerListTrans[fieldIndex].DOScale(VECTOR3_DRAGSCALE, 0.1f).SetEase(Ease.OutCubic);
                    });
                    break;
                }
                index++;
            }
            // The bench is searched only when the icon was not found on the field.
            if (this.mPickedIconIndex == -1)
            {
                index = 0;
                count = this.mBenchPlayerListIcon.Count;
                while (index < count)
                {
                    if (this.mBenchPlayerListIcon[index] == icon)
                    {
                        int benchIndex = index;
                        this.mIsPickedField = false;
                        this.mPickedIconIndex = benchIndex;
                        this.mBenchPlayerListTrans[benchIndex].SetAsLastSibling();
                        this.mBenchPlayerListTrans[benchIndex].DOKill(false);
                        this.mBenchPlayerListTrans[benchIndex].DOScale(VECTOR3_PICKSCALE, 0.2f).OnComplete(delegate {
                            if ((this == null) || (this.mBenchPlayerListTrans == null) || (this.mBenchPlayerListTrans[benchIndex] == null))
                            {
                                return;
                            }
                            this.mBenchPlayerListTrans[benchIndex].DOScale(VECTOR3_DRAGSCALE, 0.1f).SetEase(Ease.OutCubic);
                        });
                        break;
                    }
                    index++;
                }
            }
            // An icon found in neither list also has its strong-point grid, shown above, switched
            // off again.
            if (this.mPickedIconIndex == -1)
            {
                this.mPosGridCtrl.AllOff();
                this.mPickedIcon = null;
            }
        }

        /// <summary>
        /// Ends a drag. The picked icon tweens back to scale 1 and to its stored slot, which is the
        /// mFieldPosition entry for a field icon or the cBenchPosition entry for a bench icon. The
        /// sound plays only if something was picked, but highlights and mReceiveIcon are cleared in
        /// every case.
        /// </summary>
        public void ReleasePickIcon()
        {
            if (this.mPickedIcon != null)
            {
                if (this.mIsPickedField)
                {
                    RectTransform fieldTrans = this.mFieldPlayerListTrans[this.mPickedIconIndex];
                    fieldTrans.DOKill(false);
                    fieldTrans.DOScale(VECTOR3_ONE, 0.2f);
                    // Swaps or free moves written to mFieldPosition before this call are what make
                    // an icon land in a new place.
                    fieldTrans.DOAnchorPos(this.mFieldPosition[this.mPickedIconIndex], 0.2f, false);
                }
                else
                {
                    RectTransform benchTrans = this.mBenchPlayerListTrans[this.mPickedIconIndex];
                    benchTrans.DOKill(false);
                    benchTrans.DOScale(VECTOR3_ONE, 0.2f);
                    benchTrans.DOAnchorPos(cBenchPosition[this.mPickedIconIndex], 0.2f, false);
                }
                this.mPosGridCtrl.AllOff();
                this.mPickedIcon = null;
                Singleton<SoundUtil>.I.CallSE(106);
            }
            this.ClearNearIconCheck(null);
            this.mReceiveIcon = null;
        }

        /// <summary>
        /// Finds the closest valid drop target for a dragged field icon among the field icons, the
        /// enabled bench icons and the three kicker slots. It returns the target only if it is
        /// under 40 units away, and enlarges it once.
        /// </summary>
        private UI_PlayerChangeInGameIcon CheckMostNearIconField(int index)
        {
            // Starts large so that the first eligible candidate is taken.
            float minDistance = 727040f;
            float distance;
            RectTransform nearTrans = null;
            UI_PlayerChangeInGameIcon nearIcon = null;
            int positionType = this.mFieldPlayerListIcon[index].GetPositionType();
            RectTransform pickedTrans = this.mFieldPlayerListTrans[index];
            RectTransform trans = null;
            // The loop starts at 1, so field slot 0 is never a drop target for another field icon.
            int i = 1;
            int count = this.mFieldPlayerListTrans.Count;
            while (i < count)
            {
                trans = this.mFieldPlayerListTrans[i];
                UI_PlayerChangeInGameIcon fieldIcon = this.mFieldPlayerListIcon[i];
                // The goalkeeper rule pairs goalkeepers only with goalkeepers and outfielders only
                // with outfielders. Icons with a negative GetIndex are skipped.
                if ((trans != pickedTrans)
                    && !(((fieldIcon.GetPositionType() == (int)PersonPosition.GK) && (positionType != (int)PersonPosition.GK)) || ((fieldIcon.GetPositionType() != (int)PersonPosition.GK) && (positionType == (int)PersonPosition.GK)))
                    && (fieldIcon.GetIndex() >= 0))
                {
                    distance = (trans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
                    if (distance < minDistance)
                    {
                        nearTrans = trans;
                        nearIcon = fieldIcon;
                        minDistance = distance;
                    }
                }
                i++;
            }
            i = 0;
            count = this.mBenchPlayerListTrans.Count;
            while (i < count)
            {
                UI_PlayerChangeInGameIcon benchIcon = this.mBenchPlayerListIcon[i];
                // Bench icons must also be enabled to be candidates.
                if (benchIcon.IsEnabled()
                    && !(((benchIcon.GetPositionType() == (int)PersonPosition.GK) && (positionType != (int)PersonPosition.GK)) || ((benchIcon.GetPositionType() != (int)PersonPosition.GK) && (positionType == (int)PersonPosition.GK)))
                    && (benchIcon.GetIndex() >= 0))
                {
                    trans = this.mBenchPlayerListTrans[i];
                    distance = (trans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
                    if (distance < minDistance)
                    {
                        nearTrans = trans;
                        nearIcon = benchIcon;
                        minDistance = distance;
                    }
                }
                i++;
            }
            // The three kicker slots are checked without the goalkeeper rule, so any field player
            // can be dropped onto them.
            distance = (this.mCornerKickTrans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
            if (distance < minDistance)
            {
                nearTrans = this.mCornerKickTrans;
                nearIcon = this.mCornerKickIcon;
                minDistance = distance;
            }
            distance = (this.mFreeKickTrans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
            if (distance < minDistance)
            {
                nearTrans = this.mFreeKickTrans;
                nearIcon = this.mFreeKickIcon;
                minDistance = distance;
            }
            distance = (this.mPenaltyKickTrans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
            if (distance < minDistance)
            {
                nearTrans = this.mPenaltyKickTrans;
                nearIcon = this.mPenaltyKickIcon;
                minDistance = distance;
            }
            // Crossing the 40-unit threshold enlarges the target only once, because mIsReceived
            // guards it. ClearNearIconCheck later resets the flag and the scale.
            if (minDistance < 40f)
            {
                if (!nearIcon.mIsReceived)
                {
                    nearTrans.DOScale(VECTOR3_DROPSCALE, 0.2f);
                    nearIcon.mIsReceived = true;
                }
            }
            else
            {
                // Too far away, so there is no target and nothing is enlarged.
                nearIcon = null;
            }
            return nearIcon;
        }

        /// <summary>
        /// Finds the nearest field icon for a dragged bench icon, using the same goalkeeper rule
        /// and 40-unit threshold as the field version. Unlike that version, it includes field slot
        /// 0 and does not check GetIndex.
        /// </summary>
        private UI_PlayerChangeInGameIcon CheckMostNearIconBench(int index)
        {
            float minDistance = 727040f;
            float distance;
            RectTransform nearTrans = null;
            UI_PlayerChangeInGameIcon nearIcon = null;
            int positionType = this.mBenchPlayerListIcon[index].GetPositionType();
            RectTransform pickedTrans = this.mBenchPlayerListTrans[index];
            RectTransform trans = null;
            int i = 0;
            // The bound is mFieldPosition.Count, but it indexes both field lists, so those lists
            // must be at least as long as the position list.
            int count = this.mFieldPosition.Count;
            while (i < count)
            {
                trans = this.mFieldPlayerListTrans[i];
                UI_PlayerChangeInGameIcon fieldIcon = this.mFieldPlayerListIcon[i];
                if (!(((fieldIcon.GetPositionType() == (int)PersonPosition.GK) && (positionType != (int)PersonPosition.GK)) || ((fieldIcon.GetPositionType() != (int)PersonPosition.GK) && (positionType == (int)PersonPosition.GK))))
                {
                    distance = (trans.anchoredPosition - pickedTrans.anchoredPosition).magnitude;
                    if (distance < minDistance)
                    {
                        nearTrans = trans;
                        nearIcon = fieldIcon;
                        minDistance = distance;
                    }
                }
                i++;
            }
            if (minDistance < 40f)
            {
                if (!nearIcon.mIsReceived)
                {
                    nearTrans.DOScale(VECTOR3_DROPSCALE, 0.2f);
                    nearIcon.mIsReceived = true;
                }
            }
            else
            {
                nearIcon = null;
            }
            return nearIcon;
        }

        /// <summary>
        /// Refreshes each assigned kicker icon from the field icon at its stored index. After a
        /// substitution, the kicker slot therefore shows whoever now occupies that field index.
        /// </summary>
        private void CheckSetPlay()
        {
            if (this.mCornerKickId >= 0)
            {
                this.mCornerKickIcon.Set(this.mFieldPlayerListIcon[this.mCornerKickId]);
                this.mCornerKickIcon.SetDisp(this.mDispStatusId);
            }
            if (this.mFreeKickId >= 0)
            {
                this.mFreeKickIcon.Set(this.mFieldPlayerListIcon[this.mFreeKickId]);
                this.mFreeKickIcon.SetDisp(this.mDispStatusId);
            }
            if (this.mPenaltyKickId >= 0)
            {
                this.mPenaltyKickIcon.Set(this.mFieldPlayerListIcon[this.mPenaltyKickId]);
                this.mPenaltyKickIcon.SetDisp(this.mDispStatusId);
            }
        }

        /// <summary>
        /// Applies only when the icon's index is 11 or more and differs from its bench index. It
        /// finds the bench icon whose bench index equals that index and, if that icon's index is
        /// also 11 or more, swaps their bench indices through SwapBenchIndex.
        /// </summary>
        private void CheckSwapBench(UI_PlayerChangeInGameIcon check_icon)
        {
            if ((check_icon.GetIndex() >= 11) && (check_icon.GetBenchIndex() != check_icon.GetIndex()))
            {
                UI_PlayerChangeInGameIcon icon = this.GetBenchIcon(check_icon.GetIndex());
                if ((icon != null) && (icon.GetIndex() >= 11))
                {
                    check_icon.SwapBenchIndex(icon);
                }
            }
        }

        /// <summary>
        /// Applies a drop of mPickedIcon onto mReceiveIcon. It returns true when something changed
        /// and false when there is no target or the substitution limit blocks the drop. The branch
        /// taken depends on where the icon came from and on the target's GameObject name.
        /// </summary>
        private bool ChangeIconInfo()
        {
            if (this.mReceiveIcon == null)
            {
                return false;
            }
            if (this.mPickedIcon == null)
            {
                return false;
            }
            long userCardId = this.mReceiveIcon.GetUserCardId();
            long keyId = this.mPickedIcon.GetUserCardId();
            // The limit check applies only when the target is not a kicker slot and the
            // substitutions made have reached the allowed number. For example, with 2 allowed and
            // 2 made, the difference is 0, so the check runs.
            if (((this.mReceiveIcon.name != "CornerKicker") && (this.mReceiveIcon.name != "FreeKicker")) && ((this.mReceiveIcon.name != "PenaltyKicker") && ((this.mRestChangeNumDefault - this.mRestChangeNum) <= 0)))
            {
                // A field icon dropped on another field icon is a position swap and never counts
                // as a substitution.
                if (!this.mIsPickedField || (this.mReceiveIcon.name != "Field"))
                {
                    int iconIndex = this.GetFieldIconIndex(this.mReceiveIcon);
                    int index = this.GetFieldIconIndex(this.mPickedIcon);
                    // The drop is blocked when exactly one side is an original bench player and
                    // that player would move onto the field. Swapping two original bench players
                    // with each other passes.
                    if ((!this.IsDefaultBenchUserCardId(keyId) || !this.IsDefaultBenchUserCardId(userCardId)) && ((this.IsDefaultBenchUserCardId(userCardId) && (index >= 0)) || (this.IsDefaultBenchUserCardId(keyId) && (iconIndex >= 0))))
                    {
                        // Both dialog buttons just close the dialog. Returning false makes Update
                        // fall back to the free-move path.
                        UI_ConfirmDialog dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                        dialog.SetCallback(delegate {
                            dialog.Close();
                        }, delegate {
                            dialog.Close();
                        });
                        dialog.message.text = "これ以上交代できません。";
                        dialog.Open();
                        return false;
                    }
                }
            }
            if (this.mIsPickedField)
            {
                // Field onto field swaps the two stored slots and tweens both icons. The players
                // stay in their list entries and only their positions change.
                if (this.mReceiveIcon.name == "Field")
                {
                    int index = this.GetFieldIconIndex(this.mPickedIcon);
                    int receiveIndex = this.GetFieldIconIndex(this.mReceiveIcon);
                    // Copies the position before it is overwritten, so the swap does not lose it.
                    Vector2 pickedPos = new Vector2(this.mFieldPosition[index].x, this.mFieldPosition[index].y);
                    this.mFieldPosition[index] = this.mFieldPosition[receiveIndex];
                    this.mFieldPosition[receiveIndex] = pickedPos;
                    this.mFieldPlayerListTrans[index].DOKill(false);
                    this.mFieldPlayerListTrans[index].DOAnchorPos(this.mFieldPosition[index], 0.2f, false);
                    this.mFieldPlayerListTrans[receiveIndex].DOKill(false);
                    this.mFieldPlayerListTrans[receiveIndex].DOAnchorPos(this.mFieldPosition[receiveIndex], 0.2f, false);
                }
                else if (this.mReceiveIcon.name == "Bench")
                {
                    // Index checks decide whether this swap also marks a move. Values above 11
                    // lead to CheckSwapBench after the swap.
                    if (this.mReceiveIcon.GetIndex() <= 11)
                    {
                        this.mIsMove = true;
                    }
                    Singleton<SoundUtil>.I.CallSysSE_Tap();
                    // Swaps the two icons' contents, then redraws both in the current display
                    // mode. CheckSetPlay runs after the swap so the kicker icons pick up the new
                    // occupant.
                    this.mReceiveIcon.Swap(this.mPickedIcon);
                    this.mPickedIcon.SetDisp(this.mDispStatusId);
                    this.mReceiveIcon.SetDisp(this.mDispStatusId);
                    this.CheckSetPlay();
                    if (this.mReceiveIcon.GetIndex() > 11)
                    {
                        this.CheckSwapBench(this.mReceiveIcon);
                    }
                }
                else
                {
                    // Any other name is a kicker slot. The slot is shown, copies the picked
                    // player's data and records that player's field index as the new kicker id.
                    Singleton<SoundUtil>.I.CallSysSE_Tap();
                    this.mReceiveIcon.gameObject.SetActive(true);
                    this.mReceiveIcon.Set(this.mPickedIcon);
                    this.mReceiveIcon.SetDisp(this.mDispStatusId);
                    if (this.mReceiveIcon.name == "CornerKicker")
                    {
                        this.mCornerKickId = this.GetFieldIconIndex(this.mPickedIcon);
                    }
                    else if (this.mReceiveIcon.name == "FreeKicker")
                    {
                        this.mFreeKickId = this.GetFieldIconIndex(this.mPickedIcon);
                    }
                    else if (this.mReceiveIcon.name == "PenaltyKicker")
                    {
                        this.mPenaltyKickId = this.GetFieldIconIndex(this.mPickedIcon);
                    }
                }
                // Field-origin drops always report success once past the limit check.
                return true;
            }
            // A bench icon can only have a field icon as target, because CheckMostNearIconBench
            // returns nothing else, so this path is always a bench-to-field substitution.
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            if (this.mPickedIcon.GetIndex() <= 11)
            {
                this.mIsMove = true;
            }
            this.mReceiveIcon.Swap(this.mPickedIcon);
            this.mPickedIcon.SetDisp(this.mDispStatusId);
            this.mReceiveIcon.SetDisp(this.mDispStatusId);
            this.CheckSetPlay();
            if (this.mPickedIcon.GetIndex() > 11)
            {
                this.CheckSwapBench(this.mPickedIcon);
            }
            return true;
        }

        /// <summary>
        /// Advances the shared display mode by one, wrapping 8 to 0, and applies it to every field,
        /// bench and kicker icon. OnResetButton sets 8 and calls this to land on mode 0.
        /// </summary>
        private void ChangeIconText(UI_PlayerChangeInGameIcon icon)
        {
            this.mDispStatusId++;
            if (this.mDispStatusId >= 9)
            {
                this.mDispStatusId = 0;
            }
            int index = 0;
            int count = this.mFieldPlayerListIcon.Count;
            while (index < count)
            {
                this.mFieldPlayerListIcon[index].SetDisp(this.mDispStatusId);
                index++;
            }
            index = 0;
            count = this.mBenchPlayerListIcon.Count;
            while (index < count)
            {
                this.mBenchPlayerListIcon[index].SetDisp(this.mDispStatusId);
                index++;
            }
            this.mCornerKickIcon.SetDisp(this.mDispStatusId);
            this.mFreeKickIcon.SetDisp(this.mDispStatusId);
            this.mPenaltyKickIcon.SetDisp(this.mDispStatusId);
        }

        /// <summary>
        /// Returns every enlarged icon except the given one to scale 1 and clears its mIsReceived
        /// flag. Passing null clears all of them.
        /// </summary>
        private void ClearNearIconCheck(UI_PlayerChangeInGameIcon icon)
        {
            int index = 0;
            int count = this.mFieldPlayerListIcon.Count;
            while (index < count)
            {
                if (this.mFieldPlayerListIcon[index].mIsReceived && (this.mFieldPlayerListIcon[index] != icon))
                {
                    this.mFieldPlayerListTrans[index].DOScale(VECTOR3_ONE, 0.2f);
                    this.mFieldPlayerListIcon[index].mIsReceived = false;
                }
                index++;
            }
            index = 0;
            count = this.mBenchPlayerListIcon.Count;
            while (index < count)
            {
                if (this.mBenchPlayerListIcon[index].mIsReceived && (this.mBenchPlayerListIcon[index] != icon))
                {
                    this.mBenchPlayerListTrans[index].DOScale(VECTOR3_ONE, 0.2f);
                    this.mBenchPlayerListIcon[index].mIsReceived = false;
                }
                index++;
            }
            if (this.mCornerKickIcon.mIsReceived && (this.mCornerKickIcon != icon))
            {
                this.mCornerKickTrans.DOScale(VECTOR3_ONE, 0.2f);
                this.mCornerKickIcon.mIsReceived = false;
            }
            if (this.mFreeKickIcon.mIsReceived && (this.mFreeKickIcon != icon))
            {
                this.mFreeKickTrans.DOScale(VECTOR3_ONE, 0.2f);
                this.mFreeKickIcon.mIsReceived = false;
            }
            if (this.mPenaltyKickIcon.mIsReceived && (this.mPenaltyKickIcon != icon))
            {
                this.mPenaltyKickTrans.DOScale(VECTOR3_ONE, 0.2f);
                this.mPenaltyKickIcon.mIsReceived = false;
            }
        }

        /// <summary>
        /// Looks up a bench icon by its bench index rather than by list position. It returns null
        /// when none matches.
        /// </summary>
        private UI_PlayerChangeInGameIcon GetBenchIcon(int index)
        {
            int i = 0;
            int count = this.mBenchPlayerListIcon.Count;
            while (i < count)
            {
                if (this.mBenchPlayerListIcon[i].GetBenchIndex() == index)
                {
                    return this.mBenchPlayerListIcon[i];
                }
                i++;
            }
            return null;
        }

        /// <summary>
        /// Returns the icon's position in the bench list, or -1.
        /// </summary>
        private int GetBenchIconIndex(UI_PlayerChangeInGameIcon icon)
        {
            int index = 0;
            int count = this.mBenchPlayerListIcon.Count;
            while (index < count)
            {
                if (this.mBenchPlayerListIcon[index] == icon)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Checks whether a card was on the bench when the dialog was built.
        /// </summary>
        private bool IsDefaultBenchUserCardId(long user_card_id)
        {
            int index = 0;
            int count = this.mDefaultBenchUserCardId.Count;
            while (index < count)
            {
                if (user_card_id == this.mDefaultBenchUserCardId[index])
                {
                    return true;
                }
                index++;
            }
            return false;
        }

        /// <summary>
        /// Checks whether a card was on the field when the dialog was built.
        /// </summary>
        private bool IsDefaultFieldUserCardId(long user_card_id)
        {
            int index = 0;
            int count = this.mDefaultFieldUserCardId.Count;
            while (index < count)
            {
                if (user_card_id == this.mDefaultFieldUserCardId[index])
                {
                    return true;
                }
                index++;
            }
            return false;
        }

        /// <summary>
        /// Returns the icon's position in the field list, or -1 for bench and kicker icons. This
        /// matters because kicker ids store this value.
        /// </summary>
        private int GetFieldIconIndex(UI_PlayerChangeInGameIcon icon)
        {
            int index = 0;
            int count = this.mFieldPlayerListIcon.Count;
            while (index < count)
            {
                if (this.mFieldPlayerListIcon[index] == icon)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// True while the status window is open, when the dialog is destroyed or inactive, or when
        /// another dialog is current in UIManager. Update ends any drag in these cases.
        /// </summary>
        private bool IsBackground()
        {
            if (this.mStatusRoot.activeSelf)
            {
                return true;
            }
            return ((this == null) || !base.gameObject.activeSelf) || (Singleton<Soccer.Common.UIManager>.I.GetCurrentDialog() != this);
        }

        /// <summary>
        /// Finds the submit and reset buttons by child path and disables both. This must run before
        /// the first drop, because Update changes their interactable state.
        /// </summary>
        public override void Open()
        {
            this.mSubmitButton = base.transform.FindChild("Contents/ButtonSubmit").GetComponentInChildren<Button>();
            this.mSubmitButton.interactable = false;
            this.mResetButton = base.transform.FindChild("Contents/ButtonReset").GetComponentInChildren<Button>();
            this.mResetButton.interactable = false;
        }

        /// <summary>
        /// Clears and nulls the icon lists before destroying the dialog, so pending pick-tween
        /// callbacks see null lists and return.
        /// </summary>
        public override void Close()
        {
            if (this.mFieldPlayerListIcon != null)
            {
                this.mFieldPlayerListIcon.Clear();
            }
            this.mFieldPlayerListIcon = null;
            if (this.mFieldPlayerListTrans != null)
            {
                this.mFieldPlayerListTrans.Clear();
            }
            this.mFieldPlayerListTrans = null;
            if (this.mBenchPlayerListIcon != null)
            {
                this.mBenchPlayerListIcon.Clear();
            }
            this.mBenchPlayerListIcon = null;
            if (this.mBenchPlayerListTrans != null)
            {
                this.mBenchPlayerListTrans.Clear();
            }
            this.mBenchPlayerListTrans = null;
            UnityEngine.Object.Destroy(base.gameObject);
        }

        /// <summary>
        /// Sets up the dialog: stores the options, writes the initial "N/N" label, creates the
        /// icons and then fills them. MakePlayerIcon must run before InitPlayerIconInfo, which
        /// indexes the lists it creates.
        /// </summary>
        public void Init(int rest_change_num, List<PlayerChangeData> player_list, int navi_id, UserDeckMatchModel.Param deck, bool hasHelper, bool isPositionChange = false)
        {
            this.mHasHelper = hasHelper;
            this.mPlayerList = player_list;
            this.mIsPositionChange = isPositionChange;
            if (isPositionChange)
            {
                this.mChangePanelRoot.SetActive(false);
            }
            this.mRestChangeNum = 0;
            this.mRestChangeNumDefault = rest_change_num;
            // A limit of 0 or less is shown in red from the start.
            if (this.mRestChangeNumDefault <= 0)
            {
                this.mTextRestChangeNum.text = "<color=red>" + this.mRestChangeNumDefault.ToString() + "</color>/" + this.mRestChangeNumDefault.ToString();
            }
            else
            {
                this.mTextRestChangeNum.text = this.mRestChangeNumDefault.ToString() + "/" + this.mRestChangeNumDefault.ToString();
            }
            this.MakePlayerIcon(deck, hasHelper);
            this.InitPlayerIconInfo(deck, hasHelper, true);
            this.mDeck = deck;
            this.mPickedIcon = null;
        }

        /// <summary>
        /// Fills the icons from mPlayerList and lays them out. It is called with is_first true from
        /// Init and false from OnResetButton; on a reset, an icon is reinitialized only if it no
        /// longer holds its original card. It also reloads the three kicker ids from
        /// GameManagerScript.
        /// </summary>
        private void InitPlayerIconInfo(UserDeckMatchModel.Param deck, bool helper, bool is_first)
        {
            // FindAll keeps list order, so source entry i feeds field icon i, and kicker ids index
            // this list as well.
            List<PlayerChangeData> source = this.mPlayerList.FindAll(delegate (PlayerChangeData x) {
                return !x.isBench;
            });
            List<PlayerChangeData> benchList = this.mPlayerList.FindAll(delegate (PlayerChangeData x) {
                return x.isBench;
            });
            // Reads formation 0, which is the same formation OnSubmitButton writes back.
            List<Vector2> formPositions = Singleton<FormManager>.I.GetFormFromChangedDeckData(0);
            int index = 0;
            int count = source.Count;
            while (index < count)
            {
                UI_PlayerChangeInGameIcon icon = this.mFieldPlayerListIcon[index];
                RectTransform fieldTrans = this.mFieldPlayerListTrans[index];
                // The first fill always initializes. A reset only redoes icons whose card differs
                // from the one in the player list.
                if (is_first || (icon.GetUserCardId() != source[index].userCardId))
                {
                    icon.Init(source[index].userCardId, source[index].modelId, source[index].teamId, source[index].positionType, source[index].rarity, source[index].cardType, source[index].name, source[index].staminaNow, source[index].staminaMax, source[index].idx, source[index].isHelper, this, GameMatch.myTeam.uniformIconPath);
                    UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[source[index].userCardId];
                    // The values shown are clamped: level and each of the six parameters to 0–999,
                    // and the total to 0–9999.
                    icon.AddIconNameDisp("Lv." + Mathf.Clamp(param.Level, 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("総:" + Mathf.Clamp(param.GetTotalPower(), 0, 0x270f).ToString());
                    List<int> parameterList = param.GetParameterList();
                    icon.AddIconNameDisp("OFS:" + Mathf.Clamp(parameterList[0], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("DFS:" + Mathf.Clamp(parameterList[1], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("TEC:" + Mathf.Clamp(parameterList[2], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("SPD:" + Mathf.Clamp(parameterList[3], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("POW:" + Mathf.Clamp(parameterList[4], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("STM:" + Mathf.Clamp(parameterList[5], 0, 0x3e7).ToString());
                    icon.SetStrongPoint(GameMatch.myTeam.userCardStatuses[source[index].userCardId].GoodArea);
                    // Callbacks are reassigned here because Init may reset icon state.
                    icon.onClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.ChangeIconText);
                    icon.onLongClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.SetStatusInfo);
                    fieldTrans.SetParent(this.mIconRoot);
                }
                icon.SetAllOperation();
                Vector2 position = new Vector2();
                // Slot 0 uses the fixed point (0.5, 1.06). Other slots take formation entry idx -
                // 2, shifted by 0.5 on each axis.
                if (index == 0)
                {
                    position.x = 0.5f;
                    position.y = 1.06f;
                }
                else
                {
                    // An idx of 0 or less leaves (0, 0), which the mapping below turns into the
                    // top-left corner (-W/2, H/2).
                    if (source[index].idx > 0)
                    {
                        position.x = formPositions[source[index].idx - 2].x + 0.5f;
                        position.y = formPositions[source[index].idx - 2].y + 0.5f;
                    }
                    else
                    {
                        position.x = 0f;
                        position.y = 0f;
                    }
                }
                // Converts normalized coordinates to anchored canvas units, with y flipped. For
                // example, with W = 600 and H = 800, (0.5, 0.5) becomes (0, 0) and slot 0's (0.5,
                // 1.06) becomes (0, -448).
                position.x = (position.x * this.mFieldWidth) - (this.mFieldWidth / 2f);
                position.y = ((position.y * this.mFieldHeight) * -1f) + (this.mFieldHeight / 2f);
                this.mFieldPosition[index] = position;
                fieldTrans.anchoredPosition = position;
                fieldTrans.localScale = VECTOR3_ONE;
                // A field entry with idx -1 keeps its icon but hides it.
                if (source[index].idx != -1)
                {
                    icon.gameObject.SetActive(true);
                }
                else
                {
                    icon.gameObject.SetActive(false);
                }
                index++;
            }
            // Must use the same bench count rule as MakePlayerIcon so that
            // mBenchPlayerListIcon[index] exists.
            int benchCount = benchList.Count;
            if (!helper)
            {
                benchCount--;
            }
            index = 0;
            while (index < benchCount)
            {
                PlayerChangeData data = benchList[index];
                UI_PlayerChangeInGameIcon icon = this.mBenchPlayerListIcon[index];
                RectTransform benchTrans = this.mBenchPlayerListTrans[index];
                benchTrans.SetParent(this.mIconRoot);
                // On a reset, a bench icon is compared with the original bench card at its
                // position, not with the list entry.
                if (is_first || (icon.GetUserCardId() != this.mDefaultBenchUserCardId[index]))
                {
                    icon.Init(data.userCardId, data.modelId, data.teamId, data.positionType, data.rarity, data.cardType, data.name, data.staminaNow, data.staminaMax, data.idx, data.isHelper, this, GameMatch.myTeam.uniformIconPath);
                    UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[data.userCardId];
                    icon.AddIconNameDisp("Lv." + Mathf.Clamp(param.Level, 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("総:" + Mathf.Clamp(param.GetTotalPower(), 0, 0x270f).ToString());
                    List<int> parameterList = param.GetParameterList();
                    icon.AddIconNameDisp("OFS:" + Mathf.Clamp(parameterList[0], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("DFS:" + Mathf.Clamp(parameterList[1], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("TEC:" + Mathf.Clamp(parameterList[2], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("SPD:" + Mathf.Clamp(parameterList[3], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("POW:" + Mathf.Clamp(parameterList[4], 0, 0x3e7).ToString());
                    icon.AddIconNameDisp("STM:" + Mathf.Clamp(parameterList[5], 0, 0x3e7).ToString());
                    icon.SetStrongPoint(GameMatch.myTeam.userCardStatuses[data.userCardId].GoodArea);
                    if (this.mIsPositionChange)
                    {
                        icon.SetDisableMask(true);
                    }
                }
                icon.SetAllOperation();
                // Bench icons always return to their fixed row slot.
                benchTrans.anchoredPosition = cBenchPosition[index];
                benchTrans.localScale = VECTOR3_ONE;
                icon.gameObject.SetActive(true);
                index++;
            }
            // The kicker ids are field-list indices stored in GameManagerScript. A negative id
            // hides the kicker icon, and so does a kicker whose idx is negative.
            this.mCornerKickId = Singleton<GameManagerScript>.I.mtcT0CfgCkKickPlNo;
            if (this.mCornerKickId >= 0)
            {
                PlayerChangeData cornerKicker = source[this.mCornerKickId];
                this.mCornerKickIcon.Init(cornerKicker.userCardId, cornerKicker.modelId, cornerKicker.teamId, cornerKicker.positionType, cornerKicker.rarity, cornerKicker.cardType, cornerKicker.name, cornerKicker.staminaNow, cornerKicker.staminaMax, cornerKicker.idx, cornerKicker.isHelper, this, GameMatch.myTeam.uniformIconPath);
                UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[cornerKicker.userCardId];
                this.mCornerKickIcon.AddIconNameDisp("Lv." + Mathf.Clamp(param.Level, 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("総:" + Mathf.Clamp(param.GetTotalPower(), 0, 0x270f).ToString());
                List<int> parameterList = param.GetParameterList();
                this.mCornerKickIcon.AddIconNameDisp("OFS:" + Mathf.Clamp(parameterList[0], 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("DFS:" + Mathf.Clamp(parameterList[1], 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("TEC:" + Mathf.Clamp(parameterList[2], 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("SPD:" + Mathf.Clamp(parameterList[3], 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("POW:" + Mathf.Clamp(parameterList[4], 0, 0x3e7).ToString());
                this.mCornerKickIcon.AddIconNameDisp("STM:" + Mathf.Clamp(parameterList[5], 0, 0x3e7).ToString());
                if (cornerKicker.idx < 0)
                {
                    this.mCornerKickIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mCornerKickIcon.gameObject.SetActive(false);
            }
            this.mFreeKickId = Singleton<GameManagerScript>.I.mtcT0CfgFkKickPlNo;
            if (this.mFreeKickId >= 0)
            {
                PlayerChangeData freeKicker = source[this.mFreeKickId];
                this.mFreeKickIcon.Init(freeKicker.userCardId, freeKicker.modelId, freeKicker.teamId, freeKicker.positionType, freeKicker.rarity, freeKicker.cardType, freeKicker.name, freeKicker.staminaNow, freeKicker.staminaMax, freeKicker.idx, freeKicker.isHelper, this, GameMatch.myTeam.uniformIconPath);
                UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[freeKicker.userCardId];
                this.mFreeKickIcon.AddIconNameDisp("Lv." + Mathf.Clamp(param.Level, 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("総:" + Mathf.Clamp(param.GetTotalPower(), 0, 0x270f).ToString());
                List<int> parameterList = param.GetParameterList();
                this.mFreeKickIcon.AddIconNameDisp("OFS:" + Mathf.Clamp(parameterList[0], 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("DFS:" + Mathf.Clamp(parameterList[1], 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("TEC:" + Mathf.Clamp(parameterList[2], 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("SPD:" + Mathf.Clamp(parameterList[3], 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("POW:" + Mathf.Clamp(parameterList[4], 0, 0x3e7).ToString());
                this.mFreeKickIcon.AddIconNameDisp("STM:" + Mathf.Clamp(parameterList[5], 0, 0x3e7).ToString());
                if (freeKicker.idx < 0)
                {
                    this.mFreeKickIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mFreeKickIcon.gameObject.SetActive(false);
            }
            this.mPenaltyKickId = Singleton<GameManagerScript>.I.mtcT0CfgPkKickPlNo;
            if (this.mPenaltyKickId >= 0)
            {
                PlayerChangeData penaltyKicker = source[this.mPenaltyKickId];
                this.mPenaltyKickIcon.Init(penaltyKicker.userCardId, penaltyKicker.modelId, penaltyKicker.teamId, penaltyKicker.positionType, penaltyKicker.rarity, penaltyKicker.cardType, penaltyKicker.name, penaltyKicker.staminaNow, penaltyKicker.staminaMax, penaltyKicker.idx, penaltyKicker.isHelper, this, GameMatch.myTeam.uniformIconPath);
                UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[penaltyKicker.userCardId];
                this.mPenaltyKickIcon.AddIconNameDisp("Lv." + Mathf.Clamp(param.Level, 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("総:" + Mathf.Clamp(param.GetTotalPower(), 0, 0x270f).ToString());
                List<int> parameterList = param.GetParameterList();
                this.mPenaltyKickIcon.AddIconNameDisp("OFS:" + Mathf.Clamp(parameterList[0], 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("DFS:" + Mathf.Clamp(parameterList[1], 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("TEC:" + Mathf.Clamp(parameterList[2], 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("SPD:" + Mathf.Clamp(parameterList[3], 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("POW:" + Mathf.Clamp(parameterList[4], 0, 0x3e7).ToString());
                this.mPenaltyKickIcon.AddIconNameDisp("STM:" + Mathf.Clamp(parameterList[5], 0, 0x3e7).ToString());
                if (penaltyKicker.idx < 0)
                {
                    this.mPenaltyKickIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mPenaltyKickIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Creates one icon object for each field entry and each bench entry, records the original
        /// card ids and builds mFieldPosition and mDefaultPosition from formation 0 plus the fixed
        /// slot 0. Icons get their content later in InitPlayerIconInfo.
        /// </summary>
        private void MakePlayerIcon(UserDeckMatchModel.Param deck, bool helper)
        {
            List<PlayerChangeData> list = this.mPlayerList.FindAll(delegate (PlayerChangeData x) {
                return !x.isBench;
            });
            List<PlayerChangeData> benchList = this.mPlayerList.FindAll(delegate (PlayerChangeData x) {
                return x.isBench;
            });
            this.mFieldPlayerListIcon = new List<UI_PlayerChangeInGameIcon>(11);
            this.mFieldPlayerListTrans = new List<RectTransform>(11);
            this.mBenchPlayerListIcon = new List<UI_PlayerChangeInGameIcon>(5);
            this.mBenchPlayerListTrans = new List<RectTransform>(5);
            this.mFieldPosition = new List<Vector2>(11);
            this.mDefaultPosition = new List<Vector2>(11);
            this.mDefaultFieldUserCardId = new List<long>(11);
            this.mDefaultBenchUserCardId = new List<long>(5);
            List<Vector2> formPositions = Singleton<FormManager>.I.GetFormFromChangedDeckData(0);
            int index = 0;
            // One position more than the formation has, because slot 0 is the fixed extra point
            // set below.
            int count = formPositions.Count + 1;
            while (index < count)
            {
                Vector2 position = new Vector2();
                if (index == 0)
                {
                    position.x = 0.5f;
                    position.y = 1.06f;
                }
                else
                {
                    position.x = formPositions[index - 1].x + 0.5f;
                    position.y = formPositions[index - 1].y + 0.5f;
                }
                position.x = (position.x * this.mFieldWidth) - (this.mFieldWidth / 2f);
                position.y = ((position.y * this.mFieldHeight) * -1f) + (this.mFieldHeight / 2f);
                this.mFieldPosition.Add(position);
                this.mDefaultPosition.Add(position);
                index++;
            }
            index = 0;
            count = list.Count;
            while (index < count)
            {
                PlayerChangeData item = list[index];
                GameObject child = UnityEngine.Object.Instantiate(this.mIconPrefab);
                // ChangeIconInfo reads this name to tell field targets from bench targets.
                child.name = "Field";
                UI_PlayerChangeInGameIcon icon = child.GetComponent<UI_PlayerChangeInGameIcon>();
                RectTransform fieldTrans = child.GetComponent<RectTransform>();
                // Recorded once here and never changed, so substitution counting and the limit
                // check always compare against the starting lineup.
                this.mDefaultFieldUserCardId.Add(item.userCardId);
                icon.onClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.ChangeIconText);
                icon.onLongClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.SetStatusInfo);
                fieldTrans.SetParent(this.mIconRoot);
                this.mFieldPlayerListIcon.Add(icon);
                this.mFieldPlayerListTrans.Add(fieldTrans);
                index++;
            }
            // Without a helper, the last bench entry gets no icon.
            int benchCount = benchList.Count;
            if (!helper)
            {
                benchCount--;
            }
            index = 0;
            while (index < benchCount)
            {
                PlayerChangeData item = benchList[index];
                GameObject child = UnityEngine.Object.Instantiate(this.mIconPrefab);
                child.name = "Bench";
                UI_PlayerChangeInGameIcon icon = child.GetComponent<UI_PlayerChangeInGameIcon>();
                RectTransform benchTrans = child.GetComponent<RectTransform>();
                benchTrans.SetParent(this.mIconRoot);
                this.mDefaultBenchUserCardId.Add(item.userCardId);
                icon.onClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.ChangeIconText);
                icon.onLongClickCallBack = new Action<UI_PlayerChangeInGameIcon>(this.SetStatusInfo);
                benchTrans.anchoredPosition = cBenchPosition[index];
                benchTrans.localScale = VECTOR3_ONE;
                icon.gameObject.SetActive(true);
                this.mBenchPlayerListIcon.Add(icon);
                this.mBenchPlayerListTrans.Add(benchTrans);
                if (this.mIsPositionChange)
                {
                    icon.SetDisableMask(false);
                }
                index++;
            }
        }

        /// <summary>
        /// After confirmation, restores the starting lineup and positions through
        /// InitPlayerIconInfo, returns the display mode to 0, disables both buttons, resets the
        /// counter label and clears mIsMove and mIsChange.
        /// </summary>
        public void OnResetButton()
        {
            UI_ConfirmDialog dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
            dialog.SetCallback(delegate {
                dialog.Close();
                this.InitPlayerIconInfo(this.mDeck, this.mHasHelper, false);
                // Set to 8 so that the ChangeIconText call below wraps it to 0 and repaints every
                // icon.
                this.mDispStatusId = 8;
                this.ChangeIconText(null);
                this.mSubmitButton.interactable = false;
                this.mSubmitButtonText.text = "決定";
                this.mResetButton.interactable = false;
                this.mRestChangeNum = 0;
                if (this.mRestChangeNumDefault <= 0)
                {
                    this.mTextRestChangeNum.text = "<color=red>" + this.mRestChangeNumDefault.ToString() + "</color>/" + this.mRestChangeNumDefault.ToString();
                }
                else
                {
                    this.mTextRestChangeNum.text = this.mRestChangeNumDefault.ToString() + "/" + this.mRestChangeNumDefault.ToString();
                }
                this.mIsMove = false;
                this.mIsChange = false;
            }, delegate {
                dialog.Close();
            });
            dialog.message.text = "これまでの操作をリセットします\nよろしいですか？";
            dialog.Open();
        }

        /// <summary>
        /// The back button first closes the status window if it is open. Otherwise it hides any
        /// ability description and asks before calling onBack, with a message that depends on the
        /// position-change mode.
        /// </summary>
        public override void OnBackButton()
        {
            if (this.mStatusRoot.activeSelf)
            {
                this.OnTapStatusWindow();
            }
            else
            {
                this.OnTapAbilityOut(false);
                UI_ConfirmDialog dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                dialog.SetCallback(delegate {
                    dialog.Close();
                    Soccer.Common.Util.Action.CallOnce(ref this.onBack);
                }, delegate {
                    dialog.Close();
                });
                if (this.mIsPositionChange)
                {
                    dialog.message.text = "配置変更を中止します\nよろしいですか？";
                }
                else
                {
                    dialog.message.text = "選手交代を中止します\nよろしいですか？";
                }
                dialog.Open();
            }
        }

        /// <summary>
        /// Asks for confirmation, then applies the edits: it builds the substitution list, writes
        /// moved positions to formation 0, stores the three kicker ids in GameManagerScript and
        /// calls onSubmit. The prompt text depends on which of mIsMove and mIsChange are set.
        /// </summary>
        public void OnSubmitButton()
        {
            UI_ConfirmDialog dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
            dialog.SetCallback(delegate {
                dialog.Close();
                ChangePlayerResult result = new ChangePlayerResult {
                    changedList = new List<ChangePlayerResult.ChangePlayer>()
                };
                // The first pass swaps bench icons among themselves wherever one icon's index
                // equals another's bench index. The second pass records each bench icon with an
                // index below 12 as a change and swaps it with the field icon whose index equals
                // its bench index.
                if (this.mIsChange)
                {
                    int index = 0;
                    int count = this.mBenchPlayerListIcon.Count;
                    while (index < count)
                    {
                        int j = 0;
                        int otherCount = this.mBenchPlayerListIcon.Count;
                        while (j < otherCount)
                        {
                            if (index != j)
                            {
                                if (this.mBenchPlayerListIcon[j].GetIndex() == this.mBenchPlayerListIcon[index].GetBenchIndex())
                                {
                                    this.mBenchPlayerListIcon[index].Swap(this.mBenchPlayerListIcon[j]);
                                }
                                j++;
                                continue;
                            }
                            j++;
                        }
                        index++;
                    }
                    index = 0;
                    count = this.mBenchPlayerListIcon.Count;
                    while (index < count)
                    {
                        if (this.mBenchPlayerListIcon[index].GetIndex() < 12)
                        {
                            result.changedList.Add(new ChangePlayerResult.ChangePlayer { fieldIdx = this.mBenchPlayerListIcon[index].GetIndex(), benchIdx = this.mBenchPlayerListIcon[index].GetBenchIndex() });
                        }
                        int j = 0;
                        int fieldCount = this.mFieldPlayerListIcon.Count;
                        while (j < fieldCount)
                        {
                            if (this.mBenchPlayerListIcon[index].GetBenchIndex() == this.mFieldPlayerListIcon[j].GetIndex())
                            {
                                this.mFieldPlayerListIcon[j].Swap(this.mBenchPlayerListIcon[index]);
                                break;
                            }
                            j++;
                        }
                        index++;
                    }
                }
                // Swaps field icons in the same pairwise way and swaps their stored positions with
                // them, so each position follows its icon.
                if (this.mIsMove)
                {
                    int i = 0;
                    int fieldCount = this.mFieldPlayerListIcon.Count;
                    while (i < fieldCount)
                    {
                        int j = 0;
                        int otherCount = this.mFieldPlayerListIcon.Count;
                        while (j < otherCount)
                        {
                            if (i != j)
                            {
                                if (this.mFieldPlayerListIcon[j].GetIndex() == this.mFieldPlayerListIcon[i].GetBenchIndex())
                                {
                                    this.mFieldPlayerListIcon[i].Swap(this.mFieldPlayerListIcon[j]);
                                    Vector2 tempPos = this.mFieldPosition[j];
                                    this.mFieldPosition[j] = this.mFieldPosition[i];
                                    this.mFieldPosition[i] = tempPos;
                                }
                                j++;
                                continue;
                            }
                            j++;
                        }
                        i++;
                    }
                    int index = 0;
                    int count = this.mFieldPosition.Count;
                    while (index < count)
                    {
                        // Scales positions to x = 2x / W and y = y / H. For example, with W = 600
                        // and H = 800, (150, -200) becomes (0.5, -0.25).
                        this.mFieldPosition[index] = new Vector2((2f * this.mFieldPosition[index].x) / this.mFieldWidth, this.mFieldPosition[index].y / this.mFieldHeight);
                        index++;
                    }
                    Singleton<FormManager>.I.SetFormByChangedDeckData(0, this.mFieldPosition);
                    // Written after the formation update, then GoodAreaCorrectionReset is called
                    // for team 0.
                    Singleton<PlayerManagerScript>.I.GoodAreaCorrectionReset(0, -1);
                }
                // Kicker ids are written in every case, even when only substitutions changed.
                Singleton<GameManagerScript>.I.mtcT0CfgPkKickPlNo = this.mPenaltyKickId;
                Singleton<GameManagerScript>.I.mtcT0CfgFkKickPlNo = this.mFreeKickId;
                Singleton<GameManagerScript>.I.mtcT0CfgCkKickPlNo = this.mCornerKickId;
                // In position-change mode, onSubmit receives null instead of the substitution
                // list.
                if (this.mIsPositionChange)
                {
                    Soccer.Common.Util.Action.CallOnce<ChangePlayerResult>(ref this.onSubmit, null);
                }
                else
                {
                    Soccer.Common.Util.Action.CallOnce<ChangePlayerResult>(ref this.onSubmit, result);
                }
            }, delegate {
                dialog.Close();
            });
            // With neither flag set, the dialog keeps its default message; Update only enables
            // submit when one of them is true.
            if (this.mIsMove)
            {
                if (this.mIsChange)
                {
                    dialog.message.text = "選手交代および配置変更を確定します\nよろしいですか？";
                }
                else
                {
                    dialog.message.text = "配置変更を確定します\nよろしいですか？";
                }
            }
            else if (this.mIsChange)
            {
                dialog.message.text = "選手交代を確定します\nよろしいですか？";
            }
            dialog.Open();
        }

        /// <summary>
        /// Shows every ability description object and fills it with the passive skill in slot id of
        /// the card last opened in the status window. An id that is not positive, or that GameMatch
        /// does not know, leaves both texts empty.
        /// </summary>
        public void OnTapAbility(int id)
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            int index = 0;
            int count = this.mAbilityDescs.Count;
            while (index < count)
            {
                this.mAbilityDescs[index].SetActive(true);
                index++;
            }
            int passiveSkillId = this.mIconStatus.GetPasiveSkillId(id);
            if ((passiveSkillId > 0) && this.GameMatch.passiveSkills.ContainsKey(passiveSkillId))
            {
                this.mAbilityDesc_Title.text = this.GameMatch.passiveSkills[passiveSkillId].Name;
                this.mAbilityDesc_Desc.text = this.GameMatch.passiveSkills[passiveSkillId].Description;
            }
            else
            {
                this.mAbilityDesc_Title.text = string.Empty;
                this.mAbilityDesc_Desc.text = string.Empty;
            }
        }

        /// <summary>
        /// Hides the ability descriptions and plays the close sound only when is_se is true.
        /// </summary>
        public void OnTapAbilityOut(bool is_se)
        {
            if (is_se)
            {
                Singleton<SoundUtil>.I.CallSysSE_Close();
            }
            int index = 0;
            int count = this.mAbilityDescs.Count;
            while (index < count)
            {
                this.mAbilityDescs[index].SetActive(false);
                index++;
            }
        }

        /// <summary>
        /// Closes the status window and moves the skill-offset elements back to the positions saved
        /// when it opened, undoing the 60-unit shift used for multiple skills.
        /// </summary>
        public void OnTapStatusWindow()
        {
            this.OnTapAbilityOut(false);
            int index = 0;
            int count = this.mActSkillOffsets.Count;
            while (index < count)
            {
                this.mActSkillOffsets[index].anchoredPosition = this.mActSkillOriginalPos[index];
                index++;
            }
            this.mStatusRoot.SetActive(false);
        }

        /// <summary>
        /// Fills and opens the status window for the long-clicked icon: sprites, name, level,
        /// parameters, limit-break marks, action skills and passive abilities. It also resizes the
        /// backgrounds to fit the number of skills and the position of the last ability.
        /// </summary>
        private void SetStatusInfo(UI_PlayerChangeInGameIcon icon)
        {
            icon.SetIconSprite(this.mStatIconFace, this.mStatIconBody, this.mStatIconFrame, this.mStatIconPosition);
            UserCardStatusModel.Param param = GameMatch.myTeam.userCardStatuses[icon.GetUserCardId()];
            this.mIconStatus = param;
            this.mStatusRoot.SetActive(true);
            // The current layout positions are saved before any shift, so OnTapStatusWindow can
            // restore them.
            this.mActSkillOriginalPos = new List<Vector2>(this.mActSkillOffsets.Count);
            this.mActSkillOffsetPos = new List<Vector2>(this.mActSkillOffsets.Count);
            int index = 0;
            int count = this.mActSkillOffsets.Count;
            while (index < count)
            {
                this.mActSkillOriginalPos.Add(this.mActSkillOffsets[index].anchoredPosition);
                Vector2 offsetPos = new Vector3(this.mActSkillOffsets[index].anchoredPosition.x, this.mActSkillOffsets[index].anchoredPosition.y - 60f, 0f);
                this.mActSkillOffsetPos.Add(offsetPos);
                index++;
            }
            // A special name is shown in brackets in front of the card name.
            if (!string.IsNullOrEmpty(param.SpecialName))
            {
                this.mStatName.text = "[" + param.SpecialName + "] " + param.Name;
            }
            else
            {
                this.mStatName.text = param.Name;
            }
            this.mStatLv.text = "Lv." + param.Level.ToString();
            List<int> parameterList = param.GetParameterList();
            // The status window clamps each parameter to 0–9999, a wider range than the 0–999 used
            // on the icons.
            this.mStatParamOff.text = Mathf.Clamp(parameterList[0], 0, 0x270f).ToString();
            this.mStatParamDef.text = Mathf.Clamp(parameterList[1], 0, 0x270f).ToString();
            this.mStatParamTec.text = Mathf.Clamp(parameterList[2], 0, 0x270f).ToString();
            this.mStatParamSpd.text = Mathf.Clamp(parameterList[3], 0, 0x270f).ToString();
            this.mStatParamPow.text = Mathf.Clamp(parameterList[4], 0, 0x270f).ToString();
            this.mStatParamSta.text = Mathf.Clamp(parameterList[5], 0, 0x270f).ToString();
            // The first LimitBreakCount marks use the on sprite and the rest the off sprite. For
            // example, a count of 2 with 4 marks gives on, on, off, off.
            int limitBreakCount = param.LimitBreakCount;
            index = 0;
            count = this.mStatLimitBreak.Count;
            while (index < count)
            {
                if (limitBreakCount > index)
                {
                    this.mStatLimitBreak[index].sprite = this.mStatSpriteLimitBreakOn;
                }
                else
                {
                    this.mStatLimitBreak[index].sprite = this.mStatSpriteLimitBreakOff;
                }
                index++;
            }
            // The total is clamped to 0–99999.
            this.mStatParamTotal.text = Mathf.Clamp(param.GetTotalPower(), 0, 0x1869f).ToString();
            // Collects only the non-zero action skill ids, in slot order.
            List<int> skillIds = new List<int>(5);
            if (param.ActionSkillId != 0)
            {
                skillIds.Add(param.ActionSkillId);
            }
            if (param.ActionSkillId2 != 0)
            {
                skillIds.Add(param.ActionSkillId2);
            }
            if (param.ActionSkillId3 != 0)
            {
                skillIds.Add(param.ActionSkillId3);
            }
            if (param.ActionSkillId4 != 0)
            {
                skillIds.Add(param.ActionSkillId4);
            }
            if (param.ActionSkillId5 != 0)
            {
                skillIds.Add(param.ActionSkillId5);
            }
            List<int> levels = new List<int>(5);
            // The level list is filled under the same conditions as the id list, so skillIds[i] and
            // levels[i] stay aligned.
            if (param.ActionSkillId != 0)
            {
                levels.Add(param.ActionSkillLv);
            }
            if (param.ActionSkillId2 != 0)
            {
                levels.Add(param.ActionSkillLv2);
            }
            if (param.ActionSkillId3 != 0)
            {
                levels.Add(param.ActionSkillLv3);
            }
            if (param.ActionSkillId4 != 0)
            {
                levels.Add(param.ActionSkillLv4);
            }
            if (param.ActionSkillId5 != 0)
            {
                levels.Add(param.ActionSkillLv5);
            }
            RectTransform scrollTrans = this.mActSkillScroll.gameObject.GetComponent<RectTransform>();
            // Removes the entries built for the previous card before new ones are added.
            for (int i = this.mActSkillRootRT.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(this.mActSkillRootRT.GetChild(i).gameObject);
            }
            // Two or more skills get one scrolling entry each, a 216-unit scroll area and the
            // 60-unit downward shift of the offset elements.
            if (skillIds.Count > 1)
            {
                GameObject child;
                // The prefab is active while cloned, so the clones start active, and it is
                // deactivated after the loop.
                this.mActSkillPrefab.SetActive(true);
                index = 0;
                count = skillIds.Count;
                while (index < count)
                {
                    if (skillIds[index] != 0)
                    {
                        child = UnityEngine.Object.Instantiate(this.mActSkillPrefab);
                        child.transform.FindChild("ActSkillName").GetComponent<Text>().text = GameMatch.actionSkills[skillIds[index]].Name;
                        // The level is shown as the stored value plus one, so a stored 0 reads
                        // "Lv.1".
                        child.transform.FindChild("ActSkillLv").GetComponent<Text>().text = "Lv." + (levels[index] + 1).ToString();
                        child.transform.FindChild("ActSkillDesc").GetComponent<Text>().text = GameMatch.actionSkills[skillIds[index]].Description;
                        child.GetComponentInChildren<UI_StrongPointController>().SetStrongPointBit(GameMatch.actionSkills[skillIds[index]].PlayerGridArea);
                        child.GetComponent<RectTransform>().SetParent(this.mActSkillRootRT);
                        child.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        this.mActSkillScroll.enabled = true;
                    }
                    index++;
                }
                // Scrolls to the top so the first skill is visible.
                this.mActSkillScroll.verticalNormalizedPosition = 1f;
                this.mActSkillPrefab.SetActive(false);
                scrollTrans.sizeDelta = new Vector2(scrollTrans.sizeDelta.x, 216f);
                index = 0;
                count = this.mActSkillOffsets.Count;
                while (index < count)
                {
                    this.mActSkillOffsets[index].anchoredPosition = this.mActSkillOffsetPos[index];
                    index++;
                }
                this.mActSkillOffsetHeight = 60f;
            }
            else if (skillIds.Count == 1)
            {
                // A single skill uses the fixed text fields, a 160-unit area with scrolling off
                // and the original offset positions.
                this.mActSkillPrefab.SetActive(true);
                this.mTextSkill_ActSkillTitle.text = GameMatch.actionSkills[skillIds[0]].Name;
                this.mTextSkill_ActSkillDesc.text = GameMatch.actionSkills[skillIds[0]].Description;
                this.mStatSkillArea.SetStrongPointBit(GameMatch.actionSkills[skillIds[0]].PlayerGridArea);
                this.mTextSkill_ActSkillLevel.text = "Lv." + (levels[0] + 1).ToString();
                this.mActSkillScroll.enabled = false;
                scrollTrans.sizeDelta = new Vector2(scrollTrans.sizeDelta.x, 160f);
                index = 0;
                count = this.mActSkillOffsets.Count;
                while (index < count)
                {
                    this.mActSkillOffsets[index].anchoredPosition = this.mActSkillOriginalPos[index];
                    index++;
                }
                this.mActSkillOffsetHeight = 0f;
            }
            else
            {
                // With no action skill, a placeholder title, empty texts and an empty strong-point
                // grid are shown, using the same 160-unit layout.
                this.mActSkillPrefab.SetActive(true);
                this.mTextSkill_ActSkillTitle.text = "無し";
                this.mTextSkill_ActSkillDesc.text = string.Empty;
                this.mTextSkill_ActSkillLevel.text = string.Empty;
                this.mStatSkillArea.SetStrongPointBit(0);
                scrollTrans.sizeDelta = new Vector2(scrollTrans.sizeDelta.x, 160f);
                index = 0;
                count = this.mActSkillOffsets.Count;
                while (index < count)
                {
                    this.mActSkillOffsets[index].anchoredPosition = this.mActSkillOriginalPos[index];
                    index++;
                }
                this.mActSkillOffsetHeight = 0f;
            }
            // lastAbilitySlot stays 0 when no slot has an ability, which gives the smallest
            // background.
            int lastAbilitySlot = 0;
            bool hasAbility = false;
            index = 0;
            count = this.mTextSkill_AbilityTitles.Count;
            while (index < count)
            {
                // Passive slots are numbered from 1, while the title list starts at 0.
                int passiveSkillId = param.GetPasiveSkillId(index + 1);
                if ((passiveSkillId > 0) && this.GameMatch.passiveSkills.ContainsKey(passiveSkillId))
                {
                    this.mTextSkill_AbilityBG[index].SetActive(true);
                    this.mTextSkill_AbilityStar[index].SetActive(true);
                    this.mTextSkill_AbilityTitles[index].text = this.GameMatch.passiveSkills[passiveSkillId].Name;
                    // lastAbilitySlot records the last slot index that holds an ability, and the background
                    // height depends on it. Slots 0–1 give 486, 2–3 give 528, and 4 or more give
                    // 570, each plus the skill offset.
                    lastAbilitySlot = index;
                    hasAbility = true;
                }
                else
                {
                    this.mTextSkill_AbilityTitles[index].text = string.Empty;
                    this.mTextSkill_AbilityBG[index].SetActive(false);
                    this.mTextSkill_AbilityStar[index].SetActive(false);
                }
                index++;
            }
            // Without any ability, a placeholder text is shown and the input description is
            // cleared.
            if (hasAbility)
            {
                this.mAbilityNoneText.text = string.Empty;
            }
            else
            {
                this.mAbilityNoneText.text = "無し";
                this.mAbilityInputDesc.text = string.Empty;
            }
            // The ability background grows in 42-unit steps together with the status background,
            // giving heights of 91, 133 and 175.
            if (lastAbilitySlot < 2)
            {
                this.mStatusBG.sizeDelta = new Vector2(this.mStatusBG.sizeDelta.x, 486f + this.mActSkillOffsetHeight);
                this.mAbilityBG.sizeDelta = new Vector2(this.mAbilityBG.sizeDelta.x, 91f);
            }
            else if (lastAbilitySlot < 4)
            {
                this.mStatusBG.sizeDelta = new Vector2(this.mStatusBG.sizeDelta.x, 528f + this.mActSkillOffsetHeight);
                this.mAbilityBG.sizeDelta = new Vector2(this.mAbilityBG.sizeDelta.x, 133f);
            }
            else
            {
                this.mStatusBG.sizeDelta = new Vector2(this.mStatusBG.sizeDelta.x, 570f + this.mActSkillOffsetHeight);
                this.mAbilityBG.sizeDelta = new Vector2(this.mAbilityBG.sizeDelta.x, 175f);
            }
        }
    }
}
