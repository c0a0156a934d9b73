/*
 * Shared training-screen behaviour inside the game manager: timed on-screen captions, combo
 * counting, technique points, the hint and speech-bubble steps, and per-category classes that pick
 * a training object by pattern. Most caption helpers choose a ModelUIManager model type from a
 * number and start the PlayTelop coroutine on gameMgr. That coroutine shows the model and any
 * effects that telopEffects links to it, waits the time getTelopDelay gives, optionally waits for
 * a fade, hides both, then runs the callback. Combo counters in mWorkContinueSuccessCount and
 * mContinueSuccessCount drive comboUI, which GameInit must create before any combo or UI call.
 */
using UnityEngine;

using Soccer.Common;

using Training;
using Training.UI;









public partial class GameManagerScript : Singleton<GameManagerScript> {
	/// <summary>
	/// トレーニング画面共通処理
	/// </summary>
	private abstract partial class TrainingModule : TrainingBase
	{
		/// <summary>
		/// [NOTE] フェーズ
		/// </summary>
		protected enum PHASE
		{
			/// <summary>
			/// Of these phases, this file only moves from the hint step to FUKIDASHI (GameHint) and
			/// from FUKIDASHI to OPENING (GameFukidashi), both through SetPhase.
			/// </summary>
			INIT,
			START,
			HINT,
			FUKIDASHI,
			OPENING,
			PLAY,
			REQ_RESULT,
			REQ_RETIRE,
			REQ_TUTORIAL_RESULT,
			RESULT,
			FINISH,
			FINISH_QUEST,
		};

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/野球テロップ
		/// </summary>
		/// <param name="resultBatter">成功時に呼ぶ</param>
		protected virtual void PlayTelopBaseball(int resultBatter, System.Action callback, bool fade_out = true, bool isPlaySe = true)
		{
			// Hit1 stays the model for any value outside 1 to 10, so resultBatter 0 or 11 still
			// plays the single-hit caption. The callback runs once, after the caption is hidden.
			ModelUIManager.ModelType type = ModelUIManager.ModelType.Baseball_Hit1;

			switch (resultBatter)
			{
			case 1:	// 単打1（青音符が1枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Hit1;
				break;
			case 2:	// 単打2（青音符が2枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Hit2;
				break;
			case 3:	// 二塁打（青音符が3枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Hit3;
				break;
			case 4:	// ホームラン1
				type = ModelUIManager.ModelType.Baseball_Hr1;
				break;
			case 5:	// ホームラン2
				type = ModelUIManager.ModelType.Baseball_Hr2;
				break;
			case 6:	// ホームラン3
				type = ModelUIManager.ModelType.Baseball_Hr3;
				break;
			case 7:	// ホームラン4
				type = ModelUIManager.ModelType.Baseball_Hr4;
				break;
			case 8:	// 見逃し出力1（赤音符が1枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Out1;
				break;
			case 9:	// 見逃し出力2（赤音符が2枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Out2;
				break;
			case 10:	// 見逃し出力3（赤音符が3枚飛ぶ）
				type = ModelUIManager.ModelType.Baseball_Out3;
				break;
			}

			// fade_out defaults to true here, so PlayTelop waits for the fade to report done
			// before hiding the caption and running the callback.
			gameMgr.StartCoroutine(PlayTelop(type, fade_out, callback));
		}

		protected virtual void PlayTelopBaseballScore(int score, System.Action callback)
		{
			// The jingle and sound play on every call, even when score is outside 1 to 9 and only
			// the flash is shown.
			Singleton<SoundUtil>.I.CallJingle("jingle_106", null);
			Singleton<SoundUtil>.I.CallSound("se_adc_201");
			// The flash is hidden first so that a flash left from the previous score is cleared
			// before the new one starts below.
			Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_ScoreFlash, 0);

			switch( score )
			{
			case 1:
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score01, false, callback));
				break;
			case 2:
				// Each score n from 2 to 9 hides the caption for step n-1 before showing its own;
				// for score 3, Score12 is hidden and Score23 is shown. Every score caption and the
				// flash last 5.0 seconds in getTelopDelay.
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score01, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score12, false, callback));
				break;
			case 3:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score12, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score23, false, callback));
				break;
			case 4:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score23, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score34, false, callback));
				break;
			case 5:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score34, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score45, false, callback));
				break;
			case 6:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score45, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score56, false, callback));
				break;
			case 7:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score56, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score67, false, callback));
				break;
			case 8:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score67, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score78, false, callback));
				break;
			case 9:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Baseball_Score78, 0);
				gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_Score89, false, callback));
				break;
			}
			// For scores 1 to 9 the callback runs once, after the score caption; for any other
			// score it runs once, after the flash only.
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Baseball_ScoreFlash, false, (score >= 1 && score <= 9) ? null : callback));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/トレーニング終了演出
		/// </summary>
		protected void PlayTelopTrainingComp(System.Action callback, bool fade_out = false)
		{
			// The caption is placed at offset (0, 9) for both model and effects, and stays for 4.0
			// seconds before the optional fade and hide.
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.TrainingComp, fade_out, callback, 0f, 9f));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/応援のSE
		/// </summary>
		protected void PlayCheerSe()
		{
			string [] se_name = new string[]{
				"se_adc_016",
				"se_adc_201",
				"se_adc_202",
				"se_adc_206",
				"se_adc_207",
				"se_adc_208",
				"se_adc_209",
			};

			// The integer Random.Range excludes its upper bound, so idx is 0 to 6 and every one of
			// the seven sounds can be chosen.
			int idx = UnityEngine.Random.Range( 0, se_name.Length );
			Singleton<SoundUtil>.I.CallSound(se_name[ idx ]);
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/残り時間のテロップ
		/// </summary>
		/// <param name="sec">Sec.</param>
		public void PlayTelopNokori(int sec, System.Action callback)
		{
			// se records whether a caption was started: it stays true for 0 to 10 and 30 and
			// becomes false for any other value, such as 15 or -1.
			bool se = true;

			switch (sec)
			{
			default: se = false; break;
			// StartCoroutine runs PlayTelop up to its first yield at once, so the caption is
			// already requested when the time sound plays below. Captions 0 to 10 last 1.0 second;
			// 30 lasts 1.5.
			case  0: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori0s, false, callback)); break;
			case  1: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori1s, false, callback)); break;
			case  2: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori2s, false, callback)); break;
			case  3: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori3s, false, callback)); break;
			case  4: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori4s, false, callback)); break;
			case  5: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori5s, false, callback)); break;
			case  6: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori6s, false, callback)); break;
			case  7: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori7s, false, callback)); break;
			case  8: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori8s, false, callback)); break;
			case  9: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori9s, false, callback)); break;
			case 10: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori10s, false, callback)); break;
			case 30: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.Nokori30s, false, callback)); break;
			}

			// The time sound is tied to se, so values with no caption play no sound either.
			if (se) Singleton<SoundUtil>.I.CallSysSE_TrainingDispTime();
			// The callback runs here at once only when no caption was started; for 0 to 10 and 30
			// PlayTelop runs it once after the caption ends.
			if (!se && callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/もう一回テロップ
		/// </summary>
		protected void PlayTelopTryAgain(System.Action callback)
		{
			// タッチの応答音
			Singleton<SoundUtil>.I.CallSysSE_TouchLine();
	
			// The touch sound plays before the 1.4-second caption starts.
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.TryAgain, false, callback));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/次にチャレンジテロップ
		/// </summary>
		protected void PlayTelopNextChallenge(System.Action callback)
		{
			// Shown for 1.5 seconds, then hidden and the callback runs.
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.NextChallenge, false, callback));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/獲得スコアテロップ
		/// </summary>
		public void PlayTelopGetScore(int score, System.Action callback)
		{
			// Scores 1 to 5 each show a 1.5-second caption; the callback runs after it is hidden.
			switch (score)
			{
			case 1: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ScoreGet1, false, callback)); break;
			case 2: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ScoreGet2, false, callback)); break;
			case 3: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ScoreGet3, false, callback)); break;
			case 4: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ScoreGet4, false, callback)); break;
			case 5: gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ScoreGet5, false, callback)); break;
			default: 
				if (null != callback)
				{
					// With no caption for this score, the callback runs before this method
					// returns, so callers must not assume it runs on a later frame.
					callback();
				}
				break;
			}
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/キックオフのテロップ
		/// </summary>
		protected void PlayTelopKickOff(System.Action callback)
		{
			// Two independent coroutines: the sound fires 0.5 seconds in while the caption runs
			// for its own display time, and only the caption coroutine runs the callback.
			gameMgr.StartCoroutine(SoundKickOff());
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.KickOff, false, callback));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/キックオフのテロップ 0.5秒後にSE
		/// </summary>
		private System.Collections.IEnumerator SoundKickOff()
		{
			yield return new WaitForSeconds(0.5f);
			// If the manager stops its coroutines inside the first half second, this sound never
			// plays.
			Singleton<SoundUtil>.I.CallSysSE_KickOff();
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/スローインのテロップ
		/// </summary>
		protected void PlayTelopThrowIn(System.Action callback)
		{
			// Unlike the kick-off, the same sound plays at once here, with no delay.
			Singleton<SoundUtil>.I.CallSysSE_KickOff();
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.ThrowIn, false, callback));
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/ランクアップテロップ
		/// </summary>
		protected void PlayTelopRankUp(System.Action callback)
		{
			// Shown for 1.5 seconds, then hidden and the callback runs.
			gameMgr.StartCoroutine(PlayTelop(ModelUIManager.ModelType.RankUp, false, callback));
		}

		/// <summary>
		/// [NOTE]テロップ表示
		/// </summary>
		protected void ShowTelop(ModelUIManager.ModelType type)
		{
			// No timer is started: the caption and its linked effects stay up until HideTelop is
			// called with the same type.
			Singleton<ModelUIManager>.I.RequestShow(type);

			// エフェクトも表示
			if (telopEffects.ContainsKey(type))
			{
				// telopEffects maps a caption type to the effect types that go with it; types with
				// no entry show only the model.
				foreach (var effectType in telopEffects[type])
				{
					Singleton<EffectUIManager>.I.RequestShow(effectType);
				}
			}
		}


		/// <summary>
		/// [NOTE]テロップ非表示
		/// </summary>
		protected void HideTelop(ModelUIManager.ModelType type)
		{
			// Hides with the same 0 argument PlayTelop uses, and clears the same linked effects
			// ShowTelop showed.
			Singleton<ModelUIManager>.I.RequestHide(type, 0);

			// エフェクトも消去
			if (telopEffects.ContainsKey(type))
			{
				foreach (var effectType in telopEffects[type])
				{
					Singleton<EffectUIManager>.I.RequestHide(effectType, 0);
				}
			}
		}

		/// <summary>
		/// [NOTE]GameManagerScript/TrainingModule/表示から消去までのコルーチン
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="fade_out">フェードをかけるか</param>
		/// <param name="callback">コール元の処理</param>
		private System.Collections.IEnumerator PlayTelop(ModelUIManager.ModelType type, bool fade_out, System.Action callback, float posx = 0.0f, float posy = 0.0f)
		{
			// posx and posy go to both the model and its effects, so linked effects keep the
			// caption's offset.
			Singleton<ModelUIManager>.I.RequestShow(type, posx, posy);

			// エフェクトも表示
			if (telopEffects.ContainsKey(type))
			{
				foreach (var effectType in telopEffects[type])
				{
					Singleton<EffectUIManager>.I.RequestShow(effectType, posx, posy);
				}
			}

			// [NOTE] テロップの表示時間
			float delay = getTelopDelay(type);
			// Counts down real frame time; yield return true only waits one frame. At 60 fps a
			// 1.5-second caption takes about 90 frames.
			while (delay > 0.0f)
			{
				delay -= Time.deltaTime;
				yield return true;
			}

			// フェードで消去
			if (fade_out)
			{
				// FADE_TIME is used for both fade in and fade out; the loop below waits until
				// FadeStepIsOutFix reports true before anything is hidden.
				gameMgr.FadeStepSet(1.0f, FADE_TIME,  FADE_TIME, Color.black);
				while (!gameMgr.FadeStepIsOutFix())
				{
					yield return true;
				}
			}
			// The model and effects are hidden before the callback, so a callback that shows a new
			// caption does not overlap this one.
			Singleton<ModelUIManager>.I.RequestHide(type, 0);

			// エフェクトも消去
			if (telopEffects.ContainsKey(type))
			{
				foreach (var effectType in telopEffects[type])
				{
					Singleton<EffectUIManager>.I.RequestHide(effectType, 0);
				}
			}

			// [NOTE] 完了
			if (null != callback)
			{
				// Runs once, on the frame the caption ends, not when it is shown.
				callback();
			}
		}

		/// <summary>
		/// [NOTE]コルーチンで消す時の時間設定
		/// </summary>
		/// <returns>The telop delay.</returns>
		/// <param name="type">Type.</param>
		private float getTelopDelay(ModelUIManager.ModelType type)
		{
			// Returns seconds for PlayTelop's countdown. Types not listed, such as
			// Baseball_Playball's neighbours that have no case, fall to the 1.0-second default.
			float val = 0.0f;
			switch (type)
			{
			// トレーニング開始
			case ModelUIManager.ModelType.TrainingStart:
				// START_MUI_DISP_TIME is a shared constant, so the start caption follows it rather
				// than a literal here.
				val = START_MUI_DISP_TIME;
				break;
			// トレーニング完了
			case ModelUIManager.ModelType.TrainingComp:
				val = 4.0f;
				break;
			// トレーニング失敗
			case ModelUIManager.ModelType.TrainingMiss:
				val = 3.0f;
				break;
			// ミス
			case ModelUIManager.ModelType.Miss:
				val = 1.5f;
				break;
			// 2人抜き以上
			case ModelUIManager.ModelType.Nuki2:
			case ModelUIManager.ModelType.Nuki3:
			case ModelUIManager.ModelType.Nuki4:
				val = 1.5f;
				break;
			// セーブ成功
			case ModelUIManager.ModelType.Success:
				val = 1.5f;
				break;
			// のこり何秒
			case ModelUIManager.ModelType.Nokori0s:
			case ModelUIManager.ModelType.Nokori1s:
			case ModelUIManager.ModelType.Nokori2s:
			case ModelUIManager.ModelType.Nokori3s:
			case ModelUIManager.ModelType.Nokori4s:
			case ModelUIManager.ModelType.Nokori5s:
			case ModelUIManager.ModelType.Nokori6s:
			case ModelUIManager.ModelType.Nokori7s:
			case ModelUIManager.ModelType.Nokori8s:
			case ModelUIManager.ModelType.Nokori9s:
			case ModelUIManager.ModelType.Nokori10s:
				// Every countdown caption from 0 to 10 seconds uses the same 1.0 seconds; 30
				// seconds is listed apart at 1.5.
				val = 1.0f;
				break;
			// のこり30秒
			case ModelUIManager.ModelType.Nokori30s:
				val = 1.5f;
				break;
			// もう一回チャレンジしよう
			case ModelUIManager.ModelType.TryAgain:
				val = 1.4f;
				break;
			// 次はチャレンジしよう
			case ModelUIManager.ModelType.NextChallenge:
				val = 1.5f;
				break;
			// N点獲得
			case ModelUIManager.ModelType.ScoreGet1:
			case ModelUIManager.ModelType.ScoreGet2:
			case ModelUIManager.ModelType.ScoreGet3:
			case ModelUIManager.ModelType.ScoreGet4:
			case ModelUIManager.ModelType.ScoreGet5:
				val = 1.5f;
				break;
			case ModelUIManager.ModelType.KickOff:
				// Kick-off and throw-in share one constant, so changing it changes both caption
				// times.
				val = MTC_START_KICKOFF_MUI_DISP_TIME;
				break;
			case ModelUIManager.ModelType.ThrowIn:
				val = MTC_START_KICKOFF_MUI_DISP_TIME;
				break;
			// ランクアップ
			case ModelUIManager.ModelType.RankUp:
				val = 1.5f;
				break;
			// GOLミニ
			case ModelUIManager.ModelType.GoalMini:
				val = 3.0f;
				break;

			// 野球プレーボール
			case ModelUIManager.ModelType.Baseball_Playball:
				val = 2.0f;
				break;
			// 野球単打
			case ModelUIManager.ModelType.Baseball_Hit1:
			case ModelUIManager.ModelType.Baseball_Hit2:
			case ModelUIManager.ModelType.Baseball_Hit3:
				val = 3.0f;
				break;
			// 野球ホームラン1
			case ModelUIManager.ModelType.Baseball_Hr1:
				val = 3.0f;
				break;
			// 野球ホームラン2
			case ModelUIManager.ModelType.Baseball_Hr2:
				// The home-run captions grow by half a second per level: Hr1 3.0, Hr2 3.5, Hr3
				// 4.0, Hr4 4.5.
				val = 3.5f;
				break;
			// 野球ホームラン3
			case ModelUIManager.ModelType.Baseball_Hr3:
				val = 4.0f;
				break;
			// 野球ホームラン4
			case ModelUIManager.ModelType.Baseball_Hr4:
				val = 4.5f;
				break;
			// 野球アウト
			case ModelUIManager.ModelType.Baseball_Out1:
			case ModelUIManager.ModelType.Baseball_Out2:
			case ModelUIManager.ModelType.Baseball_Out3:
				val = 1.5f;
				break;

			// 野球終了
			case ModelUIManager.ModelType.Baseball_Gameset:
				val = 1.5f;
				break;

			// 野球得点
			case ModelUIManager.ModelType.Baseball_Score01:
			case ModelUIManager.ModelType.Baseball_Score12:
			case ModelUIManager.ModelType.Baseball_Score23:
			case ModelUIManager.ModelType.Baseball_Score34:
			case ModelUIManager.ModelType.Baseball_Score45:
			case ModelUIManager.ModelType.Baseball_Score56:
			case ModelUIManager.ModelType.Baseball_Score67:
			case ModelUIManager.ModelType.Baseball_Score78:
			case ModelUIManager.ModelType.Baseball_Score89:
			case ModelUIManager.ModelType.Baseball_ScoreFlash:
				// All score captions and the flash share 5.0 seconds, so a score caption and the
				// flash started together end on about the same frame.
				val = 5.0f;
				break;
			// それ以外
			default:
				val = 1.0f;
				break;
			}
			return val;
		}

		// [NOTE]GameManagerScript/TrainingModule/時間のカウントをできるようにするコルーチン
		protected void PlayWaitTime(System.Action callback, float waitTime)
		{
			// Started on gameMgr, so the wait ends early if that object's coroutines are stopped.
			gameMgr.StartCoroutine(WaitTime(callback, waitTime));
		}

		public System.Collections.IEnumerator WaitTime(System.Action callback, float waitTime)
		{
			// WaitForSeconds counts scaled game time, so a time scale of 0 holds the callback
			// back.
			yield return new WaitForSeconds(waitTime);
			// [NOTE] 完了
			if (null != callback)
			{
				callback();
			}
		}

		// [NOTE]GameManagerScript/TrainingModule/フェードをできるようにするコルーチン
		protected void PlayFadeOut(System.Action callback, float inTime = 0.2f, float outTime = 0.2f)
		{
			// Defaults give a 0.2-second fade in and out to black.
			gameMgr.StartCoroutine(FadeOut(callback, inTime, outTime));
		}

		public System.Collections.IEnumerator FadeOut(System.Action callback, float inTime = 0.2f, float outTime = 0.2f)
		{
			// Only starts the fade and waits for it; nothing is hidden, and the callback runs once
			// after FadeStepIsOutFix reports true.
			gameMgr.FadeStepSet(1.0f, inTime, outTime, Color.black);
			while (!gameMgr.FadeStepIsOutFix())
			{
				yield return true;
			}
			// [NOTE] 完了
			if (null != callback)
			{
				callback();
			}
		}

		/// <summary>
		/// プレイヤー取得
		/// </summary>
		protected PlayerScript GetPlayerScr(int team, int idx)
		{
			// idx counts only filled slots. With slots [A, empty, B], idx 1 returns B, skipping
			// the empty slot; null is returned when the team has fewer filled slots than idx + 1.
			int count = 0;
			for (int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
			{
				// Unity's bool test on an object is also false for a destroyed object, so
				// destroyed players are skipped like empty slots.
				if ( gameMgr.GmPlayerScrs[team, i] )
				{
					if ( count == idx )
					{
						return gameMgr.GmPlayerScrs[team, i];
					}
					count++;
				}
			}
			return null;
		}

		/// <summary>
		/// 条件を満たしているか
		/// </summary>
		protected bool isFinishCondition
		{
			get{
				// Reads the last result stored on the condition object; it does not run Check.
				return gameMgr.trainingCondition.isFinish;
			}
		}

		/// <summary>
		/// 条件のチェック
		/// </summary>
		protected virtual void CheckCondition()
		{
			// タイマー表示停止中
			if (mIsOutputPauseTimer)
			{
				// Either pause flag skips the check, so the time limit cannot end the training
				// while a timer is paused.
				return;
			}

			// タイマー停止中
			if (mIsPauseTimer)
			{
				return;
			}

			// The condition is checked against trainingOutputParam, which holds the running scores
			// and success and failure counts.
			if ( gameMgr.trainingCondition.Check(gameMgr.trainingOutputParam) )
			{
				// コントローラー入力不可
				DisableInput();

				// [NOTE]制限時間がきたらアラートを出す
				PlayTimeUp(() => {
					// TimeupEnd runs only after PlayTimeUp calls back.
					TimeupEnd();
				});
			}
		}

		/// <summary>
		/// 連続成功回数を追加
		/// </summary>
		protected virtual void AddContinueSuccessCount()
		{
			// mWorkContinueSuccessCount is the current streak; mContinueSuccessCount holds the
			// best streak seen.
			mWorkContinueSuccessCount++;
			if ( isShowCombo)
			{
				// The UI is given the streak minus one: the first success shows 0, the third shows
				// 2.
				comboUI.SetCombo( (mWorkContinueSuccessCount - 1), UIComp_TrnAdditional.AnimType.UP );
			}
			if (mWorkContinueSuccessCount > mContinueSuccessCount)
			{
				// The best streak only rises here; with a best of 4, a current streak of 5 sets it
				// to 5 and the max display to 4.
				mContinueSuccessCount = mWorkContinueSuccessCount;
				if ( isShowMaxCombo)
				{
					comboUI.SetMaxCombo( (mContinueSuccessCount - 1) );
				}
			}
		}

		/// <summary>
		/// 連続成功回数を０にする
		/// </summary>
		protected void ResetContinueSuccessCount()
		{
			if ( isShowCombo)
			{
				// The display animates down to 0 before the field is cleared; the best streak is
				// kept.
				comboUI.SetCombo( 0, UIComp_TrnAdditional.AnimType.DOWN );
			}
			mWorkContinueSuccessCount = 0;
		}

		/// <summary>
		/// 処理中の連続成功回数を取得する
		/// </summary>
		protected int GetContinueSuccessCount()
		{
			return mWorkContinueSuccessCount;
		}

		/// <summary>
		/// ポイントエフェクトをクリア
		/// </summary>
		protected void ClearPointEffect()
		{
			// Unlike SetPointEffectScale, this calls the manager without a null check.
			mPointEffectManager.Clear();
		}

		protected void SetPointEffectScale(bool change, float scaleValue)
		{
			if (mPointEffectManager != null)
			{
				// Does nothing when no point effect manager is assigned.
				mPointEffectManager.SetScaleChange(change, scaleValue);
			}
		}

		/// <summary>
		/// ポイントエフェクトを作成
		/// </summary>
		public void CreateMainPointEffect(
			Transform view_trs
			, int point
			, int count = 0
			, PointEffectManager.PointType pointType = PointEffectManager.PointType.NORMAL
			, float receiptTime = 0.5f
			, bool playBonusSe = false
			, bool playComboSe = false)
		{
			// Passes both the transform's current position and the transform itself; the Vector3
			// overload passes null for the transform.
			mPointEffectManager.RegistEffect(view_trs.position, view_trs, point, count, pointType, receiptTime, playBonusSe, playComboSe);
		}
		public void CreateMainPointEffect(
			Vector3 view_pos
			, int point
			, int count = 0
			, PointEffectManager.PointType pointType = PointEffectManager.PointType.NORMAL
			, float receiptTime = 0.5f
			, bool playBonusSe = false
			, bool playComboSe = false)
		{
			mPointEffectManager.RegistEffect(view_pos, null, point, count, pointType, receiptTime, playBonusSe, playComboSe);
		}

		/// <summary>
		/// 技術ポイントを計算
		/// </summary>
		public int CalcTechPoint(int pts, int cmbType, int cmbCtr)
		{
			int addPoint = 0;

			switch (cmbType)
			{
			case 0:// 普通
			default:
				// Type 0 and any unlisted type give the base points unchanged.
				addPoint = pts;
				break;
			case 1:// 倍加算
			case 2:// 乗算
				// Types 1 and 2 both multiply by the counter: pts 10 with cmbCtr 3 gives 30, and
				// cmbCtr 0 gives 0.
				addPoint = (pts * cmbCtr);
				break;
			}

			return addPoint;
		}


		/// <summary>
		/// イベント　プレイポイントをセットアップ
		/// </summary>
		public int addPlayPts(PLPTS plpts, int count)
		{
			GameTechPtsData ptsData = gameMgr.GetTechPtsData(plpts, (int)OPT.EVENT);
			// Points come from the event table entry for plpts and are scaled by count through
			// CalcTechPoint.
			int addPoint = CalcTechPoint(ptsData.point, ptsData.cmbType, count);
			int pts = 0;

			// ポイント表示用
			pts = addPoint;
			// RESULTデータとして結果を残しておく
			gameMgr.gameResultData.AddEventPlayPts((PLPTS)ptsData.id, ptsData.cmbType, count, (int)SIDE.NONE, pts);

			// The value returned is the same one recorded in the result data, with the entry's own
			// id and combo type and no side.
			return addPoint;
		}

		/// <summary>
		/// 技術ポイントを取得
		/// </summary>
		public int GetTechnicalPoint(PLPTS playPoint)
		{
			GameTechPtsData data = gameMgr.GetTechPtsData(playPoint, (int)OPT.EVENT);
			// Returns the table's base points, with no combo scaling and nothing recorded.
			return data.point;
		}

		/// <summary>
		/// 技術ポイントを加算
		/// </summary>
		public int AddTechnicalPoint(PLPTS playPoint)
		{
			// Returns whatever gameMgr reports after adding the technique points for the event.
			return gameMgr.AddEventTechPts((int)OPT.TECH, playPoint, (int)OPT.EVENT, (int)SIDE.NONE);
		}

		// [NOTE] ヒント用情報を獲得
		protected HintInfo GetHintInfo()
		{
			// Returns the stored hint data; the object is not copied here.
			return mHintInfo;
		}

		// [NOTE] アドバイスをしたかどうかの結果を取得
		protected bool CheckAdviceMessage(int id)
		{
			bool ret =false;
			// [NOTE] アドバイスをしたか？
			if ((mCheckAdvice & (1 << id)) == 0)
			{
				mCheckAdvice |= (1 << (id & 0x1f));
				ret = true;
			}
			return ret;
		}

		// [NOTE] アドバイスの依頼id
		protected void SetRequestAdvice(int id)
		{
			// Holds one request; a new id replaces the previous one.
			mRequestAdvice = id;
		}

		/// <summary>
		/// アドバイスの依頼を取得する
		/// </summary>
		protected int GetRequestAdvice()
		{
			return mRequestAdvice;
		}

		/// <summary>
		/// 着地予測の計算
		/// </summary>
		/// <returns>着地地点</returns>
		/// <param name="lancPos">発射位置</param>
		/// <param name="dirXZNml">軌道ベクトル</param>
		/// <param name="angX">x軸の角度</param>
		/// <param name="force">力</param>
		protected Vector3 CulcLandPos(Vector3 lancPos, Vector3 dirXZNml, float angX, float force)
		{
			Vector3 landingPos;
			// angX is in degrees; its cosine gives the horizontal share of the launch and its sine
			// the vertical share.
			float anx = Mathf.Cos( angX * Mathf.Deg2Rad);
			float anz = Mathf.Sin( angX * Mathf.Deg2Rad);
			// Force over the ball's mass is used as the launch speed from here on.
			force /= gameMgr.GetBallScr().ballMass;
			// 最高点
			float hdz = anz * force;
			// y最高位置
			float hz = (hdz / -Physics.gravity.y) * 2.0f +
				(lancPos.y / -Physics.gravity.y);
			// 到達距離
			float dx = anx * force * hz;

			// 着地座標
			landingPos = lancPos + (dirXZNml * dx);
			// Example: angX 45, force 10, mass 1, launch height 0 and gravity -9.81 give a
			// vertical speed of about 7.07, a time of 2 x 7.07 / 9.81 = 1.44, and a distance of
			// 7.07 x 1.44 = about 10.2 along dirXZNml, placed at height 0.
			landingPos.y = 0.0f; // 高さ調整は必ず０
			return landingPos;
		}

		/// <summary>
		/// よろめき処理
		/// </summary>
		protected void PlToDamageYoromeki(PlayerScript pl)
		{
			// A player already in the damage phase is left alone, so a stagger never restarts
			// running damage.
			if( pl.GetPhase() != PlMovePhase.PLM_DAMAGE )
			{
				pl.PlToDamage( PlayerScript.PL_DMG_TYPE.YOROMEKI );
			}
		}

		// [NOTE]トレーニング/ボールロストエフェクト
		protected void CreateBallLostEffect(Vector3 pos)
		{
			GameObject lostEff = TrainingObjectSetup.InstantiateObject("Effects/Training/eff_balllost");
			lostEff.transform.position = gameMgr.GetBallScr().GetFitPos();
			// The effect object is scheduled for destruction one second after it is created.
			UnityEngine.Object.Destroy(lostEff, 1.0f);
		}

		// [NOTE]トレーニング/ボールロストエフェクト
		protected void CreateBallLostEffectPos(Vector3 pos)
		{
			GameObject lostEff = TrainingObjectSetup.InstantiateObject("Effects/Training/eff_balllost");
			// Same effect as CreateBallLostEffect, placed at the given point and destroyed after
			// one second.
			lostEff.transform.position = pos;
			UnityEngine.Object.Destroy(lostEff, 1.0f);
		}

		// [NOTE] トレーニング画面共通処理 ヒント表示
		virtual protected void CreateFukidashi(HintControl hintControl)
		{
		}

		// [NOTE] 吹き出しの初期化
		virtual protected void InitFukidashi()
		{
			// The HintControl must already sit on the training UI object, since it is fetched
			// rather than added.
			hintControl = gameMgr.trainingUI.gameObject.GetComponent<HintControl>();
			hintControl.Init();
			// Init comes first, then subclasses register their bubbles through CreateFukidashi,
			// then HelpStart runs with the saved hint flag.
			CreateFukidashi(hintControl);

			bool isFukidashi = gameMgr.CheckTrainingHintSaveKey();
			hintControl.HelpStart(isFukidashi);
		}

		// [NOTE] 共通処理/ゲーム初期化処理
		virtual protected void GameInit()
		{
            // Loads and creates the combo UI under the game UI parent, keeping its local layout
            // because worldPositionStays is false.
            comboUI = GameObject.Instantiate(Resources.Load<GameObject>("Training/UI/UIComp_TrnAdditional")).GetComponent<UIComp_TrnAdditional>();
            comboUI.transform.SetParent(gameMgr.GameUIParent.transform, false);

            // Must follow the creation above, since InitializeTrainingUI and overrides use
            // comboUI.
            InitializeTrainingUI();

            // ゲーム
            gameMgr.PlMgrScr.SetStmDecStop(true);
		}

        protected virtual void InitializeTrainingUI()
        {
			// Starts in common mode with the combo and max combo at 0, then runs SetPlNmIconShoot.
			comboUI.ChangeMode(TrainingUI.MODE.COMMON);
			comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.NONE);
			comboUI.SetMaxCombo(0);
			SetPlNmIconShoot();
        }

        // [NOTE] 共通処理/ヒント処理
        virtual protected void GameHint()
		{
			// Waits, call after call, while the hint dialog is open; once it closes, the bubbles
			// are set up and the phase moves on, so this runs once.
			if (!gameMgr.trainingUI.isOpenHintDialog)
			{
				// [NOTE] ヒントダイアログが閉じていたら吹き出しを表示
				InitFukidashi();
				SetPhase(PHASE.FUKIDASHI);
			}
		} 

		// [NOTE] 共通処理/吹き出し表示処理
		virtual protected void GameFukidashi()
		{
			// Stays in FUKIDASHI until the hint control reports every requested hint finished.
			if (hintControl.IsHelpEnd())
			{
				// [NOTE] 指定したHintが表示終了したらプレイ
				SetPhase(PHASE.OPENING);
			}
		}

		/// <summary>
		/// 今回だけのリセット処理
		/// </summary>
		public virtual void ResetComboInfo()
		{
			// Clears scores and counts in trainingOutputParam, the same object CheckCondition
			// passes to the condition check.
			gameMgr.trainingOutputParam.playerScore = 0;
			gameMgr.trainingOutputParam.enemyScore = 0;
			gameMgr.trainingOutputParam.successCount = 0;
			gameMgr.trainingOutputParam.failureCount = 0;
			// Animates the combo down first; the best streak is then zeroed too, unlike a plain
			// reset.
			ResetContinueSuccessCount();
			mContinueSuccessCount = 0;
			mWorkContinueSuccessCount = 0;
			// Resets the counts held by the combo UI itself after the fields are cleared.
			comboUI.ResetComboValue();
		}

		/// <summary>
		/// [NOTE] エリアインフォメーションのゴール
		/// </summary>
		virtual public void OnHitGoalArea()
		{
		}
	}

	private class GameMgrTrnBaseball : TrainingBase
	{
		override protected void OnInit(System.Action<bool> onComplete)
		{
			// Only pattern A creates a training here, the pinball variant.
			mTraining = null;
			switch (gameMgr.trainingPattern)
			{
			case TRAINING_PATTERN.A:
				mTraining = new GameMgrTrnBaseballPinball();
				break;
			}
			// The wrapper passes the success flag on to onComplete unchanged; gameMgr is handed to
			// the training for its own use.
			mTraining.Init((bool success) =>
			{
				onComplete(success);
			}, gameMgr);
		}
	}

	private class GameMgrTrnDefense : TrainingBase
	{
		override protected void OnInit(System.Action<bool> onComplete)
		{
			mTraining = null;
			switch (gameMgr.trainingPattern)
			{
			case TRAINING_PATTERN.A:
			case TRAINING_PATTERN.B:
				break;
			case TRAINING_PATTERN.C:
				// Only pattern C creates a training here, the tackle variant; A and B assign
				// nothing.
				mTraining = new GameMgrTrnDefenseTackle();
				break;
			}
			mTraining.Init((bool success) =>
			{
				onComplete(success);
			}, gameMgr);
		}
	}

	private class GameMgrTrnDribble : TrainingBase
	{
		override protected void OnInit(System.Action<bool> onComplete)
		{
			// Pattern A creates the speed-dribble training, D the relay and E the area relay; B
			// and C assign nothing.
			mTraining = null;
			switch (gameMgr.trainingPattern)
			{
			case TRAINING_PATTERN.A:
				mTraining = new GameMgrTrnDribbleSpeedDribble();
				break;
			case TRAINING_PATTERN.B:
				break;
			case TRAINING_PATTERN.C:
				break;
			case TRAINING_PATTERN.D:
				mTraining = new GameMgrTrnDribbleRelay();
				break;
			case TRAINING_PATTERN.E:
				mTraining = new GameMgrTrnDribbleRelayArea();
				break;
			}
			mTraining.Init((bool success) =>
			{
				onComplete(success);
			}, gameMgr);
		}
	}

	private class GameMgrTrnFormation : TrainingBase
	{
		override protected void OnInit(System.Action<bool> onComplete)
		{
			mTraining = null;
			switch (gameMgr.trainingPattern)
			{
			case TRAINING_PATTERN.A:
				// Patterns A, B and C all create the same class, so any difference between them is
				// decided inside that class.
				mTraining  = new GameMgrTrnFormationAll();
				break;
			case TRAINING_PATTERN.B:
				mTraining  = new GameMgrTrnFormationAll();
				break;
			case TRAINING_PATTERN.C:
				mTraining  = new GameMgrTrnFormationAll();
				break;
			}
			mTraining.Init((bool success) =>
			{
				onComplete(success);
			}, gameMgr);
		}
	}

	private class GameMgrTrnMoveShoot : GameMgrTrnShoot
	{
		override protected void OnInit(System.Action<bool> onComplete)
		{
			// Derives from GameMgrTrnShoot but sets its own training; only pattern A creates one,
			// the kick-target variant.
			mTraining = null;
			switch ( gameMgr.trainingPattern)
			{
			case TRAINING_PATTERN.A:
				mTraining = new GameMgrTrnMoveShootKickTarget();
				break;
			case TRAINING_PATTERN.B:
				break;
			case TRAINING_PATTERN.C:
				break;
			}
			// Forwards the training's success flag to onComplete unchanged.
			mTraining.Init((bool success) =>
			{
				onComplete(success);
			}, gameMgr);
		}
	}

	private partial class GameMgrTrnNewShoot : GameMgrTrnShoot
	{
	}
}
