/*
 * Runs the batting side of the baseball-pinball training mode. It places the batter and runners
 * and points the camera by mode. It prepares the field, fills a numbered list of goal templates
 * and clones goals from it for each batter's placement row. mRunnerIds holds the bases: slot 0 is
 * never counted as a runner, and slots 1–3 drive the base icons. AddRunner and OutRnner change
 * that state, while CalcAddScore runs the same advance on a copy. Kick buttons are built from the
 * position row of the kick table and applied to players through SetKickIndex. The batter's result
 * then decides runs, the cycle hit and the technical points.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;
using System.Collections.Generic;
using System;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	#region モード別追加機能（基底）
	private partial class GameMgrTrnBaseballPinball : TrainingModule
	{
		//---------------------------------------------------------
		// プレイヤーの配置
		//---------------------------------------------------------
		private void UpdatePlayerPosition(bool lastKickFlag = false)
		{
			// Each control player ends up in exactly one role: the batter, a runner standing on a
			// base, or a waiting player that is hidden.
			for (var i = 0; i < mControlPlayers.Count; ++i)
			{
				var player = mControlPlayers[i];
				var baseOut = false;
				// A runner id other than RUNNER_NONE is used directly as an index into mBasePos,
				// so it must be a valid base slot.
				var runnerId = GetRunnerId(i);

				if (i == mBatterIndex)
				{
					player.gameObject.SetActive(true);
					player.PlSetPhase(PlMovePhase.PLM_BB_BATTER);
					// Base 0 is home plate: the batter stands 2 units behind it on the z axis, and
					// the ball is placed on it further down.
					player.transform.position = mBaseballPlaceInfo.mBasePos[0] + new Vector3(0f, 0f, -2f);
					baseOut = true;
				}
				else if (runnerId != RUNNER_NONE)
				{
					player.gameObject.SetActive(true);
					player.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME);
					player.transform.position = mBaseballPlaceInfo.mBasePos[runnerId];
					player.SetAICmd_WaitInGame();
					baseOut = true;
				}
				else
				{
					// The object is switched on while its phase, position and AI command are set,
					// then hidden again, so a waiting player is ready but invisible.
					player.gameObject.SetActive(true);
					player.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME);
					player.transform.position = mWaitPositions[i];
					player.SetAICmd_WaitInGame();

					// ベースにいる以外はとりあえずOFF
					player.gameObject.SetActive(false);
				}

				if (baseOut)
				{
					// Only the batter and the runners reach this step; waiting players keep their
					// AI command.
					player.AIOff_CtrlTr_On();
					player.AIOff_Off();

					// 送球姿勢にならないようにする
					player.SetRunEnableRange(rangeAll);
				}
			}

			// デフォルト
			if (mBatterIndex < mControlPlayers.Count)
			{
				// When mBatterIndex is past the end of the list, mControlPlayer keeps its previous
				// value, and the code below dereferences it without a null check.
				mControlPlayer = mControlPlayers[mBatterIndex];
			}

			// 最後の蹴りで見えなくなる問題
			if (lastKickFlag && mControlPlayer != null)
			{
				// The control player may have just been hidden by the waiting-player branch above,
				// so it is switched back on here.
				mControlPlayer.gameObject.SetActive(true);
			}

			// 結果用プレイヤー
			mResultBaseball.userCardId = mControlPlayer.Param.userCardId;

			// コリジョン
			this.gameMgr.PlMgrScr.AllPlSetBaseballCollOff(true);

			// コントロールプレイヤーの初期化
			var ballPoint = mBaseballPlaceInfo.mBasePos[0];
			// The ball is put on home plate with the no-fit call rather than a fitted placement.
			this.gameMgr.GetBallScr().SetNoFitBallPos(ballPoint);

			this.gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
			SetPlRunSpeed();

			// キックを更新
			SetKickData();
			// SetKickData has just reset mKickIndex to the first usable button; this applies that
			// kick to the players.
			SetKickIndex(mKickIndex);
		}

		//---------------------------------------------------------
		// カメラの設定
		//---------------------------------------------------------
		private void UpdateCamera()
		{
			// Only mTrainingPos is moved; a mode with no case leaves it as it was.
			switch (mCameraMode)
			{
				case CAMERA_MODE.BOX:
					mTrainingPos.position = POS_CAM_BATTER;
					// The fixed view for the batter's box, pitched 15 degrees downward with no
					// yaw.
					mTrainingPos.rotation = Quaternion.Euler(15.0f, 0.0f, 0.0f);
					break;
				case CAMERA_MODE.HIT:
					// The view is offset from the ball's current position and turned toward it, so
					// it tracks the ball only when this method is called again.
					mTrainingPos.position = mBallTransform.position + POS_CAM_HIT;
					mTrainingPos.LookAt(mBallTransform);
					break;
				case CAMERA_MODE.RUNNING:
					mTrainingPos.position = POS_CAM_RUNNING;
					// RUNNING needs mControlPlayer to be set.
					mTrainingPos.LookAt(mControlPlayer.transform);
					break;
				case CAMERA_MODE.HOMEIN:
					mTrainingPos.position = POS_CAM_HOMEIN;
					mTrainingPos.LookAt(LOOK_CAM_HOMEIN);
					break;
			}
		}

		//---------------------------------------------------------
		// フィールドの初期化
		//---------------------------------------------------------
		private void InitField()
		{
			// If no field object with this name exists, nothing is changed and the goals stay as
			// they were.
			var FieldParent = GameObject.Find("Field_prefab");
			if (FieldParent == null)
			{
				return;
			}

			// フィールドのColliderを大きくする
			var Field = FieldParent.transform.FindChild("FieldHit");
			var boxCollider = Field.GetComponent<BoxCollider>();
			Vector3 vec = boxCollider.size;
			// Width and depth grow four times each and height is unchanged; for example, 10×1×20
			// becomes 40×1×80, which is 16 times the floor area.
			vec.x *= 4.0f;
			vec.z *= 4.0f;
			boxCollider.size = vec;

			// ゴールを消す
			var goal = FieldParent.transform.FindChild("GoalTeam1");
			if (goal != null)
			{
				goal.gameObject.SetActive(false);
			}

			// The two goals are checked separately, so a missing one is skipped without affecting
			// the other.
			goal = FieldParent.transform.FindChild("GoalTeam0");
			if (goal != null)
			{
				goal.gameObject.SetActive(false);
			}
		}

		//---------------------------------------------------------
		// ゴールの初期化
		//---------------------------------------------------------
		private void InitGoalPosition()
		{
			// ゴールの配置の親
			mGoalParent = this.gameMgr.transform.FindChild("GoalParent");

			// コピー元
			mGoalBase = this.gameMgr.transform.FindChild("CopyGoalBase");
			// The template holder is active only while the list is filled and each template is
			// attached; the last step turns it off again, so the templates never show.
			mGoalBase.gameObject.SetActive(true);

			// ---------------------------
			// Prefabのセット
			// ---------------------------
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea1b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea2b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea3b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea4b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea1o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea2o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbArea3o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1b1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1b2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1b3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2b1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2b2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2b3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3b1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3b2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3b3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal4b0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal4b1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal4b2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal4b3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1o1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1o2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal1o3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2o1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2o2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal2o3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3o0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3o1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3o2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("PracticeObject_BbGoal3o3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("Practice_test_Object_BbGk0_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("Practice_test_Object_BbGk1_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("Practice_test_Object_BbGk2_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("Practice_test_Object_BbGk3_00").gameObject);
			mGoalItems.Add(mGoalBase.FindChild("Practice_test_Object_BbGk4_00").gameObject);

			for (var i = 0; i < mGoalItems.Count; ++i)
			{
				// Templates without the attach script stay in the list and keep their index; they
				// are just not attached.
				var goal = mGoalItems[i].GetComponent<BaseballGoalAttachScript>();
				if (goal != null)
				{
					goal.Attach();
				}
			}
			mGoalBase.gameObject.SetActive(false);
		}

		//---------------------------------------------------------
		// ゴールのロード
		//---------------------------------------------------------
		private void InitGoals()
		{
			// Results are appended to mGoals without clearing it first; CreateGoalPosition is
			// where mGoals is emptied.
			for (var i = 0; i < mGoalParent.transform.childCount; i++)
			{
				var goal = mGoalParent.transform.GetChild(i).gameObject.GetComponent<BaseballGoalAttachScript>();
				if (goal)
				{
					mGoals.Add(goal.GetBaseballGoal());
				}
			}
		}

		//----------------------------------------------------------
		// 次のゴールを生成
		//----------------------------------------------------------
		private void CreateGoalPosition()
		{
			// ゴールを消す
			for (var i = 0; i < mGoalParent.transform.childCount; i++)
			{
				// Object.Destroy takes effect at the end of the frame, so these children remain
				// under mGoalParent until then. mGoals itself is cleared at once.
				GameObject.Destroy(mGoalParent.transform.GetChild(i).gameObject);
			}
			mGoals.Clear();

			// The batter's turn picks the placement row. When there are more batters than rows,
			// the last row is reused; for example, with 3 rows, batter 5 uses row 2.
			var playerNo = mBatterIndex;

			// ゴールの配置
			if (playerNo >= mBaseballPlaceInfo.mFiledPlaces.Count)
			{
				playerNo = mBaseballPlaceInfo.mFiledPlaces.Count - 1;
			}

			var place = mBaseballPlaceInfo.mFiledPlaces[playerNo];

			mGoalBase.gameObject.SetActive(true);
			// The runner count is taken once, before any goal is built, and it is the same for
			// every placement in the row.
			var runnerNum = GetRnnerNum();
			for (var i = 0; i < place.mPalces.Count; i++)
			{
				var placeBase = place.mPalces[i];
				var type = CalcOutRunnerType(placeBase.mType, runnerNum);
				// A type past the end of the 40-entry template list produces no goal for that
				// placement.
				if (type >= mGoalItems.Count)
				{
					continue;
				}

				var baseObj = mGoalItems[type];
				if (baseObj != null)
				{
					var goalObj = GameObject.Instantiate(baseObj);
					if (goalObj != null)
					{
						goalObj.transform.SetParent(mGoalParent);
						goalObj.transform.position = placeBase.mPosition;

						var goal = goalObj.GetComponent<BaseballGoalAttachScript>();
						if (goal != null)
						{
							// 深度計算
							var depth = placeBase.mDepth * 10 + (4 + goal.GetHitCount());
							goal.SetDepth(depth);
						}

						if (placeBase.mChangeRot)
						{
							// Either a fixed yaw from the table, or the goal is turned to face the
							// world origin.
							goalObj.transform.rotation = Quaternion.Euler(0.0f, placeBase.mRotationY, 0.0f);
						}
						else
						{
							goalObj.transform.LookAt(Vector3.zero);
						}

						// Scaling goes through the attach script, so a goal without one keeps its
						// prefab scale.
						if( placeBase.mChangeScale && goal != null)
						{
							// スケール
							goal.ChangeScale(placeBase.mScale);
						}
					}
				}
			}
			mGoalBase.gameObject.SetActive(false);
		}

		//--------------------------------------------------------
		// 状態変化テーブル全走空間で使うゴールを計算
		//--------------------------------------------------------
		private int CalcOutRunnerType(int type, int runnerNum)
		{
			// If no row of OutChangeData matches, the type is returned unchanged.
			var ret = type;

			for (var i = 0; i < OutChangeData.GetLength(0); i++)
			{
				// Only columns from runnerNum onward are searched. For a row {a, b, c} and
				// runnerNum 1, a type equal to b or c becomes b, while a type equal to a is not
				// matched. When runnerNum is at or past the column count, nothing is searched.
				for (var j = runnerNum; j < OutChangeData.GetLength(1); j++)
				{
					if (type == OutChangeData[i, j])
					{
						// The break only leaves the column loop, so a match in a later row
						// replaces the result from an earlier one.
						ret = OutChangeData[i, runnerNum];
						break;
					}
				}
			}

			return ret;
		}

		//--------------------------------------------------------
		// ランナーの挙動管理
		//--------------------------------------------------------
		private void InitRunner()
		{
			for (int i = 0; i < mRunnerIds.Length; i++)
			{
				// Slot 0 is cleared as well as the bases.
				mRunnerIds[i] = RUNNER_NONE;
			}
		}

		/// <summary>
		/// ランナーの進行
		/// </summary>
		private void AddRunner(int hitCount, bool isPointEffect = false)
		{
			// Each hit step first scores whoever is in the last slot, then moves every slot up by
			// one and empties slot 0. With four slots, [B, -, R, -] and hitCount 2 gives [-, B, -,
			// R] and then [-, -, B, -], with R scoring one run.
			var maxIndex = mRunnerIds.Length - 1;
			for (var i = 0; i < hitCount; ++i)
			{
				if (mRunnerIds[maxIndex] != RUNNER_NONE)
				{
					// 点を入れる
					AddScore(1);
					mNowScore++;

					// ホームだったら点を入れる
					AddBaseballPlayPts(PLPTS.PTS_BB_SCORE, 0, Training.PointEffectManager.PointType.Base, isPointEffect);

					// mNowScore rises by one per run, so each bonus is given on the run that
					// brings it to 2 or 3, and only if mTotalScore has that same value.
					if (mTotalScore == 2 && mNowScore == 2)
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT_2POINT, 0, Training.PointEffectManager.PointType.Bonus, isPointEffect);
					}
					
					if (mTotalScore == 3 && mNowScore == 3)
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT_3POINT, 0, Training.PointEffectManager.PointType.Bonus, isPointEffect);
					}
				}

				// ランナーを進行
				for (var j = maxIndex; j > 0; --j)
				{
					mRunnerIds[j] = mRunnerIds[j - 1];
					mRunnerIds[j - 1] = RUNNER_NONE;
				}
			}

			// Occupancy here is tested as id >= 0; this agrees with the != RUNNER_NONE checks
			// above only while RUNNER_NONE is negative.
			mBaseballGameDialog.SetBatterImage((mRunnerIds[1] >= 0), (mRunnerIds[2] >= 0), (mRunnerIds[3] >= 0));
		}

		private int CalcAddScore(int hitCount)
		{
			// The advance runs on a copy, so mRunnerIds, the score and the dialog stay untouched.
			// It counts the same runs AddRunner would score; the example above returns 1.
			var runnerIds = new int[mRunnerIds.Length];

			for (var i = 0; i < runnerIds.Length; ++i)
			{
				runnerIds[i] = mRunnerIds[i];
			}

			var ret = 0;

			var maxIndex = runnerIds.Length - 1;
			for (var i = 0; i < hitCount; ++i)
			{
				if (runnerIds[maxIndex] != RUNNER_NONE)
				{
					// 点を入れる
					ret++;
				}

				// ランナーを進行
				for (var j = maxIndex; j > 0; --j)
				{
					runnerIds[j] = runnerIds[j - 1];
					runnerIds[j - 1] = RUNNER_NONE;
				}
			}

			return ret;

		}

		/// <summary>
		/// ランナーのアウト判定
		/// </summary>
		/// <param name="outCount">アウトの数</param>
		private void OutRnner(int outCount)
		{
			var maxIndex = mRunnerIds.Length - 1;
			// The loop starts at 1, so one out removes no runner, and each further out removes the
			// runner in the highest occupied slot. For example, outCount 3 with runners in slots 1
			// and 3 clears slot 3 and then slot 1. Slot 0 is never cleared.
			for (int i = 1; i < outCount; ++i)
			{
				for (var j = maxIndex; j > 0; --j)
				{
					if (mRunnerIds[j] != RUNNER_NONE)
					{
						mRunnerIds[j] = RUNNER_NONE;
						break;
					}
				}
			}

			mBaseballGameDialog.SetBatterImage((mRunnerIds[1] >= 0), (mRunnerIds[2] >= 0), (mRunnerIds[3] >= 0));
		}

		//--------------------------------------------------------
		// バッターの初期設定
		//--------------------------------------------------------
		private void InitBatter(int batterIndex)
		{
			// バッター
			mBatterIndex = batterIndex;
			mBaseballGameDialog.SetIndex(mBatterIndex);
			// The remaining count assumes nine batters: index 0 shows 9 and index 8 shows 1.
			mBaseballGameDialog.SetRestCount(9 - mBatterIndex);

			mResultBaseball = new ResultBaseball();
			// One result object is added per batter turn. UpdateResult fills the latest one, and
			// IsCyclehit scans all of them.
			mResultBaseballs.Add(mResultBaseball);
		}

		//--------------------------------------------------------
		// 塁上のランナー
		//--------------------------------------------------------
		private int GetRnnerNum()
		{
			var ret = 0;
			// Counting starts at slot 1, so whatever is in slot 0 is never counted as a runner.
			for (var i = 1; i < mRunnerIds.Length; i++)
			{
				if (mRunnerIds[i] != RUNNER_NONE)
				{
					ret++;
				}
			}

			return ret;
		}

		//----------------------------------------------------------
		// スコア加算
		//----------------------------------------------------------
		private void AddScore(int add = 1)
		{
			mScore += add;
			// The score shown in the dialog is refreshed on every change, so it always matches
			// mScore.
			mBaseballGameDialog.SetScore(mScore);
		}

		private void SetScore(int score)
		{
			mScore = score;
			mBaseballGameDialog.SetScore(mScore);
		}

		//----------------------------------------------------------
		// キック時のカメラ設定
		//----------------------------------------------------------
		private void SetKickCamera()
		{
			// Only the mode is set; UpdateCamera applies it.
			mCameraMode = CAMERA_MODE.BOX;
		}

		//----------------------------------------------------------
		// キック設定
		//----------------------------------------------------------
		public void ResetKickIndex()
		{
			// The batting order starts again from the first batter and the bases are emptied
			// before NextBatter runs.
			mBatterIndex = 0;

			InitRunner();

			NextBatter();
		}

		// キックを更新
		private int GetKickIconType(BB_KickData kickData)
		{
			// Stays 0 for a null kick or an unlisted kick type. A curve kick replaces the type
			// icon: CURVE_R for a right-footed control player, CURVE_L for any other foot, and
			// CURVE_BOTH only when there is no control player.
			var iconType = 0;

			if (kickData != null)
			{
				switch (kickData.mKickType)
				{
					case (int)BB_KickType.SENT_TYPE_THROW:
						iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.THROW;
						break;
					case (int)BB_KickType.SENT_TYPE_PUSH:
						iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.PUSH;
						break;
					case (int)BB_KickType.SENT_TYPE_TSUMA:
						iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.TSUMA;
						break;
				}

				if (kickData.mCurve)
				{
					iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.CURVE_BOTH;
					if (mControlPlayer != null)
					{
						if (mControlPlayer.Param.dominantFoot == (int)BB_DOMINANT_FOOT.RIGHT)
						{
							iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.CURVE_R;
						}
						else
						{
							iconType = (int)Soccer.UI.Dialog.UI_BaseballGameDialog.KICK_ICON_TYPE.CURVE_L;
						}
					}
				}
			}

			return iconType;
		}

		private void SetKickData()
		{
			// ポジション
			var positionId = 0;
			// Any other category keeps row 0 of the kick table.
			switch((PersonPosition)mControlPlayer.Param.category)
			{
				case PersonPosition.FW:
					positionId = BB_DEFINE.BB_KICK_POSITION_FW;
					break;
				case PersonPosition.MF:
					positionId = BB_DEFINE.BB_KICK_POSITION_MF;
					break;
				case PersonPosition.DF:
					positionId = BB_DEFINE.BB_KICK_POSITION_DF;
					break;
				case PersonPosition.GK:
					positionId = BB_DEFINE.BB_KICK_POSITION_GK;
					break;
			}

			var kicKText = new List<string>();
			var kicKValid = new List<bool>();
			var kickIconTypes = new List<int>();

			// If no kick passes the rarity check, button 0 remains selected.
			mKickIndex = 0;
			// デバック用 都合の良いキックになる
			if (mDebugKickIdAll)
			{
				// In debug mode every kick becomes an enabled button, and the button index equals
				// the index into mKickDatas, which is how SetKickIndex reads it in this mode.
				for (var i = 0; i < mBaseballPlaceInfo.mKickDatas.Count; ++i )
				{
					kicKText.Add(mBaseballPlaceInfo.mKickDatas[i].mName);
					kicKValid.Add(true);
					kickIconTypes.Add(GetKickIconType(mBaseballPlaceInfo.mKickDatas[i]));
				}
			}
			else
			{
				var check = false;
				// Unused ids below zero get no button, so mKickIndex holds the button index and
				// GetKickColumn maps it back to its column.
				for (var i = 0; i < mBaseballPlaceInfo.mKickUse.mKickIds.GetLength(1); ++i)
				{
					var kickId = mBaseballPlaceInfo.mKickUse.mKickIds[positionId, i];
					if (kickId >= 0)
					{
						var kIckData = mBaseballPlaceInfo.mKickDatas[kickId];
						var isValid = true;
						if (mControlPlayer != null)
						{
							// A kick needs a card rarity at least as high as its own; for example,
							// a rarity 5 kick is disabled for a rarity 4 card but still gets a
							// button.
							if (kIckData.mCardRarity > mControlPlayer.Param.rarity)
							{
								isValid = false;
							}
						}

						if (isValid && !check)
						{
							// 無効化されていないキックを初期化
							mKickIndex = kicKValid.Count;
							check = true;
						}

						kicKValid.Add(isValid);
						kicKText.Add(mBaseballPlaceInfo.mKickDatas[kickId].mName);
						kickIconTypes.Add(GetKickIconType(mBaseballPlaceInfo.mKickDatas[kickId]));
					}
				}
			}

			// The three arrays are parallel, with one element per button.
			mBaseballGameDialog.SetKickBtns(kicKText.ToArray(), kicKValid.ToArray(), kickIconTypes.ToArray(), mKickIndex);
		}

		// キックのセット(ボタン入力)
		public void SetKickIndexButton(int index)
		{
			// Pressing the button that is already selected plays no sound and changes nothing.
			if (mKickIndex == index)
			{
				return;
			}

			Singleton<SoundUtil>.I.CallSysSE_Tap();

			SetKickIndex(index);
		}

		// キックのセット
		// キックが無効な場合はfalseを返す
		private bool CheckKickIndex(int positionId, int index)
		{
			// The button is resolved from mKickIndex, which SetKickIndex sets before calling this.
			// The method returns false for the invalid-kick marker or a rarity-gated kick, and
			// true when no control player is set.
			var id = mBaseballPlaceInfo.mKickUse.mKickIds[positionId, GetKickColumn(positionId, mKickIndex)];
			if (id != BB_DEFINE.BB_INVALID_KICK_NO)
			{
				if (mControlPlayer != null)
				{
					var kickData = mBaseballPlaceInfo.mKickDatas[id];
					if (kickData.mCardRarity > mControlPlayer.Param.rarity)
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		// ボタン番号からテーブルの列へ
		private int GetKickColumn(int positionId, int buttonIndex)
		{
			// Counts only columns with a non-negative id. For example, with a row [-1, 3, -1, 7],
			// button 1 maps to column 3.
			var count = 0;
			for (var i = 0; i < mBaseballPlaceInfo.mKickUse.mKickIds.GetLength(1); ++i)
			{
				if (mBaseballPlaceInfo.mKickUse.mKickIds[positionId, i] >= 0)
				{
					if (count == buttonIndex)
					{
						return i;
					}
					count++;
				}
			}

			// When the row has fewer buttons than buttonIndex + 1, the button index is used as the
			// column unchanged.
			return buttonIndex;
		}

		public void SetKickIndex(int index)
		{
			// The index is stored even when there is no control player to apply it to.
			mKickIndex = index;

			if (mControlPlayer == null)
			{
				return;
			}

			BB_KickData kickData = null;
			if (mDebugKickIdAll)
			{
				kickData = mBaseballPlaceInfo.mKickDatas[mKickIndex];
			}
			else
			{
				// ポジション
				var positionId = 0;
				switch ((PersonPosition)mControlPlayer.Param.category)
				{
					case PersonPosition.FW:
						positionId = BB_DEFINE.BB_KICK_POSITION_FW;
						break;
					case PersonPosition.MF:
						positionId = BB_DEFINE.BB_KICK_POSITION_MF;
						break;
					case PersonPosition.DF:
						positionId = BB_DEFINE.BB_KICK_POSITION_DF;
						break;
					case PersonPosition.GK:
						positionId = BB_DEFINE.BB_KICK_POSITION_GK;
						break;
				}

				// ポジションの状態が違う場合はキック設定を更新する
				var check = CheckKickIndex(positionId, mKickIndex);
				if (!check)
				{
					SetKickData();
				}

				// This reads mKickIndex again, because SetKickData above may have changed it.
				var id = mBaseballPlaceInfo.mKickUse.mKickIds[positionId, GetKickColumn(positionId, mKickIndex)];
				kickData = mBaseballPlaceInfo.mKickDatas[id];
			}

			if (kickData == null)
			{
				return;
			}

			var id0 = ConvertKickId(kickData.mKickId0);
			var id1 = ConvertKickId(kickData.mKickId1);
			// Every control player gets the same kick ids and callback, not just the batter.
			for (var i = 0; i < mControlPlayers.Count; i++)
			{
				mControlPlayers[i].SetBaseBallKickId(id0, id1);
				mControlPlayers[i].SetBaseBallKickCallback(playerKickInputCallback);
			}

			mDistanceArea.SetDistance(kickData.mDistanceMin, kickData.mDistanceMax, kickData.mDistanceCurve);
			mDistanceArea.SetColor(kickData.mGuideColor);
			// The extra draw flag is set only for kicks at the highest rarity.
			mDistanceArea.SetDrawType(mAreaDrawType, kickData.mCardRarity == BB_DEFINE.BB_RARITY_MAX);

			// mResultBaseball must already exist, as created by InitBatter, for the kick type to
			// be recorded.
			mResultBaseball.kickType = kickData.mKickType;
		}

		// キック
		private KICKID ConvertKickId(int kickId)
		{
			// Ids missing from CnvKickIds fall back to BB_SHOT00.
			var ret = KICKID.BB_SHOT00;
			if (CnvKickIds.ContainsKey(kickId))
			{
				ret = CnvKickIds[kickId];
			}

			return ret;
		}

		// プレイヤーがボールをけったときのコールバック
		private void playerKickInputCallback()
		{
			// UIを非表示
			mBaseballGameDialog.HideUI();
		}

		// バッターの結果
		private int CalcResultBatter(int goalScore, int runnerNum)
		{
			// Any goal score not listed, such as 5 or -4, stays a single.
			var ret = (int)ResultBatter.Hit1;

			// +はプラス計算、−はアウト
			switch (goalScore)
			{
				case 1:
					ret = (int)ResultBatter.Hit1;
					break;
				case 2:
					ret = (int)ResultBatter.Hit2;
					break;
				case 3:
					ret = (int)ResultBatter.Hit3;
					break;
				case 4:
					// A score of 4 is a home run sized by the runners on base; 0 runners or any
					// count above 3 gives Hr1.
					switch (runnerNum)
					{
						case 0:
						default:
							ret = (int)ResultBatter.Hr1;
							break;
						case 1:
							ret = (int)ResultBatter.Hr2;
							break;
						case 2:
							ret = (int)ResultBatter.Hr3;
							break;
						case 3:
							ret = (int)ResultBatter.Hr4;
							break;
					}
					break;
				// A score of 0 is counted the same as -1.
				case 0:
					ret = (int)ResultBatter.Out1;
					break;
				case -1:
					ret = (int)ResultBatter.Out1;
					break;
				case -2:
					ret = (int)ResultBatter.Out2;
					break;
				case -3:
					ret = (int)ResultBatter.Out3;
					break;
			}

			return ret;
		}

		// 結果の更新
		private void UpdateResult()
		{
			// Runners are counted before the bases change, so the home-run type reflects who was
			// on base when the ball was kicked.
			var resultBatter = CalcResultBatter(mGoalScore, GetRnnerNum());
			mResultBaseball.resultBatter = resultBatter;

			// The result has to be stored first: IsCyclehit reads it through mResultBaseballs,
			// which holds this same object.
			CheckCyclehit();

			// Runs come from the simulated advance, and the real bases are not moved here.
			mResultBaseball.score = CalcAddScore(mGoalScore);

			this.gameMgr.gameResultData.SetBaseball(mBatterIndex, mResultBaseball);
		}

		private void CheckCyclehit()
		{
			// The cycle hit is awarded once per team, to the first batter whose result completes
			// the set.
			if (!mTeamCyclehit)
			{
				if (IsCyclehit())
				{
					// サイクルヒット
					mResultBaseball.attribute = (int)ResultAttribute.RESULT_ATTRIBUTE_BB_CYCLE_ATTACK;
					mTeamCyclehit = true;
				}
			}
		}

		private bool IsCyclehit()
		{
			var isHit1 = false;
			var isHit2 = false;
			var isHit3 = false;
			var isHr = false;
			// Across all batters so far, the set needs at least one single, one double, one triple
			// and any home run; outs do not affect it.
			for (var i = 0; i < mResultBaseballs.Count; i++)
			{
				switch (mResultBaseballs[i].resultBatter)
				{
					case (int)ResultBatter.Hit1:
						{
							isHit1 = true;
						}
						break;
					case (int)ResultBatter.Hit2:
						{
							isHit2 = true;
						}
						break;
					case (int)ResultBatter.Hit3:
						{
							isHit3 = true;
						}
						break;
					case (int)ResultBatter.Hr1:
					case (int)ResultBatter.Hr2:
					case (int)ResultBatter.Hr3:
					case (int)ResultBatter.Hr4:
						{
							isHr = true;
						}
						break;
				}
			}

			return isHit1 && isHit2 && isHit3 && isHr;
		}

		//---------------------------------------------------------
		// テクニカルポイント
		//---------------------------------------------------------
		private void AddBaseballPlayPts(PLPTS plpts, int ctr, Training.PointEffectManager.PointType pointType, bool isEffect = true)
		{
			GameTechPtsData techPtsData = this.gameMgr.GetTechPtsData(plpts);
			// When there is no technical point data for this kind, nothing is added and no effect
			// is shown.
			if (techPtsData != null)
			{
				int point = addPlayPts(plpts, ctr);

				AddTotalTechnicalPoint(point);

				if (isEffect)
				{
					// Bonus points slide in with the bonus color, and every other type uses
					// yellow.
					if (pointType == Training.PointEffectManager.PointType.Bonus)
					{
						this.gameMgr.trainingUI.RequestSlideTechPoint(techPtsData.name, point, BONUS_TECH_POINT_COLOR, pointType, FADE_TIME);
					}
					else
					{
						this.gameMgr.trainingUI.RequestSlideTechPoint(techPtsData.name, point, Color.yellow, pointType, FADE_TIME);
					}
				}
			}
		}

		private void CalcTechPointBaseball(ResultBaseball resultBaseball, PlayerScript player)
		{
			// The base points are always given; rarity 4 and 5 cards also earn a bonus for the
			// same result, and other rarities earn only the base points.
			TechPointBaseballDefault(resultBaseball);

			if (player != null)
			{
				// レア度判定
				switch (player.Param.rarity)
				{
					case 4:
						{
							TechPointBaseballRarity4(resultBaseball);
						}
						break;
					case 5:
						{
							TechPointBaseballRarity5(resultBaseball);
						}
						break;
				}
			}
		}

		private void TechPointBaseballDefault(ResultBaseball resultBaseball)
		{
			// Outs match no case here, so they earn no points.
			ResultBatter resultBatter = (ResultBatter)resultBaseball.resultBatter;
			switch (resultBatter)
			{
				case ResultBatter.Hit1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT1, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hit2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT2, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hit3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT3, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hr1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR1, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hr2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR2, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hr3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR3, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
				case ResultBatter.Hr4:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR4, 0, Training.PointEffectManager.PointType.Base);
					}
					break;
			}
		}

		private void TechPointBaseballRarity4(ResultBaseball resultBaseball)
		{
			// Follows the base table case by case, using the R4 entries shown as bonus points.
			ResultBatter resultBatter = (ResultBatter)resultBaseball.resultBatter;
			switch (resultBatter)
			{
				case ResultBatter.Hit1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT1_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hit2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT2_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hit3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT3_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR1_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR2_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR3_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr4:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR4_R4, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
			}
		}

		private void TechPointBaseballRarity5(ResultBaseball resultBaseball)
		{
			// Follows the base table case by case, using the R5 entries shown as bonus points.
			ResultBatter resultBatter = (ResultBatter)resultBaseball.resultBatter;
			switch (resultBatter)
			{
				case ResultBatter.Hit1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT1_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hit2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT2_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hit3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HIT3_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr1:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR1_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr2:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR2_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr3:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR3_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
				case ResultBatter.Hr4:
					{
						AddBaseballPlayPts(PLPTS.PTS_BB_HR4_R5, 0, Training.PointEffectManager.PointType.Bonus);
					}
					break;
			}
		}
	}
	#endregion
}
