/*
 * Per-frame step functions for the in-game tutorial's controller ("puni") and kick sections. Each
 * function advances an outer step counter, TutoPhase2, and some also advance a sub-step counter,
 * TutoPhase3; these counters are shared by every function here. A step either runs once and
 * advances, or waits on TutoDlgCbFlag, which the dialog's end-of-message callback sets, or on demo
 * input, ball distance, timers or the fade. The bool-returning functions return true only on the
 * frame their fade-out completes, and at that point they reset TutoPhase2 to 0 so the next
 * function starts at case 0. TutoPhase_KickOpe counts the player's own weak and strong kicks
 * through TutoPhase_KickOpe_KickMsg and moves a new ball into place with TutoPhase_KickOpe_BallSet
 * after each kick.
 */
using UnityEngine;
using Soccer.Common;
using Soccer.UI.Tutorial;

public partial class GameManagerScript : Singleton<GameManagerScript> {

	//=====================================================================
	//	実装
	//=====================================================================

	/******************************************************************************
	 | [TutoPhase_KickExp] インゲームチュートリアル：キック説明フェーズ用Update.
	 ・ぷにを動かすと、近くのボールを蹴ります。
	 ・ぷにを動かすタイミングによる様々な影響を説明します。
	 ******************************************************************************/
	bool TutoPhase_KickExp()
	{
		// Stays false on every frame except the one where case 12 sees the fade-out finished.
		bool retFlag = false;

		// サブオブジェクト取り
		PlayerScript	plScr = PlMgrScr.GetPlayerScr( 0, 1 );

		// The steps that only increment TutoPhase2 move on one frame later; the steps guarded by a
		// flag or a check repeat every frame until it passes.
		switch( TutoPhase2 ){
		  case 0:
			AjaxTopController.Dummy.Action( null, null, null );	// ブレ防止のダミーパケットを送る為
			++TutoPhase2;
			{
				TutoPlayerPosOut();
				TutoPlayerOtherInit();
				// Puts the demo player at the field origin, so the ball distances measured later
				// in cases 4 and 5 start from this point.
				plScr.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

				PlMgrScr.SetBallKeepPlayerInit( 0, 1 );
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, true );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, true );

				// カメラ向きをプレイヤー１側に向ける
				CameraScr.SetCameraTutoPuni( true );

				// ぷにコン関係操作
				PuniconScr.SetDemoMode( true );
				PuniconScr.SetDemoFinger( true );
				TutoGameUIScr.SetExplan( true ); // インゲーム説明テロップ
				PlIconGo.SetActive( true );		  // 操作キャラアイコン
				PlMgrScr.SetStmAllTimeMax( true );
				// Set here and cleared only in case 12, so it holds for the whole explanation.
				PausePuniOkFlag = true;
				PuniconScr.ForceDefaultFlkThOn( );

				// フェードイン
				FadeStepFadeIn();
			}
			break;
		  case 1:
			++TutoPhase2;

			// ガイド文章
			UI_TutoInGameWindow.AppearDesc();
			UI_TutoInGameWindow.SetSkipAction( ()=>{
				UI_TutoInGameWindow.HideFlickCursor();
				// The skip handler jumps straight to step 11, which waits for the callback flag and
				// then fades out, so the number must keep matching the fade-out case below.
				TutoPhase2 = 11;	// フェーズを移行し
				TutoDlgCbFlag = true;				// 疑似的にコールバック発生状態に見せかける
			} );
			UI_TutoInGameWindow.SetMessageStringEternal( "次は<col #ff0000ff>キック<colend>の方法を\n説明しますね！", true );
			UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

			// The flag is cleared before the one-shot callback is registered, so a true left over
			// from an earlier message cannot advance the next step at once. Every later message
			// step repeats this pair.
			TutoDlgCbFlag = false;
			UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			break;

		  case 2:
			// Waits for the callback registered in case 1; the skip action also sets this flag,
			// but it moves TutoPhase2 to 11 first.
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "画面を<col #ff0000ff>フリック<colend>で\nボールをキックできます。", true );
				UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 3:
			if( TutoDlgCbFlag ){
				++TutoPhase2;
				// TutoPhase3 is reset so case 4 starts its sub-steps at 0. No callback is
				// registered here, so case 4 runs on the next frame while this message is still
				// shown.
				TutoPhase3 = 0;

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "<col #FD6001ff>強フリック<colend>は、ボールを強く\n蹴って、<col #ff0000ff>遠くまで飛ばす<colend>ことが\nできます。", true );
			}
			break;

		  case 4:
			// Sub-steps: start the strong-flick demo, wait until the kick leaves the player
			// without the ball, wait for the demo input to end, wait until the ball is at least 10
			// units away, swap the ball, then pause 1.2 s.
			switch( TutoPhase3 ){
			  case 0:
				++TutoPhase3;

				// ぷにをデモ操作させる
				PuniconScr.DemoDataStart( PuniDemoTbl_Kick0 );

				break;
			  case 1:
				// IsBallKeep turning false is taken as the sign that the demo flick has kicked the
				// ball.
				if( !plScr.IsBallKeep() ){
					// キックしていたら、次の動作へ
					++TutoPhase3;

					TutoSetDelaySd( 0.2f, "se_adc_207" );
				}
				break;
			  case 2:
				// ぷに操作、完了したら次へ
				if( !PuniconScr.IsDemoDataMove() ){
					++TutoPhase3;
				}
				break;
			  case 3:
				// The ball must have travelled 10 units in XZ from the player. Case 5 uses a lower
				// 6 units for the weak kick.
				if( plScr.toIBallDistXZ >= 10f ){
					++TutoPhase3;

					// ボール取り換え
					BallGo.SetActive( false );
					// The old ball is detached from the player before BallGo/BallScr are
					// reassigned, while BallScr still refers to the ball that was kicked.
					BallScr.FitPlayer( null, 0f );
					BallGo = TutoBallGo1;
					BallScr = TutoBallScr1;
					BallGo.SetActive(true);
					BallScr.SetNoFitBallPos( plScr.transform.position );
					// The new ball is placed at the player's feet and handed to the same player,
					// so the next demo kick in case 5 has a ball to kick.
					PlMgrScr.SetBallKeepPlayer( 0, 1, 1f, false );
					TutoTimer2 = 1.2f;	// 少し放置して話しをさせてみる
				}
				break;
			  case 4:
				// Counts down the 1.2 s set on the swap; at 60 fps that is about 72 frames before
				// the next step.
				TutoTimer2 -= Time.deltaTime;
				if( TutoTimer2 <= 0f ){
					++TutoPhase2;
					TutoPhase3 = 0;
				}
				break;
			}
			break;

		  case 5:
			switch( TutoPhase3 ){
			  case 0:
				++TutoPhase3;

				// ぷにをデモ操作させる
				PuniconScr.DemoDataStart( PuniDemoTbl_Kick1 );

				// ガイド
				UI_TutoInGameWindow.SetMessageStringEternal( "<col #0066ccff>弱フリック<colend>なら、<col #ff0000ff>近い場所<colend>に\nボールを転がせます。", true );
				break;
			  case 1:
				if( !plScr.IsBallKeep() ){
					// キックしていたら、次の動作へ
					++TutoPhase3;

					TutoSetDelaySd( 0.2f, "se_adc_207" );
				}
				break;
			  case 2:
				// ぷに操作、完了したら次へ
				if( !PuniconScr.IsDemoDataMove() ){
					++TutoPhase3;
				}
				break;
			  case 3:
				if( plScr.toIBallDistXZ >= 6f ){
					++TutoPhase3;

					// ボール取り換え
					BallGo.SetActive( false );
					BallScr.FitPlayer( null, 0f );
					// Switches back to tutorial ball 0, so the two demos alternate between
					// TutoBallGo0 and TutoBallGo1.
					BallGo = TutoBallGo0;
					BallScr = TutoBallScr0;
					BallGo.SetActive(true);
					BallScr.SetNoFitBallPos( plScr.transform.position );
					PlMgrScr.SetBallKeepPlayer( 0, 1, 1f, false );
					TutoTimer2 = 1.2f;	// 少し放置して話しをさせてみる
				}
				break;
			  case 4:
				TutoTimer2 -= Time.deltaTime;
				if( TutoTimer2 <= 0f ){
					++TutoPhase2;
					TutoPhase3 = 0;
				}
				break;
			}
			break;

		  case 6:
			// Passes straight through in one frame and clears TutoPhase3 again.
			++TutoPhase2;
			TutoPhase3 = 0;
			break;

		  case 7:
			++TutoPhase2;

			// フリック矢印の表示
			UI_TutoInGameWindow.DispFlickCursor();

			// ガイド文章
			UI_TutoInGameWindow.SetMessageStringEternal( "<col #ff0000ff>フリック<colend>した時には\n矢印が表示されます。", true );
			UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

			TutoDlgCbFlag = false;
			UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			break;

		  case 8:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "<col #FD6001ff>強フリック<colend>が成功した時には\n<col #ff0000ff>オレンジ色の矢印<colend>表示、", true );
				UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 9:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "<col #0066ccff>弱フリック<colend>が成功した時には\n<col #ff0000ff>水色の矢印<colend>が表示されますよ！", true );
				UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 10:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// インゲーム説明テロップ終了
				TutoGameUIScr.SetExplan( false );

				// フリック矢印終了
				UI_TutoInGameWindow.HideFlickCursor();

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "では次はあなたの番！\nボールをキックしてみて\nください！", false );
				UI_TutoInGameWindow.SetOptIsTapDelay( true, 1.3f );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  // Reached either by normal progress from case 10 or by the skip action, which sets both
		  // the phase and the flag.
		  case 11:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// フェードアウト
				FadeStepSet(1f, 0.3f, 0.3f, Color.black);

				UI_TutoInGameWindow.ForceClose();
				UI_TutoInGameWindow.HideDesc();
			}
			break;

		  case 12:
			// フェードアウト完了待ち
			if( FadeStepIsOutFix() ){
				retFlag = true;

				// Resets the shared counter so the next step function begins at its case 0.
				TutoPhase2 = 0;

				// 選手操作の復帰
				PausePuniOkFlag = false;
				// Undoes the demo and input settings made in case 0 now that the screen is black.
				PuniconScr.SetDemoMode( false );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, false );
				PlMgrScr.SetStmAllTimeMax( false );
				PuniconScr.ForceDefaultFlkThOff();
			}
			break;
		}

		return retFlag;
	}

	/******************************************************************************
	 | [TutoPhase_KickOpe] インゲームチュートリアル：キック操作説明フェーズ用Update.
	 ・プレイヤー操作をさせて、キックを実行します。説明テロップが出ているので、それに沿って操作を体験させます.
	 ******************************************************************************/
	bool TutoPhase_KickOpe()
	{
		// Becomes true only in case 6, once the closing fade-out has finished.
		bool retFlag = false;
		int cInfo;

		// サブオブジェクト取り
		PlayerScript	plScr = PlMgrScr.GetPlayerScr( 0, 1 );
		// The position is read before the switch and written back, clamped, after it. A position
		// change made inside the switch is therefore replaced unless pPos is refreshed, as case 0
		// does.
		Vector3 pPos = plScr.transform.position;

		switch( TutoPhase2 ){
		  case 0:
			++TutoPhase2;

			TutoPlayerPosOut();
			TutoPlayerOtherInit();
			plScr.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			// Without this re-read, the write-back at the end of the method would put the player
			// back at its position from before the reset.
			pPos = plScr.transform.position;

			PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, true );
			PlMgrScr.ToPl_SetKickDisable( 0, 1, true );
			PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );
			PlMgrScr.SetStmAllTimeMax( true );
			PlMgrScr.ToPl_SetShootDisable( 0, 1, true );
			PlMgrScr.SetTapKickDisable( true );

			// キック情報の情報ＩＤ取り
			TutoKickInfoId = PlMgrScr.BkInfo_GetBKInfoId();

			TutoKickWkCtr = 0;
			TutoKickSkCtr = 0;
			TutoBallCtr = 0;
			// Worked example: the first idle hint appears after 2.5 s without the ball; case 4
			// then raises this to 6 s.
			TutoKickOpe_NtTime = 2.5f;

			// TutoBallCtr is 0 here, so the first ball is TutoBallGo0 at the upper-left spot.
			TutoPhase_KickOpe_BallSet();

			// カメラ向きをプレイヤー１側に向ける
			CameraScr.SetCameraTutoPuni( true );
			break;
		  case 1:
			++TutoPhase2;
			// Cleared before the coroutine starts; only the delayed callback sets it again, and
			// case 3 waits for it.
			KickCoroutineFlag = false;

			// ガイド文章
			UI_TutoInGameWindow.SetMessageStringEternal( "<col #ff0000ff>フリック<colend>を使って\nボールを蹴ってみましょう！", false );
			StartCoroutine( DialogTimeDelay( 2f, () =>
			{
				TutoSetModelUI( 2.1f, ModelUIManager.ModelType.TrainingStart );
				SoundUtil.I.CallJingle("jingle_012");
				KickCoroutineFlag = true;
			}));
			UI_TutoInGameWindow.SetOptTime( 2.3f );

			TutoDlgCbFlag = false;
			UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );

			FadeStepFadeIn();
			break;
		  case 2:
			if( TutoDlgCbFlag ){
				++TutoPhase2;
			}
			break;
		  case 3:
			// Both conditions are needed: the model UI shown by the delayed callback must have
			// finished, and that callback must have run.
			if( !TutoModelUIBusy && KickCoroutineFlag) {
				++TutoPhase2;
				SoundUtil.I.CallSound("se_sys_010");
				TutoPhase3 = 0;

				// 走るタイマー初期化
				TutoRunTimer = 0;
				TutoRunFlag = false;

				// ガイド文章終了
				UI_TutoInGameWindow.ForceClose()
;
				// プレイヤー操作可能
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, false );
				PlMgrScr.ToPl_SetKickDisable( 0, 1, false );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, true );
				// Movement and normal kicks are enabled, but VKick stays disabled until case 6.
				PlMgrScr.ToPl_SetVKickDisable( 0, 1, true );

				// 掲示板（キック説明）
				UI_TutoInGameWindow.SetCaption( TextManager.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_KICK) );
			}
			break;
		  case 4:
			// Sub-states: 0 watches for a kick or idleness, 1 shows an idle hint for 3 s, 10/11
			// wait and then show the post-kick message, 20 waits with no message, and 90
			// re-enables control and sets the next ball.
			switch( TutoPhase3 ){
			  case 0:
				// キックを 1回したか

				// 手抜きで、情報ＩＤに反応を出す
				cInfo = PlMgrScr.BkInfo_GetBKInfoId();
				if( cInfo != TutoKickInfoId ){
					TutoKickInfoId = cInfo;

					// ボールキック時情報取り
					BallKickInfoData cBkInfo = PlMgrScr.GetBallKickInfo();

					// SE
					if( cBkInfo.tapFlag ){
						// タップキック（強）
						TutoSetDelaySd( 0.2f, "se_adc_016" );
					}
					else{
						// 通常キック（弱）
						TutoSetDelaySd( 0.2f, "se_adc_207" );
					}

					// メッセージ
					TutoTmpMsg = TutoPhase_KickOpe_KickMsg();
					// TutoPhase_KickOpe_KickMsg returns null only for a tap kick, so tap kicks go
					// to 20 and show no message.
					if( TutoTmpMsg != null ){
						TutoPhase3 = 10;
						PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );	// ポーズボタン出さない
					}else{
						TutoPhase3 = 20;
					}

					// プレイヤー操作抑止
					PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, true );
				} else if( !TutoRunFlag ){		// 先プレイヤー行動の処理
					if( plScr.IsBallKeep() ){	// ボールを持っている
						TutoRunFlag = true;
						TutoRunTimer = 0f;
					}else{
						// 時間を数え、設定値を超えてしまったらこちらで行動させる
							TutoRunTimer += Time.deltaTime;
							// The condition below 5 means the raise to 6 s happens once; every
							// later wait without the ball uses 6 s.
							if( TutoRunTimer >= TutoKickOpe_NtTime ){
							// 次へ
							++TutoPhase3;
							if( TutoKickOpe_NtTime < 5f ) TutoKickOpe_NtTime = 6f; //二回目以降は６秒
							TutoTimer2 = 3f;

							// ガイド文章
							UI_TutoInGameWindow.SetMessageStringEternal( "ボールを持っていない選手は、\n画面をさわらなければ<col #ff0000ff>自動で<colend>\nボールに向かって走ります。", false );
						}
					}
				} else {						// 先プレイヤー行動終了
					if( !plScr.IsBallKeep() ){	// ボールを持っていない
						TutoRunFlag = false;	// 初期化
						TutoRunTimer = 0f;
					}else{
						// 時間を数え、設定値を超えてしまったらこちらで行動させる
							TutoRunTimer += Time.deltaTime;
							// Holding the ball for 5 s without kicking brings up the reminder to
							// flick.
							if( TutoRunTimer >= 5f ){
							// 次へ
							++TutoPhase3;

							// タイマー
							TutoTimer2 = 3f;

							// ガイド文章
							UI_TutoInGameWindow.SetMessageStringEternal( "<col #ff0000ff>フリック<colend>を使って\nボールを蹴ってみましょう！", false );
						}
					}
				}
				break;
			  case 1:
				// まださっきのキックがあったら、破棄する
				cInfo = PlMgrScr.BkInfo_GetBKInfoId();
				// A kick during the 3 s hint is handled as in sub-state 0, and the hint is also
				// closed.
				if( cInfo != TutoKickInfoId ){
					TutoKickInfoId = cInfo;

					// ボールキック時情報取り
					BallKickInfoData cBkInfo = PlMgrScr.GetBallKickInfo();

					// SE
					if( cBkInfo.tapFlag ){
						// タップキック（強）
						TutoSetDelaySd( 0.2f, "se_adc_016" );
					}
					else{
						// 通常キック（弱）
						TutoSetDelaySd( 0.2f, "se_adc_207" );
					}

					// メッセージ
					TutoTmpMsg = TutoPhase_KickOpe_KickMsg();
					if( TutoTmpMsg != null ){
						TutoPhase3 = 10;
						PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );	// ポーズボタン出さない
					}else{
						TutoPhase3 = 20;
					}

					// 走りタイマー
					TutoRunTimer = 0;
					TutoRunFlag = false;

					// ガイド文章終了
					UI_TutoInGameWindow.ForceClose();

					// プレイヤー操作抑止
					PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, true );
				} else {
					// 時間を数え、設定値を超えてしまったらさっきに戻る
					TutoTimer2 -= Time.deltaTime;
					// With no kick within 3 s, control returns to sub-state 0 and the idle
					// tracking starts over.
					if( TutoTimer2 <= 0f ){
						TutoPhase3 = 0;

						// 走りタイマー
						TutoRunTimer = 0;
						TutoRunFlag = false;

						// ガイド文章終了
						UI_TutoInGameWindow.ForceClose();
					}
				}
				break;
			  case 10:
				// ボール持ち選手は移動を打ち切って止める
				if( plScr.toIBallDistXZ >= 7f ){
					++TutoPhase3;

					plScr.AICommanderEnd();
					plScr.PlSetPhase( PlMovePhase.PLM_WAIT, 0, 0 );

					// ガイド文章
					{
						UI_TutoInGameWindow.SetMessageStringEternal( TutoTmpMsg, false );
					}
					UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

					TutoDlgCbFlag = false;
					UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );

					// The tutorial ends once both counters are nonzero. TutoPhase2 moves to 5
					// while the message callback is still pending, and case 5 waits for that
					// callback and for the Success model UI.
					if( TutoKickWkCtr != 0 && TutoKickSkCtr != 0 ){		// 弱も強も終わっていたら、終了へ移行する
						++TutoPhase2;
						TutoPhase3 = 0;

						// 走りタイマー
						TutoRunTimer = 0;
						TutoRunFlag = false;

						// 表彰状
						TutoSetModelUI( 2.1f, ModelUIManager.ModelType.Success );

						// 説明文消す
						UI_TutoInGameWindow.EndCaption();
					}
				}

				break;
			  case 11:
				// ガイド閉じられたら
				if( TutoDlgCbFlag ){
					// After the message is dismissed, sub-state 90 gives control back and sets the
					// next ball.
					TutoPhase3 = 90;

					// ガイド文章閉じる
					UI_TutoInGameWindow.ForceClose();
				}
				break;
			  case 20:
				// ボール持ち選手は移動を打ち切って止める
				if( plScr.toIBallDistXZ >= 7f ){
					// A tap kick shows no message; once the ball is 7 units away it goes straight
					// to 90.
					TutoPhase3 = 90;
				}
				break;

			  case 90:
				TutoPhase3 = 0;

				// 走りタイマー
				TutoRunTimer = 0;
				TutoRunFlag = false;

				// プレイヤー操作許可
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, false );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, true );

				// ボールセット替え
				TutoPhase_KickOpe_BallSet();
				break;
			}

			// 蹴る以外でボールが動いている時に持たせてみる処理
			TutoEraseLowPowBall();
			break;

		  case 5:	// キックおわり
			// Both the final message's callback and the Success model UI must be done before the
			// fade starts.
			if( TutoDlgCbFlag && !TutoModelUIBusy ){
				++TutoPhase2;

				// フェードアウト
				FadeStepSet(1f, 0.3f, 0.3f, Color.black);

				UI_TutoInGameWindow.ForceClose();
			}
			break;
		  case 6:	// フェードアウト待ち
			if( FadeStepIsOutFix() ){
				retFlag = true;
				TutoPhase2 = 0;

				// 選手操作の復帰
				PlMgrScr.SetStmAllTimeMax( false );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );
				PlMgrScr.ToPl_SetKickDisable( 0, 1, false );
				PlMgrScr.ToPl_SetVKickDisable( 0, 1, false );
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, false );
			}
			break;
		}

		// 移動制限（ゲーム内の移動制限をコピーしてきてこちらで）
		if( pPos.z > FieldScr.ptcHEIGHT_H * 0.25f ){
			pPos.z =  FieldScr.ptcHEIGHT_H * 0.25f;
		}
		else if( pPos.z < FieldScr.ptcHEIGHT_H * -0.25f ){
			pPos.z =  FieldScr.ptcHEIGHT_H * -0.25f;
		}

		if( pPos.x > FieldScr.ptcWIDTH_H * 0.35f ){
			pPos.x =  FieldScr.ptcWIDTH_H * 0.35f;
		}
		else if( pPos.x < FieldScr.ptcWIDTH_H * -0.35f ){
			pPos.x =  FieldScr.ptcWIDTH_H * -0.35f;
		}
		plScr.transform.position = pPos;

		return retFlag;
	}

	/******************************************************************************
	 | [TutoPhase_KickOpe_BallSet]
	 | キック受け渡しチュートリアル用ボールの置き方
	 ******************************************************************************/
	void TutoPhase_KickOpe_BallSet()
	{
		// Places the next ball at one of four points ±14% of the half-width and half-height from
		// the center: upper-left, upper-right, lower-right, then lower-left.
		switch( TutoBallCtr ){
		  case 0:
			BallGo = TutoBallGo0;
			BallScr = TutoBallScr0;
			BallGo.SetActive(true);
			BallScr.SetNoFitBallPos( new Vector3(FieldScr.ptcWIDTH_H * -0.14f, 0f, FieldScr.ptcHEIGHT_H * 0.14f) );
			break;
		  case 1:
			BallGo = TutoBallGo1;
			BallScr = TutoBallScr1;
			BallGo.SetActive(true);
			BallScr.SetNoFitBallPos( new Vector3(FieldScr.ptcWIDTH_H * 0.14f, 0f, FieldScr.ptcHEIGHT_H * 0.14f) );
			break;
		  case 2:
			BallGo = TutoBallGo2;
			BallScr = TutoBallScr2;
			BallGo.SetActive(true);
			BallScr.SetNoFitBallPos( new Vector3(FieldScr.ptcWIDTH_H * 0.14f, 0f, FieldScr.ptcHEIGHT_H * -0.14f) );
			break;
		  case 3:
			BallGo = TutoBallGo3;
			BallScr = TutoBallScr3;
			BallGo.SetActive(true);
			BallScr.SetNoFitBallPos( new Vector3(FieldScr.ptcWIDTH_H * -0.14f, 0f, FieldScr.ptcHEIGHT_H * -0.14f) );
			break;
		}
		++TutoBallCtr;
		// The counter wraps after 3, so the fifth call places TutoBallGo0 again.
		if( TutoBallCtr >= 4 )	TutoBallCtr = 0;
	}

	/******************************************************************************
	 | [TutoPhase_KickOpe_KickMsg] キック時のガイドメッセージ取得
	 ******************************************************************************/
	string TutoPhase_KickOpe_KickMsg()
	{
		string retMsg = null;
		BallKickInfoData cBkInfo = PlMgrScr.GetBallKickInfo();

		// Classifies the latest kick: a tap kick gives 2, a kick with contrastFlag false gives 0
		// (weak), and one with it true gives 1 (strong).
		int tFlag = 0;
		if( cBkInfo.tapFlag ){
			tFlag = 2;
		}else{
			if( !cBkInfo.contrastFlag ){
				tFlag = 0;
			}else{
				tFlag = 1;
			}
		}

		switch( tFlag ){
		  case 0:	// 弱フリック
			// While no strong kick has been counted, the message depends on how many weak kicks
			// came before: 0, 1, 2, or 3 or more.
			if( TutoKickSkCtr == 0 ){
				if( TutoKickWkCtr == 0 ){
					retMsg = "<col #0066ccff>弱フリック<colend>が出ましたね！\n" +
							 "次は<col #FD6001ff>強フリック<colend>で、\n強くキックしてみてください！";

					// 掲示板（キック説明）
					UI_TutoInGameWindow.SetCaption( TextManager.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_LONGFLICK) );
				}else if( TutoKickWkCtr == 1 ){
					retMsg = "いいですね！\n" +
							 "<col #FD6001ff>強フリック<colend>で、強めのキックも\n" +
							 "やってみましょうか。";
				}else if( TutoKickWkCtr == 2 ){
					retMsg = "思うように<col #ff0000ff>フリック<colend>できないなら\n" +
							 "<col #ff0000ff>『ポーズ』<colend>ボタンのオプションで\n" +
							 "<col #ff0000ff>フリック感度<colend>を変更しましょう。";

					TutoOptAdvFlag = true;
				} else {
					// Trace of four weak kicks in a row: TutoKickWkCtr goes 1, 2, 3, then this
					// branch sets TutoKickSkCtr to 1 and TutoKickWkCtr becomes 4. Both counters
					// are then nonzero, so KickOpe case 10 ends the tutorial without a real strong
					// kick.
					retMsg = "ＯＫでーす！\nキックの練習はこれくらいに\nしておきましょうか。";

					TutoKickSkCtr = 1;
				}
			} else {
				// Once a strong kick is already counted, any weak kick gets the closing message
				// and makes both counters nonzero.
				retMsg = "ＯＫでーす！\nキックの練習はこれくらいに\nしておきましょうか。";
			}
			++TutoKickWkCtr;
			break;
		  case 1:	// 強フリック
			// Mirrors the weak branch. The fourth strong kick in a row forces TutoKickWkCtr to 1
			// so the end condition is met.
			if( TutoKickWkCtr == 0 ){
				if( TutoKickSkCtr == 0 ){
					retMsg = "<col #FD6001ff>強フリック<colend>が出ましたね！\n" +
							 "次は<col #0066ccff>弱フリック<colend>で、抑えた\n" +
							 "キックを出してみましょう。";

					// 掲示板（キック説明）
					UI_TutoInGameWindow.SetCaption( TextManager.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_SHORTFLICK) );
				}else if( TutoKickSkCtr == 1 ){
					retMsg = "いいですね！\n" +
							 "次は<col #0066ccff>弱フリック<colend>で、抑えた\n" +
							 "キックにも挑戦してみましょう！";
				}else if( TutoKickSkCtr == 2 ){
					retMsg = "思うように<col #ff0000ff>フリック<colend>できないなら\n" +
							 "<col #ff0000ff>『ポーズ』<colend>ボタンのオプションで\n" +
							 "<col #ff0000ff>フリック感度<colend>を変更しましょう。";

					TutoOptAdvFlag = true;
				} else {
					retMsg = "ＯＫでーす！\nキックの練習はこれくらいに\nしておきましょうか。";

					TutoKickWkCtr = 1;
				}
			} else {
				retMsg = "ＯＫでーす！\nキックの練習はこれくらいに\nしておきましょうか。";
			}

			++TutoKickSkCtr;
			break;
		  case 2:	// タップキック
			// A tap kick leaves the message null and changes no counter, so it never counts toward
			// finishing.
			break;
		}

		return retMsg;
	}

	/******************************************************************************
	 | [TutoPhase_Puni] インゲームチュートリアル：Update.
	 ・ぷにの説明をします。
	 ******************************************************************************/
	void TutoPhase_Puni()
	{
		// TutoPhase1 selects which step function runs this frame. PuniExp resets TutoPhase2 to 0
		// when it returns true, so the next function starts from its case 0.
		switch( TutoPhase1 ){
		  case 0:
			if( TutoPhase_PuniExp() ){
				++TutoPhase1;
			}
			break;
		  case 1:
			// プニの操作の仕方チュートリアル
			if( TutoPhase_PuniOpe() ){
				// 終了したら、キックへ移る
				SetTutoPhase( TUTO_PHASE.TUTO_KICK );
				UI_TutoInGameWindow.ForceClose();
			}
			break;
		}
	}

	/******************************************************************************
	 | [TutoPhase_PuniExp] インゲームチュートリアル：ぷにの使い方説明フェーズ用Update.
	 ・ぷにの説明をします。
	 ******************************************************************************/
	bool TutoPhase_PuniExp()
	{
		// Becomes true only in case 10, after the fade-out.
		bool retFlag = false;

		// サブオブジェクト取り
		PlayerScript	plScr = PlMgrScr.GetPlayerScr( 0, 1 );

		switch( TutoPhase2 ){
		  case 0:
			AjaxTopController.Dummy.Action( null, null, null );	// ブレ防止のダミーパケットを送る為
			++TutoPhase2;
			{
				TutoPlayerPosOut();
				TutoPlayerOtherInit();
				// The player starts at 75% of the half-height toward the negative z edge.
				plScr.transform.position = new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H * -0.75f);
				// The ball stays hidden for this whole explanation and is shown again in case 10.
				BallGo.SetActive( false );

				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, true );
				PlMgrScr.ToPl_SetKickDisable( 0, 1, true );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, true );
				PlMgrScr.SetStmAllTimeMax( true );
				PausePuniOkFlag = true;

				// カメラ向きをプレイヤー１側に向ける
				CameraScr.SetCameraTutoPuni( true );

				// ぷにコン関係操作
				PuniconScr.SetDemoMode( true );
				PuniconScr.SetDemoFinger( true );
				PuniconScr.SetFlkMarkOff( true );
				TutoGameUIScr.SetExplan( true );

				// フェードイン
				FadeStepFadeIn();
			}
			break;
		  case 1:
			++TutoPhase2;

			// ガイド文章
			UI_TutoInGameWindow.AppearDesc();
			// The skip action jumps to 9 with the flag already true, so case 9 starts the fade on
			// the next frame.
			UI_TutoInGameWindow.SetSkipAction( ()=>{
				UI_TutoInGameWindow.HidePuniconLogo();
				TutoDlgCbFlag = true;
				TutoPhase2 = 9;	// フェーズを移行し
			} );

			UI_TutoInGameWindow.DispPuniconLogo();
			UI_TutoInGameWindow.SetMessageStringEternal( "<col #ff0000ff>『ぷにコン』<colend>の使い方を\n説明しますね。", true );
			UI_TutoInGameWindow.SetOptIsTapDelay( true, 1f );

			TutoDlgCbFlag = false;
			UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			break;

		  case 2:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				UI_TutoInGameWindow.HidePuniconLogo();

				// ぷにをデモ操作させる
				PuniconScr.DemoDataStart( PuniDemoTbl_Run0 );

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "まずは<col #ff0000ff>『走り方』<colend>から。\n画面を<col #ff0000ff>タッチしてスライド<colend>すると\n選手が移動します！", true );
			}
			break;

		  case 3:
			// Waits for the demo input to finish, then lets a tap dismiss the message; the
			// callback that follows drives case 4.
			if( !PuniconScr.IsDemoDataMove() ){
				++TutoPhase2;

				// ガイド文章
				UI_TutoInGameWindow.SetOptIsTap( true );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 4:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// ぷにをデモ操作させる
				PuniconScr.DemoDataStart( PuniDemoTbl_Run1 );

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "画面の<col #ff0000ff>どこでも反応<colend>します。\nうまく使ってくださいね。", true );
			}
			break;

		  case 5:
			if( !PuniconScr.IsDemoDataMove() ){
				TutoPhase2 = 8;

				// ガイド文章
				UI_TutoInGameWindow.SetOptIsTap( true );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 6:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// ぷにをデモ操作させる
				PuniconScr.DemoDataStart( PuniDemoTbl_Run2 );

				// ガイド文章
				UI_TutoInGameWindow.SetMessageStringEternal( "<col #ff0000ff>ぷにコン<colend>をグイっと引っ張って\n<col #ff0000ff>青色<colend>になったら、<col #ff0000ff>目いっぱいの\n速度<colend>で走ります。", true );
			}
			break;

		  case 7:
			if( !PuniconScr.IsDemoDataMove() ){
				++TutoPhase2;

				// ガイド文章
				UI_TutoInGameWindow.SetOptIsTap( true );

				TutoDlgCbFlag = false;
				UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
			}
			break;

		  case 8:
			{
				// Final prompt of the explanation; a later callback lets case 9 start the
				// fade-out.
				if( TutoDlgCbFlag ){
					++TutoPhase2;

					// インゲーム説明テロップ終了
					TutoGameUIScr.SetExplan( false );

					// ガイド文章
					UI_TutoInGameWindow.SetMessageStringEternal( "では、次はあなたが操作してみて\nください！", false );
					UI_TutoInGameWindow.SetOptIsTapDelay( true, 1.3f );

					TutoDlgCbFlag = false;
					UI_TutoInGameWindow.SetEndMessageCallbackOnce( ()=>{ TutoDlgCbFlag = true; } );
				}
			}
			break;

		  case 9:
			if( TutoDlgCbFlag ){
				++TutoPhase2;

				// フェードアウト
				FadeStepSet(1f, 0.3f, 0.3f, Color.black);

				UI_TutoInGameWindow.ForceClose();
			}
			break;

		  case 10:
			// フェードアウト完了待ち
			if( FadeStepIsOutFix() ){
				retFlag = true;

				TutoPhase2 = 0;

				// 選手操作の復帰
				PausePuniOkFlag = false;
				// Hides the description and undoes the demo, flick-mark and input settings from
				// case 0 while the screen is black.
				UI_TutoInGameWindow.HideDesc();
				PuniconScr.SetFlkMarkOff( false );
				PuniconScr.SetDemoMode( false );
				PlMgrScr.ToPl_SetInGameFlag( 0, 1, false );
				PlMgrScr.ToPl_SetKickDisable( 0, 1, false );
				PlMgrScr.ToPl_SetCtrlTrDisable( 0, 1, false );
				PlMgrScr.SetStmAllTimeMax( false );
				BallGo.SetActive( true );
			}
			break;
		}

		return retFlag;
	}
}
