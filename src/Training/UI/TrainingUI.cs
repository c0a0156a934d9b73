/*
 * Runs the heads-up display for a training match. Awake finds each child widget by name, and Init
 * then supplies the dialog prefabs, input parameters and match data that the later dialog and
 * gauge calls read. ChangeMode chooses which counters are visible. The point, pass, orb and score
 * setters send their values through two SetNum overloads that either animate or assign directly.
 * The pause and help paths stop play through GameManagerScript and open dialogs whose close
 * callbacks call PauseBtn again. The tap marker, round bonus banner and slide tech points are
 * short-lived overlays that the game drives from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Soccer.UI.Common;
using Soccer.Common;
using UnityEngine.EventSystems;
using Soccer.UI.Dialog;
namespace Training.UI
{
	public class TrainingUI : MonoBehaviour
	{

        /// <summary>
        /// Created in Awake, handed to TrainingHintDialog.SetupRenderCoach together with
        /// mCoachRawImage, and released through DestroyRenderCoach in OnDestroy.
        /// </summary>
        protected GameObject mCoachModel;

        [SerializeField]
        protected RawImage mCoachRawImage;

        private PlayTimer mPlayTimer;
        private ImageNum mBallCount;
        private Score mPlayScore;
        private CountUpImageNum mPoint;
        private CountUpImageNum mHighPoint;
        private CountUpImageNum mPassCount;
        private CountUpImageNum mOrbNum;
        private CountUpImageNum mMissCount;

        private Transform mScore;
        private ImageNum mTeam0Score = null;
        private ImageNum mTeam1Score = null;
        private Button mPauseBtn = null;
        private Image mPauseImg = null;
        private Button mHelpBtn = null;
        private Image mHelpImg = null;

        private Object mTrainingHintDialogPrefab = null;
        private Object mTrainingCheckFieldDialogPrefab = null;
        private TrainingHintDialog mTrainingHintDialog = null;
        private TrainingCheckFieldDialog mTrainingCheckFieldDialog = null;
        /// <summary>
        /// Uses UnityEngine.Object's implicit bool, so this is true whenever a hint dialog has been
        /// created and not destroyed, even while it is closed.
        /// </summary>
        public bool isOpenHintDialog { get { return mTrainingHintDialog; } }

        private Soccer.UI.Dialog.UI_PauseDialog mPauseDialog = null;
        private Soccer.UI.Dialog.UI_TutorialTapPassPauseDialog mTapPassPauseDialog = null;
        private InputParam mTrainingInputParam = null;
        private PointGage mPointGage = null;
        private Soccer.Common.GameMatchInfoModel.Param mMatch = null;
        private AdviceControl mAdviceControl = null;
        private RectTransform mTapArrawBase = null;
        private Camera mFieldCamera = null;
        private RectTransform mRoundBonus = null;
        private Text mRoundBonusText = null;
        private GameObject mSlideTechPointBase = null;
        private GameObject mSlideTechPointNode = null;
        /// <summary>
        /// Incremented by every RequestSlideTechPoint call and passed to SlideTechPoint.Play as
        /// that node's index; HideSlideTechPoint sets it back to 0.
        /// </summary>
        private int mSlideTechPointCount = 0;
        private GameObject mTapStart = null;
        private Image mTapStartImg = null;
        /// <summary>
        /// Set by ChangeMode; OnPauseButton reads it to choose between the tap-pass pause dialog
        /// and the normal pause dialog.
        /// </summary>
        private MODE mUiMode = MODE.COMMON;
        /// <summary>
        /// Reads straight from the gauge with no null check, unlike SetPoint.
        /// </summary>
        public int GetRank()
        {
            return mPointGage.CurrentRank;
        }
        public void MessageHideNow()
        {
            mAdviceControl.HideNow();
        }
        /// <summary>
        /// The text is always replaced; passing appear = false updates it without calling Appear.
        /// The default position is (0, -320).
        /// </summary>
        public void SetAdviceMessage(string message, float x = 0f, float y = -320f, bool appear = true)
        {
            mAdviceControl.SetMessage(message);
            if (appear)
                mAdviceControl.Appear(x, y);
        }


        /// <summary>
        /// Cleared in Awake. While it is true, the help, hint-open and both pause-dialog entry
        /// points return without doing anything.
        /// </summary>
        public bool isEndGame { get; set; }

        /// <summary>
        /// 棄権
        /// </summary>
        public System.Action onRetire { get; set; }

        /// <summary>
        /// スキップ
        /// </summary>
        public System.Action onSkip { get; set; }

        /// <summary>
        /// ChangeMode switches on these values; COMMON and DRIBBLE_SPEED keep the default layout
        /// that ChangeMode sets up before its switch.
        /// </summary>
        public enum MODE
        {
            COMMON = 0,
            DRIBBLE_SPEED,
            FORMATION,
            TAPPASS,
            NEWSHOOT,
            DRIBBLE_RELAY,
            BASEBALL,
        }

        /// <summary>
        /// Every lookup is by child name or path, so the prefab must contain each of these names; a
        /// missing one makes FindChild return null, and the chained GetComponent call then throws.
        /// </summary>
        private void Awake()
        {
			mPlayTimer		 = transform.FindChild ("PlayTimer").GetComponent<PlayTimer>();
			mBallCount		 = transform.FindChild ("BallCount").GetComponent<ImageNum>();
			mPoint		     = transform.FindChild ("Point").GetComponent<CountUpImageNum>();
			mHighPoint		 = transform.FindChild ("HiPoint").GetComponent<CountUpImageNum>();
			mPassCount       = transform.FindChild ("PassCount").GetComponent<CountUpImageNum>();
			mOrbNum = transform.FindChild("OrbNum").GetComponent<CountUpImageNum>();

            mScore = transform.FindChild("Score");
            mTeam0Score = mScore.FindChild("Team0").GetComponent<ImageNum>();
            mTeam1Score = mScore.FindChild("Team1").GetComponent<ImageNum>();

            mPointGage = transform.FindChild("PointGage").GetComponent<PointGage>();
            mAdviceControl = transform.FindChild("Window").GetComponent<AdviceControl>();

            mTapStart = transform.FindChild("TapStart").gameObject;
            mTapStartImg = transform.FindChild("TapStart/Img_TapToStart").GetComponent<Image>();

            mPauseBtn = transform.FindChild("BtnPause").GetComponent<Button>();
            mPauseImg = transform.FindChild("BtnPause").GetComponent<Image>();

            mHelpBtn = transform.FindChild("SetPlayerTraningBtnHelp").GetComponent<Button>();
            mHelpImg = transform.FindChild("SetPlayerTraningBtnHelp").GetComponent<Image>();

            mTapArrawBase = transform.FindChild("Tap").GetComponent<RectTransform>();
            mRoundBonus = transform.FindChild("RoundBonus").GetComponent<RectTransform>();
            mRoundBonusText = transform.FindChild("RoundBonus/Text").GetComponent<Text>();

            mSlideTechPointBase = transform.FindChild("SlideTechPoint").gameObject;
            mSlideTechPointNode = transform.FindChild("SlideTechPoint/Node").gameObject;

            // Reset here so that the pause and help entry points work from the first frame.
            isEndGame = false;

            // The tap marker and round bonus banner start hidden; DrawTap and PlayRoundBonus turn
            // them on when needed.
            mTapArrawBase.gameObject.SetActive(false);
            mRoundBonus.gameObject.SetActive(false);

#region モデル読み込みと配置
            // An empty object named for this UI holds the coach rendering that SetupRenderCoach
            // connects to mCoachRawImage.
            mCoachModel = new GameObject();
            mCoachModel.name = "TrainingUI";
            TrainingHintDialog.SetupRenderCoach(mCoachModel, mCoachRawImage);
#endregion
        }

        private void Start ()
        {
			// Unparenting, setting the scale to one and then reparenting with world position kept
			// makes the UI camera's world scale one, whatever scale this object has. The camera is
			// then placed at world (0, 0, -1).
			Transform cam = transform.Find ("UI_Camera");
			cam.SetParent (null);
			cam.localScale = Vector3.one;
			cam.SetParent (transform);
			cam.position = new Vector3 (0f, 0f, -1f);
            // Camera.allCameras lists only the cameras enabled at this moment. If several are
            // named "Camera", the last one wins. If none is found, mFieldCamera stays null and
            // DrawTap does nothing.
            Camera[] cameras = Camera.allCameras;
            for (int i = 0; i < cameras.Length; i++)
            {
                if (cameras[i].name == "Camera")
                {
                    mFieldCamera = cameras[i];
                }
            }
        }

        private void OnDestroy()
        {
            if (mCoachModel != null)
            {
                TrainingHintDialog.DestroyRenderCoach(mCoachModel);
            }
            mCoachModel = null;
        }

        /// <summary>
        /// Must run before CreateTrainingHintDialog or CreateTrainingCheckFieldDialog, because they
        /// cast these loaded prefabs and read mTrainingInputParam. Only trainingType 60 switches
        /// the gauge into score-ranking mode.
        /// </summary>
        public void Init( InputParam input_param, Soccer.Common.GameMatchInfoModel.Param match )
        {
            mTrainingHintDialogPrefab      = Soccer.Common.ResourceManager.I.Load<Object>(Soccer.Common.ResourceInfo.Training.UI.TrainingHintDialog());
            mTrainingCheckFieldDialogPrefab = Soccer.Common.ResourceManager.I.Load<Object>(Soccer.Common.ResourceInfo.Training.UI.TrainingCheckFieldDialog());

            mTrainingInputParam = input_param;
            mMatch = match;

            if (mPointGage != null)
            {
                bool isScoreRanking = false;
                if (input_param.trainingType == 60)
                {
                    isScoreRanking = true;
                }
                mPointGage.Init(match, isScoreRanking);
            }
        }



        /// <summary>
        /// Opens the pause flow only when the pause button is the topmost UI hit at its own screen
        /// position. If a dialog covers it, its raycast target is off, or the UI camera manager is
        /// not valid, nothing happens.
        /// </summary>
        public void OnSystemPause()
        {
            if (mPauseBtn == null)
                return;

            if (!Soccer.UI.Common.UI_CameraManager.IsValid())
                return;
            Camera cam = Soccer.UI.Common.UI_CameraManager.I.GetCamera();
            Vector3 pos = cam.WorldToScreenPoint(mPauseBtn.transform.position);
            if (!CheckUIRaycast(pos, mPauseBtn.gameObject))
                return;

            OnPauseButton();
        }

        /// <summary>
        /// Takes the first entry of EventSystem.RaycastAll, which the event system sorts topmost
        /// first. The result is true only if that entry is exactly the target object, so a child
        /// graphic lying on top returns false, and so does an empty hit list.
        /// </summary>
        private bool CheckUIRaycast(Vector3 pos, GameObject target)
        {
            PointerEventData pdata = new PointerEventData(EventSystem.current);
            pdata.position = pos;
            List<RaycastResult> resultList = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pdata, resultList);
            if (resultList.Count > 0)
            {
                if (resultList[0].gameObject == target)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetBallNum(int ballNum, bool is_anm = true)
        {
        }
        /// <summary>
        /// Writes the remaining time straight into the PlayTimer, with no animation.
        /// </summary>
        public void SetTimeLimit(float time)
        {
			mPlayTimer.time = time;
        }
        
		public void SetHiScore(int score, bool is_anm = true )
		{
		}
		/// <summary>
		/// Only raises the displayed streak: if 5 is shown, a count of 3 is ignored and 7 is
		/// applied. ChangeMode is the only place that resets it, to 0.
		/// </summary>
		public void SetContinuePass(int count, bool is_anm = true)
		{	
			if(count > mPassCount.value)
				SetNum (mPassCount, count, is_anm);
		}
		public void SetPlayScore(int score, bool is_anm = true)
		{
		}

		/// <summary>
		/// The display is clamped to 0..999999, but the gauge gets the raw value; for example, -20
		/// shows 0 while the gauge receives -20.
		/// </summary>
		public void SetPoint(int point, bool is_anm = true)
		{
			SetNum (mPoint, Mathf.Clamp(point,0,999999), is_anm);
            if (mPointGage != null)
            {
                mPointGage.Value = point;
            }
        }

		/// <summary>
		/// Returns the widget's current value, not the targetValue that an animated SetNum writes,
		/// so right after an animated SetPoint this may not yet equal the new point.
		/// </summary>
		public int GetPoint()
		{
			return mPoint.value;
		}

		public void SetMissCount(int count, bool is_anm = true)
		{	
		}

        public void SetOrbNum(int orb_num, bool is_anm = true)
        {
            SetNum(mOrbNum, orb_num, is_anm);
        }

        /// <summary>
        /// Unlike the other setters, this one defaults to no animation.
        /// </summary>
        public void SetScore(int team0, int team1, bool is_anm = false)
        {
            SetNum(mTeam0Score, team0, is_anm);
            SetNum(mTeam1Score, team1, is_anm);
        }

        /// <summary>
        /// First hides every counter and zeroes its value directly, with no animation, then shows
        /// the point and timer, and then lets each mode adjust that. The gauge, high point and help
        /// image that TAPPASS hides are not turned back on by any other case here.
        /// </summary>
        public void ChangeMode(MODE mode)
        {
            mUiMode = mode;

			mPlayTimer.gameObject.SetActive(false);
			mBallCount.gameObject.SetActive(false);
            mScore.gameObject.SetActive(false);
            mPoint.gameObject.SetActive(false);
			mPassCount.gameObject.SetActive(false);
			mOrbNum.gameObject.SetActive(false);
			mBallCount.value = 0;
			mPoint.value = 0;
			mPassCount.value = 0;
			mOrbNum.value = 0;

			mPoint.gameObject.SetActive(true);

			mPlayTimer.gameObject.SetActive(true);
            switch (mode)
            {
                case MODE.COMMON:	//	基本		
					
                    break;

                case MODE.DRIBBLE_SPEED:	//	ドリブル スピード
					
                    break;

                case MODE.FORMATION:	//	フォーメーション
                    mScore.gameObject.SetActive(true);
                    break;

                case MODE.TAPPASS:		//	タップパス
					mPointGage.gameObject.SetActive(false);
					mHighPoint.gameObject.SetActive(false);
					mPoint.gameObject.SetActive(false);
					mHelpImg.gameObject.SetActive(false);
					mPlayTimer.gameObject.SetActive(false);
					break;

                case MODE.NEWSHOOT:		//	完全シュート
                    mPlayTimer.gameObject.SetActive(false);
                    break;

                case MODE.DRIBBLE_RELAY:	//	ドリブルリレー
                    mPlayTimer.gameObject.SetActive(false);
                    break;

                case MODE.BASEBALL:	//	野球
                    mPlayTimer.gameObject.SetActive(false);
                    mOrbNum.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// When the value changes and is_anm is true, the number grows to 1.5x in 0.1s, the new
        /// value is written at that peak, and it shrinks back to 1x over 0.2s after a 0.2s delay.
        /// Until the first tween completes, value still reads the old number. An equal value starts
        /// no tween.
        /// </summary>
        private void SetNum(ImageNum image, int val, bool is_anm = true)
        {
            if (image.value != val)
            {
                if (is_anm)
                {
                    image.transform.DOScale(1.5f, 0.1f).OnComplete(() =>
                    {
                        image.value = val;
                        image.transform.DOScale(1f, 0.2f).SetDelay(0.2f);
                    });
                }
                else
                {
                    image.value = val;
                }
            }
        }


        /// <summary>
        /// The animated path only sets targetValue and leaves the counting to CountUpImageNum. The
        /// equality check compares against value, not against any pending target.
        /// </summary>
        private void SetNum(CountUpImageNum image, int val, bool is_anm = true)
        {
            if (image.value != val)
            {
                if (is_anm)
                {
                    image.targetValue = val;
                }
                else
                {
                    image.value = val;
                }
            }
        }

        /// <summary>
        /// Returns the cached dialog while it exists; once Unity destroys it, the implicit bool
        /// check fails and a new one is built from the prefab loaded in Init.
        /// </summary>
        public TrainingCheckFieldDialog CreateTrainingCheckFieldDialog()
        {
            if (mTrainingCheckFieldDialog)
            {
                return mTrainingCheckFieldDialog;
            }

            mTrainingCheckFieldDialog = Soccer.Common.UIManager.I.CreateDialog<TrainingCheckFieldDialog>((GameObject)mTrainingCheckFieldDialogPrefab, true);

            return mTrainingCheckFieldDialog;
        }

        /// <summary>
        ///  練習クリア条件のダイアログを表示
        /// </summary>
        public TrainingHintDialog CreateTrainingHintDialog(int ballCount = -1, int runnerCount = -1, bool baseball = false)
        {
            // The ball, runner and baseball overrides are written into mTrainingInputParam on
            // every call, even when the cached dialog is returned below, but the dialog only reads
            // them at creation. Non-positive counts and false leave the stored values unchanged.
            if (ballCount > 0)
            {
                mTrainingInputParam.startBalls = ballCount;
            }
            if (runnerCount > 0)
            {
                mTrainingInputParam.startRunners = runnerCount;
            }
            if (baseball)
            {
                mTrainingInputParam.startBaseball = baseball;
            }

            if (mTrainingHintDialog)
            {
                return mTrainingHintDialog;
            }

            mTrainingHintDialog = Soccer.Common.UIManager.I.CreateDialog<TrainingHintDialog>((GameObject)mTrainingHintDialogPrefab, true);

            mTrainingHintDialog.OnClose = OnCloseHintDialog;
			mTrainingHintDialog.onBack = OnBackHintDialog;

            // Only one clear condition is shown, in this priority order: time, balls, runners,
            // baseball. For example, timeCondition 30 together with startBalls 10 shows the
            // time-limit text.
            if (mTrainingInputParam.timeCondition > 0)
            {
                mTrainingHintDialog.SetTimeLimitClearConditions(mTrainingInputParam.trainingType, mTrainingInputParam.trainingName, mTrainingInputParam.difficulty, mTrainingInputParam.timeCondition);
            }
            else if (mTrainingInputParam.startBalls > 0)
            {
                mTrainingHintDialog.SetBallLimitClearConditions(mTrainingInputParam.trainingType, mTrainingInputParam.trainingName, mTrainingInputParam.difficulty, mTrainingInputParam.startBalls);
            }
            else if (mTrainingInputParam.startRunners > 0)
            {
                mTrainingHintDialog.SetRunnerLimitClearConditions(mTrainingInputParam.trainingType, mTrainingInputParam.trainingName, mTrainingInputParam.difficulty, mTrainingInputParam.startRunners);
            }
            else if (mTrainingInputParam.startBaseball)
            {
                mTrainingHintDialog.SetBaseballClearConditions(mTrainingInputParam.trainingType, mTrainingInputParam.trainingName, mTrainingInputParam.difficulty);
            }
            else
            {
                mTrainingHintDialog.ClearLimitConditions();
            }
            mTrainingHintDialog.message = mTrainingInputParam.message;

            // MatchModelの情報を表示する
            var matchModel = GameManagerScript.I.GameMatchModel;
            // ミッション情報の表示
            mTrainingHintDialog.SetSubMission(
                0, matchModel.match.SubmissionText1, matchModel.match.IsClearSubMission1
            );
            mTrainingHintDialog.SetSubMission(
                1, matchModel.match.SubmissionText2, matchModel.match.IsClearSubMission2
            );
            mTrainingHintDialog.SetSubMission(
                2, matchModel.match.SubmissionText3, matchModel.match.IsClearSubMission3
            );
            // スコア詳細情報の表示
            int maxScore = matchModel.match.MaxScore;
            // The HUD high-score widget is set directly, clamped like SetPoint, with no animation.
            mHighPoint.value = Mathf.Clamp(maxScore,0, 999999);
            mTrainingHintDialog.SetHighScore( maxScore );

            // スコア詳細情報の表示
            mTrainingHintDialog.SetScore(
                maxScore,
                mMatch.ScoreGradeSS,
                mMatch.ScoreGradeS,
                mMatch.ScoreGradeA
            );
            // Reports the best grade that has a nonzero count: SS gives 0, S gives 1, A gives 2, B
            // gives 3, C gives 4, and no grade at all gives 5.
            var match = matchModel.match;
            if (match.GradeSSCount > 0)
            {
                mTrainingHintDialog.SetClearRank(0);
            }
            else if (match.GradeSCount > 0)
            {
                mTrainingHintDialog.SetClearRank(1);
            }
            else if (match.GradeACount > 0)
            {
                mTrainingHintDialog.SetClearRank(2);
            }
            else if (match.GradeBCount > 0)
            {
                mTrainingHintDialog.SetClearRank(3);
            }
            else if (match.GradeCCount > 0)
            {
                mTrainingHintDialog.SetClearRank(4);
            }
            else
            {
                mTrainingHintDialog.SetClearRank(5);
            }
            // 練習解説
            mTrainingHintDialog.SetDescription(
                matchModel.training.questTrainingSet.TitleDescription
            );
            return mTrainingHintDialog;
        }

        /// <summary>
        /// Pauses through PauseBtn before building the dialog, then replaces OnClose so that
        /// closing calls PauseBtn again. The replacement stays on the cached dialog for later
        /// opens. The z position is set to 0 and x and y are kept.
        /// </summary>
        public void OpenTrainingHitntDialogForHelp()
        {
            if (isEndGame)
            { return; }

            GameManagerScript.I.PauseBtn();

            CreateTrainingHintDialog();
            mTrainingHintDialog.OnClose = OnCloseHintDialogForHelp;
            // 位置修正
            Vector3 pos = mTrainingHintDialog.gameObject.GetComponent<RectTransform>().localPosition;
            mTrainingHintDialog.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);
            OpenTrainingHitntDialog();
        }

        /// <summary>
        /// Calls PauseBtn a second time to match the call made when help opened; neither help path
        /// stops or restarts the training timer.
        /// </summary>
        public void OnCloseHintDialogForHelp()
        {
            mTrainingHintDialog.Close();

            GameManagerScript.I.PauseBtn();
        }

        /// <summary>
        /// Assumes CreateTrainingHintDialog has already produced mTrainingHintDialog.
        /// </summary>
        public void OpenTrainingHitntDialog()
        {
            if (isEndGame)
            { return; }

            mTrainingHintDialog.Open();
        }
        /// <summary>
        /// The training timer is stopped before the mode-specific handler runs, so it stops even
        /// when that handler returns early because isEndGame is set.
        /// </summary>
        public void OnPauseButton()
        {
            // ストップウォッチ停止
            GameManagerScript.I.TrainingPauseTimer();

            if (mUiMode == MODE.TAPPASS)
            {
                TapPassPauseButton();
            }
            else
            {
                TrainingPauseButton();
            }
        }
        /// <summary>
        /// Skip is wired to onSkip as given. Closing clears the field, calls PauseBtn and restarts
        /// the training timer.
        /// </summary>
        public void TapPassPauseButton()
        {
            if (isEndGame)
            { return; }

            GameManagerScript.I.PauseBtn();

            mTapPassPauseDialog = UIManager.I.CreateDialog<Soccer.UI.Dialog.UI_TutorialTapPassPauseDialog>(ResourceInfo.UI.TutorialDialog.CreateTutoTapPassPauseDialog(), true);
			mTapPassPauseDialog.onAction = onSkip;
            mTapPassPauseDialog.onClose = delegate ()
            {
                mTapPassPauseDialog.Close();
                mTapPassPauseDialog = null;

                GameManagerScript.I.PauseBtn();
                GameManagerScript.I.TrainingStartTimer();
            };
            mTapPassPauseDialog.Open();
        }
        /// <summary>
        /// Back closes the dialog, calls PauseBtn and restarts the training timer. Retire closes it
        /// and calls PauseBtn but does not restart the timer, then invokes onRetire if one is set.
        /// The null checks keep a second callback from closing the dialog twice.
        /// </summary>
        public void TrainingPauseButton()
        {
            if (isEndGame)
            { return; }

            GameManagerScript.I.PauseBtn();
            //PauseDialog作成
            mPauseDialog = Soccer.Common.UIManager.I.CreateDialog<Soccer.UI.Dialog.UI_PauseDialog>(
                Soccer.Common.ResourceInfo.UI.InGameDialog.CreatePauseDialog(),
                true
            );
            // 戻るを押した場合	/	ダイアログを消してポーズを戻す
            mPauseDialog.onBack = delegate ()
            {
                if (mPauseDialog != null)
                {
                    mPauseDialog.Close(false);
                    mPauseDialog = null;
                }

                GameManagerScript.I.PauseBtn();
                GameManagerScript.I.TrainingStartTimer();
            };

            // 中断
            mPauseDialog.onRetire = delegate ()
            {
                if (mPauseDialog != null)
                {
                    mPauseDialog.Close(false);
                    mPauseDialog = null;
                }

                GameManagerScript.I.PauseBtn();

                if (onRetire != null)
                {
                    onRetire();
                }
            };

            // matchModelの取得処理
            var matchModel = GameManagerScript.I.GameMatchModel;

            // サブミッション
            List<string> submitTitles = new List<string> {
                matchModel.match.SubmissionText1,
                matchModel.match.SubmissionText2,
                matchModel.match.SubmissionText3
            };
            // Kept in the same order as submitTitles, so that index i of each list describes the
            // same sub-mission.
            List<bool> submitReports = new List<bool>{
                matchModel.match.IsClearSubMission1,
                matchModel.match.IsClearSubMission2,
                matchModel.match.IsClearSubMission3
            };
            mPauseDialog.InitForTraining(
                matchModel.match.AreaName,
                matchModel.match.Name,
                matchModel.match.ClearCondition,
                submitTitles,
                submitReports,
                GameManagerScript.I.GameMatchModel.isLeague
            );
            mPauseDialog.Open();
        }

        ///	クリア条件を閉じるボタン
        public void OnCloseHintDialog()
        {
            mTrainingHintDialog.Close();

            if (null != mPauseDialog)
            {
                mPauseDialog.GetComponent<Canvas>().enabled = true;
            }
        }
        /// <summary>
        /// 作成ダイアログの最前面で「戻る」ボタンを押したとき
        /// </summary>
		public void OnBackHintDialog()
		{
			mTrainingHintDialog.OnTapScreen ();
		}

        /// <summary>
        /// When enabled, the image fades between its current alpha and 0.1 every second, in an
        /// endless yoyo. Disabling only deactivates the object and does not kill the tween.
        /// </summary>
        public void SetTapToStart(bool enable)
        {
            mTapStart.SetActive(enable);
            if (enable)
            {
                Color c = mTapStartImg.color;
                c.a = 1f;
                mTapStartImg.DOFade(0.1f, 1f).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Both interactable and raycastTarget are switched off. With its raycast target off, the
        /// pause image is no longer hit by CheckUIRaycast, so OnSystemPause also stops opening the
        /// pause flow.
        /// </summary>
        public void SetInputButtonEnable(bool enable)
        {
            if (mPauseBtn != null)
            {
                mPauseBtn.interactable = enable;
            }
            if (mPauseImg != null)
            {
                 mPauseImg.raycastTarget = enable;
            }

            if (mHelpBtn != null)
            {
                mHelpBtn.interactable = enable;
            }
            if (mHelpImg != null)
            {
                mHelpImg.raycastTarget = enable;
            }
        }

        /// <summary>
        /// DOKill runs before each new tween so that repeated calls do not stack animations. The
        /// wave grows from 0 to 2x while fading to transparent, restarting every second. A
        /// non-negative dir wraps modulo 2 (3 becomes 1). Dir 0 places the finger at (50, -50) with
        /// no rotation and bounces it to (70, -70); dir 1 uses (-50, -50), rotates it by -90
        /// degrees and bounces it to (-70, -70).
        /// </summary>
        public void SetTapFingerAnimNormal(int dir)
        {
            var wave_obj = mTapArrawBase.transform.FindChild("Wave").gameObject.GetComponent<RectTransform>();
            wave_obj.DOKill();
            wave_obj.localScale = Vector3.zero;
            wave_obj.DOScale(Vector3.one * 2f, 1f).SetLoops(-1, LoopType.Restart);
            var wave_image = mTapArrawBase.transform.FindChild("Wave").gameObject.GetComponent<Image>();
            wave_image.DOKill();
            wave_image.DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetLoops(-1, LoopType.Restart);

            RectTransform finger_obj = mTapArrawBase.transform.FindChild("Finger").gameObject.GetComponent<RectTransform>();
            finger_obj.DOKill();
            Vector2[] pos = new Vector2[] {
            new Vector2(50f,-50f),
            new Vector2(-50f,-50f),
            };
            Vector2[] target_pos = new Vector2[] {
            new Vector2(70f,-70f),
            new Vector2(-70f,-70f),
            };
            float[] rot = new float[] { 0f, -90f };
            dir = dir % (pos.Length);
            finger_obj.rotation = Quaternion.Euler(0f, 0f, rot[dir]);
            finger_obj.anchoredPosition = pos[dir];
            finger_obj.DOAnchorPos(target_pos[dir], 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutCubic);
        }

        /// <summary>
        /// Works only once Start has found the field camera. World x below 4 chooses finger
        /// direction 0, otherwise 1.
        /// </summary>
        public void DrawTap(Vector3 worldPos)
        {
            if (mFieldCamera != null)
            {
                mTapArrawBase.gameObject.SetActive(true);
                int dir = 0;
                if (worldPos.x < 4) { dir = 0; } else { dir = 1; }
                SetTapFingerAnimNormal(dir);
                Vector3 viewportPos = mFieldCamera.WorldToViewportPoint(worldPos);
                // Converts viewport coordinates to a 640x1136 layout, with x stretched by the
                // screen aspect relative to 640/1136. For a 1125x2436 screen, resolution is 1125 /
                // (640*2436/1136) ≈ 0.82, so viewport (0.5, 0.5) becomes about (262, 568).
                float resolution = Screen.width / (640f * Screen.height / 1136f);
                mTapArrawBase.anchoredPosition = new Vector2(viewportPos.x * 640 * resolution, viewportPos.y * 1136);
            }
        }

        public void HideTap()
        {
            mTapArrawBase.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each call starts its own coroutine, and all of them move the same banner.
        /// </summary>
        public void SetPlayRoundBonus(float rate)
        {
            StartCoroutine(PlayRoundBonus(rate));
        }
        /// <summary>
        /// Runs three phases on the game's 3D delta time: a 0.3s slide in from the right edge, a 1s
        /// hold, and a 0.3s slide out to the left, after which the banner is hidden.
        /// </summary>
        private System.Collections.IEnumerator PlayRoundBonus(float rate)
        {
            float MOVE_TIME = 0.3f;
            float WAIT_TIME = 1f;
            float time = 0f;
            mRoundBonus.gameObject.SetActive(true);
            mRoundBonusText.text = "周回ボーナス<color=#ffff00>×" + rate + "</color>";
            // Right-edge anchor with a left pivot, so the banner begins just off screen to the
            // right.
            mRoundBonus.anchorMin = new Vector2(1f, 0.5f);
            mRoundBonus.anchorMax = new Vector2(1f, 0.5f);
            mRoundBonus.pivot = new Vector2(0f, 0.5f);


            bool end_flag = false;
            time = 0f;
            while (!end_flag)
            {
                time += TimeManager.I.DeltaTime3D;
                if (time >= MOVE_TIME)
                {
                    end_flag = true;
                    // Time is clamped so the last frame lands exactly on the end position. Without
                    // this, progress could go past 1 and overshoot.
                    time = MOVE_TIME;

                    //カウントSE再生
                    SoundUtil.I.CallSysSE_TrainingDispTime();
                }
                float progress = time / MOVE_TIME;
                Vector2 vec2;

                vec2 = mRoundBonus.anchorMin;
                // During slide-in, the anchor moves from x = 1 to 0.5 while the pivot moves from 0
                // to 0.5. The banner starts just off the right edge and ends centred. At progress =
                // 0.5, the anchor is 0.75 and the pivot is 0.25.
                vec2.x = 0.5f + (1f - progress) * 0.5f;
                mRoundBonus.anchorMin = vec2;
                mRoundBonus.anchorMax = vec2;

                vec2 = mRoundBonus.pivot;
                vec2.x = progress * 0.5f;
                mRoundBonus.pivot = vec2;
                yield return null;
            }

            // The hold phase only counts time; the banner stays where the slide-in left it.
            end_flag = false;
            time = 0f;
            while (!end_flag)
            {
                time += TimeManager.I.DeltaTime3D;
                if (time >= WAIT_TIME)
                {
                    end_flag = true;
                }
                yield return null;
            }

            end_flag = false;
            time = 0f;
            // The anchor moves from 0.5 to 0 while the pivot moves from 0.5 to 1. At progress 1
            // the banner's right edge sits on the left screen edge, so it leaves fully off screen.
            while (!end_flag)
            {
                time += TimeManager.I.DeltaTime3D;
                if (time >= MOVE_TIME)
                {
                    end_flag = true;
                    time = MOVE_TIME;
                }
                float progress = time / MOVE_TIME;
                Vector2 vec2;

                vec2 = mRoundBonus.anchorMin;
                vec2.x = (1f - progress) * 0.5f;
                mRoundBonus.anchorMin = vec2;
                mRoundBonus.anchorMax = vec2;

                vec2 = mRoundBonus.pivot;
                vec2.x = 0.5f + progress * 0.5f;
                mRoundBonus.pivot = vec2;
                yield return null;
            }

            // Hidden only after the slide-out has reached its final frame.
            mRoundBonus.gameObject.SetActive(false);
        }

        /// <summary>
        /// The fade is tagged with mPointGage as its target, so DOTween.Kill cancels any earlier
        /// fade still running before the new one starts. The gauge must carry a CanvasGroup.
        /// </summary>
        public void FadePointGauge(bool isShow)
        {
            DOTween.Kill(mPointGage);
            mPointGage.GetComponent<CanvasGroup>().DOFade(isShow ? 1 : 0, 0.5f).SetTarget(mPointGage);
        }

        /// <summary>
        /// Clones the template node under the base and plays it with the current count as its
        /// index. The count rises even when the clone has no SlideTechPoint and is destroyed. The
        /// template itself stays in the hierarchy.
        /// </summary>
        public void RequestSlideTechPoint(string name,int point, Color color, PointEffectManager.PointType pointType, float inoutTime = 0.2f,float waitTime = 1f)
        {
            if (mSlideTechPointBase == null) { return; }
            if (mSlideTechPointNode == null) { return; }
            if (!mSlideTechPointBase.activeInHierarchy)
            {
                mSlideTechPointBase.SetActive(true);
            }
            GameObject pointNode = GameObject.Instantiate(mSlideTechPointNode);
            if(pointNode != null)
            {
                pointNode.SetActive(true);
                SlideTechPoint slidePoint = pointNode.GetComponent<SlideTechPoint>();
                if (slidePoint != null)
                {
                    slidePoint.transform.SetParent(mSlideTechPointBase.transform);
                    slidePoint.Play(null, name, point,pointType, inoutTime, waitTime, color, mSlideTechPointCount);
                }
                else
                {
                    GameObject.Destroy(pointNode);
                }
            }
            mSlideTechPointCount++;
        }
        /// <summary>
        /// The count is reset before the early returns, so the next request starts at index 0 even
        /// when the base is inactive. Destroy is deferred until the end of the frame, so childCount
        /// and the child indices stay valid during the loop. The template node is skipped, and the
        /// base stays active.
        /// </summary>
        public void HideSlideTechPoint()
        {
            mSlideTechPointCount = 0;
            if (mSlideTechPointBase == null) { return; }
            if (mSlideTechPointNode == null) { return; }
            if (!mSlideTechPointBase.activeInHierarchy)
            {
                return;
            }
            int childCount = mSlideTechPointBase.transform.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                GameObject child = mSlideTechPointBase.transform.GetChild(i).gameObject;
                if (child != mSlideTechPointNode)
                {
                    GameObject.Destroy(child);
                }
            }
        }
    }

}
