/*
 * Runs one training session inside GameManagerScript. TrainingBase receives Init, Update and
 * Destroy from outside and forwards them to virtual hooks and to an inner mTraining object.
 * TrainingModule's OnInit fades the screen, hides the game UI and builds the timer, point effects
 * and the table of enabled players. It then loads the stadium, the character models and the
 * gallery NPCs, and only after that loading finishes does it set phase INIT and report success.
 * From then on, OnUpdate calls one step per frame, chosen by mPhase0: the subclass's game steps,
 * the server requests, or the final scene changes.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using Training;
using UnityEngine;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	private abstract partial class TrainingBase
	{
		/// <summary>
		/// Gives mTraining as a TrainingModule; the `as` cast yields null when mTraining is another
		/// kind of object.
		/// </summary>
		public GameManagerScript.TrainingModule trainingModule
		{
			get
			{
				return this.mTraining as GameManagerScript.TrainingModule;
			}
		}

		/// <summary>
		/// gameMgr is stored before OnInit runs because TrainingModule.OnInit reads it immediately;
		/// the caller's onComplete receives the flag that OnInit reports.
		/// </summary>
		public void Init(Action<bool> onComplete, GameManagerScript gameMgr)
		{
			this.gameMgr = gameMgr;
			this.OnInit(delegate(bool success)
			{
				onComplete(success);
			});
		}

		public void Update()
		{
			this.OnUpdate();
		}

		public void Destroy()
		{
			this.OnDestroy();
		}

		/// <summary>
		/// Destroys the inner mTraining if one is set; TrainingModule overrides this with
		/// ResourceRelease and does not call this base version.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (this.mTraining != null)
			{
				this.mTraining.Destroy();
			}
		}

		/// <summary>
		/// Ticks the inner mTraining when present; TrainingModule replaces this with its own phase
		/// dispatch and does not call this base version.
		/// </summary>
		protected virtual void OnUpdate()
		{
			if (this.mTraining != null)
			{
				this.mTraining.Update();
			}
		}
	}

	private abstract partial class TrainingModule : GameManagerScript.TrainingBase
	{
		/// <summary>
		/// Matches the five grade thresholds stored in mRankPoints during OnInit.
		/// </summary>
		private const int RANK_POINT_NUM = 5;

		/// <summary>
		/// Top-level phase; OnUpdate switches on it to pick the work for each frame.
		/// </summary>
		private GameManagerScript.TrainingModule.PHASE mPhase0;

		/// <summary>
		/// Sub-step within the current phase; the request phases use it so each server call or fade
		/// is started only once.
		/// </summary>
		private int mPhase1;

		private int mPhase2;

		private bool mFinishHint;

		private HintInfo mHintInfo;

		private bool mIsPlayed;

		protected PlayTimer mTimer;

		/// <summary>
		/// Set to true as soon as a timer is created, so the clock does not run until something
		/// clears this flag.
		/// </summary>
		private bool mIsPauseTimer;

		/// <summary>
		/// When set, UpdateTimer returns at once, skipping the clock, the UI time and the output
		/// time.
		/// </summary>
		private bool mIsOutputPauseTimer;

		private PointEffectManager mPointEffectManager;

		private int[] mRankPoints;

		/// <summary>
		/// Holds one bit per advice id below, as the existing comment on those constants states.
		/// </summary>
		private int mCheckAdvice;

		private int mRequestAdvice;

		// アドバイスの依頼id（mCheckAdvice のビット番号）
		protected const int ADVICE_NONE = 0;
		protected const int ADVICE_OUTSIDE_AREA = 1;
		protected const int ADVICE_FAILED_BALLOUT = 2;
		protected const int ADVICE_FAILED_ENEMY_BALLGET = 3;
		protected const int ADVICE_REQUEST_BLOCK_KEEPER = 4;
		protected const int ADVICE_REQUEST_GUIDANCE = 5;

		/// <summary>
		/// Indexed [team][slot]; true marks a slot whose player model is created in ResourceInit.
		/// Each row covers field plus bench slots.
		/// </summary>
		private bool[][] mUsePlayers;

		protected HintControl hintControl;

		/// <summary>
		/// Reset to 0 in the resource callback of OnInit, together with its working copy below.
		/// </summary>
		private int mContinueSuccessCount;

		private int mWorkContinueSuccessCount;

		private int mTotalTechnicalPoint;

		/// <summary>
		/// Starts empty.
		/// </summary>
		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> telopEffects = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>();

		/// <summary>
		/// Maps each telop model type to the UI effects played with it; an empty array means no
		/// extra effect for that telop.
		/// </summary>
		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> TELOP_EFFECTS_PANELCOMBO = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>
		{
			{
				ModelUIManager.ModelType.Nuki2,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nuki3,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nuki4,
				new EffectUIManager.EffectType[0]
			}
		};

		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> TELOP_EFFECTS_TIME = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>
		{
			{
				ModelUIManager.ModelType.Nokori0s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori1s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori2s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori3s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori4s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori5s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori6s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori7s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori8s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori9s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori10s,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Nokori30s,
				new EffectUIManager.EffectType[0]
			}
		};

		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> TELOP_EFFECTS_BASEBALL = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>
		{
			{
				ModelUIManager.ModelType.Baseball_Gameset,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Playball,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hit1,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hit2,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hit3,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hr1,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hr2,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hr3,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Hr4,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Out1,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Out2,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Out3,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score01,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score12,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score23,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score34,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score45,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score56,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score67,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score78,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_Score89,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Baseball_ScoreFlash,
				new EffectUIManager.EffectType[0]
			}
		};

		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> TELOP_EFFECTS_MINIMATCH = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>
		{
			{
				ModelUIManager.ModelType.KickOff,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ThrowIn,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.GoalMini,
				new EffectUIManager.EffectType[0]
			}
		};

		/// <summary>
		/// Shared telops. Only TrainingComp and Success carry effects, each a back/front pair.
		/// </summary>
		private static readonly Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]> TELOP_EFFECTS_BASE = new Dictionary<ModelUIManager.ModelType, EffectUIManager.EffectType[]>
		{
			{
				ModelUIManager.ModelType.TrainingStart,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.TrainingComp,
				new EffectUIManager.EffectType[]
				{
					EffectUIManager.EffectType.TrainingCompleteB,
					EffectUIManager.EffectType.TrainingCompleteF
				}
			},
			{
				ModelUIManager.ModelType.TrainingMiss,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Miss,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.Success,
				new EffectUIManager.EffectType[]
				{
					EffectUIManager.EffectType.SuccessB,
					EffectUIManager.EffectType.SuccessF
				}
			},
			{
				ModelUIManager.ModelType.TryAgain,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.NextChallenge,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.RankUp,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankSS,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankS,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankA,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankB,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankC,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultNewRecord,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.ResultRankN,
				new EffectUIManager.EffectType[0]
			},
			{
				ModelUIManager.ModelType.LensFlaresSmall,
				new EffectUIManager.EffectType[0]
			}
		};

		protected UIComp_TrnAdditional comboUI;

		protected int Phase1
		{
			get
			{
				return this.mPhase1;
			}
		}

		protected int Phase2
		{
			get
			{
				return this.mPhase2;
			}
			set
			{
				this.mPhase2 = value;
			}
		}

		public bool FinishHint
		{
			set
			{
				this.mFinishHint = value;
			}
		}

		/// <summary>
		/// Both combo flags default to showing.
		/// </summary>
		protected bool isShowCombo = true;

		protected bool isShowMaxCombo = true;

		public int continueSuccessCount
		{
			get
			{
				return this.mContinueSuccessCount;
			}
		}

		/// <summary>
		/// Sets up the session in two stages. The synchronous part hides UI, builds the timer and
		/// effect manager, and fills the player table. The rest runs in the ResourceInit callback,
		/// so onComplete fires only after the stadium and all models are loaded.
		/// </summary>
		protected override void OnInit(Action<bool> onComplete)
		{
			this.gameMgr.FadeStepSet(1f, 0f, GameManagerScript.FADE_TIME, Color.black);
			this.gameMgr.GameUIParent = GameObject.Find("GameUI_prefab");
			// Iterating a Transform visits only its direct children, so every top-level element
			// under GameUI_prefab is deactivated.
			foreach (Transform child in this.gameMgr.GameUIParent.transform)
			{
				if (this.gameMgr.GameUIParent.transform != child)
				{
					child.gameObject.SetActive(false);
				}
			}
			this.gameMgr.PlMgrScr.SetActSklEnableMode(true);
			// Only rows 0 and 1 are allocated: own team and enemy team.
			this.mUsePlayers = new bool[PlayerManagerScript.TEAM_NUM][];
			this.mUsePlayers[0] = new bool[PlayerManagerScript.TEAM_PLAYER_NUM + PlayerManagerScript.TEAM_BENCH_NUM];
			this.mUsePlayers[1] = new bool[PlayerManagerScript.TEAM_PLAYER_NUM + PlayerManagerScript.TEAM_BENCH_NUM];
			// A timer exists only when timeCondition is positive. UpdateTimer, ForceTimeLimit,
			// GetTimeLimit and SetTimeLimit all read mTimer and assume this case.
			if (this.gameMgr.trainingInputParam.timeCondition > 0)
			{
				this.mTimer = PlayTimer.Create(this.gameMgr.trainingInputParam.timeCondition, this.gameMgr.transform);
				this.mIsPauseTimer = true;
				// The starting seconds are saved so that UpdateTimer can skip a countdown notice
				// equal to the full starting time.
				this.gameMgr.trainingOutputParam.SetStartTime(this.mTimer.remainTotalSeconds);
			}
			GameObject effectManagerGo = new GameObject("PointEffectManager");
			effectManagerGo.transform.SetParent(this.gameMgr.transform);
			this.mPointEffectManager = effectManagerGo.AddComponent<PointEffectManager>();
			this.mPointEffectManager.Init(this.gameMgr.CameraScr.GetComponent<Camera>(), this.gameMgr.PlMgrScr.GetIconRootGo(), this.GetMulSeCount(), this.GetBonusSeType());
			// Captured before the asynchronous load so that the callback reads the same model.
			GameMatchModel.Param matchModel = this.gameMgr.GameMatchModel;
			// Order matters here. The default player table is filled first. GameLoad runs next, so
			// any SetEnablePlayer or SetDisablePlayer calls it makes change which models
			// ResourceInit creates.
			this.SetupEnablePlayer();
			this.GameLoad();
			this.ResourceInit(delegate
			{
				this.mFinishHint = false;
				this.mHintInfo = new HintInfo(matchModel.training.questTrainingSet.HelpDescription);
				this.mIsPlayed = false;
				this.mContinueSuccessCount = 0;
				this.mWorkContinueSuccessCount = 0;
				this.TrnGameResDataAddMember();
				this.gameMgr.SetTectPtsCallBack(new GameManagerScript.techPtsCallBack(this.TechPtsCallBack));
				this.gameMgr.PlMgrScr.SetPassCombAddCallBack(new PlayerManagerScript.passCombAddCallBack(this.PassCombAddCallBack));
				this.gameMgr.PlMgrScr.SetPassCombEndCallBack(new PlayerManagerScript.passCombEndCallBack(this.PassCombEndCallBack));
				// Grade thresholds by rank index: 0 is fixed at 0, then B, A, S and SS come from
				// the match data.
				this.mRankPoints = new int[5];
				this.mRankPoints[0] = 0;
				this.mRankPoints[1] = matchModel.match.ScoreGradeB;
				this.mRankPoints[2] = matchModel.match.ScoreGradeA;
				this.mRankPoints[3] = matchModel.match.ScoreGradeS;
				this.mRankPoints[4] = matchModel.match.ScoreGradeSS;
				// BGM starts here only when UseChant is 0.
				if (matchModel.training.questTrainingSet.UseChant == 0)
				{
					Singleton<SoundUtil>.I.CallBgm(matchModel.training.questTrainingSet.BgmName);
				}
				// Phase and both sub-counters start at INIT and 0 before success is reported, so
				// the first OnUpdate waits for the fade.
				this.SetPhase(GameManagerScript.TrainingModule.PHASE.INIT, 0, 0);
				// This path always reports true; OnInit has no failure branch of its own.
				onComplete.Invoke(true);
			});
		}

		protected override void OnDestroy()
		{
			this.ResourceRelease();
		}

		protected override void OnUpdate()
		{
			switch (this.mPhase0)
			{
			case GameManagerScript.TrainingModule.PHASE.INIT:
				// Stays in INIT, repeating the check each frame, until the fade reports that it is
				// fixed; GameInit runs on that frame.
				if (this.gameMgr.FadeStepIsOutFix())
				{
					this.GameInit();
					return;
				}
				break;
			case GameManagerScript.TrainingModule.PHASE.START:
				this.GameStart();
				return;
			case GameManagerScript.TrainingModule.PHASE.HINT:
				this.GameHint();
				return;
			case GameManagerScript.TrainingModule.PHASE.FUKIDASHI:
				this.GameFukidashi();
				return;
			case GameManagerScript.TrainingModule.PHASE.OPENING:
				this.GameOpening();
				return;
			// Only the PLAY phase advances the clock, checks the end condition and updates point
			// effects, in that order after GamePlay.
			case GameManagerScript.TrainingModule.PHASE.PLAY:
				this.GamePlay();
				this.UpdateTimer();
				this.CheckCondition();
				this.mPointEffectManager.UpdateManager();
				return;
			// The three request phases send their server call on the first frame and then wait; a
			// callback later moves the phase on or leaves the scene.
			case GameManagerScript.TrainingModule.PHASE.REQ_RESULT:
				this.RequestResult();
				return;
			case GameManagerScript.TrainingModule.PHASE.REQ_RETIRE:
				this.RequestRetire();
				return;
			case GameManagerScript.TrainingModule.PHASE.REQ_TUTORIAL_RESULT:
				this.RequestTutorialResult();
				return;
			case GameManagerScript.TrainingModule.PHASE.RESULT:
				this.GameResult();
				return;
			// In FINISH the session leaves for the in-game result scene, while FINISH_QUEST
			// returns to the quest scene.
			case GameManagerScript.TrainingModule.PHASE.FINISH:
				Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.InGameResult, false, false);
				return;
			case GameManagerScript.TrainingModule.PHASE.FINISH_QUEST:
				Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false, false);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// The clock advances only while neither pause flag is set and the finish condition is
		/// false. It pushes the remaining time both to the UI and to the output data.
		/// </summary>
		protected virtual void UpdateTimer()
		{
			if (this.mIsOutputPauseTimer)
			{
				return;
			}
			if (!this.mIsPauseTimer && !this.isFinishCondition)
			{
				this.mTimer.UpdateTime();
				this.gameMgr.trainingUI.SetTimeLimit(this.mTimer.remainTime);
				this.gameMgr.trainingOutputParam.remainTime = this.mTimer.remainTotalSeconds;
				int noticeSeconds = this.mTimer.CheckNotice();
				// Skips a notice equal to the starting seconds. With a 30-second session, a
				// 30-second notice is dropped, but a 10-second notice still plays its Nokori
				// telop.
				if (noticeSeconds > 0 && this.gameMgr.trainingOutputParam.startTime != noticeSeconds)
				{
					this.PlayTelopNokori(noticeSeconds, null);
				}
			}
		}

		protected abstract void GameLoad();

		protected abstract void GameStart();

		protected abstract void GameOpening();

		protected abstract void GamePlay();

		protected abstract void GameResult();

		/// <summary>
		/// Requires a timer, which exists only when timeCondition is positive.
		/// </summary>
		public void ForceTimeLimit()
		{
			this.mTimer.ForceTimeLimit();
		}

		/// <summary>
		/// Empty here; a subclass can override it.
		/// </summary>
		public virtual void ForceBaseballEnd()
		{
		}

		public int GetTimeLimit()
		{
			return this.mTimer.timeLimit;
		}

		public void SetTimeLimit(int time_limit)
		{
			this.mTimer.timeLimit = time_limit;
		}

		/// <summary>
		/// Chooses the count passed to PointEffectManager.Init, using training type and difficulty;
		/// types not listed keep the default of 3.
		/// </summary>
		private int GetMulSeCount()
		{
			int result = 3;
			QuestTrainingSetModel.TrainingType trainingType = (QuestTrainingSetModel.TrainingType)this.gameMgr.GameMatchModel.training.questTrainingSet.TrainingType;
			int difficulty = this.gameMgr.GameMatchModel.training.questTrainingSet.Difficulty;
			switch (trainingType)
			{
			case QuestTrainingSetModel.TrainingType.PassTwoPerson:
				// PassTwoPerson at difficulty 1 or 2 gives 8, and 3 to 5 give 3. Any other
				// difficulty keeps the default of 3.
				switch (difficulty)
				{
				case 1:
					result = 8;
					break;
				case 2:
					result = 8;
					break;
				case 3:
					result = 3;
					break;
				case 4:
					result = 3;
					break;
				case 5:
					result = 3;
					break;
				}
				break;
			case QuestTrainingSetModel.TrainingType.PassFourVsOne:
				result = 5;
				break;
			case QuestTrainingSetModel.TrainingType.SpeedDribble:
			case QuestTrainingSetModel.TrainingType.RelayDribble:
			case QuestTrainingSetModel.TrainingType.RelayAreaDribble:
				result = 10;
				break;
			case QuestTrainingSetModel.TrainingType.PKChallenge:
				result = 3;
				break;
			case QuestTrainingSetModel.TrainingType.ShootKickTarget:
			case QuestTrainingSetModel.TrainingType.Formation3:
			case QuestTrainingSetModel.TrainingType.VolleyKickTarget:
			case QuestTrainingSetModel.TrainingType.DefenseTackle:
				// These four types pass -1.
				result = -1;
				break;
			}
			return result;
		}

		/// <summary>
		/// Kick-target trainings get the Panel bonus sound and BaseballPinball gets None; every
		/// other type gets Normal.
		/// </summary>
		public PointEffectManager.BonusSeType GetBonusSeType()
		{
			PointEffectManager.BonusSeType result = PointEffectManager.BonusSeType.Normal;
			QuestTrainingSetModel.TrainingType trainingType = (QuestTrainingSetModel.TrainingType)this.gameMgr.GameMatchModel.training.questTrainingSet.TrainingType;
			switch (trainingType)
			{
			case QuestTrainingSetModel.TrainingType.ShootKickTarget:
			case QuestTrainingSetModel.TrainingType.VolleyKickTarget:
				result = PointEffectManager.BonusSeType.Panel;
				break;
			case QuestTrainingSetModel.TrainingType.BaseballPinball:
				result = PointEffectManager.BonusSeType.None;
				break;
			}
			return result;
		}

		/// <summary>
		/// Calls SetPlNmIconShoot with false for every field slot of both teams; bench slots are
		/// not included.
		/// </summary>
		public void SetPlNmIconShoot()
		{
			for (int i = 0; i < PlayerManagerScript.TEAM_NUM; i++)
			{
				for (int j = 0; j < PlayerManagerScript.TEAM_PLAYER_NUM; j++)
				{
					this.gameMgr.PlMgrScr.SetPlNmIconShoot(i, j, false);
				}
			}
		}

		/// <summary>
		/// mPhase1 becomes 1 before the request is sent, so later frames in this phase return at
		/// once. Success and error both end in the Quest scene, the error only after its dialog is
		/// closed.
		/// </summary>
		private void RequestRetire()
		{
			if (this.mPhase1 != 0)
			{
				return;
			}
			this.gameMgr.PlMgrScr.ToAllPl_InGameOff();
			this.gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			this.mPhase1 = 1;
			// Result data is filled from the output params and the UI point total before the send
			// string is built.
			this.gameMgr.gameResultData.SetTrnOutputParam(this.gameMgr.trainingOutputParam, this.gameMgr.trainingUI.GetPoint());
			AjaxQuestController.Retire.Action(this.gameMgr.gameResultData.GetSendString(), delegate(AjaxQuestController.Retire.Model.Param result)
			{
				Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false, false);
			}, delegate(Error error)
			{
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show(error, delegate
				{
					Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false, false);
				});
			}, null);
		}

		/// <summary>
		/// Same single-send guard as RequestRetire. On success the phase moves to RESULT; on error
		/// a dialog is shown and the game returns to the Quest scene.
		/// </summary>
		private void RequestResult()
		{
			if (this.mPhase1 != 0)
			{
				return;
			}
			this.gameMgr.PlMgrScr.ToAllPl_InGameOff();
			this.gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			this.mPhase1 = 1;
			this.gameMgr.gameResultData.SetTrnOutputParam(this.gameMgr.trainingOutputParam, this.gameMgr.trainingUI.GetPoint());
			// The 0L argument is passed as given.
			AjaxQuestController.Clear.Action(this.gameMgr.gameResultData.GetSendString(), 0L, delegate(AjaxQuestController.Clear.Model.Param result)
			{
				this.SetPhase(GameManagerScript.TrainingModule.PHASE.RESULT, 0, 0);
			}, delegate(Error error)
			{
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show(error, delegate
				{
					Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false, false);
				});
			}, null);
		}

		/// <summary>
		/// The tutorial end request starts only after a 0.5-second UI fade-out. mPhase1 is raised
		/// right after the fade begins, so the request is not queued again while the fade runs.
		/// </summary>
		private void RequestTutorialResult()
		{
			if (this.mPhase1 != 0)
			{
				return;
			}
			this.gameMgr.PlMgrScr.ToAllPl_InGameOff();
			this.gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out(delegate
			{
				// The selected quest stage id is sent, not the result data used by the other
				// requests.
				AjaxTutorialController.End.Action(Singleton<DataManager>.I.SceneData.SelectQuestStageId, delegate(AjaxTutorialController.End.Model.Param result)
				{
					this.SetPhase(GameManagerScript.TrainingModule.PHASE.RESULT, 0, 0);
				}, delegate(Error error)
				{
					Singleton<Soccer.Common.UIManager>.I.UIDialog.Show(error, delegate
					{
						Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false, false);
					});
				}, null);
			}, 0.5f, 0f);
			this.mPhase1++;
		}

		/// <summary>
		/// Clears the table and then enables own-team slots 1 to selfPersonNum; slot 0 stays off.
		/// With selfPersonNum 3, slots 1, 2 and 3 are enabled.
		/// </summary>
		private void SetupEnablePlayer()
		{
			for (int i = 0; i < this.mUsePlayers.Length; i++)
			{
				for (int j = 0; j < this.mUsePlayers[i].Length; j++)
				{
					this.mUsePlayers[i][j] = false;
				}
			}
			for (int k = 0; k < this.gameMgr.trainingInputParam.selfPersonNum; k++)
			{
				this.SetEnablePlayer(0, k + 1);
			}
			int[] enemyPosition = this.gameMgr.trainingInputParam.enemyPosition;
			// Enemy slot l matches index l of the enemy player list and is enabled unless that
			// player is marked forceSkipLoad. The list must not be longer than the row.
			for (int l = 0; l < this.gameMgr.GameMatchModel.matchInfo.enemyTeamInfo.players.Length; l++)
			{
				if (!this.gameMgr.GameMatchModel.matchInfo.enemyTeamInfo.players[l].forceSkipLoad)
				{
					this.SetEnablePlayer(1, l);
				}
			}
		}

		protected void SetEnablePlayer(int team, int memb)
		{
			this.mUsePlayers[team][memb] = true;
		}

		protected void SetDisablePlayer(int team, int memb)
		{
			this.mUsePlayers[team][memb] = false;
		}

		/// <summary>
		/// Loads the UI, then the stadium, then the character models, each step starting in the
		/// previous step's callback. It then places player models and gallery NPCs and calls
		/// onComplete last.
		/// </summary>
		private void ResourceInit(Action onComplete)
		{
			this.LoadUI();
			this.gameMgr.stadiumModelManager.LoadInGame(delegate(StadiumScript stadiumScr)
			{
				this.gameMgr.StadiumScr = stadiumScr;
				this.gameMgr.StadiumScr.StadiumReset(false);
				// Each goal script is assigned only when its named child exists under the field;
				// otherwise that GoalScr entry is not written.
				Transform goalTransform = this.gameMgr.FieldGo.transform.FindChild("GoalTeam0");
				if (goalTransform)
				{
					this.gameMgr.GoalScr[0] = goalTransform.GetComponentInChildren<GoalScript>();
				}
				goalTransform = this.gameMgr.FieldGo.transform.FindChild("GoalTeam1");
				if (goalTransform)
				{
					this.gameMgr.GoalScr[1] = goalTransform.GetComponentInChildren<GoalScript>();
				}
				// The enemy team count from the training set decides whether enemy models are
				// loaded.
				this.LoadChrModels(this.gameMgr.GameMatchModel.training.questTrainingSet.EnemyPersonNum, delegate
				{
					this.gameMgr.PlMgrScr.SetActionSkillOmenEffects(this.gameMgr.LoadModelActionSkillOmenEffects());
					int galleryIndex = 0;
					GameObject prefab = Singleton<Soccer.Common.ResourceManager>.I.Load<GameObject>(ResourceInfo.Training.Common.GalleryWord());
					QuestTrainingGalleryPlaceModel.Param questTrainingGalleryPlace = this.gameMgr.GameMatchModel.training.questTrainingGalleryPlace;
					for (int i = 0; i < PlayerManagerScript.TEAM_NUM; i++)
					{
						// loadNumber counts only enabled players within the team, so the models get
						// consecutive indices even when some slots are empty. galleryIndex is shared across
						// both teams but only grows for team 0.
						int loadNumber = 0;
						// Only field slots are checked; bench slots never get a model here.
						for (int j = 0; j < PlayerManagerScript.TEAM_PLAYER_NUM; j++)
						{
							if (this.mUsePlayers[i][j])
							{
								this.CreateTrnPlayerModel(i, j, loadNumber);
								loadNumber++;
							}
							else if (i == 0 && galleryIndex < questTrainingGalleryPlace.UseGalleryNum)
							{
								// The first RankCGallayNum gallery NPCs are blended. With
								// UseGalleryNum 4 and RankCGallayNum 2, indices 0 and 1 blend and
								// 2 and 3 do not.
								bool blend = galleryIndex < questTrainingGalleryPlace.RankCGallayNum;
								GalleryScript galleryScript = this.CreateTrnNpcModel(galleryIndex, i, j, questTrainingGalleryPlace, blend);
								GameObject galleryWordGo = UnityEngine.Object.Instantiate<GameObject>(prefab);
								GalleryWord galleryWord = galleryWordGo.GetComponent<GalleryWord>();
								galleryWord.Init(galleryScript, this.gameMgr.GameMatchModel.training.questTrainingGalleryWord.PopStartTime, this.gameMgr.GameMatchModel.training.questTrainingGalleryWord.PopTime);
								galleryWord.transform.SetParent(this.gameMgr.GameUIParent.transform);
								// Sibling index 0 draws the word before its siblings in the UI, so
								// it sits behind them. Scale is reset after reparenting because
								// keeping the world position can change the local scale.
								galleryWord.transform.SetSiblingIndex(0);
								galleryWord.transform.localScale = Vector3.one;
								this.gameMgr.trainingGallery.AddGalleryObject(galleryScript, galleryWord);
								galleryIndex++;
							}
						}
					}
					onComplete.Invoke();
				});
			}, this.gameMgr.FieldGo);
		}

		/// <summary>
		/// Loads team 0 models, then team 1 models only when enemyPlayers is positive. onComplete
		/// is invoked after the last load whatever success flag it receives.
		/// </summary>
		public void LoadChrModels(int enemyPlayers, Action onComplete)
		{
			Singleton<ChrModelManager>.I.LoadModels(delegate(bool success)
			{
				if (enemyPlayers > 0)
				{
					Singleton<ChrModelManager>.I.LoadModels(delegate(bool enemySuccess)
					{
						onComplete.Invoke();
					}, this.gameMgr.GameMainParent, this.gameMgr.ChrLoadDataMat[1], 1);
				}
				else
				{
					onComplete.Invoke();
				}
			}, this.gameMgr.GameMainParent, this.gameMgr.ChrLoadDataMat[0], 0);
		}
	}
}
