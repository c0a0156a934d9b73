/*
 * Drives the in-match HUD of the baseball kicking minigame: the batting-order name column,
 * per-batter hit-result icons, base-runner markers, score, remaining at-bat count and kick-type
 * toggles. CreateDialog builds the prefab through UIManager, stores the caller's callbacks, then
 * calls Open and Init, so the callbacks are in place before Init hands onSetKicktype to the
 * toggles. Visibility runs through the Animator's integer State parameter (0 shown, 1 hidden, -1
 * camera mode) and its Start and Insert triggers. Button handlers forward to the stored callbacks,
 * and Close fires onClose once and then destroys the object.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_BaseballGameDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Outcome of one at-bat; each value from OUT upward is also the index of its sprite in
        /// hitResultSpites, and None hides the icon.
        /// </summary>
        public enum HitResult
        {
            None = -1,
            OUT,
            Hit,
            TwoBase,
            ThreeBase,
            HomeRun,
        }

        /// <summary>
        /// キックボタンのアイコン（UI_KickToggles の m_CheckImages の並び）
        /// </summary>
        public enum KICK_ICON_TYPE
        {
            THROW,
            PUSH,
            TSUMA,
            CURVE_R,
            CURVE_L,
            CURVE_BOTH,
        }

        /// <summary>
        /// Rich-text templates where {0} is the remaining at-bat count; FORMAT_NUMBER also takes a
        /// color name as {1}.
        /// </summary>
        private const string FORMAT_REST_COUNT          = "残り<size=38><color=yellow>{0}</color></size>打席";
        private const string FORMAT_BASEBALL_SCORE      = "{0}";
        private const string FORMAT_NUMBER              = "残り<size=48><color={1}>{0}</color></size>打席";


        private Animator m_Animator;
        /// <summary>
        /// Per-user status rows passed to the score-detail dialog; whether the list has rows also
        /// decides if the techs button is shown.
        /// </summary>
        private List<UserBaseballStatusInfoModel.Param> m_StatusInfo;

        private System.Action onClose;

        private Action<bool> onClickScoreBarBtn;
        private Action<bool> onClickCameraBtn;
        private Action<int> onSetKicktype;

        [SerializeField]
        private Sprite[] m_PositionSprites;
        [SerializeField]
        private UI_KickToggles m_KickToggles;

        [SerializeField]
        [Header("選手表示")]
        private List<UI_BaseballName> m_PlayerNames;
        [Header("情報")]
        [SerializeField]
        private Text m_RestCountText;
        [SerializeField]
        private GameObject[] m_BaseInfos;
        [SerializeField]
        private Text m_ScoreText;
        [SerializeField]
        private GameObject m_TechsButton;
        [SerializeField]
        private Text m_InsertText;
        [SerializeField]
        private Image[] hitResults;
        [SerializeField]
        private Sprite[] hitResultSpites;
        /// <summary>
        /// Index into m_PlayerNames of the highlighted batter.
        /// </summary>
        private int selectedPlayer;

        private Coroutine testCor;
        /// <summary>
        /// Unscaled time of the last accepted camera-off click, used for the 0.5 s debounce.
        /// </summary>
        private float clickTimer;
        private GraphicRaycaster gr;

        /// <summary>
        /// The Insert context-menu item on this field runs InsertTest, which plays the banner for
        /// this count (1 to 9).
        /// </summary>
        [Range(1, 9)]
        [ContextMenuItem("Insert", "InsertTest")]
        public int testNumber;
        public static UI_BaseballGameDialog CreateDialog(PlStatus[] players, List<UserBaseballStatusInfoModel.Param> statusInfo, Action<int> setKicktype, Action<bool> onScoreHide, Action<bool> onClickCamera, System.Action close)
        {
            // Open is empty in this class, so Init does all of the setup.
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_BaseballGameDialog>(new ResourceInfo("UI/Dialog/Quest/UI_BaseballGameDialog"), true);
            dialog.onClose = close;
            dialog.onSetKicktype = setKicktype;
            dialog.onClickScoreBarBtn = onScoreHide;
            dialog.onClickCameraBtn = onClickCamera;
            dialog.Open();
            dialog.Init(players, statusInfo);
            return dialog;
        }

        /// <summary>
        /// Lazily fetches and caches the Animator on this object.
        /// </summary>
        private Animator UIAnim
        {
            get
            {
                if(m_Animator == null)
                {
                    m_Animator = GetComponent<Animator>();
                }
                return m_Animator;
            }
        }

        public void Init(PlStatus[] players, List<UserBaseballStatusInfoModel.Param> statusInfo)
        {
            m_StatusInfo = statusInfo;
            // The techs button is shown only when there is at least one status row; a null or
            // empty list hides it.
            m_TechsButton.SetActive(m_StatusInfo != null && m_StatusInfo.Count > 0);

            // Narrows the training UI's point display to 82% width when that scene object exists;
            // if it is missing, this step is skipped.
            var go = GameObject.Find("GameMainTrnBaseball_prefab(Clone)/GameUI_prefab/TrainingUI(Clone)/Point");
            if(go != null)
            {
                go.transform.localScale = new Vector3(0.82f, 1f, 1f);
            }

            // players[0] is skipped: slot i shows players[i + 1], and the loop stops at whichever
            // list runs out first. With 10 players and 9 slots, slots 0 to 8 get players 1 to 9.
            // category is 1-based, so category 1 picks m_PositionSprites[0].
            for (var i = 0; i < m_PlayerNames.Count && i + 1 < players.Length; ++i)
            {
                m_PlayerNames[i].SetData(players[i + 1].shortName, m_PositionSprites[players[i + 1].category - 1]);
            }
            // Every hit-result icon starts hidden until SetResult fills it.
            for (var i = 0; i < hitResults.Length; ++i)
            {
                hitResults[i].enabled = false;
            }
            m_KickToggles.onClickToggle = onSetKicktype;
            // State 0 is the shown state that ShowUI and OnClickCameraOff also return to.
            UIAnim.SetInteger("State", 0);
        }

        /// <summary>
        /// Fills nine fixed names, so m_PlayerNames needs at least nine entries and
        /// m_PositionSprites at least four; status rows and hit icons are left untouched.
        /// </summary>
        public void Init()
        {
            m_PlayerNames[0].SetData("西川", m_PositionSprites[0]);
            m_PlayerNames[1].SetData("ドウグラス", m_PositionSprites[1]);
            m_PlayerNames[2].SetData("大久保", m_PositionSprites[2]);
            m_PlayerNames[3].SetData("宇佐美", m_PositionSprites[3]);
            m_PlayerNames[4].SetData("ジョルジ", m_PositionSprites[0]);
            m_PlayerNames[5].SetData("奥", m_PositionSprites[1]);
            m_PlayerNames[6].SetData("ストイコビッチ", m_PositionSprites[2]);
            m_PlayerNames[7].SetData("ブッフバルト", m_PositionSprites[3]);
            m_PlayerNames[8].SetData("クリスティアーノ", m_PositionSprites[0]);

            m_KickToggles.onClickToggle = onSetKicktype;
            UIAnim.SetInteger("State", 0);
        }

        public void SetKickBtns(string[] kicknames, bool[] kickEnables, int[] kickTypes, int defaultIndex)
        {
            m_KickToggles.SetToggles(kicknames, kickEnables, kickTypes, defaultIndex);
        }

        public override void Open()
        {

        }

        public void ShowStart()
        {
            UIAnim.SetTrigger("Start");
        }

        public override void Close()
        {
            if(testCor != null)
            {
                StopCoroutine(testCor);
                testCor = null;
            }
            Soccer.Common.Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Advances the highlight and wraps around: with 9 slots, index 8 goes to 0.
        /// </summary>
        public void SetIndexNext()
        {
            SetIndex((selectedPlayer + 1) % m_PlayerNames.Count);
        }

        /// <summary>
        /// Only the slot at index is highlighted; an index outside the list clears every highlight.
        /// </summary>
        public void SetIndex(int index)
        {
            selectedPlayer = index;
            for (int i = 0; i < m_PlayerNames.Count; ++i)
            {
                m_PlayerNames[i].SetSelected(i == selectedPlayer);
            }
        }

        /// <summary>
        /// Example: TwoBase casts to 2 and shows hitResultSpites[2], while None casts to -1 and
        /// hides the icon at index.
        /// </summary>
        public void SetResult(int index, HitResult res)
        {
            var iResult = (int)res;
            if(iResult < 0)
            {
                hitResults[index].enabled = false;
            }
            else
            {
                hitResults[index].enabled = true;
                hitResults[index].sprite = hitResultSpites[iResult];
            }
        }

        public void SetRestCount(int count)
        {
            m_RestCountText.text = string.Format(FORMAT_REST_COUNT, count);
        }

        public void SetScore(int score)
        {
            // Squeezes the text to zero width over 0.2 s, swaps in the new number at the midpoint,
            // then stretches it back, so the change looks like a flip.
            m_ScoreText.transform.DOScaleX(0f, 0.2f).OnComplete(() =>{
                m_ScoreText.text = string.Format(FORMAT_BASEBALL_SCORE, score);
                m_ScoreText.transform.DOScaleX(1f, 0.2f);
            });
        }

        /// <summary>
        /// m_BaseInfos must hold at least three markers, ordered first, second and third base.
        /// </summary>
        public void SetBatterImage(bool showFirst, bool showSecond, bool showThird)
        {
            m_BaseInfos[0].SetActive(showFirst);
            m_BaseInfos[1].SetActive(showSecond);
            m_BaseInfos[2].SetActive(showThird);
        }

        public void OnClickHideScoreBar(bool isOn)
        {
            this.onClickScoreBarBtn.Call(isOn);
        }

        /// <summary>
        /// Notifies the caller first, then enters camera mode (State -1).
        /// </summary>
        public void OnClickCameraOn()
        {
            this.onClickCameraBtn.Call(true);
            UIAnim.SetInteger("State", -1);
        }

        public void OnClickCameraOff()
        {
            // Ignores clicks within 0.5 s of the last accepted one; unscaled time keeps the
            // debounce working while the game's time scale is paused or slowed.
            if (Time.unscaledTime - clickTimer < 0.5f)
                return;
            clickTimer = Time.unscaledTime;
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            this.onClickCameraBtn.Call(false);
            UIAnim.SetInteger("State", 0);
        }

        public void OnClickScoreDetail()
        {
            UI_BaseballPointDialog.ShowDialog(m_StatusInfo);
        }

        /// <summary>
        /// Lazily cached raycaster; disabling it stops this canvas from receiving pointer input.
        /// </summary>
        private GraphicRaycaster GR
        {
            get
            {
                if(gr == null)
                {
                    gr = GetComponent<GraphicRaycaster>();
                }
                return gr;
            }
        }

        /// <summary>
        /// The text is set before the trigger, so the Insert banner animation plays with the new
        /// message.
        /// </summary>
        public void ShowInsertText(string message)
        {
            m_InsertText.text = message;
            UIAnim.SetTrigger("Insert");
        }

        public void InsertTest()
        {
            ShowInsertRestNumber(testNumber);
        }

        /// <summary>
        /// Counts 3 to 9 are yellow, 2 is magenta and 1 is red; for example, 2 fills the template
        /// with 2 and magenta. Any other number leaves the message empty, but the banner still
        /// plays.
        /// </summary>
        public void ShowInsertRestNumber(int number)
        {
            var message = string.Empty;
            switch(number)
            {
                case 9:
                {
                    message = string.Format(FORMAT_NUMBER, 9, "yellow");
                    break;
                }
                case 8:
                {
                    message = string.Format(FORMAT_NUMBER, 8, "yellow");
                    break;
                }
                case 7:
                {
                    message = string.Format(FORMAT_NUMBER, 7, "yellow");
                    break;
                }
                case 6:
                {
                    message = string.Format(FORMAT_NUMBER, 6, "yellow");
                    break;
                }
                case 5:
                {
                    message = string.Format(FORMAT_NUMBER, 5, "yellow");
                    break;
                }
                case 4:
                {
                    message = string.Format(FORMAT_NUMBER, 4, "yellow");
                    break;
                }
                case 3:
                {
                    message = string.Format(FORMAT_NUMBER, 3, "yellow");
                    break;
                }
                case 2:
                {
                    message = string.Format(FORMAT_NUMBER, 2, "magenta");
                    break;
                }
                case 1:
                {
                    message = string.Format(FORMAT_NUMBER, 1, "red");
                    break;
                }
            }
            ShowInsertText(message);
        }

        /// <summary>
        /// Blocks input on the dialog and moves the Animator to State 1.
        /// </summary>
        [ContextMenu("Hide")]
        public void HideUI()
        {
            GR.enabled = false;
            UIAnim.SetInteger("State", 1);
            GR.enabled = false;
        }

        /// <summary>
        /// Restores input and returns the Animator to the shown state 0.
        /// </summary>
        [ContextMenu("SHOW")]
        public void ShowUI()
        {
            GR.enabled = true;
            UIAnim.SetInteger("State", 0);
            GR.enabled = true;
        }
    }
}
