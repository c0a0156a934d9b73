/*
 * Shared in-game logic for the game manager: it builds character load lists for a match,
 * dispatches init, update and teardown by game kind, and gives other scripts the scene root,
 * players, ball, camera, fades and pause state. Load data is gathered per slot in ChrLoadDataMat
 * (slot 0 own team, slot 1 enemy, slot 2 referees, coaches, cheerleaders and mascots), and each
 * slot is appended in turn to ChrLoadData before the model manager loads it. Action skill
 * activations stop time and switch the camera under a counter that ON and OFF calls must balance.
 * Technique points are read from GameMatchModel.playPoints, scored by game kind, and recorded only
 * for team 0 outside replays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Soccer.Common;

//
// ゲームマネージャークラス
//
public partial class GameManagerScript : Singleton<GameManagerScript> {
    
    
    //-----------------------ゲーム内共通処理-----------------------

    // キャラクターロードデータを設定
    private void LoadReferee() {	    
        // 審判・監督・ネットアナウンサーのキャラクターロードデータを設定
        var referees = GameMatchModel.matchInfo.refereeCharas;
		// A server-sent referee list is used as given, one entry per element, so an empty list
		// adds none; a null list adds three identical default referees instead.
		if (referees != null) {
            foreach(var referee in referees) {
                ChrLoadDataMat[2].Add(new CharaLoadDataReferee(referee.BodyType, referee.HeadNo, referee.ColorType, CharaLoadData.CharaAnimType.Referee));
            }
		} else {
            // サーバーから送られてこなかった場合はデフォルト値を代入
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
		}

		// 監督
		{
			// Coaches are added own team first, then enemy; the body type number from the team
			// info is cast straight to the coach enum without a range check.
			GameMatchTeamInfo teamInfo = GameMatchModel.matchInfo.playerTeamInfo;
			ChrLoadDataMat[2].Add(new CharaLoadDataCoach((CharaLoadDataCoach.BodyType)teamInfo.supervisionModelBodyType, teamInfo.supervisionModelId, teamInfo.supervisionModelBodyTextureId, CharaLoadData.CharaAnimType.Coach));
		}
		{
			GameMatchTeamInfo teamInfo = GameMatchModel.matchInfo.enemyTeamInfo;
			ChrLoadDataMat[2].Add(new CharaLoadDataCoach((CharaLoadDataCoach.BodyType)teamInfo.supervisionModelBodyType, teamInfo.supervisionModelId, teamInfo.supervisionModelBodyTextureId, CharaLoadData.CharaAnimType.Coach));
		}

        // ハーフタイム情報
        HalfTimeInfo halfTime = GameMatchModel.matchInfo.halfTimeInfo;

        // halfTimeDirect picks the extras. Values 0, 1 and 2 load six cheerleaders; any other
        // value loads six referee entries with the same pattern of animation types instead. The
        // second switch adds two mascots for 0, 1 and 3. Example: 2 gives cheerleaders and no
        // mascots, 3 gives the six referees plus mascots, 5 gives only the referees.
        int halfTimeDirect = halfTime.halfTimeDirect;
        switch (halfTimeDirect) {
        case 0:
        case 1:
        case 2:
            // チアリーダー
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[0], halfTime.cheerShapeId[0], CharaLoadData.CharaAnimType.Cheer));
			// The cheerleader entries read indices 0 to 5 of cheerModelId and cheerShapeId, so
			// both arrays need at least six entries. The fourth uses the opening animation and the
			// sixth the half-time animation only when the matching demo flag equals 1; the fifth
			// always uses the result animation.
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[1], halfTime.cheerShapeId[1], CharaLoadData.CharaAnimType.Cheer));
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[2], halfTime.cheerShapeId[2], CharaLoadData.CharaAnimType.Cheer));
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[3], halfTime.cheerShapeId[3], (GameMatchModel.match.OpeningDemo == 1) ? CharaLoadData.CharaAnimType.Opening : CharaLoadData.CharaAnimType.InGame));
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[4], halfTime.cheerShapeId[4], CharaLoadData.CharaAnimType.InGameResult));
			ChrLoadDataMat[2].Add(new CharaLoadDataCheerLeader(halfTime.teamId, halfTime.cheerModelId[5], halfTime.cheerShapeId[5], (GameMatchModel.match.HalfTimeDemo == 1) ? CharaLoadData.CharaAnimType.HalfTime : CharaLoadData.CharaAnimType.InGame));
            break;
        default:
            // 審判
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, (GameMatchModel.match.OpeningDemo == 1) ? CharaLoadData.CharaAnimType.Opening : CharaLoadData.CharaAnimType.InGame));
			// These entries mirror the cheerleader pattern: opening or in-game, then result, then
			// half-time or in-game, then three plain referee animations.
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.InGameResult));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, (GameMatchModel.match.HalfTimeDemo == 1) ? CharaLoadData.CharaAnimType.HalfTime : CharaLoadData.CharaAnimType.InGame));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
			ChrLoadDataMat[2].Add(new CharaLoadDataReferee(CharaLoadDataReferee.BodyType.Long, 1, CharaLoadDataReferee.ColorType.Green, CharaLoadData.CharaAnimType.Referee));
            break;
        }
       
        switch (halfTimeDirect) {
        case 0:
        case 1:
        case 3:
            // マスコット
            ChrLoadDataMat[2].Add(new ChrLdDataMas(halfTime.mascotId[0], (GameMatchModel.match.HalfTimeDemo == 1) ? CharaLoadData.CharaAnimType.HalfTime : CharaLoadData.CharaAnimType.InGame));
            // Both mascots take the half-time animation only when HalfTimeDemo equals 1; mascotId
            // needs at least two entries.
            ChrLoadDataMat[2].Add(new ChrLdDataMas(halfTime.mascotId[1], (GameMatchModel.match.HalfTimeDemo == 1) ? CharaLoadData.CharaAnimType.HalfTime : CharaLoadData.CharaAnimType.InGame));
            break;
        default:
            break;
        }

		// The whole slot-2 list is appended, so when called from AssetBundleChrLoadMatch these
		// entries come ahead of both teams in ChrLoadData.
		ChrLoadData.AddRange(ChrLoadDataMat[2]);
	}

	/// <summary>
	/// Slot 0 serves the own team and slot 1 the enemy; the slot list is rebuilt by
	/// AssetBundlePlayerLoad and then appended to the combined ChrLoadData, so the team order in
	/// ChrLoadData follows the order of calls.
	/// </summary>
	private void LoadTeamPlayers(bool playerTeam, bool usePlCategory = false) { // チームで3種類（1: キーパー, 2: フィールドプレーヤー, 3: コーチ）
		AssetBundlePlayerLoad(playerTeam ? GameMatchModel.matchInfo.playerTeamInfo : GameMatchModel.matchInfo.enemyTeamInfo, playerTeam ? 0 : 1,
			ChrLoadDataMat[playerTeam ? 0 : 1], usePlCategory);

        ChrLoadData.AddRange(ChrLoadDataMat[playerTeam ? 0 : 1]);
	}

	// キャラクターロードデータを閲覧し、必要なアセットバンドルをチェック(試合以外で使用する場合は必要なアセットバンドルは必ずロードしておくこと)
	private void AssetBundleChrLoadMatch(bool usePlCategory, bool isTutorial = false) {

		// The call order here fixes the order of ChrLoadData: init first, then slot-2 staff, then
		// the own team, then the enemy.
		AssetBundleChrLoadInit(usePlCategory);

        LoadReferee();
        LoadTeamPlayers(true, usePlCategory);
        LoadTeamPlayers(false, usePlCategory);

        // 手動ロード
        if (isTutorial
            && GameMatchModel.actionSkills.ContainsKey(TutorialActionSkillNo)
            && !string.IsNullOrEmpty(GameMatchModel.actionSkills[TutorialActionSkillNo].AnimationAssetName)) {
            // In a tutorial whose configured action skill has an animation asset, that override
            // animation is passed as an extra bundle to load with the characters; otherwise null
            // is passed. Both completion callbacks are empty, so nothing here waits for the load
            // to finish.
            var loadAssetInfo = new List<BundleInfoModel.Param>(128);
            loadAssetInfo.Add(AssetBundleManager.Player.GetOverrideAnim(CharaLoadData.CharaAnimType.InGame, GameMatchModel.actionSkills[TutorialActionSkillNo].AnimationAssetName));
            Singleton<ChrModelManager>.I.LoadCollectAppendCached(ChrLoadData, () => {
            }, loadAssetInfo);
        } else {
			Singleton<ChrModelManager>.I.LoadCollectAppendCached(ChrLoadData, () => {
			}, null);
        }
	}

	// 1チーム分のキャラクターロードデータを設定
	private void AssetBundlePlayerLoad(GameMatchTeamInfo teamInfo, int teamNo, List<CharaLoadData> loadData, bool usePlCategory) {

		// Clearing first makes the slot list hold only this call's team, so repeated calls do not
		// pile up entries.
		loadData.Clear();

		for (int i = 0; i < teamInfo.players.Length; i++) {
			PlStatus plStatus = teamInfo.players[i];

			// 不要であればスキップ
			if (plStatus.forceSkipLoad) {
				// A skipped player adds nothing, so once any player is skipped, positions in
				// loadData no longer line up with indices in teamInfo.players.
				continue; // 明示的に省くのが目的なので，continueで大丈夫
			}

			int captMarkNo = 0;
            bool isGK = false;

			// With usePlCategory the player's own isGK flag decides; otherwise only the player
			// whose index equals mGkIndex is treated as keeper.
			if (usePlCategory) {
                // プレイヤーのカテゴリ情報を使用
                isGK = plStatus.isGK;
			} else {
				// キーパーのインデックスを使用（絶対にキーパーのインデックスと合ってない場合trueが入ることはない）
				isGK = (i == teamInfo.mGkIndex);	// キーパーならtrue ※このタイミングで入るのはここだけ
            }
            
            // Animation asset names from the player's action skills are packed from index 0,
            // keeping only skills found in GameMatchModel.actionSkills with a non-empty asset
            // name; animSklCnt counts them, and the array is passed only when at least one was
            // found, otherwise null.
            var animSkillNo = new string[5]; // FPとGKで別れるので,animSkillNoは外へ
            var animSklCnt = 0;
            for (var j = 0; j < plStatus.actionSkillList.Count; j++) {
                if (GameMatchModel.actionSkills.ContainsKey(plStatus.actionSkillList[j]) 
                    && !string.IsNullOrEmpty(GameMatchModel.actionSkills[plStatus.actionSkillList[j]].AnimationAssetName)) {
                    animSkillNo[animSklCnt] = GameMatchModel.actionSkills[plStatus.actionSkillList[j]].AnimationAssetName;
                    ++animSklCnt;
				}
			}

			if (isGK) {
                // mCaptainIndex is compared with i + 1, so it counts from 1: with mCaptainIndex 3
                // the player at index 2 gets the keeper or field captain mark matching the chosen
                // role, and every other player gets 0.
                captMarkNo = (i + 1 == teamInfo.mCaptainIndex) ? plStatus.captainMarkNoGK : 0;
                loadData.Add(new CharaLoadDataGK(plStatus.modelTypeGK, plStatus.modelId, plStatus.uniformIdGK, plStatus.gloveName, plStatus.spikeName, plStatus.uniformNumber, 
                    captMarkNo, false, CharaLoadData.CharaAnimType.InGame, (0 < animSklCnt) ? animSkillNo : null, plStatus.goalAnimation, plStatus.enemyGoalAnimation, headId: 0));
            } else {
                captMarkNo = (i + 1 == teamInfo.mCaptainIndex) ? plStatus.captainMarkNoFP : 0;
                loadData.Add(new CharaLoadDataPlayer(plStatus.modelTypeFP, plStatus.modelId, plStatus.uniformIdFP, plStatus.gloveName, plStatus.spikeName, plStatus.uniformNumber, 
                    captMarkNo, false, CharaLoadData.CharaAnimType.InGame, (0 < animSklCnt) ? animSkillNo : null, plStatus.goalAnimation, plStatus.enemyGoalAnimation, headId: 0));
            }
        }
	}

	// 1チーム分のキャラクターロードデータを設定
	private void AssetBundlePlayerPreLoad(GameMatchTeamInfo teamInfo, List<CharaLoadData> loadData, bool usePlCategory) {

		// Unlike AssetBundlePlayerLoad, this pass ignores forceSkipLoad and adds every player,
		// each with captain mark 0 and no skill or goal animations.
		loadData.Clear();

		for (int i = 0; i < teamInfo.players.Length; i++) {
			PlStatus plStatus = teamInfo.players[i];

			bool isGK = false;

			if (usePlCategory) {
				// プレイヤーのカテゴリ情報を使用
				isGK = plStatus.isGK;
			} else {
				// キーパーのインデックスを使用（絶対にキーパーのインデックスと合ってない場合trueが入ることはない）
				isGK = (i == teamInfo.mGkIndex); // キーパーならtrue ※このタイミングで入るのはここだけ
			}
			
			// The role decides between field player and keeper data, each built from its own model
			// type and uniform id.
			if (!isGK) {
				loadData.Add(new CharaLoadDataPlayer(plStatus.modelTypeFP, plStatus.modelId, plStatus.uniformIdFP, plStatus.gloveName, plStatus.spikeName, plStatus.uniformNumber,
					0, false, CharaLoadData.CharaAnimType.InGame, null, null, null, headId: 0));
			} else {
				loadData.Add(new CharaLoadDataGK(plStatus.modelTypeGK, plStatus.modelId, plStatus.uniformIdGK, plStatus.gloveName, plStatus.spikeName, plStatus.uniformNumber,
					0, false, CharaLoadData.CharaAnimType.InGame, null, null, null, headId: 0));
			}
		}
	}

    private void GameKindInit(System.Action<bool> onComplete){
        var isSuccess = false;

        //ゲーム種類制御
        switch ( GameKind ) {
           case GAME_KIND.GAME_MATCH:         //試合
                // onComplete receives the init routine's success for a match, the listed training
                // kinds and the tutorial; any other kind calls it at once with false.
                GameMatchInit((success) =>{         // 試合の初期設定
                    onComplete(success); // コールバックトリガー
                });      
                break;
           case GAME_KIND.GAME_TRN_00:		// トレーニングメニュー
           case GAME_KIND.GAME_TRN_01:
           case GAME_KIND.GAME_TRN_02:
           case GAME_KIND.GAME_TRN_03:
           case GAME_KIND.GAME_TRN_04:
           case GAME_KIND.GAME_TRN_05:
           case GAME_KIND.GAME_TRN_06:
           case GAME_KIND.GAME_TRN_09:
           case GAME_KIND.GAME_TRN_10:
           case GAME_KIND.GAME_TRN_07:
                GameTrnInit((success)=>{     // トレーニングマッチの初期設定
                    onComplete(success); // コールバックトリガー
                });
                break;
            case GAME_KIND.GAME_TUTORIAL:		// チュートリアル
                GameTutoInit((success) =>{          // チュートリアルの初期設定
                    onComplete(success); // コールバックトリガー
                });   
                break;
            default:
                onComplete(isSuccess); // コールバックトリガー
                break;
        }
    }

    /// <summary>
    /// Game kinds not listed in this switch do nothing on a call.
    /// </summary>
    private void GameKindMove(){
		//ゲーム種類制御
        switch(GameKind){
           case GAME_KIND.GAME_MATCH:         //試合
                GameMatchMove();			// 試合処理
                break;
           case GAME_KIND.GAME_TRN_00:		// トレーニングメニュー
           case GAME_KIND.GAME_TRN_01:
           case GAME_KIND.GAME_TRN_02:
           case GAME_KIND.GAME_TRN_03:
           case GAME_KIND.GAME_TRN_04:
           case GAME_KIND.GAME_TRN_05:
           case GAME_KIND.GAME_TRN_06:
           case GAME_KIND.GAME_TRN_09:
           case GAME_KIND.GAME_TRN_10:
           case GAME_KIND.GAME_TRN_07:
                GameTrnMove();   	        // トレーニング処理
				break;
            case GAME_KIND.GAME_TUTORIAL:		// チュートリアル
                GameTutoMove();	            // チュートリアル処理
                break;
		}		
    }

    private void GameKindDestroy(){
		//ゲーム種類制御
        switch(GameKind){
           case GAME_KIND.GAME_MATCH:         //試合
                GameMatchDestroy();			// 試合終了後処理
                break;
           case GAME_KIND.GAME_TRN_00:		// トレーニングメニュー
           case GAME_KIND.GAME_TRN_01:
           case GAME_KIND.GAME_TRN_02:
           case GAME_KIND.GAME_TRN_03:
           case GAME_KIND.GAME_TRN_04:
           case GAME_KIND.GAME_TRN_05:
           case GAME_KIND.GAME_TRN_06:
           case GAME_KIND.GAME_TRN_09:
           case GAME_KIND.GAME_TRN_10:
           case GAME_KIND.GAME_TRN_07:
                // Training teardown runs the match teardown first and then the training one.
                GameMatchDestroy();
                GameTrnDestroy();			// トレーニング終了後処理
                break;
            case GAME_KIND.GAME_TUTORIAL:		// チュートリアル
                GameTutoDestroy();			// チュートリアル終了後処理
                break;
		}
    }

	//------------------------------------------------
	//  外部からゲームマネージャー情報を取得
	//------------------------------------------------
    // 外部からゲームマネージャー情報を取得（ゲーム管理情報）
    public bool IsGameMgrReady(){               // ゲームマネージャーレディーチェック情報を返す
        return IsReady;
    }

    public GAME_KIND GetGameKind(){             // ゲーム種類を返す
        return GameKind;
    }
    public int GetGameSubKind(){                // ゲーム種類を返す
        return GameSubKind;
    }


	//-----------------外部から情報を取得------------------

	public GameObject GetSceneGameObject() { 		// シーンゲームオブジェクト取得
		return GameMainParent;
	}

    public void GameObjSetSceneClild(GameObject go){
        // Reparents the object under GameMainParent, the root that GetSceneGameObject returns.
        go.transform.SetParent( GameMainParent.transform );    //取締役指定
    }

	/// <summary>
	/// Returns the array itself, so callers share and can change it.
	/// </summary>
	public GameObject[,]		GetGmPlayerGos(){       // プレイヤーゲームオブジェクト取得
		return GmPlayerGos;
	}

	public PlayerScript[,] GetGmPlayerScrs() {    // プレイヤースクリプト取得	
		return GmPlayerScrs;
	}

    // プレイヤー毎のシャドウ生成
    // チーム数ではないので注意
    public ShadowScript CreateShadow(GameObject MasterGo, float size = 1.0f) {
        // Creates one shadow per call, parents it to the scene root and sets it up with MasterGo
        // and size; the returned script can be stored per team and player with SetShadowScr.
        GameObject Go = Instantiate(ShadowPrefab);
            GameObjSetSceneClild(Go);
        ShadowScript ssc = Go.GetComponent<ShadowScript>();
            ssc.Setup(MasterGo, size);

        return ssc;
    }

    public ShadowScript GetShadowScr(int teamNo, int PlNo) {
        // GmPlShdwScrs is indexed by team number first, then player number.
        return GmPlShdwScrs[teamNo,PlNo];
    }

    public void SetShadowScr(int teamNo, int PlNo, ShadowScript shadowScr) {
        GmPlShdwScrs[teamNo,PlNo] = shadowScr;
    }
    
    
    public CameraScript GetCameraScr(){             // カメラスクリプト取得
        return CameraScr;
    }


	public GameObject GetBallGo(){                  // ボールゲームオブジェクト渡し
		return BallGo;
	}
	public BallScript GetBallScr(){                 // ボールスクリプトスクリプト渡し
        return BallScr;
    }

    public bool IsTutorialGame() {      // tureならチュートリアルゲーム
        // Checks only the game kind; a match running in tutorial mode reports false here but true
        // from IsMtcTutoMatch.
        return ((GameKind == GAME_KIND.GAME_TUTORIAL) ? true : false);
    }

    public bool IsMatchGame() {         // tureなら試合ゲーム
        return ((GameKind == GAME_KIND.GAME_MATCH) ? true : false);
    }

    // NONEの場合は（NONEがもし再生モードのゲームで使うようになったら注意）
    public bool IsMtcInReplay() {                  // 試合が再生モードかのチェック
        // Outside a match, replay mode reads as false whatever MtcInReplay holds.
        bool ret = false;
        if( GetGameKind() == GAME_KIND.GAME_MATCH) {
            ret = MtcInReplay;
        }
        return (ret);
    }
    public bool IsMtcAfterKickOff() {              // オフィシャル（笛吹き）の初期化完了チェック
        bool ret = false;
        if( GetGameKind() == GAME_KIND.GAME_MATCH) {
            // Kick-off counts as done at zero or above; a negative value, such as -1, reads as not
            // yet done.
            if(MtcAfterKickOff >= 0f) {
                ret = true;
            }
        }
        return (ret);
    }

    public bool IsMtcTutoMatch() {                  // 試合がチュートリアルかのチェック
        bool ret = false;
        if( GetGameKind() == GAME_KIND.GAME_MATCH) {
            // True only for a match whose mode is TUTO; every other game kind gives false.
            if(MtcMode == MTC_MODE.TUTO){
                ret = true;
            }
        }
        return (ret);
    }

    private void FadeStepSet(float targetAlpha, float inTime, float outTime, Color col) {
		GameObject FadeFilterGo;

        // Any filter found by the name FadeFilterStep is destroyed before a new one is created
        // under that same name, so the next call finds and replaces this one.
        FadeFilterGo = GameObject.Find("FadeFilterStep");
        if( FadeFilterGo != null ) {
            Destroy(FadeFilterGo);
        }

		FadeFilterGo = Instantiate(FadeFilterPrefab);
			FadeFilterGo.name = "FadeFilterStep";
			FadeFilterGo.transform.SetParent( GameMainParent.transform );    //取締役指定
			// FadeFilterScr holds the newest filter; FadeStepIsOutFix, IsFadeIn and FadeStepFadeIn
			// all act on it, so FadeStepSet must run before them.
			FadeFilterScr = FadeFilterGo.GetComponent<FadeFilterScript>();
			FadeFilterScr.SetUpStep(targetAlpha, inTime, outTime, col);
    }
    private bool FadeStepIsOutFix(){
        // True once the filter is no longer fading out.
        return(FadeFilterScr.IsFadeOutNow()?false:true);
    }
    public bool IsFadeIn(){
		// True when the filter alpha is at or below zero.
		return(FadeFilterScr.GetAlpha() <= 0 ? true : false);
    }
    private void FadeStepFadeIn(){
        FadeFilterScr.SetFadeStep();
    }

    public void SysPauseOn() {
		SystemPauseOn = true;
    }

    public void SysBackKeyOn() {
		// The back key also sets the system pause flag.
		SystemPauseOn = true;
		SystemBackKey = true;
    }

    public void PauseBtn() {
        // Toggles PauseOn; the on-screen control is disabled on pause and re-enabled on resume
        // only when PausePuniOkFlag is false. Time scale is not changed here, unlike SetTutoPause.
        if(PauseOn){
            PauseOn = false;
            if(!PausePuniOkFlag) {
                PuniconScr.PuniconEnable();
            }
        } else {
            PauseOn = true;
            if(!PausePuniOkFlag) {
                PuniconScr.PuniconDiable();
            }
        }
    }

    public void SetTutoPause(bool isPause) {
		// Acts only on a change of state: paused to unpaused re-enables the control and restores
		// time scale 1, unpaused to paused sets time scale 0 and disables the control; passing the
		// current value again only stores it.
		bool OldFlag = TutoPauseOn;
		TutoPauseOn = isPause;
		if(OldFlag) {
            if(!isPause) {
                PuniconScr.PuniconEnable();
				Time.timeScale = 1f;
            }
        } else {
            if(isPause) {
				Time.timeScale = 0f;
                PuniconScr.PuniconDiable();
			}
		}
     }

    public void SetPauseOnMoveMode(bool pauseOnMove) {
        PauseOnMove = pauseOnMove;
    }

    public bool IsGamePause() {
        bool ret = false;
        // Either the button pause or the tutorial pause counts as paused.
        if (PauseOn || TutoPauseOn) {
            ret = true;
        }
        return ret;
    }

    public bool IsTutoCamOkPause() {
        return TutoCamOkPause;
    }

	public bool IsTutoMatchPause() { // チュートリアル用ポーズ中か(毎フレーム見ちゃだめ)
		bool ret = false;
		// Only the button pause is checked here; TutoPauseOn is ignored.
		if (PauseOn) {
			ret = true;
		}
		return ret;
	}

    public void ActSklActON(int sklNo, int sklLv, int sklTm, int sklPl) {           // アクションスキルアナウンス→ゲームオブジェクト側で呼び出しのこと

        // A non-negative skill number shows the skill name UI for either team.
        if (0<= sklNo) {
            ActionSkillModel.Param param = ActionSkills.GetValueOrNull(sklNo);
            Set_ActSklNameUI(sklLv, param.Name, sklTm);
        }

        // Only team 0 activations stop the game. Camera switch and time stop happen only when no
        // activation is already active, but the counter rises on every call, so each needs a
        // matching ActSklActOFF for team 0. Example: two overlapping activations leave the counter
        // at 2.
        if (sklTm == 0 ) {
            if(DemoStopActive == false){
                if(!ActSklCameraOff){
                    CameraScr.SetCameraActSkl();
                }
                CameraScr.SetTargetPlayer(sklTm,sklPl);
                Singleton<TimeManager>.I.StopTimeScale();
            }
            DemoStopActive = true;
            DemoStopActiveCtr++;
        }
        
        
        if (0 <= sklNo) {
            // Skill events go into the match result only in a match, and AddEventActSkill also
            // skips replays.
            if(GameKind == (int)GAME_KIND.GAME_MATCH) { 
                AddEventActSkill(sklNo, sklTm, sklPl);
            }  
        }
    }

    public void ActSklActOFF(int sklTm) {           // アクションスキルアナウンス終了
        // Each team-0 end lowers the counter; only when it reaches zero, clamped so it does not
        // stay negative, are time scale and camera restored. With the counter at 2, the first call
        // only lowers it to 1 and the second restores.
        if( sklTm == 0 && DemoStopActive == true ){
            DemoStopActiveCtr--;
            if(DemoStopActiveCtr <= 0){
                DemoStopActiveCtr = 0;
                DemoStopActive = false;
                Singleton<TimeManager>.I.ResetTimeScaleFromStop();
                // When a pause is active, time scale is forced back to 0 after the reset so the
                // pause holds.
                if ( IsGamePause() ) {  //ポーズ中だったら再設定する。
                    Time.timeScale = 0;
                }
                CameraScr.SetAcrSklEnd();
            }
        }
    }

    // ポーズ中に必殺技が中断された場合には、BallController.csから呼出し  
    private void ActSklForceEnd() {
        // Clears the activation state at once whatever the counter holds and removes the skill
        // name UI; it does nothing when no activation is active.
        if( DemoStopActive == true ) {
            DemoStopActive = false;
            DemoStopActiveCtr = 0;
            Singleton<TimeManager>.I.ResetTimeScaleFromStop();
            ActSklNameTime = -1;
            this.Destroy_ActSklNameUI();
        }
    }

    /// <summary>
    /// Nothing is shown when GameUIParent is null. Any current name UI is destroyed first so only
    /// one is tracked; ActSklNameTime is 1.2 while a shown UI exists and -1 after it is erased or
    /// destroyed.
    /// </summary>
    private void Set_ActSklNameUI(int lvl, string name, int teamNo) {
        if (GameUIParent != null) {
            this.Destroy_ActSklNameUI();

            ActSklNameUIGo = Instantiate(ActSklNameUIPrefab);
            ActSklNameUIGo.transform.SetParent(GameUIParent.transform);
            ActSklNameUIScr = this.ActSklNameUIGo.GetComponent<ActSklNameUI>();
            ActSklNameUIScr.SetUp(lvl, name, teamNo, 1.25f);
            ActSklNameTime = 1.2f;
        }
    }

	/// <summary>
	/// Leaves removal of the object to the UI's own Erase and drops both references.
	/// </summary>
	public void Erase_ActSklNameUI() {
		if (ActSklNameUIScr != null) {
			this.ActSklNameUIScr.Erase();
			ActSklNameUIScr = null;
            ActSklNameUIGo = null;
		}
		ActSklNameTime = -1;
	}

	public void ClrActSklNameUIScr() {
		// Only the script reference is dropped; afterwards Destroy_ActSklNameUI will not destroy
		// ActSklNameUIGo, because it checks the script reference.
		ActSklNameUIScr = null;
	}

    public void Destroy_ActSklNameUI() {
        if (ActSklNameUIScr != null) {
            GameObject.Destroy(ActSklNameUIGo);
            ActSklNameUIScr = null;
            ActSklNameUIGo = null;
        }
        ActSklNameTime = -1;
    }



    // キックライン発動
	// angY マイナスで右、プラスで左
	// scaY  Zスケール値
	// scaZ Yスケール値
	// curveOff カーブ無しならtrue（それ以外は状態に併せて引数に入れる）
	public void KickLineOn(PlayerScript plScr, int type, float angY, float scaY, float scaZ, bool curveOff) {
        // Type 0 shows the B line and any other type the R line; the other line is hidden so at
        // most one is visible. The activeSelf checks avoid redundant SetActive calls.
        if (type == 0) {
            KickLineBScr.KicklineSetup(plScr, angY, scaY, scaZ, curveOff);
            if (!KickLineBGo.activeSelf) {
                KickLineBGo.SetActive(true);
            }
            if (KickLineRGo.activeSelf) {
                KickLineRGo.SetActive(false);
            }
        } else {
            KickLineRScr.KicklineSetup(plScr, angY, scaY, scaZ, curveOff);
            if (!KickLineRGo.activeSelf) {
                KickLineRGo.SetActive(true);
            }
            if (KickLineBGo.activeSelf) {
                KickLineBGo.SetActive(false);
            }
        }
    }

    // キックライン解除
    public void KickLineOff() {
        if (KickLineBGo.activeSelf) {
            KickLineBGo.SetActive(false);
        }
        if (KickLineRGo.activeSelf) {
            KickLineRGo.SetActive(false);
        }
    }

    // スキルヒント発動（スキルセットしたらポーズモードで発動する）
    public void SkillHintOn(PlayerScript plScr){
        // Only team 0 gets the hint set up and shown; for any other team the hint object is
        // hidden.
        if(plScr.GetPlayerTm() == 0){
            mSkillTipsScr.SkillHintSetUp(plScr);

            NakamuraKickHint.SetActive(true);
        } else {
            NakamuraKickHint.SetActive(false);
        }
    }

    // スキルヒント解除
    public void SkillHintOff(){
        // The null check lets this run when the hint object is absent.
        if(NakamuraKickHint != null){
            if(NakamuraKickHint.activeSelf){
                NakamuraKickHint.SetActive(false);
            }
        }
    }


    private void AddEventActSkill(int sklNo, int sklTm, int sklPl) {
        // Replays record nothing. Team 0 maps the player slot through T0PlDeckIndexs as the own
        // side; any other team value uses T1PlDeckIndexs as the opponent.
        if (!IsMtcInReplay()) {
            if(sklTm == 0) {
                gameResultData.AddEventSkill(MatchPeriod, MtcPlayGameSec, GameSide.Own, (PlayerIndexNo)T0PlDeckIndexs[sklPl], sklNo);
            } else {
                gameResultData.AddEventSkill(MatchPeriod, MtcPlayGameSec, GameSide.Opponent, (PlayerIndexNo)T1PlDeckIndexs[sklPl], sklNo);
            }
        }
    }

    public int GetTechPtsPlIndexNo(int plNo) {                  // 絶技ポイント獲得時にプレイヤーNoの取得
        // Only the team-0 deck index table is read.
        return (T0PlDeckIndexs[plNo]);
    }

	public void SetTectPtsCallBack(techPtsCallBack cb) {
		TechPtsCallBack = cb;
	}

	public GameTechPtsData GetTechPtsData(PLPTS playPoint, int cmbCtr = 1) {
        // The same TechPtsData object is reset and returned on every call, so a returned reference
        // is overwritten by the next call; id -1 is the reset value.
        TechPtsData.id = -1;

        int plyPnt = (int)playPoint;
        int point  = 0;
        string moveName = null;

        if (GameMatchModel.playPoints.ContainsKey(plyPnt)) {

            switch (GameKind) {
                case GAME_KIND.GAME_MATCH:
                    // In a match, isLeague picks league or match points. For combo types 3 to 7,
                    // cmbCtr is used as an action skill number and that skill's name and point
                    // value replace the table's; types 6 and 7 append a fixed text to the skill
                    // name.
                    point = GameMatchModel.isLeague ? GameMatchModel.playPoints[plyPnt].LeaguePt : GameMatchModel.playPoints[plyPnt].MatchPt;

                    if (point != 0) {
                        if(GameMatchModel.playPoints[plyPnt].Combo == 3) {
                            var paramCombo = ActionSkills.GetValueOrNull(cmbCtr);
                            moveName = paramCombo.Name;
                            point = paramCombo.Point;
                        } else if (GameMatchModel.playPoints[plyPnt].Combo == 4) {
                            var paramExec = ActionSkills.GetValueOrNull(cmbCtr);

                            moveName = paramExec.Name;
                            point = paramExec.OnExecutePoint;
                        } else if (GameMatchModel.playPoints[plyPnt].Combo == 5) {
                            var paramSucc = ActionSkills.GetValueOrNull(cmbCtr);

                            moveName = paramSucc.Name;
                            point = paramSucc.OnSuccessPoint;
                        } else if (GameMatchModel.playPoints[plyPnt].Combo == 6) {
                            var paramToGoal = ActionSkills.GetValueOrNull(cmbCtr);

                            moveName = paramToGoal.Name + "からのゴール";
							point = paramToGoal.ToGoalPoint;
						} else if (GameMatchModel.playPoints[plyPnt].Combo == 7) {
							var paramInGoal = ActionSkills.GetValueOrNull(cmbCtr);
                            moveName = paramInGoal.Name + "成功";
							point = paramInGoal.InGoalPoint;
                        }   

                    }
                    break;
                case GAME_KIND.GAME_TRN_00: // トレーニング
                case GAME_KIND.GAME_TRN_01:
                case GAME_KIND.GAME_TRN_02:
                case GAME_KIND.GAME_TRN_03:
                case GAME_KIND.GAME_TRN_04:
                case GAME_KIND.GAME_TRN_05:
                case GAME_KIND.GAME_TRN_06:
                case GAME_KIND.GAME_TRN_09:
                case GAME_KIND.GAME_TRN_10:
                case GAME_KIND.GAME_TRN_07:
                    // In training the point column is picked by the quest's training type; a type
                    // not listed leaves point at 0.
                    var TretType = (QuestTrainingSetModel.TrainingType)GameMatchModel.training.questTrainingSet.TrainingType;
                    switch (TretType) {
                        case QuestTrainingSetModel.TrainingType.PassTwoPerson:
                            point = GameMatchModel.playPoints[plyPnt].TreKickPt;
                            break;
                        case QuestTrainingSetModel.TrainingType.ShootKickTarget:
                            point = GameMatchModel.playPoints[plyPnt].TreKickTargetPt;
                            break;
                        case QuestTrainingSetModel.TrainingType.SpeedDribble:
                            point = GameMatchModel.playPoints[plyPnt].TreDribblePt;
                            break;
                        case QuestTrainingSetModel.TrainingType.PKChallenge:
                            point = GameMatchModel.playPoints[plyPnt].TrePk;
                            break;
                        case QuestTrainingSetModel.TrainingType.Formation3:
                            point = GameMatchModel.playPoints[plyPnt].Tre3vs3Pt;
                            break;
                        case QuestTrainingSetModel.TrainingType.PassFourVsOne:
                            point = GameMatchModel.playPoints[plyPnt].TrePassPt;
                            break;
                       case QuestTrainingSetModel.TrainingType.VolleyKickTarget:
                            point = GameMatchModel.playPoints[plyPnt].TreValleyPt;
                            break;
                        case QuestTrainingSetModel.TrainingType.DefenseTackle:
                            point = GameMatchModel.playPoints[plyPnt].TreTacklePt;
                            break;
                        case QuestTrainingSetModel.TrainingType.NewKickTarget:
                            point = GameMatchModel.playPoints[plyPnt].TreBallKickTargetPt;
                            break;
                        case QuestTrainingSetModel.TrainingType.RelayDribble:
                        case QuestTrainingSetModel.TrainingType.RelayAreaDribble:
                            point = GameMatchModel.playPoints[plyPnt].TreRelayDribblePt;
                            break;
                        case QuestTrainingSetModel.TrainingType.MovingKickTarget:
                            point = GameMatchModel.playPoints[plyPnt].TreKickTargetPt;
                            break;
                        case QuestTrainingSetModel.TrainingType.BaseballPinball:
                            point = GameMatchModel.playPoints[plyPnt].BaseballPt;
                            break;
                        default:
                            break;
                    }
                break;
            }

            // A zero point, a missing key or a game kind not handled above yields null. Table
            // entries get their added point from CalcTechPoint with the given counter;
            // skill-derived entries use the point as is, with counter 1.
            if (point != 0) {
                if (moveName == null) {
                    TechPtsData.id       = plyPnt;
                    TechPtsData.cmbType  = GameMatchModel.playPoints[plyPnt].Combo;
                    TechPtsData.cmbCtr   = cmbCtr;

                    TechPtsData.point    = point;
                    TechPtsData.addPoint = CalcTechPoint(point, TechPtsData.cmbType, cmbCtr);
                    TechPtsData.name     = GameMatchModel.playPoints[plyPnt].Name;

                } else {
                    TechPtsData.id       = plyPnt;
                    TechPtsData.cmbType  = GameMatchModel.playPoints[plyPnt].Combo;
                    TechPtsData.cmbCtr   = 1;

                    TechPtsData.point    = point;
                    TechPtsData.addPoint = point; 
                    TechPtsData.name     = moveName;
                }
                
                return TechPtsData;
            }
           
        } 

        return null;
    }


    // 加算ポイント演算
    private int CalcTechPoint(int pts, int cmbType, int cmbCtr) {

        // Combo type 1 multiplies by the counter, type 2 yields 0, and any other type returns the
        // points unchanged. Example: 50 points, type 1, counter 3 gives 150.
        int ret = 0;

        switch (cmbType) {
            default:
                ret = pts;
                break;
            case 1: // 成功毎x回数
                ret = pts * cmbCtr;
                break;
            case 2: // キープポイント（基本は使わない）
                break;
        }
        return ret;
    }


    // 絶技イベントリストにデータを追加
    public int AddEventTechPts(int teamNo, PLPTS playPoint, int cmbCtr = 1, int plIndexNo = 0) {

        GameTechPtsData techPtsData = null;
        int addPts = 0;

        // Only team 0 outside replays scores; otherwise 0 is returned and nothing is recorded or
        // called back.
        if (teamNo == 0) {
            if (!IsMtcInReplay()) {
                techPtsData = GetTechPtsData(playPoint, cmbCtr);

                if (techPtsData != null) {
                    int eventSec = 0;

					 // The added point value is what goes in as the last argument of
					 // AddEventPlayPts.
					 eventSec = techPtsData.addPoint;

                    gameResultData.AddEventPlayPts(playPoint, techPtsData.cmbType, cmbCtr, plIndexNo, eventSec);
                    addPts = techPtsData.addPoint;

					// The callback is optional and receives the shared TechPtsData object.
					if (TechPtsCallBack != null) {
						TechPtsCallBack(techPtsData);
					}
				}
            }
        }

        return addPts;
    }


    // SuccessCkTypeをハッシュから取得
    public int GetActSklSuccessCkType(int sklNo) {

        // These getters each read one field from the ActionSkills entry for sklNo.
        var param = ActionSkills.GetValueOrNull(sklNo);

        return (param.SkillSuccessCkType);
    }

    public float GetActSklComboTime(int sklNo) {
        var param = ActionSkills.GetValueOrNull(sklNo);

        return (param.ComboSecond);
    }

    public float GetActSklSklScSecond(int sklNo) {
        var param = ActionSkills.GetValueOrNull(sklNo);

        return (param.SkillSuccessSecond);
    }

    public float GetActSklToGoalSecond(int sklNo) {
        var param = ActionSkills.GetValueOrNull(sklNo);

        return (param.ToGoalSecond);
    }
}
