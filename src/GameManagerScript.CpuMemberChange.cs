/*
 * Decides and queues substitutions for the CPU side, team 1. MtcCheckCPUMembChg_SetData turns
 * MtcCfgChangePlayerId into ChangePlayerData.Contents entries, so it must run before
 * MtcCheckCPUMembChg reads them. MtcCheckCPUMembChg takes one of two paths. For ID_00 it runs the
 * timed, random _Old routine. Otherwise it walks Contents entries 0 to 3, checking chance,
 * second-half timing and score state, then picks outgoing players from the pitch and incoming ones
 * from MtcChgCpuBncData. Changes go through MtcAddChangePlayer, and a used bench entry gets
 * plScrIndex -1. Each check works on copies of the remaining-change and bench counts, and
 * m_p_changeList stops a pitch player being picked twice.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Soccer;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    #region メソッド
    // CPUの交代条件データを設定
    private void MtcCheckCPUMembChg_SetData()
    {
        // The config value is cast without a range check. Any value that is not one of the listed
        // IDs lands in the default case below and is reset to ID_00.
        ChangePlayerData.ChangePlayerID = (CHANGE_PLAYER_ID)MtcCfgChangePlayerId;

        // Fields set per entry: ChangeKind picks the trigger, and StrParams is the second-half
        // progress percentage (-1 means at once). IsOnes 1 makes the entry fire only once, and
        // Rate is the percent chance per check. SearchType is indexed by the score condition cast
        // to int, giving one search and change count per condition.
        switch (ChangePlayerData.ChangePlayerID)
        {
            case CHANGE_PLAYER_ID.ID_00:                // 旧仕様で交代
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.NON;
                break;
            default:
                // 範囲外のチェックIDは旧仕様に切り替える
                ChangePlayerData.ChangePlayerID = CHANGE_PLAYER_ID.ID_00;
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.NON;
                break;

            // For example, once the second half has begun, Contents[0] fires at the next check.
            // Contents[1] waits until the elapsed ratio reaches 50. Each brings on one bench
            // player whatever the score.
            case CHANGE_PLAYER_ID.ID_01:                // 後半開始後に1人、後半の50%経過後に1人交代
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[0].StrParams = "-1";
                ChangePlayerData.Contents[0].IsOnes = 1;
                ChangePlayerData.Contents[0].Rate = 100;
                ChangePlayerData.Contents[0].SearchType[0].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[0].ChangeAmt = 1;
                ChangePlayerData.Contents[0].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[1].ChangeAmt = 1;
                ChangePlayerData.Contents[0].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[2].ChangeAmt = 1;                
                ChangePlayerData.Contents[1].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[1].StrParams = "50";
                ChangePlayerData.Contents[1].IsOnes = 1;
                ChangePlayerData.Contents[1].Rate = 100;
                ChangePlayerData.Contents[1].SearchType[0].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[0].ChangeAmt = 1;
                ChangePlayerData.Contents[1].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[1].ChangeAmt = 1;
                ChangePlayerData.Contents[1].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[2].ChangeAmt = 1;
                break;

            // Same timing as ID_01, except that the first trigger brings on two bench players in
            // every score condition.
            case CHANGE_PLAYER_ID.ID_02:                // 後半開始後に2人、後半の50%経過後に1人交代
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[0].StrParams = "-1";
                ChangePlayerData.Contents[0].IsOnes = 1;
                ChangePlayerData.Contents[0].Rate = 100;
                ChangePlayerData.Contents[0].SearchType[0].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[0].ChangeAmt = 2;
                ChangePlayerData.Contents[0].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[1].ChangeAmt = 2;
                ChangePlayerData.Contents[0].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[2].ChangeAmt = 2;                
                ChangePlayerData.Contents[1].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[1].StrParams = "50";
                ChangePlayerData.Contents[1].IsOnes = 1;
                ChangePlayerData.Contents[1].Rate = 100;
                ChangePlayerData.Contents[1].SearchType[0].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[0].ChangeAmt = 1;
                ChangePlayerData.Contents[1].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[1].ChangeAmt = 1;
                ChangePlayerData.Contents[1].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[1].SearchType[2].ChangeAmt = 1;
                break;

            // Only one entry is filled here, and it asks for three bench players at the start of
            // the second half.
            case CHANGE_PLAYER_ID.ID_03:                // 後半開始後に3人交代
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[0].StrParams = "-1";
                ChangePlayerData.Contents[0].IsOnes = 1;
                ChangePlayerData.Contents[0].Rate = 100;
                ChangePlayerData.Contents[0].SearchType[0].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[0].ChangeAmt = 3;
                ChangePlayerData.Contents[0].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[1].ChangeAmt = 3;
                ChangePlayerData.Contents[0].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[2].ChangeAmt = 3;
                break;

            // Only Contents[0] is written. A NON entry is matched in the dispatch switch of
            // MtcCheckCPUMembChg and does nothing.
            case CHANGE_PLAYER_ID.ID_04:                // 交代なし
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.NON;
                break;

            // IsOnes 0 never sets UsedFlag, so this entry can fire on every second-half check that
            // passes Rate. Under the condition that casts to 0, it uses the pitch search with a
            // stamina threshold of 2500 read from StrParams. Otherwise it brings on two or one
            // bench players.
            case CHANGE_PLAYER_ID.ID_05:                // 後半開始後、試合状況に応じてピッチ枠(スタミナ基準)またはベンチ枠から繰り返し交代
                ChangePlayerData.Contents[0].ChangeKind = CHANGE_PLAYER_KIND.LATTER_HALF;
                ChangePlayerData.Contents[0].StrParams = "-1";
                ChangePlayerData.Contents[0].IsOnes = 0;
                ChangePlayerData.Contents[0].Rate = 100;
                ChangePlayerData.Contents[0].SearchType[0].ID = CHANGE_PLAYER_SEARCH.FIELD;
                ChangePlayerData.Contents[0].SearchType[0].ChangeAmt = 1;
                ChangePlayerData.Contents[0].SearchType[0].StrParams = "2500";
                ChangePlayerData.Contents[0].SearchType[1].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[1].ChangeAmt = 2;
                ChangePlayerData.Contents[0].SearchType[2].ID = CHANGE_PLAYER_SEARCH.BENCH;
                ChangePlayerData.Contents[0].SearchType[2].ChangeAmt = 1;
                break;
        }
    }

    /// <summary>
    /// CPUの交代選手確認
    /// </summary>
    private void MtcCheckCPUMembChg()
    {
		// Returning here leaves the temporary counters, m_p_changeList and every UsedFlag as they
		// were.
		if (this.MtcMode == MTC_MODE.TUTO)
        {
            // チュートリアルでは入れ替えしない
            return;
        }

        // 残り人数を退避(人数値を消費させないため)
        this.ChgEmNumRemainTmp = this.MtcChgEmNumRemain;

        // ベンチ人数を退避(人数値を消費させないため)
        this.ChgCpuBncDataCountTmp = this.MtcChgCpuBncData.Count;

        // チェックタイプが00の時は旧仕様
        if (ChangePlayerData.ChangePlayerID == CHANGE_PLAYER_ID.ID_00)
        {
            // 交代がなくなったら終わり
            if (!this.MtcCheckCPUMembChg_CommonChangeCheck())
            {
                // Only when no change or no bench player is left does the _Old routine get
                // skipped, before its wait timer is touched.
                return;
            }

            // 交代の状況を調査
            this.MtcCheckCPUMembChg_Old();
        }
        else
        {
            // A new list is made on each call, so the guard that the bench and field searches fill
            // only covers entries processed within this one check.
            this.m_p_changeList = new List<int>();

            // Entries 0 to 3 share the temporary counters. An earlier entry that uses up the
            // changes or the bench stops the later ones through the check at the top of each pass.
            for (int i = 0; i < 4; i++)
            {
                // 交代がなくなったら終わり
                if(!this.MtcCheckCPUMembChg_CommonChangeCheck())
                {
                    return;
                }

                // Contents must hold at least four entries. The SetData cases only write the first
                // one or two, and the others keep whatever they held before.
                CpuChangePlayerDataContents check = ChangePlayerData.Contents[i];

                // An entry with IsOnes 1 sets UsedFlag when its timing first matches, so it is
                // skipped on every later check.
                if(check.UsedFlag)
                {
                    continue;
                }

                // 確率を取得
                int rnd = UnityEngine.Random.Range(0, 100);

                // 確率による判定
                if(rnd >= check.Rate)
                {
                    // rnd runs from 0 to 99 because the integer Random.Range excludes its upper
                    // bound. Rate 100 therefore always passes, and Rate 30 passes only when rnd is
                    // 0 to 29.
                    continue;
                }

                // 中身がNONだと処理しない(予備)
                switch(check.ChangeKind)
                {
                    case CHANGE_PLAYER_KIND.NON:
                        break;

                    // Only LATTER_HALF has a handler. Any other kind passes through the switch
                    // with no action.
                    case CHANGE_PLAYER_KIND.LATTER_HALF:
                        this.MtcCheckCPUMembChg_ChgKind_LatterHalf(check);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 交代候補選手が存在するかの判定
    /// </summary>
    /// <returns></returns>
    private bool MtcCheckCPUMembChg_CommonChangeCheck()
    {
        // 交代残数が0の時
        if (this.ChgEmNumRemainTmp == 0)
        {
            return false;
        }

        // ベンチメンバーが０の時
        if (this.ChgCpuBncDataCountTmp == 0)
        {
            return false;
        }

        // Both counters are the copies made at the start of the check. They drop as changes are
        // queued, so this also reflects changes queued earlier in the same call.
        return true;
    }

    /// <summary>
    /// CPUの交代選手を確認して、交代処理(旧仕様)
    /// </summary>
    private void MtcCheckCPUMembChg_Old()
    {
        // 待ち時間が経過していなければ確認しない
        if (this.MtcEmChgTime >= 0F)
        {
            // A check runs only once MtcEmChgTime is negative. It is set back to MTC_CPU_CHG_WAIT
            // below, before the random draw, so a draw that picks no change still starts a new
            // wait.
            return;
        }

        // イレギュラー
        if (this.MtcRound == MTC_SECOND)
        {
            if (this.MtcIsAddTime)
            {
                // 勝利時に戻す指示は出さない
                if (this.MtcTeam0Score > this.MtcTeam1Score)
                {
                    // During the second half's added time, team 0 leading team 1 ends the check
                    // before the wait is reset, so the next call checks again.
                    return;
                }
            }
        }

        // 次の確認までの待ち時間
        this.MtcEmChgTime = MTC_CPU_CHG_WAIT;

        // 交代する人数(60:35:5)
        bool twice = true;
        float rnd = UnityEngine.Random.Range(0F, 1F);
        // The draw is in [0,1). Below 0.6 gives no change (60%), 0.6 up to 0.95 gives one player
        // (35%), and 0.95 or above gives two (5%). For example, 0.97 leaves twice true.
        if (rnd < 0.6F)
        {
            return;
        }
        else if (rnd < 0.95F)
        {
            twice = false;
        }

        // スタミナの少ない選手から検索して、チェインジの回数分入れ替えを行なう
        float minStm1 = 99999F;
        // This is a two-slot minimum search over slots 10 down to 1, keeping the lowest and
        // second-lowest LmtStamina. For example, 40 at slot 10, 30 at slot 9 and 35 at slot 8 give
        // min1 30 (slot 9) and min2 35 (slot 8). Strict comparisons keep the higher slot on ties.
        float minStm2 = 99999F;
        int minStmNo1 = -1;
        int minStmNo2 = -1;

        Soccer.Common.GameMatchTeamInfo tmi = this.GameMatchModel.matchInfo.enemyTeamInfo;
        List<MtcChgCPUDataClass> entrys = new List<MtcChgCPUDataClass>();
        for (int i = 10; i > 0; i--)     // GK以外
        {
            PlayerScript plScr = this.PlMgrScr.GetPlayerScr(1, i);
            // Null player scripts and slots whose MtcSendOffPlTbl value is 1 are skipped.
            if (plScr != null && this.MtcSendOffPlTbl[i] != 1)      // 交代済み・退場者を除く
            {
                float lmtStmTmp = plScr.GetStamina().LmtStamina;

                if (minStm1 > lmtStmTmp)
                {
                    minStm2 = minStm1;
                    minStmNo2 = minStmNo1;
                    minStm1 = lmtStmTmp;
                    minStmNo1 = i;
                }
                else if (minStm2 > lmtStmTmp)
                {
                    minStm2 = lmtStmTmp;
                    minStmNo2 = i;
                }
            }
        }

        if (minStmNo1 != -1)
        {
            {
                MtcChgCPUDataClass plTmpData = new MtcChgCPUDataClass();
                plTmpData.plScrIndex = minStmNo1;
                int no = minStmNo1;
                // A non-negative MtcChgCPUTmIndexes value is the team index written when this slot
                // was substituted earlier. Otherwise the slot number itself is used as the team
                // index.
                if (this.MtcChgCPUTmIndexes[minStmNo1] >= 0)
                {
                    no = this.MtcChgCPUTmIndexes[minStmNo1];
                }
                plTmpData.plTeamIndex = no;
                plTmpData.plCategory = tmi.players[minStmNo1].category;
                plTmpData.plStamina = minStm1;
                entrys.Add(plTmpData);
            }

            // The second candidate is added only when the draw asked for two, a second candidate
            // exists, and MtcChgEmNumRemain is at least 2.
            if (twice && minStmNo2 != -1 && this.MtcChgEmNumRemain >= 2)
            {
                MtcChgCPUDataClass plTmpData = new MtcChgCPUDataClass();
                plTmpData.plScrIndex = minStmNo2;
                int no = minStmNo2;
                if (this.MtcChgCPUTmIndexes[minStmNo2] >= 0)
                {
                    no = this.MtcChgCPUTmIndexes[minStmNo2];
                }
                plTmpData.plTeamIndex = no;
                plTmpData.plTeamIndex = minStmNo2;
                plTmpData.plCategory = tmi.players[minStmNo2].category;
                plTmpData.plStamina = minStm2;
                entrys.Add(plTmpData);
            }
        }
        else
        {
            // 交代候補がいなかったら終わり
            return;
        }

        // 交代相手は同ポジションから検索(同じポジションがいなければ、ランダム)
        foreach (MtcChgCPUDataClass p in entrys)
        {
            // Each candidate first takes the first unused bench entry of its own category. Setting
            // plScrIndex to -1 marks that entry used, so later candidates and later checks skip
            // it.
            bool hitFlg = false;
            foreach (MtcChgCPUDataClass plex in this.MtcChgCpuBncData)
            {
                if (plex.plScrIndex >= 0 && p.plCategory == plex.plCategory)
                {
                    this.MtcAddChangePlayer(1, p.plScrIndex, plex.plScrIndex);
                    plex.plScrIndex = -1;
                    // The incoming player's team index is stored against the pitch slot, and later
                    // checks read it back through MtcChgCPUTmIndexes.
                    this.MtcChgCPUTmIndexes[p.plScrIndex] = plex.plTeamIndex;

                    hitFlg = true;
                    break;
                }
            }

            if (!hitFlg)
            {
                // As a fallback, unused non-GK_TYPE bench entries are gathered, but only when the
                // outgoing player is not GK_TYPE either. They are copies, so the chosen one is
                // marked used further down by matching plScrIndex in MtcChgCpuBncData.
                List<MtcChgCPUDataClass> benchPData = new List<MtcChgCPUDataClass>();
                foreach (MtcChgCPUDataClass plex in this.MtcChgCpuBncData)
                {
                    if(plex.plScrIndex >= 0 && plex.plCategory != (int)CHANGE_PLAYER_PRIORITY.GK_TYPE && p.plCategory != (int)CHANGE_PLAYER_PRIORITY.GK_TYPE)
                    {
                        MtcChgCPUDataClass newData = new MtcChgCPUDataClass();
                        newData.plScrIndex = plex.plScrIndex;
                        newData.plTeamIndex = plex.plTeamIndex;
                        newData.plCategory = plex.plCategory;
                        newData.plStamina = plex.plStamina;
                        benchPData.Add(newData);
                    }
                }
                int cnt = benchPData.Count;
                if (cnt != 0)
                {
                    // The integer Random.Range excludes cnt, so no is always a valid index into
                    // benchPData.
                    int no = UnityEngine.Random.Range(0, cnt);

                    this.MtcAddChangePlayer(1, p.plScrIndex, benchPData[no].plScrIndex);
                    this.MtcChgCPUTmIndexes[p.plScrIndex] = benchPData[no].plTeamIndex;
                    for (int i = 0; i < this.MtcChgCpuBncData.Count; i++)
                    {
                        if (this.MtcChgCpuBncData[i].plScrIndex == benchPData[no].plScrIndex)
                        {
                            this.MtcChgCpuBncData[i].plScrIndex = -1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 後半のタイミング条件を満たしたら交代処理
    /// </summary>
    /// <param name="content"></param>
    private void MtcCheckCPUMembChg_ChgKind_LatterHalf(CpuChangePlayerDataContents content)
    {
        bool tmgJudge = this.MtcCheckCPUMembChg_Tmg_LatterHalf(content);

        // トリガー条件(タイミング)が合致しているかどうか
        if (!tmgJudge)
        {
            return;
        }

        // 交代が1度のみならば、状態を交代済みに更新
        if (content.IsOnes == 1)
        {
            // UsedFlag is set before the search runs, so a one-shot entry is spent even when no
            // outgoing or incoming player is found.
            content.UsedFlag = true;
        }

        this.MtcCheckCPUMembChg_ChangePlayerMain(content);
    }

    /// <summary>
    /// プレイヤー検索とプレイヤー交代メイン処理
    /// </summary>
    /// <param name="content"></param>
    private void MtcCheckCPUMembChg_ChangePlayerMain(CpuChangePlayerDataContents content)
    {
        // スコアの状況を取得
        CHANGE_PLAYER_CONDITIONS type = this.MtcCheckCPUMembChg_GetCondition();

        // Because SearchType is indexed by the score condition, one entry can search the bench in
        // one score state and the pitch in another. Every condition value must index within
        // SearchType.
        switch (content.SearchType[(int)type].ID)
        {
            case CHANGE_PLAYER_SEARCH.BENCH:
                this.MtcCheckCPUMembChg_ChangePlayerBench(content);
                break;

            case CHANGE_PLAYER_SEARCH.FIELD:
                this.MtcCheckCPUMembChg_ChangePlayerField(content);
                break;
        }
    }

    /// <summary>
    /// 後半の交代タイミング判定
    /// </summary>
    /// <param name="content"></param>
    private bool MtcCheckCPUMembChg_Tmg_LatterHalf(CpuChangePlayerDataContents content)
    {
        // end is read from mtcPlayRealSec, and ratio is its floored percentage of
        // MtcCfgT_HalfEndTime. For example, end 30 with MtcCfgT_HalfEndTime 60 gives 50, which
        // meets StrParams "50".
        float end = this.mtcPlayRealSec;

        if (this.MtcRound == MTC_FIRST)
        {
            // 後半が開始していないと、判定しない
            return false;
        }

        // 経過時間比率
        int ratio = Mathf.FloorToInt(end / this.MtcCfgT_HalfEndTime * 100f);

        // int.Parse throws on a null or non-integer StrParams. A negative value skips the time
        // test, so the entry fires at the first second-half check.
        int timezone = int.Parse(content.StrParams);

        // 経過時間の判定を行わないフラグ
        if (timezone < 0)
        {
            return true;
        }

        if (ratio >= timezone) 
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 試合状況を取得
    /// </summary>
    /// <returns></returns>
    private CHANGE_PLAYER_CONDITIONS MtcCheckCPUMembChg_GetCondition()
    {
        // 自チームと敵チームのスコア比較
        int pieyr = this.MtcGetScore(0);
        int eneym = this.MtcGetScore(1);

        // Team 1 is the side these methods substitute for. So team 0 ahead returns LOSE, team 1
        // ahead returns WIN, and equal scores give DRAW.
        if (pieyr > eneym)
        {
            return CHANGE_PLAYER_CONDITIONS.LOSE;
        }
        else if(pieyr < eneym)
        {
            return CHANGE_PLAYER_CONDITIONS.WIN;
        }
        else
        {
            return CHANGE_PLAYER_CONDITIONS.DRAW;
        }
    }

    /// <summary>
    /// ベンチ待機枠からスコア状況とパッシブスキルとスタミナ残量とポジションに応じて、選手を選別し交代を行う
    /// </summary>
    /// <param name="content"></param>
    private void MtcCheckCPUMembChg_ChangePlayerBench(CpuChangePlayerDataContents content)
    {
        CHANGE_PLAYER_CONDITIONS info = this.MtcCheckCPUMembChg_GetCondition();

        // 枠を取得
        int changeCnt = content.SearchType[(int)info].ChangeAmt;

        // スコアの状況に対する選手の優先順位を取得
        int[] priority = this.MtcCheckCPUMembChg_GetScoreJudgePriority(info);

        // The three arrays have changeCnt slots. For each slot they hold the bench index, the
        // category and the bench entry object itself. Registration writes a slot before testing
        // for fullness, so ChangeAmt must be at least 1 whenever a candidate exists.
        int[] cpuBenchCatIndices = new int[changeCnt];          // CPUベンチ選手基本配列内番号
        int[] cpuBenchCatPriority = new int[changeCnt];         // CPUベンチ選手基本配列内カテゴリId
        MtcChgCPUDataClass[] benchPData = new MtcChgCPUDataClass[changeCnt]; // CPUベンチ選手基本配列内データ
        for (int i = 0; i < changeCnt; i++)
        {
            cpuBenchCatIndices[i] = -1;
            cpuBenchCatPriority[i] = -1;
            benchPData[i] = new MtcChgCPUDataClass();
        }

        // benchCnt counts filled slots, and ms_no records the bench indices registered by the
        // passive pass.
        int benchCnt = 0;
        bool isFull = false;
        List<int> ms_no = new List<int>();

        // 後半はパッシブスキル持ちを先に枠入りさせる
        foreach (MtcChgCPUDataClass pData in this.MtcChgCpuBncData)
        {
            // Phase one registers unused bench entries that carry skill id 205 or 206 in any of
            // their six slots, but only outside MTC_FIRST. The duplicate check against filled
            // slots keeps an entry from being registered twice. plPassiveSkillIds needs at least
            // six entries.
            if (pData.plScrIndex >= 0)
            {
                bool hitFlg = false;
                for (int j = 0; j < benchCnt; j++)
                {
                    if (cpuBenchCatIndices[j] == pData.plScrIndex)
                    {
                        hitFlg = true;
                        break;
                    }
                }

                if (hitFlg)
                {
                    continue;
                }

                // パッシブ発動チェック
                for (int j = 0; j < 6; j++)
                {
                    bool entryFlg = false;
                    switch (pData.plPassiveSkillIds[j])
                    {
                        case 205:
                        case 206:
                            if (this.MtcRound != MTC_FIRST)
                            {
                                cpuBenchCatIndices[benchCnt] = pData.plScrIndex;
                                cpuBenchCatPriority[benchCnt] = pData.plCategory;
                                benchPData[benchCnt] = pData;
                                benchCnt++;
                                ms_no.Add(pData.plScrIndex);
                                entryFlg = true;
                            }
                            break;
                    }

                    if (entryFlg)
                    {
                        break;
                    }
                }

                // Fullness is tested after each bench entry, so registration stops as soon as
                // changeCnt slots are filled.
                if (benchCnt >= changeCnt)
                {
                    isFull = true;
                    break;
                }
            }
        }

        int passiveEntryCount = ms_no.Count;
        if (!isFull)
        {
            // Phase two walks the score priority and fills slots with unused bench entries of each
            // category in turn. For example, with priority {2,3,1,4} and changeCnt 2, every
            // category-2 entry is taken before any category-3 entry.
            for (int i = 0, length = priority.Length; i < length; i++)
            {
                foreach (MtcChgCPUDataClass bData in this.MtcChgCpuBncData)
                {
                    // 交代候補選手が存在し(交代していない選手)、優先順位のポジションに該当する選手を登録
                    if (bData.plScrIndex >= 0 && priority[i] == bData.plCategory)
                    {
                        bool hitFlg = false;
                        for (int j = 0; j < benchCnt; j++)
                        {
                            if (cpuBenchCatIndices[j] == bData.plScrIndex)
                            {
                                hitFlg = true;
                                break;
                            }
                        }

                        if (hitFlg)
                        {
                            continue;
                        }

                        // 各種情報登録
                        cpuBenchCatIndices[benchCnt] = bData.plScrIndex;
                        cpuBenchCatPriority[benchCnt] = bData.plCategory;
                        benchPData[benchCnt] = bData;
                        benchCnt++;
                        if (benchCnt >= changeCnt)
                        {
                            isFull = true;
                            break;
                        }
                    }
                }

                if (isFull)
                {
                    break;
                }
            }
        }

        // パッシブスキル持ちで枠入りしている選手も戻してからパーティをみる
        if (!isFull)
        {
            // Phase three revisits the entries recorded in ms_no. It adds only those not already
            // among the first benchCnt slots, which Array.IndexOf checks within that range.
            foreach(MtcChgCPUDataClass mPData in this.MtcChgCpuBncData)
            {
                for (int j = 0; j < passiveEntryCount; j++)
                {
                    if (mPData.plScrIndex == ms_no[j])
                    {   
                        if (mPData.plScrIndex >= 0 && Array.IndexOf(cpuBenchCatIndices, mPData.plScrIndex, 0, benchCnt) < 0)
                        {
                            cpuBenchCatIndices[benchCnt] = mPData.plScrIndex;
                            cpuBenchCatPriority[benchCnt] = mPData.plCategory;
                            benchPData[benchCnt] = mPData;
                            benchCnt++;
                            if (benchCnt >= changeCnt)
                            {
                                isFull = true;
                                break;
                            }
                        }
                    }
                }

                if (isFull)
                {
                    break;
                }
            }
        }

        // 登録したベンチ選手ごとに交代処理
        for (int c = 0; c < benchCnt; c++)
        {
            // 交替元の優先ポジション
            int[] priorityArray =
                this.MtcCheckCPUMembChg_GetBenchFromPitchPriority(
                    (CHANGE_PLAYER_PRIORITY)cpuBenchCatPriority[c]);

            // For each registered bench player, the pitch categories to replace are tried in the
            // order from MtcCheckCPUMembChg_GetBenchFromPitchPriority. A -1 ends the search, which
            // limits a GK_TYPE bench player to a GK_TYPE on the pitch.
            int size = priorityArray.Length;
            List<int> backPlNoList = new List<int>();
            for (int i = 0; i < size; i++)
            {
                // 優先枠がいないため、交代はスルー
                if (priorityArray[i] == -1)
                {
                    break;
                }

                // All GAME_TEAM_PLAYER_NUM slots of team 1 are scanned. Sent-off or substituted
                // slots are skipped, as are players whose number is already in m_p_changeList from
                // this check.
                for (int j = 0; j < GAME_TEAM_PLAYER_NUM; j++)
                {
                    PlayerScript plScr = this.PlMgrScr.GetPlayerScr(1, j);
                    if (plScr != null && this.MtcSendOffPlTbl[j] != 1)      // 交代済み・退場者を除く
                    {
                        // 枠入り予定の人は除外する
                        bool hitFlg = false;
                        foreach (int ListNo in m_p_changeList)
                        {
                            if (plScr.GetPlayerNo() == ListNo)
                            {
                                hitFlg = true;
                                break;
                            }
                        }

                        if (hitFlg)
                        {
                            continue;
                        }

                        // ポジション検索
                        if (priorityArray[i] == plScr.Param.category)
                        {
                            backPlNoList.Add(plScr.GetPlayerNo());
                        }
                    }
                }

                // 優先ポジションに該当人物がいたらカットオフ
                if (backPlNoList.Count > 0)
                {
                    // The first category with any match is used. Later categories are tried only
                    // when the current one has no match.
                    break;
                }
            }

            // 交代元がいないので、交代対象なしになる
            if (backPlNoList.Count == 0)
            {
                // With no matching pitch player, this bench player is skipped, and neither counter
                // nor m_p_changeList changes.
                continue;
            }

            // 最小スタミナの値
            float minStm1 = 99999F;
            // 最小スタミナの番号
            int minStmNo1 = -1;

            // ループの数はリストの数だけ回す。
            foreach (int ListNo in backPlNoList)
            {

                // 選手データを持ってくる
                PlayerScript plScr =
                    this.PlMgrScr.GetPlayerScr(1, ListNo);
                // 限界スタミナの値を持ってくる（選手のスタミナの残り）
                float lmtStmTmp = plScr.GetStamina().LmtStamina;

                // 残スタミナ最小判定
                if (minStm1 > lmtStmTmp)
                {
                    // 一番残スタが少ない人を保存
                    minStm1 = lmtStmTmp;
                    // The lowest LmtStamina wins. The strict comparison keeps the earlier list
                    // entry on ties, which is the first match found in slot order.
                    minStmNo1 = ListNo;
                }
            }

            // benchPData[c] is the same object as the entry in MtcChgCpuBncData. Setting its
            // plScrIndex to -1 after the call therefore marks the bench player used for this check
            // and for later ones.
            MtcAddChangePlayer(1, minStmNo1, cpuBenchCatIndices[c]);
            benchPData[c].plScrIndex = -1;

            // 人を枠入り選手として登録(二重枠入りを回避する)
            m_p_changeList.Add(minStmNo1);

            // Lowering the temporary counters lets the check below end this loop. Later Contents
            // entries in the same call also see fewer changes available.
            this.ChgEmNumRemainTmp--;
            this.ChgCpuBncDataCountTmp--;

            // 交代がなくなったら終わり
            if (!this.MtcCheckCPUMembChg_CommonChangeCheck())
            {
                return;
            }
        }

        return;
    }

    /// <summary>
    /// ピッチ枠から基準スタミナを下回る選手を選別し、ベンチ待機枠から該当ポジションの人がいるかを探し、交代を行う
    /// </summary>
    /// <param name="content"></param>
    private void MtcCheckCPUMembChg_ChangePlayerField(CpuChangePlayerDataContents content)
    {
        // 試合状況を取得
        CHANGE_PLAYER_CONDITIONS info =
            this.MtcCheckCPUMembChg_GetCondition();

        // 枠数を取得
        int changeCnt = content.SearchType[(int)info].ChangeAmt;

        // 基準スタミナを取得
        float stmPoint = float.Parse(content.SearchType[(int)info].StrParams, CultureInfo.InvariantCulture);

        // ピッチから下がる人物選考
        int[] saveNo = new int[3];
        // stmPoint is StrParams parsed with the invariant culture, so "2500" reads the same in
        // every locale, and a null or non-numeric value throws. Up to three outgoing players are
        // kept in saveNo with their categories in scNo, where -1 marks an empty slot.
        int[] scNo = new int[3];

        for (int i = 0; i < 3; i++)
        {
            saveNo[i] = -1;      // 選手番号保存
            scNo[i] = -1;        // 選手カテゴリ番号保存
        }

        // defCur is only raised for non-GK picks. Together with defMax, this stops more outfield
        // players being picked than the bench can replace, while GK_TYPE picks are not limited.
        int defCur = 0;     // 選出済みのGK以外の人数
        int defMax = 0;     // ベンチのGK以外の交代可能人数

        foreach (MtcChgCPUDataClass chgData in this.MtcChgCpuBncData)
        {
            if (chgData.plScrIndex >= 0 && chgData.plCategory != (int)CHANGE_PLAYER_PRIORITY.GK_TYPE)
            {
                defMax++;
            }
        }

        // 登録人数分回す
        for (int i = 0, length = GAME_TEAM_PLAYER_NUM; i < length; i++)
        {
            PlayerScript plScr = this.PlMgrScr.GetPlayerScr(1, i);
            if (plScr == null)
            {
                continue;
            }

            if (this.MtcSendOffPlTbl[i] == 1)      // 交代済み・退場者を除く
            {
                continue;
            }

            // スタミナ
            float stm = plScr.GetStamina().LmtStamina;
            // Only players whose LmtStamina is strictly below stmPoint become candidates. Equal
            // stamina is skipped.
            if (stmPoint <= stm)
            {
                continue;
            }

            // The pick order always follows the WIN priority, whatever the current score.
            int[] hypesPriority =
                this.MtcCheckCPUMembChg_GetScoreJudgePriority(CHANGE_PLAYER_CONDITIONS.WIN);

            int hypesSize = hypesPriority.Length;

            // 該当人物表示保存枠を回す
            for (int j = 0; j < 3; j++)
            {
                bool hitFlg = false;

                // 交代優先順位を回す
                for (int k = 0; k < hypesSize; k++)
                {
                    // Insertion keeps saveNo ordered by priority. At slot j, meeting the slot's
                    // own category first means the new player ranks lower and moves to the next
                    // slot. Matching first inserts here, shifting later slots down and dropping
                    // the third. With {2,3,1,4}, a category-1 player meets 3 at slot 0 and lands
                    // in empty slot 1.
                    if (hypesPriority[k] == scNo[j])
                    {
                        break;
                    }

                    // GK以外はベンチの交代可能人数まで
                    if (hypesPriority[k] != (int)CHANGE_PLAYER_PRIORITY.GK_TYPE)
                    {
                        // A non-GK category is passed over once defCur reaches defMax, so only
                        // GK_TYPE can still be matched.
                        if (defCur >= defMax)
                        {
                            continue;
                        }
                    }

                    if (hypesPriority[k] == plScr.Param.category)
                    {
                        // 保存済みの選手を後ろにずらす
                        for (int l = 2; l > j; l--)
                        {
                            saveNo[l] = saveNo[l - 1];
                            scNo[l] = scNo[l - 1];
                        }
                        // 最後に交代選手を登録
                        saveNo[j] = i;
                        scNo[j] = plScr.Param.category;

                        if (scNo[j] != (int)CHANGE_PLAYER_PRIORITY.GK_TYPE)
                        {
                            defCur++;
                        }

                        hitFlg = true;
                        break;
                    }
                }

                if (hitFlg)
                {
                    break;
                }
            }
        }

        // The outgoing player's category is read from tmi at the same index as the pitch slot.
        Soccer.Common.GameMatchTeamInfo tmi = this.GameMatchModel.matchInfo.enemyTeamInfo;
        int backPickupCount = 0;
        for (int i = 0; i < saveNo.Length; i++)
        {
            if (saveNo[i] == -1)
            {
                // 交代対象なし
                continue;
            }
            PlayerScript plScr = this.PlMgrScr.GetPlayerScr(1, saveNo[i]);


            int[] priorityArray =
                this.MtcCheckCPUMembChg_GetBenchFromPitchPriority(
                    (CHANGE_PLAYER_PRIORITY)tmi.players[saveNo[i]].category);

            // For each outgoing player, the pitch categories are tried in order. Within a
            // category, the first pass prefers a bench entry with skill id 205 or 206 in the
            // second half, and the second pass takes any unused entry.
            for (int k = 0, size = priorityArray.Length; k < size; k++)
            {
                bool hitFlg = false;

                // パッシブスキル持ちのベンチ選手を優先して交代
                foreach (MtcChgCPUDataClass MtcChgCpu_bnc_data_obj in this.MtcChgCpuBncData)
                {
                    if (MtcChgCpu_bnc_data_obj.plScrIndex >= 0 && priorityArray[k] == MtcChgCpu_bnc_data_obj.plCategory)
                    {
                        // 枠入り予定の人は除外する
                        hitFlg = false;
                        foreach (int ListNo in m_p_changeList)
                        {
                            // This skips the pair when the outgoing player's number is already in
                            // m_p_changeList from earlier in this check.
                            if (plScr.GetPlayerNo() == ListNo)
                            {
                                hitFlg = true;
                                break;
                            }
                        }

                        // 対象と同じならスルー
                        if (hitFlg)
                        {
                            continue;
                        }

                        // パッシブ発動チェック
                        for (int j = 0; j < 6; j++)
                        {
                            switch (MtcChgCpu_bnc_data_obj.plPassiveSkillIds[j])
                            {
                                case 205:
                                case 206:
                                    // 後半のみ交代
                                    if (this.MtcRound != MTC_FIRST)
                                    {
                                        // The change is queued, then both sides are marked used:
                                        // the outgoing slot goes into m_p_changeList and the bench
                                        // entry gets plScrIndex -1.
                                        MtcAddChangePlayer(1, saveNo[i], MtcChgCpu_bnc_data_obj.plScrIndex);

                                        // 人を枠入り選手として登録(二重枠入りを回避する)
                                        m_p_changeList.Add(saveNo[i]);

                                        MtcChgCpu_bnc_data_obj.plScrIndex = -1;
                                        backPickupCount++;
                                        this.ChgEmNumRemainTmp--;
                                        this.ChgCpuBncDataCountTmp--;
                                        // The method returns once changeCnt changes are queued by
                                        // this search or once the temporary counters run out.
                                        // Otherwise hitFlg moves on to the next outgoing player.
                                        if (backPickupCount >= changeCnt)
                                        {
                                            return;
                                        }

                                        // 交代がなくなったら終わり
                                        if (!this.MtcCheckCPUMembChg_CommonChangeCheck())
                                        {
                                            return;
                                        }

                                        // 交代が終わったら、ここの処理は必要ないので、ループを抜ける。
                                        hitFlg = true;
                                    }
                                    // In the first half hitFlg stays false, so the same bench
                                    // entry can still be chosen by the second pass below without
                                    // the skill preference.
                                    break;
                            }

                            if (hitFlg)
                            {
                                break;
                            }
                        }

                        if (hitFlg)
                        {
                            break;
                        }
                    }
                }

                if (hitFlg)
                {
                    break;
                }
                // The second pass takes the first unused bench entry of this category in list
                // order.
                foreach (MtcChgCPUDataClass MtcChgCpu_bnc_data_obj in this.MtcChgCpuBncData)
                {
                    if (MtcChgCpu_bnc_data_obj.plScrIndex >= 0 && priorityArray[k] == MtcChgCpu_bnc_data_obj.plCategory)
                    {
                        // 枠入り予定の人は除外する
                        hitFlg = false;
                        foreach (int ListNo in m_p_changeList)
                        {
                            if (plScr.GetPlayerNo() == ListNo)
                            {
                                hitFlg = true;
                                break;
                            }
                        }

                        if (hitFlg)
                        {
                            continue;
                        }

                        this.MtcAddChangePlayer(1, saveNo[i], MtcChgCpu_bnc_data_obj.plScrIndex);

                        // 人を枠入り選手として登録(二重枠入りを回避する)
                        m_p_changeList.Add(saveNo[i]);

                        MtcChgCpu_bnc_data_obj.plScrIndex = -1;
                        backPickupCount++;
                        this.ChgEmNumRemainTmp--;
                        this.ChgCpuBncDataCountTmp--;
                        if (backPickupCount >= changeCnt)
                        {
                            return;
                        }

                        // 交代がなくなったら終わり
                        if (!this.MtcCheckCPUMembChg_CommonChangeCheck())
                        {
                            return;
                        }

                        // 交代が終わったら、ここの処理は必要ないので、ループを抜ける。
                        hitFlg = true;
                        break;
                    }
                }
                if (hitFlg)
                {
                    break;
                }
            }
        }
    }

    // スコアの状況に対する優先度を取得する
    private int[] MtcCheckCPUMembChg_GetScoreJudgePriority(CHANGE_PLAYER_CONDITIONS judge)
    {
        // The array holds category ids compared with plCategory, where an earlier position means a
        // higher priority. LOSE and DRAW share one order, and an unlisted judge returns the
        // initial four zeros.
        int[] priority = new int[4];

        switch (judge)
        {
            case CHANGE_PLAYER_CONDITIONS.WIN:
                // 勝ってたら、MF,DF,FW,GK
                priority = new int[] { 2, 3, 1, 4 };
                break;

            case CHANGE_PLAYER_CONDITIONS.LOSE:
                priority = new int[] { 1, 2, 3, 4 };
                break;

            case CHANGE_PLAYER_CONDITIONS.DRAW:
                priority = new int[] { 1, 2, 3, 4 };
                break;
        }
        return priority;
    }

    // ピッチ指定枠から選手を取る優先順位を取得する(FW,MF,DF,GK)
    private int[] MtcCheckCPUMembChg_GetBenchFromPitchPriority(CHANGE_PLAYER_PRIORITY priority)
    {
        // This is the order of pitch categories a bench player of the given category replaces.
        // GK_TYPE maps to GK_TYPE alone, and the two -1 entries end the bench search. An unlisted
        // category returns three zeros, which the bench search does not treat as an end marker.
        int[] pitchPriority = new int[3];

        switch (priority)
        {
            case CHANGE_PLAYER_PRIORITY.FW_TYPE:
                pitchPriority = new int[] { (int)CHANGE_PLAYER_PRIORITY.FW_TYPE, (int)CHANGE_PLAYER_PRIORITY.MF_TYPE,
                                    (int)CHANGE_PLAYER_PRIORITY.DF_TYPE };
                break;

            case CHANGE_PLAYER_PRIORITY.MF_TYPE:
                pitchPriority = new int[] { (int)CHANGE_PLAYER_PRIORITY.MF_TYPE, (int)CHANGE_PLAYER_PRIORITY.FW_TYPE,
                                    (int)CHANGE_PLAYER_PRIORITY.DF_TYPE };
                break;

            case CHANGE_PLAYER_PRIORITY.DF_TYPE:
                pitchPriority = new int[] { (int)CHANGE_PLAYER_PRIORITY.DF_TYPE, (int)CHANGE_PLAYER_PRIORITY.MF_TYPE,
                                    (int)CHANGE_PLAYER_PRIORITY.FW_TYPE};
                break;

            case CHANGE_PLAYER_PRIORITY.GK_TYPE:
                pitchPriority = new int[] { (int)CHANGE_PLAYER_PRIORITY.GK_TYPE, -1, -1};
                break;
        }

        return pitchPriority;
    }
    #endregion
}
