/*
 * Holds the state and setup helpers for the area relay dribble module: the control and
 * area-tracking fields, the player placement, the per-frame area clamping, the player count, the
 * combo reset and the UI mode. UpdatePlayerArea feeds the current ball area index into
 * DribbleTrack.CheckAeraPosition and stores the area it returns. That ball area then governs where
 * the ball-holding player may stand.
 */
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;
using Training;
using Training.UI;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// エリアドリブル
    /// </summary>
    partial class GameMgrTrnDribbleRelayArea : TrainingModule
    {
        //-----------------------------------
        const float TECHNICAL_POINT_COMBO_RESET_TIME = 1f;
        const int RECEIVE_EFFECT_NUM = 4;
        const float PLAYER_CHANGE_LEN = 1.8f; //距離
        //プレイヤー
        PlayerScript mControlPlayer;

        PlayerScript[] mControlPlayers;
        /// <summary>
        /// Position of the controlled player within mControlPlayers.
        /// </summary>
        int mControlPlayerIndex;

        /// <summary>
        /// Area of the ball, as last returned by CheckAeraPosition. Each call also reads it as the
        /// starting area.
        /// </summary>
        int mBallAreaIndex;
        /// <summary>
        /// Area that CheckAeraPosition returned for the controlled player. It is written only while
        /// that player holds the ball.
        /// </summary>
        int mPlayerAreaIndex;
        DribbleTrack mDribbleTrack;
        int mComboCount;
        float mComboTime;
        bool mIsSuccess;
        int mOrbNum;
        Vector3 PLAYER_START_POSITION;
        FieldScript mField;
        int mReceiveEffectIndex;
        int maxCombo;
        bool mIsBallRoll;

        LimitCounter mLimitCounter;

        int mRound;

        List<GameManagerScript.GameMgrTrnDribbleSpeedDribble.ReceiveEffect> mReceiveEffect
            = new List<GameMgrTrnDribbleSpeedDribble.ReceiveEffect>();

        protected override void GameLoad()
        {
        }


        protected override void CreateFukidashi(HintControl hintControl)
        {
            var cone = mDribbleTrack.GetNearCone(mControlPlayer.transform.position);
            var healingItem = mDribbleTrack.GetNearHeal(mControlPlayer.transform.position);
            var goal = mDribbleTrack.GetGoal();
            hintControl.SetHintDribbleRelay(GetHintInfo(), mControlPlayer.gameObject, cone, healingItem, gameMgr.GetBallGo(), goal);
        }

        /// <summary>
        /// Unlike the ring layout of the relay module, every player is placed exactly at
        /// PLAYER_START_POSITION. Each is allowed to run over the whole pitch, ptcWIDTH-1 by
        /// ptcHEIGHT-1 from the origin. The ball is then set loose 1 unit along +z from the
        /// controlled player.
        /// </summary>
        void InitPlayersParam()
        {
            Rect area;
            var wid = Singleton<FieldScript>.I.ptcWIDTH - 1f;
            var hei = Singleton<FieldScript>.I.ptcHEIGHT - 1f;
            area = new Rect(0, 0, wid, hei);

            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                var pl = mControlPlayers[i];
                //初期位置と向き
                pl.transform.position = PLAYER_START_POSITION;

                pl.AIOff_CtrlTr_On();
                pl.AIOff_Off();

                pl.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME);
                pl.SetAICmd_WaitInGame();
                pl.SetRunEnableRange(area);
            }
            var p = mControlPlayer.transform.position + Vector3.forward;
            gameMgr.GetBallScr().SetNoFitBallPos(p);
        }

        void UpdatePlayerArea()
        {
            // The ball position is clamped against its current area, and the resulting area index
            // is written back into mBallAreaIndex.
            gameMgr.BallGo.transform.position = mDribbleTrack.CheckAeraPosition(gameMgr.BallGo.transform.position, mBallAreaIndex, out mBallAreaIndex);

            if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayer.GetPlayerNo())
            {
                // The player is clamped using the ball's area as the reference, so a player
                // holding the ball stays in the same area as the ball.
                mControlPlayer.transform.position = mDribbleTrack.CheckAeraPosition(mControlPlayer.transform.position, mBallAreaIndex, out mPlayerAreaIndex);
            }
        }

        /// <summary>
        /// Counts the non-null team-0 slots among TEAM_PLAYER_NUM.
        /// </summary>
        int GetPlayerNum()
        {
            int count = 0;
            for (int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
            {
                var pl = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                if (pl != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Clears the combo count, the combo window and the max combo on top of the base reset.
        /// </summary>
        public override void ResetComboInfo()
        {
            base.ResetComboInfo();

            mComboCount = 0;
            mComboTime = 0f;
            maxCombo = 0;
        }

        protected override void InitializeTrainingUI()
        {
            base.InitializeTrainingUI();
            // The base UI setup runs first, and then the combo UI is switched to the relay mode.
            comboUI.ChangeMode(TrainingUI.MODE.DRIBBLE_RELAY);
        }
    }
}
