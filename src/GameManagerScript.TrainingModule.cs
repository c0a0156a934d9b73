/*
 * Sets up and runs the shared parts of a training mini-game. It loads the player models and places
 * them, spawns up to ten gallery NPCs from per-slot parameters, queues the banner models, effects
 * and sound bundles, builds the training UI and registers every player for the result data. Before
 * the scene starts, the static AppendModelUIAssetBundle fills telopEffects. ReleaseModelUI later
 * hides, releases and clears that same dictionary. Play moves through mPhase0 with sub-phases
 * mPhase1 and mPhase2: StartGame sets START, the first PlayGame call goes to HINT and a later call
 * to PLAY, and Retire, Skip, ReqResult and FinishGame set the end phases. Technical points build
 * up in mTotalTechnicalPoint, and crossing a threshold in mRankPoints fires one rank-up callback,
 * which changes the gallery's word pattern.
 */
using Soccer.Common;
using System.Collections.Generic;
using System                                                                ;
using Training;
using Training.UI;
using DG.Tweening;
using UnityEngine;


public partial class GameManagerScript
{
    abstract partial class TrainingModule : TrainingBase
    {
        /// <summary>
        /// 試合で使用するプレイヤーモデルを生成する処理
        /// </summary>
        /// <param name="team"> チーム番号 </param>
        /// <param name="memb"> チーム内での番号 </param>
        /// <param name="loadNumber"> ロードするモデルの番号 </param>

        void CreateTrnPlayerModel(int team, int memb, int loadNumber)
        {
            // The model index differs by team: the own team (0) uses memb when the gallery place
            // has RankSSGallayNum > 0, and otherwise memb - 1. For example, memb 1 with no SS
            // gallery loads model 0. Any other team loads by loadNumber.
            GameObject model;
            if (team == 0)
            {
                model = Singleton<ChrModelManager>.I.GetModel(team, gameMgr.GameMatchModel.training.questTrainingGalleryPlace.RankSSGallayNum > 0 ? memb : memb - 1);
            }
            else
            {
                model = Singleton<ChrModelManager>.I.GetModel(team, loadNumber);
            }

            // If the manager has no model for that index, nothing is registered and the [team,
            // memb] slots keep whatever they held before.
            if (model == null)
            {
                return;
            }

            PlayerScript playerScript = model.AddComponent<PlayerScript>();

            // The object and its script are stored under [team, memb], so the rest of the game
            // manager reaches this player through those arrays.
            gameMgr.GmPlayerGos[team, memb] = model;
            gameMgr.GmPlayerScrs[team, memb] = playerScript;
            gameMgr.GameObjSetSceneClild(model);
            // This formation position is written before setup, and the local position at z = -30
            // below replaces it once setup is done.
            model.transform.position = gameMgr.FormMgrScr.GetPos(team, memb);

            ShadowScript sc = gameMgr.CreateShadow(model);
            gameMgr.SetShadowScr(team, memb, sc);

            // memb is passed for both the member number and the next argument, so each training
            // player's second index matches its slot.
            playerScript.SetupTrainingPlayer(team, memb, memb);

            // Opponents (team 1) lose their action skill: the current skill is set to 0 and the
            // list is emptied, so only the own team keeps skills.
            if (team == 1)
            {
                playerScript.Param.actionSkill = 0;
                playerScript.Param.actionSkillList.Clear();
            }

            playerScript.transform.localPosition = new Vector3(0, 0, -30f);
            // The player leaves the in-game state and, following the two method names, has its AI
            // turned off and training control turned on.
            playerScript.InGameOff();
            playerScript.AIOff_CtrlTr_On();

        }

        /// <summary>
        /// ギャラリーのNPCを生成
        /// </summary>
        /// <param name="index">生成したNPCのindex</param>
        /// <returns>生成したNPCのGalleryScriptコンポーネント</returns>

        GalleryScript CreateTrnNpcModel(int index, int team, int memb, QuestTrainingGalleryPlaceModel.Param param, bool isStartTagetPos)
        {
            GameObject model = Singleton<ChrModelManager>.I.GetModel(team, memb);

            // The index gives each spawned NPC a distinct name, for example "GalleryPlayer3" for
            // index 3.
            model.name = "GalleryPlayer" + index;

            // The object goes under the scene parent before it is positioned, so the position
            // below is set within that hierarchy.
            gameMgr.GameObjSetSceneClild(model);
            // The model is first put at x = 30; GalleryScript.Init then receives the
            // real start and move positions.
            model.transform.position = new Vector3(30.0f, 0, 0);

            gameMgr.CreateShadow(model);

            Vector3 movePos = Vector3.zero;
            Vector3 startPos = Vector3.zero;
            float eAngY = 0f;

            // Index 0 to 9 picks the Gallery1 to Gallery10 fields, and the "_s" x/z pair becomes
            // the move target. Index 2, for example, reads Gallery3posx_s and Gallery3posz_s. An
            // index outside 0 to 9 leaves the move position, the start position and the angle at
            // zero.
            switch (index)
            {
                case 0:
                    movePos = new Vector3(param.Gallery1posx_s, 0f, param.Gallery1posz_s);
                    break;
                case 1:
                    movePos = new Vector3(param.Gallery2posx_s, 0f, param.Gallery2posz_s);
                    break;
                case 2:
                    movePos = new Vector3(param.Gallery3posx_s, 0f, param.Gallery3posz_s);
                    break;
                case 3:
                    movePos = new Vector3(param.Gallery4posx_s, 0f, param.Gallery4posz_s);
                    break;
                case 4:
                    movePos = new Vector3(param.Gallery5posx_s, 0f, param.Gallery5posz_s);
                    break;
                case 5:
                    movePos = new Vector3(param.Gallery6posx_s, 0f, param.Gallery6posz_s);
                    break;
                case 6:
                    movePos = new Vector3(param.Gallery7posx_s, 0f, param.Gallery7posz_s);
                    break;
                case 7:
                    movePos = new Vector3(param.Gallery8posx_s, 0f, param.Gallery8posz_s);
                    break;
                case 8:
                    movePos = new Vector3(param.Gallery9posx_s, 0f, param.Gallery9posz_s);
                    break;
                case 9:
                    movePos = new Vector3(param.Gallery10posx_s, 0f, param.Gallery10posz_s);
                    break;
            };

            // The start position comes from the plain posx/posz fields of the same slot, and y is
            // always 0.
            switch (index)
            {
                case 0:
                    startPos = new Vector3(param.Gallery1posx, 0f, param.Gallery1posz);
                    break;
                case 1:
                    startPos = new Vector3(param.Gallery2posx, 0f, param.Gallery2posz);
                    break;
                case 2:
                    startPos = new Vector3(param.Gallery3posx, 0f, param.Gallery3posz);
                    break;
                case 3:
                    startPos = new Vector3(param.Gallery4posx, 0f, param.Gallery4posz);
                    break;
                case 4:
                    startPos = new Vector3(param.Gallery5posx, 0f, param.Gallery5posz);
                    break;
                case 5:
                    startPos = new Vector3(param.Gallery6posx, 0f, param.Gallery6posz);
                    break;
                case 6:
                    startPos = new Vector3(param.Gallery7posx, 0f, param.Gallery7posz);
                    break;
                case 7:
                    startPos = new Vector3(param.Gallery8posx, 0f, param.Gallery8posz);
                    break;
                case 8:
                    startPos = new Vector3(param.Gallery9posx, 0f, param.Gallery9posz);
                    break;
                case 9:
                    startPos = new Vector3(param.Gallery10posx, 0f, param.Gallery10posz);
                    break;
            };

            // This is the slot's Y rotation in the units the param table stores, handed to
            // GalleryScript.Init unchanged.
            switch (index)
            {
                case 0:
                    eAngY = param.Gallery1angley;
                    break;
                case 1:
                    eAngY = param.Gallery2angley;
                    break;
                case 2:
                    eAngY = param.Gallery3angley;
                    break;
                case 3:
                    eAngY = param.Gallery4angley;
                    break;
                case 4:
                    eAngY = param.Gallery5angley;
                    break;
                case 5:
                    eAngY = param.Gallery6angley;
                    break;
                case 6:
                    eAngY = param.Gallery7angley;
                    break;
                case 7:
                    eAngY = param.Gallery8angley;
                    break;
                case 8:
                    eAngY = param.Gallery9angley;
                    break;
                case 9:
                    eAngY = param.Gallery10angley;
                    break;
            };

            // NPCScript is added first so that the GalleryScript added next can receive it in Init
            // together with both positions, the angle and the start flag.
            NPCScript npcScript = model.AddComponent<NPCScript>();
            GalleryScript script = model.AddComponent<GalleryScript>();
            script.Init(npcScript, movePos, startPos, eAngY, isStartTagetPos);

            return script;
        }

        // リソースのアンロード
        void ResourceRelease()
        {
            // Release covers only the banner models and effects that were collected in
            // telopEffects.
            ReleaseModelUI();
        }

        void LoadPlayerModels(System.Action onComplete, GameMatchTeamInfo teamInfo, int teamNo)
        {
            // Only players flagged in mUsePlayers[teamNo] are queued. The goalkeeper gets the GK
            // model type, uniform and captain mark, and everyone else gets the field-player
            // versions.
            List<CharaLoadData> data = new List<CharaLoadData>();
            for (int player = 0; player < teamInfo.players.Length; player++)
            {
                if (mUsePlayers[teamNo][player])
                {
                    PlStatus playerState = teamInfo.players[player];

                    int captainMarkNo = 0;

                    // mGkIndex is compared with the 0-based player index, while mCaptainIndex is
                    // compared with player + 1. So mCaptainIndex 1 means players[0], and a
                    // non-captain gets captain mark 0.
                    if (player == teamInfo.mGkIndex)
                    {
                        captainMarkNo = ((player + 1) == teamInfo.mCaptainIndex) ? playerState.captainMarkNoGK : 0;
					    data.Add(new CharaLoadDataGK(playerState.modelTypeGK, playerState.modelId, playerState.uniformIdGK, playerState.gloveName, playerState.spikeName,
						    playerState.uniformNumber, captainMarkNo, false, CharaLoadData.CharaAnimType.InGame));
				    }
				    else
                    {
                        captainMarkNo = ((player + 1) == teamInfo.mCaptainIndex) ? playerState.captainMarkNoFP : 0;
					    data.Add(new CharaLoadDataPlayer(playerState.modelTypeFP, playerState.modelId, playerState.uniformIdFP, playerState.gloveName, playerState.spikeName,
						    playerState.uniformNumber, captainMarkNo, false, CharaLoadData.CharaAnimType.InGame));
				    }
			    }
		    }
		    // With nothing to load, onComplete runs at once and synchronously. Otherwise it runs
		    // when ChrModelManager finishes, and the loader's result argument is discarded.
		    if (data.Count > 0)
		    {
			    Singleton<ChrModelManager>.I.LoadModels((_) => onComplete(), gameMgr.GameMainParent, data, teamNo);
		    }
		    else
		    {
			    onComplete();
		    }
	    }

		// ModelUIを非同期読み込み対象に追加
		public static void AppendModelUIAssetBundle( GAME_KIND gameKind )
        {
            // Without a ModelUIManager singleton, nothing is queued and telopEffects keeps its
            // previous contents.
            if ( Singleton<ModelUIManager>.IsValid() == false )
            {
                return;
            }

            if (Singleton<ModelUIManager>.IsValid() == false)
            {
                return;
            }

            var models = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
            var effects = new List<EffectUIManager.EffectUIDataFromAssetBundle>();

            // telopEffects is rebuilt from scratch on each call. The base set goes in first, and
            // because existing keys are skipped, the first set that adds a key decides its effect
            // list.
            telopEffects.Clear();
            foreach ( var item in TELOP_EFFECTS_BASE )
            {
                if ( telopEffects.ContainsKey( item.Key ) == false )
                {
                    telopEffects.Add( item.Key, item.Value );
                }
            }

            // Extra sets depend on the game kind: TRN_01/03/09/07 add panel-combo banners, TRN_06
            // adds mini-match banners and TRN_10 adds baseball banners. Any other kind gets only
            // the base set plus the time set below.
            switch ( gameKind )
            {
                case GAME_KIND.GAME_TRN_01:
                case GAME_KIND.GAME_TRN_03:
                case GAME_KIND.GAME_TRN_09:
                case GAME_KIND.GAME_TRN_07:
                    foreach ( var item in TELOP_EFFECTS_PANELCOMBO )
                    {
                        if ( telopEffects.ContainsKey( item.Key ) == false )
                        {
                            telopEffects.Add( item.Key, item.Value );
                        }
                    }
                    break;

                case GAME_KIND.GAME_TRN_06:
                    foreach ( var item in TELOP_EFFECTS_MINIMATCH )
                    {
                        if ( telopEffects.ContainsKey( item.Key ) == false )
                        {
                            telopEffects.Add( item.Key, item.Value );
                        }
                    }
                    break;

                case GAME_KIND.GAME_TRN_10:
                    foreach ( var item in TELOP_EFFECTS_BASEBALL )
                    {
                        if ( telopEffects.ContainsKey( item.Key ) == false )
                        {
                            telopEffects.Add( item.Key, item.Value );
                        }
                    }
                    break;
            }

            // 野球・ドリブル・PKはテレビ表示がないためAssetBundleからの読み込みを行わない
            if ( gameKind != GAME_KIND.GAME_TRN_07 &&
                 gameKind != GAME_KIND.GAME_TRN_09 &&
                 gameKind != GAME_KIND.GAME_TRN_10 )
            {
                // The time banners are added for every kind except TRN_07, TRN_09 and TRN_10.
                foreach ( var item in TELOP_EFFECTS_TIME )
                {
                    if ( telopEffects.ContainsKey( item.Key ) == false )
                    {
                        telopEffects.Add( item.Key, item.Value );
                    }
                }
            }

            // Each banner key becomes one model entry with count 1 and pool size 1, and each of
            // its effects becomes one effect entry with num 1.
            foreach ( var dic in telopEffects )
            {
                models.Add( new ModelUIManager.ModelUIDataFromAssetBundle( dic.Key, 1, poolSize: 1 ) );

                int index = 0;
                foreach ( var effect in dic.Value )
                {
                    // Every effect of a banner is queued with depth 2 except the second one (index
                    // 1), which gets 0.
                    int depth = 2;

                    // Finsh  panel_finish
                    if ( index == 1 )
                    {
                        depth = 0;
                    }

                    // For a banner with three effects, the queued depths are 2, 0 and 2.
                    effects.Add( new EffectUIManager.EffectUIDataFromAssetBundle( effect, depth, num: 1 ) );
                    index++;
                }
            }

            // Both lists are only appended to the managers' load queues here, and the actual
            // asset-bundle loading happens later inside those managers.
            Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend( models );
            Singleton<EffectUIManager>.I.AddAssetBundlesLoadCollectAppend( effects );
        }

        /// <summary>
        /// トレーニングで必要なサウンドを入れる
        /// </summary>
        /// <param name="gamekind"></param>                     ゲームの種類
        public static void AppendTrainingSoundBundles(GAME_KIND gamekind)
        {
            //サウンドセットを読み込む
            Singleton<SoundUtil>.I.AddCollectSoundAppends(Soccer.Common.AssetBundleManager.InGame.Training(gamekind));
        }


        void ReleaseModelUI()
        {
            // Each banner is hidden before it is released, first the model and then its effects.
            // Each manager is skipped independently when it is not valid.
            foreach ( var dic in telopEffects )
            {
                if ( Singleton<ModelUIManager>.IsValid() == true )
                {
                    Singleton<ModelUIManager>.I.RequestHide( dic.Key );
                    Singleton<ModelUIManager>.I.ReleaseObject( dic.Key );
                }
                if ( Singleton<EffectUIManager>.IsValid() == true )
                {
                    foreach ( var effect in dic.Value )
                    {
                        Singleton<EffectUIManager>.I.RequestHide( effect );
                        Singleton<EffectUIManager>.I.ReleaseObject( effect );
                    }
                }
            }
            // The dictionary is cleared even if neither manager was valid, so a second call does
            // nothing until AppendModelUIAssetBundle fills it again.
            telopEffects.Clear();
        }

        // UIの読み込み
        void LoadUI()
        {
            // The prefab is loaded through ResourceManager and then instantiated, so the scene
            // gets its own copy of the training UI.
            var def = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.UI.TrainingUI()) as GameObject;

            GameObject trainingUI = Instantiate(def);

            gameMgr.GameUIParent.SetChild(trainingUI, false);
            // A sizeDelta of (0, 1136) gives the UI a fixed height of 1136, with width following
            // its anchors. The local position, scale and rotation are then reset so that the
            // parent's transform does not offset it.
            trainingUI.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 1136);
            trainingUI.transform.localPosition = Vector3.zero;
            trainingUI.transform.localScale = Vector3.one;
            trainingUI.transform.localRotation = Quaternion.identity;

            gameMgr.trainingUI = trainingUI.GetComponent<TrainingUI>();
            // Init runs before the time limit and the callbacks are set, and the UI is stored on
            // gameMgr so that other training code reaches it through gameMgr.trainingUI.
            gameMgr.trainingUI.Init(gameMgr.trainingInputParam, gameMgr.GameMatchModel.match);
            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            // The UI's retire and skip actions are routed to Retire and Skip below.
            gameMgr.trainingUI.onRetire = Retire;
            gameMgr.trainingUI.onSkip = Skip;
        }

        // トレーニングゲームのデータを追加
        void TrnGameResDataAddMember()
        {
            GameMatchTeamInfo info = gameMgr.GameMatchModel.matchInfo.playerTeamInfo;
            for (int i = 0; i < info.players.Length; i++)
            {
                // Only the first GAME_TEAM_PLAYER_NUM players are flagged for the training moment,
                // and the rest are added without that flag.
                bool isTrnMoment = (i < GAME_TEAM_PLAYER_NUM) ? true : false;

                PlStatus status = info.players[i];
                // Player numbers are 1-based, so players[0] becomes index 1. The same number goes
                // into both the deck index array and its retry backup.
                PlayerIndexNo pIndex = (PlayerIndexNo)(1 + i);
                gameMgr.gameResultData.AddMember(GameSide.Own, pIndex, isTrnMoment, status.cardId, (int)status.userCardId, false);
                gameMgr.T0PlDeckIndexs[i] = (int)pIndex;
                gameMgr.T0PlDeckIndexsRtyBk[i] = (int)pIndex;
            }

            GameMatchTeamInfo enemyInfo = gameMgr.GameMatchModel.matchInfo.enemyTeamInfo;
            for (int i = 0; i < enemyInfo.players.Length; i++)
            {
                bool isTrnMoment = (i < GAME_TEAM_PLAYER_NUM) ? true : false;
                PlStatus status = enemyInfo.players[i];
                PlayerIndexNo pIndex = (PlayerIndexNo)(1 + i);
                // Opponents are recorded with a user card id of 0, while the own side passes each
                // player's userCardId.
                gameMgr.gameResultData.AddMember(GameSide.Opponent, pIndex, isTrnMoment, status.cardId, 0, false);
                gameMgr.T1PlDeckIndexs[i] = (int)pIndex;
                gameMgr.T1PlDeckIndexsRtyBk[i] = (int)pIndex;
            }
        }

        /// <summary>
        /// 必殺/得点ランクB
        /// </summary>
        protected void RankUpBCallback()
        {
            // Ranks B, A, S and SS map to gallery word patterns 1, 2, 3 and 4 in these four
            // callbacks.
            gameMgr.trainingGallery.SetWordPatternIndex(1);//ギャラリー側の遷移き
        }

        /// <summary>
        /// 必殺/得点ランクA
        /// </summary>
        protected void RankUpACallback()
        {
            gameMgr.trainingGallery.SetWordPatternIndex(2);//ギャラリー側の遷移き
        }

        /// <summary>
        /// 必殺/得点ランクS
        /// </summary>
        protected void RankUpSCallback()
        {
            gameMgr.trainingGallery.SetWordPatternIndex(3);//ギャラリー側の遷移き
        }

        /// <summary>
        /// 必殺/得点ランクSS
        /// </summary>
        protected void RankUpSSCallback()
        {
            gameMgr.trainingGallery.SetWordPatternIndex(4);//ギャラリー側の遷移き
        }

        /// <summary>
        /// 技術ポイントが更新された時の処理
        /// ※ビジュアル処理のみ
        /// </summary>
        protected virtual void TechPtsCallBack(GameTechPtsData techPtsData)
        {

        }

        /// <summary>
        /// パス連続成功が加算された時の処理
        /// </summary>
        /// <param name="teamNo">チーム番号</param>
        /// <param name="ctr">加算された回数</param>
        protected virtual void PassCombAddCallBack( int teamNo, int ctr )
        {

        }

        /// <summary>
        /// パス連続成功が終了した時の処理
        /// </summary>
        /// <param name="teamNo">チーム番号</param>
        /// <param name="ctr">終了時に加算されていた回数</param>
        protected virtual void PassCombEndCallBack( int teamNo, int ctr )
        {

        }

        /// <summary>
        /// 技術ポイントのトータルポイント記録
        /// </summary>
        /// <param name="point"> ポイント </param>
        public void SetTotalTechnicalPoint( int point )
        {
            // Setting the total directly fires no rank-up callback; only AddTotalTechnicalPoint
            // checks thresholds.
            mTotalTechnicalPoint = point;
        }

        /// <summary>
        /// 技術ポイントのトータルポイント取得
        /// </summary>
        public int GetTotalTechnicalPoint()
        {
            return mTotalTechnicalPoint;
        }

        /// <summary>
        /// 技術ポイントのトータルポイント追加
        /// </summary>
        /// <param name="point"> ポイント </param>
        public void AddTotalTechnicalPoint( int point )
        {
            // The previous total is kept so that the threshold check can test whether a rank
            // boundary lies between the old and new totals.
            int prevPoint = mTotalTechnicalPoint;
            SetTotalTechnicalPoint( mTotalTechnicalPoint + point );

            // ランクアップチェック
            for ( int index = mRankPoints.Length - 1; index >= 0; index-- )
            {
                if ( (prevPoint <= mRankPoints[index]) &&
                     (mRankPoints[index] <= mTotalTechnicalPoint) )
                {
                    switch ( index )
                    {
                        case 1:
                            RankUpBCallback();
                            break;

                        case 2:
                            RankUpACallback();
                            break;

                        case 3:
                            RankUpSCallback();
                            break;

                        case 4:
                            RankUpSSCallback();
                            break;
                    }
                    break;
                }
            }
        }

        // ゲームを開始する前のテロップ等
        protected void StartGame()
        {
            // Point effects from an earlier run are cleared, and the phase goes to START with both
            // sub-phases reset to 0.
            mPointEffectManager.Clear();

            SetPhase( PHASE.START );
        }

        // プレイフェーズに移行
        protected void PlayGame()
        {
            // The first call opens the hint dialog and enters HINT instead of PLAY. mFinishHint
            // then stays true, so the next call turns on the gallery's normal words and enters
            // PLAY.
            if ( mFinishHint == false )
            {
                mFinishHint = true;
                CreateHintDialog();
                gameMgr.trainingUI.OpenTrainingHitntDialog();
                SetPhase(PHASE.HINT);
                return;
            }

            gameMgr.trainingGallery.SetNormalWordEnable(true);
            SetPhase(PHASE.PLAY);
        }

        public virtual void CreateHintDialog()
        {
            // The base hint dialog is created with -1, -1 and false, and subclasses override this
            // to supply their own arguments.
            gameMgr.trainingUI.CreateTrainingHintDialog(-1, -1, false);
        }

        // リタイアボタン
        public void Retire()
        {
            // ゲームポーズ中ならポーズを解除
            if ( gameMgr.IsGamePause() )
            {
                // The game is unpaused first so that the retire phase runs on a game that is not
                // paused.
                gameMgr.PauseBtn();
            }

            // セリフキャンセル
            hintControl.EndGame();

            // すでにリザルト送信を行っている場合は送信を行わず終了にする（リザルトからゲームシーンに戻りリタイアボタンを押した場合二回目の送信が行われてしまう）
            gameMgr.trainingUI.isEndGame = true;

            // Retire only requests REQ_RETIRE, and the phase handling does the actual work.
            SetPhase( PHASE.REQ_RETIRE );
        }

        //スキップ
        public void Skip()
        {
            // ゲームポーズ中ならポーズを解除
            if ( gameMgr.IsGamePause() )
            {
                gameMgr.PauseBtn();
            }

            // セリフキャンセル
            hintControl.EndGame();

            // Skip takes the tutorial-result path instead of the retire phase, after the same
            // unpause and hint cancel as Retire.
            ReqTutorialResult();
        }

        // 操作不可能にする(スキップ・リタイヤボタンを除く)
        protected virtual void DisableInput()
        {
            if ( Singleton<PuniconScript>.IsValid() == true )
            {
                // The virtual stick is turned off only if its singleton exists, but the UI buttons
                // below are turned off in every case.
                Singleton<PuniconScript>.I.PuniconDiable();
            }
            gameMgr.trainingUI.SetInputButtonEnable(false);
        }

        protected void PuniconDisable()
        {
            if ( Singleton<PuniconScript>.IsValid() == true )
            {
                Singleton<PuniconScript>.I.PuniconDiable();
            }
        }

        protected void PuniconEnable()
        {
            if ( Singleton<PuniconScript>.IsValid() == true )
            {
                Singleton<PuniconScript>.I.PuniconEnable();
            }
        }


        // タイムアップの終了
        protected virtual void TimeupEnd()
        {
            // The TimeUp child is squashed to zero Y scale over 0.1 s. The result request is made
            // right away and does not wait for that tween.
            Transform timeUpTransform = gameMgr.trainingUI.gameObject.transform.FindChild("TimeUp");
            timeUpTransform.DOScale(new Vector3(1, 0, 1), 0.1f);
            ReqResult();
        }

        // フィニッシュの終了
        protected virtual void FinishedEnd()
        {
            Transform finishedTransform = gameMgr.trainingUI.gameObject.transform.FindChild("Finished");
            finishedTransform.DOScale(new Vector3(1, 0, 1), 0.1f);
            ReqResult();
        }

        // リザルト送信
        protected virtual void ReqResult()
        {
            // isEndGame is set before the phase change, the same as in Retire and
            // ReqTutorialResult, so the UI knows the game has ended.
            gameMgr.trainingUI.isEndGame = true;
            SetPhase( PHASE.REQ_RESULT );
        }

        /// <summary>
        /// チュートリアルクエストリザルト受信冗長版
        /// </summary>
        protected virtual void ReqTutorialResult()
        {
            // すでにリザルト送信を行っている場合は送信を行わず終了にする（リザルトからゲームシーンに戻りリタイアボタンを押し続けた場合二回も送信が行われてしまう）
            gameMgr.trainingUI.isEndGame = true;
            SetPhase( PHASE.REQ_TUTORIAL_RESULT );
        }

        /// <summary>
        /// クエストリザルト受信後終了
        /// </summary>
        protected void FinishGame()
        {
            SetPhase( PHASE.FINISH );
        }

        /// <summary>
        /// クエストリザルト受信後終了クエスト
        /// </summary>
        protected void FinishQuestGame()
        {
            SetPhase( PHASE.FINISH_QUEST );
        }

        /// <summary>
        /// ゲーム開始処理後コール
        /// </summary>
        /// <param name="callback"> 開始処理後コールバック </param>
        /// <param name="useTryAgain"> 演出にトライアゲインを使うかどうか </param>
        protected void BeginInGame( System.Action callback, bool useTryAgain = true  )
        {
            // The first call only marks the game as played and runs the callback. Later calls play
            // the try-again banner first, which receives the callback, unless useTryAgain is
            // false. A null callback is skipped only in the direct paths.
            if ( mIsPlayed == true )
            {
                if ( useTryAgain == true )
                {
                    PlayTelopTryAgain( callback );
                }
                else if ( callback != null )
                {
                    callback();
                }
            }
            else
            {
                mIsPlayed = true;
                if ( callback != null )
                {
                    callback();
                }
            }
        }

        /// <summary>
        /// プレイフェーズの時にtrueになる
        /// </summary>
        protected bool IsPhasePlay()
        {
            // Only mPhase0 is checked, so any sub-phase of PLAY counts as playing.
            return (mPhase0 == PHASE.PLAY) ? true : false;
        }

        /// <summary>
        /// フェーズ1で使用するフェーズ設定
        /// （シンクロなし用、phase2はフェーズ1が存在の時も使用されるため）
        /// </summary>
        /// <param name="phase1">フェーズ1の値</param>
        /// <param name="phase2">フェーズ2の値</param>
        protected virtual void SetPhase1( int phase1, int phase2 = 0 )
        {
            // The virtual setter changes the sub-phases without touching mPhase0. Leaving phase2
            // out resets it to 0.
            mPhase1 = phase1;
            mPhase2 = phase2;
        }

        // フェーズの enum をそのまま渡す形
        protected void SetPhase1( System.Enum phase1, int phase2 = 0 )
        {
            // The enum's underlying integer value is passed through, so any enum type can serve as
            // the phase-1 value.
            SetPhase1( System.Convert.ToInt32( phase1 ), phase2 );
        }

        /// <summary>
        /// フェーズ2で使用するフェーズ設定
        /// （シンクロなし用、phase2はフェーズ1が存在の時も使用されるため）
        /// </summary>
        /// <param name="phase2">フェーズ2の値</param>
        protected virtual void SetPhase2( int phase2 )
        {
            mPhase2 = phase2;
        }

        /// <summary>
        /// フェーズ変更
        /// </summary>
        /// <param name="phase0"> フェーズ0の値 </param>
        /// <param name="phase1"> フェーズ1の値 </param>
        /// <param name="phase2"> フェーズ2の値 </param>
        private void SetPhase( PHASE phase0, int phase1 = 0, int phase2 = 0 )
        {
            // Every main-phase change resets both sub-phases unless the caller passes them, so
            // each phase starts at sub-phase 0.
            mPhase0 = phase0;
            mPhase1 = phase1;
            mPhase2 = phase2;
        }

        /// <summary>
        /// フェーズ取得
        /// </summary>
        protected PHASE GetPhase()
        {
            return mPhase0;
        }

        /// <summary>
        /// タイマーの開始
        /// </summary>
        public void StartTimer()
        {
            // Starting or pausing the timer also sets PlMgrScr's SetStmDecStop flag, keeping the
            // two in step.
            mIsPauseTimer = false;
            gameMgr.PlMgrScr.SetStmDecStop( false );
        }

        /// <summary>
        /// タイマーの停止
        /// </summary>
        public void PauseTimer()
        {
            mIsPauseTimer = true;
            gameMgr.PlMgrScr.SetStmDecStop( true );
        }

        /// <summary>
        /// タイマー出力の開始
        /// </summary>
        public void OutputStartTimer()
        {
            // The output flag is kept apart from mIsPauseTimer, so the timer output can be stopped
            // while the timer itself runs, and the other way round.
            mIsOutputPauseTimer = false;
        }

        /// <summary>
        /// タイマー出力の停止
        /// </summary>
        public void OutputPauseTimer()
        {
            mIsOutputPauseTimer = true;
        }

        /// <summary>
        /// トレーニングスタート
        /// </summary>
        /// <param name="callback"> コールバック </param> 
        protected void PlayTelopTrainigStart( System.Action callback )
        {
            // Both sounds start at once, and the small lens flare is shown alongside the start
            // banner.
            Singleton<SoundUtil>.I.CallSound("vic_training0001");
            Singleton<SoundUtil>.I.CallJingle("jingle_012");

            ShowTelop( ModelUIManager.ModelType.LensFlaresSmall );
            // PlayTelop runs as a coroutine on gameMgr. When it completes, the flare is hidden
            // before the caller's callback runs.
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.TrainingStart, false,
            () =>
            {
                HideTelop( ModelUIManager.ModelType.LensFlaresSmall );
                if ( callback != null )
                {
                    callback();
                }
            } ) );
        }

        /// <summary>
        /// プレイボール
        /// </summary>
        /// <param name="callback"> コールバック </param>
        protected void PlayTelopPlayball( System.Action callback )
        {
            Singleton<SoundUtil>.I.CallSound("vic_baseball0001");
			// The quest's BGM starts together with the play-ball banner.
			Singleton<SoundUtil>.I.CallBgm(gameMgr.GameMatchModel.training.questTrainingSet.BgmName);
			gameMgr.StartCoroutine(PlayTelop( ModelUIManager.ModelType.Baseball_Playball, false,
            () =>
            {
                if ( callback != null )
                {
                    callback();
                }
            } ) );
        }

        /// <summary>
        /// リザルトのランク表示を全て非表示
        /// </summary>
        protected void HideTelopResultRank()
        {
            // All six rank banners are hidden, so whichever one was shown earlier is removed.
            HideTelop( ModelUIManager.ModelType.ResultRankN );
            HideTelop( ModelUIManager.ModelType.ResultRankC );
            HideTelop( ModelUIManager.ModelType.ResultRankB );
            HideTelop( ModelUIManager.ModelType.ResultRankA );
            HideTelop( ModelUIManager.ModelType.ResultRankS );
            HideTelop( ModelUIManager.ModelType.ResultRankSS );
            // NewRecordも消しておきたいので、ここで実行(必ずランクの文字が表示前に呼び出し)
            HideTelop( ModelUIManager.ModelType.ResultNewRecord );
        }

        /// <summary>
        /// リザルト時のランク表示
        /// </summary>
        protected void PlayTelopResultRank()
        {
            // Rank 0 gets one jingle and every other rank gets the other. The panel-break SE then
            // plays for all ranks.
            int rank = gameMgr.trainingUI.GetRank();
            Singleton<SoundUtil>.I.StopBgm();
            if ( rank == 0 )
            {
                Singleton<SoundUtil>.I.CallJingle("jingle_008");
            }
            else
            {
                Singleton<SoundUtil>.I.CallJingle("jingle_007");
            }

            Singleton<SoundUtil>.I.CallSysSE_PanelBreak();

            // Ranks 0 to 5 map to N, C, B, A, S and SS, and any value outside that range also
            // shows SS. Rank 0 has no voice line.
            switch ( rank )
            {
                case 0:
                    ShowTelop( ModelUIManager.ModelType.ResultRankN );
                    break;
                case 1:
                    ShowTelop( ModelUIManager.ModelType.ResultRankC );
                    Singleton<SoundUtil>.I.CallSound("vic_result0001");
                    break;
                case 2:
                    ShowTelop( ModelUIManager.ModelType.ResultRankB );
                    Singleton<SoundUtil>.I.CallSound("vic_result0002");
                    break;
                case 3:
                    ShowTelop( ModelUIManager.ModelType.ResultRankA );
                    Singleton<SoundUtil>.I.CallSound("vic_result0003");
                    break;
                case 4:
                    ShowTelop( ModelUIManager.ModelType.ResultRankS );
                    Singleton<SoundUtil>.I.CallSound("vic_result0004");
                    break;
                case 5:
                default:
                    ShowTelop( ModelUIManager.ModelType.ResultRankSS );
                    Singleton<SoundUtil>.I.CallSound("vic_result0005");
                    break;
			}
        }

		protected void PlayResultShout()
		{
			// Ranks 0 and 1 share one shout and ranks 2 and 3 share another. A rank outside 0 to 5
			// plays nothing.
			switch (gameMgr.trainingUI.GetRank())
			{
				case 0:
				case 1:
					Singleton<SoundUtil>.I.CallSound("se_adc_204");
					break;
				case 2:
				case 3:
					Singleton<SoundUtil>.I.CallSound("se_adc_207");
					break;
				case 4:
					Singleton<SoundUtil>.I.CallSound("se_adc_206");
					break;
				case 5:
					Singleton<SoundUtil>.I.CallSound("se_adc_202");
					break;
			}
		}

        protected void PlayTelopResultNewRecord( System.Action callback )
        {
            // The new-record banner and the panel-break SE are started together.
            ShowTelop( ModelUIManager.ModelType.ResultNewRecord );
            Singleton<SoundUtil>.I.CallSysSE_PanelBreak();
        }

        // スコア表示
        protected void PlayScore( int point, System.Action callback )
        {
            // The background and the score panel are both instantiated from Resources and put
            // under the UI parent. The background is handed to the score panel through
            // AddDestroyObject.
            var bg = Instantiate(Singleton<ResourceManager>.I.Load<GameObject>(Soccer.Common.ResourceInfo.Training.UI.TrainingResultBg()));
            bg.transform.SetParent( Singleton<UIManager>.I.UIParent.transform );

            var       scoreObj = Instantiate(Singleton<ResourceManager>.I.Load<GameObject>(Soccer.Common.ResourceInfo.Training.UI.TrainingResultScore()));
            TrainingResultScore score = scoreObj.GetComponent<TrainingResultScore>();
            score.AddDestroyObject( bg );
            // The shown score is clamped to 0 to 999999, so 1234567 shows 999999 and -5 shows 0.
            // The new-record test below uses the unclamped point.
            score.SetScore( UnityEngine.Mathf.Clamp( point, 0, 999999 ) );
            score.SetEndFunc( callback );
            score.SetCoachText(Singleton<GameManagerScript>.I.GameMatchModel.training.questTrainingSet.AdviceTips);
            // The new-record banner is hooked up only when the point is strictly above the stored
            // MaxScore, and an equal score does not count.
            if ( point > Singleton<GameManagerScript>.I.GameMatchModel.match.MaxScore )
            {
                score.SetNewRecordFunc( () =>
                {
                    PlayTelopResultNewRecord( () =>
                    {

                    } );
                } );
            }
            score.transform.SetParent( Singleton<UIManager>.I.UIParent.transform );
            // The score effect is skipped for rank 0, and the rank banner is shown at once at the
            // end of this method.
            if ( gameMgr.trainingUI.GetRank() != 0 )
            {
                score.SetEffect();
            }
			score.SetShoutFunc(() => PlayResultShout());
            PlayTelopResultRank();
        }

        /// <summary>
        /// タイムアップ
        /// </summary>
        /// <param name="callback"> コールバック </param>
        protected void PlayTimeUp( System.Action callback )
        {
            Singleton<SoundUtil>.I.CallSysSE_EndGame();

            // The time-up voice plays only if the other training voice is not already playing.
            if (Singleton<SoundUtil>.I.CheckSoundSourcePlaying("vic_training0002") == false)
            {
                Singleton<SoundUtil>.I.CallSound("vic_training0003");
            }
            hintControl.EndGame();

            Transform timeUpTransform = gameMgr.trainingUI.gameObject.transform.FindChild("TimeUp");

            // The sequence pops TimeUp to full scale in 0.1 s and then holds it for 3 s by scaling
            // from one to one. The callback fires after about 3.1 s.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(timeUpTransform.DOScale(Vector3.one,0.1f));
            sequence.Append(timeUpTransform.DOScale(Vector3.one, 3.0f)).
            AppendCallback( () =>
            {
                if ( callback != null )
                {
                    callback();
                }
            } );
        }

        /// <summary>
        /// トレーニングフィニッシュ
        /// </summary>
        /// <param name="callback"> コールバック </param>
        protected void PlayFinish( System.Action callback )
        {
            Singleton<SoundUtil>.I.CallSysSE_EndGame();

            hintControl.EndGame();

            // The Finished child gets the same 0.1 s pop and 3 s hold as the time-up banner, with
            // no voice check.
            Transform finishTransform = gameMgr.trainingUI.gameObject.transform.FindChild("Finished");
            Sequence sequence = DOTween.Sequence();
            sequence.Append(finishTransform.DOScale(Vector3.one,0.1f));
            sequence.Append(finishTransform.DOScale(Vector3.one, 3.0f)).
            AppendCallback( () =>
            {
                if ( callback != null )
                {
                    callback();
                }
            } );
        }

        /// <summary>
        /// ゲームセット
        /// </summary>
        /// <param name="callback"> コールバック </param>
        protected void PlayTelopBaseballGameset( System.Action callback )
        {
            Singleton<SoundUtil>.I.CallSound("vic_baseball0002");
            // The hint lines are ended before the game-set banner plays, and the callback goes
            // straight to PlayTelop.
            hintControl.EndGame();
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.Baseball_Gameset, false, callback ) );
        }

        /// <summary>
        /// トレーニングミス
        /// </summary>
        /// <param name="callback"> コールバック </param>
        protected void PlayTelopTrainigMiss( System.Action callback )
        {
            Singleton<SoundUtil>.I.CallSysSE_EndGame();
            // The end SE and jingle play, and the miss banner runs with fade-out off.
            Singleton<SoundUtil>.I.CallJingle("jingle_008");
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.TrainingMiss, false, callback ) );
        }

        /// <summary>
        /// ミス
        /// </summary>
        /// <param name="callback"> コールバック </param>
        /// <param name="fade_out"> フェードアウトするか </param>
        /// <param name="posx"> 指定位置 </param>
        /// <param name="posy"> 指定位置 </param>
        protected virtual void PlayTelopMiss( System.Action callback, bool fade_out = true, float posx = 0, float posy = 0, bool isPlaySe = true )
        {
            // isPlaySe lets a caller show the miss banner without the touch-line SE. posx and posy
            // pass through to PlayTelop as the banner's position.
            if ( isPlaySe == true )
            {
                Singleton<SoundUtil>.I.CallSysSE_TouchLine();
            }
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.Miss, fade_out, callback, posx, posy ) );
        }

        /// <summary>
        /// かわし
        /// </summary>
        /// <param name="callback"> コールバック </param>
        /// <param name="fade_out"> フェードアウトするか </param>
        protected virtual void PlayTelopNuki( int hitCount, System.Action callback, bool fade_out = true )
        {
            ModelUIManager.ModelType type;
            // A hit count of 3 or 4 picks its own banner, and any other count, such as 1, 2 or 5,
            // shows the two-hit banner.
            if (hitCount == 3)
            {
                type = ModelUIManager.ModelType.Nuki3;
            }
            else if (hitCount == 4)
            {
                type = ModelUIManager.ModelType.Nuki4;
            }
            else
            {
                type = ModelUIManager.ModelType.Nuki2;
            }

            // The cheer SE always plays here, unlike PlayTelopSuccess, where it can be turned off.
            PlayCheerSe();
            gameMgr.StartCoroutine( PlayTelop( type, fade_out, callback ) );
        }

        /// <summary>
        /// ゴール演出
        /// </summary>
        /// <param name="callback"> コールバック </param>
        /// <param name="fade_out"> フェードアウトするか </param>
        protected void PlayTelopGoal( System.Action callback, bool fade_out = true )
        {
            // The voice starts first, then the mini goal banner runs with the caller's fade-out
            // setting.
            Singleton<SoundUtil>.I.CallSound("vic_001");
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.GoalMini, fade_out, callback) );
        }

        /// <summary>
        /// ナイス・場繋ぎ成功演出
        /// </summary>
        /// <param name="callback"> コールバック </param>
        /// <param name="fade_out"> フェードアウトするか </param>
        protected virtual void PlayTelopSuccess( System.Action callback, bool fade_out = true, bool isPlaySe = true )
        {
            if ( isPlaySe == true )
            {
                PlayCheerSe();
            }

            // The success banner is always passed position arguments 0 and 9, while PlayTelopMiss
            // lets the caller choose them.
            gameMgr.StartCoroutine( PlayTelop( ModelUIManager.ModelType.Success, fade_out, callback, 0, 9 ) );
        }
    }
}
