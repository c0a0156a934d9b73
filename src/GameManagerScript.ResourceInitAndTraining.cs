/*
 * Builds and resets the match's character objects and runs the training modes for the
 * GameManagerScript singleton. MatchResourceInit waits for the stadium load, then the
 * character-model load, and only then fills the per-team arrays of player objects, scripts and
 * shadows, along with bench, referee, Spv, cheer and mascot groups. Each group is parented under
 * its own root, which is left inactive, and onComplete runs last. The retry path reuses the flat
 * cache MtcRtyCachePlGos built there: MtcRtyPlayerGameObjReInit strips components and rebuilds
 * GmPlayerGos, and MtcRtyPlScrReInit relies on that array to add fresh PlayerScript components. On
 * the training side, GameTrnInit picks a module by GameKind, GameTrnMove drives it each update,
 * and the public helpers forward timer, time-limit, goal-area and ball events to that module.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Soccer.Common;
using Training;
using Training.UI;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// Goes through the 24 entries of MtcMuiFlags, so that bound must not exceed the array's
    /// length. For each flag that is set, it casts the index to MTC_MUI, asks ModelUIManager to
    /// hide the matching model type and clears the flag. Each shown model is therefore hidden only
    /// once until its flag is set again.
    /// </summary>
    private void MtcHideMui()
    {
        for (int i = 0; i < 24; ++i)
        {
            if (MtcMuiFlags[i])
            {
                switch ((MTC_MUI)i)
                {
                    case MTC_MUI.MTCmui_KickOff1st:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.KickOff1st, 0);
                        break;

                    case MTC_MUI.MTCmui_KickOff2nd:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.KickOff2nd, 0);
                        break;

                    case MTC_MUI.MTCmui_BallLost:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.BallLost, 0);
                        break;

                    case MTC_MUI.MTCmui_CornerKick:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.CornerKick, 0);
                        break;

                    case MTC_MUI.MTCmui_Draw:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Draw, 0);
                        break;

                    case MTC_MUI.MTCmui_FreeKick:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.FreeKick, 0);
                        break;

                    case MTC_MUI.MTCmui_Goal:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Goal, 0);
                        break;

                    case MTC_MUI.MTCmui_GoalKick:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.GoalKick, 0);
                        break;

                    case MTC_MUI.MTCmui_Halfend_1:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Halfend_1, 0);
                        break;

                    case MTC_MUI.MTCmui_Halfend_2:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Halfend_2, 0);
                        break;

                    case MTC_MUI.MTCmui_KickOff:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.KickOff, 0);
                        break;

                    case MTC_MUI.MTCmui_Lose:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Lose, 0);
                        break;

                    case MTC_MUI.MTCmui_PassiveSkill:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.PassiveSkill, 0);
                        break;

                    case MTC_MUI.MTCmui_PenaltyKick:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.PenaltyKick, 0);
                        break;

                    case MTC_MUI.MTCmui_ThrowIn:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.ThrowIn, 0);
                        break;

                    case MTC_MUI.MTCmui_Win:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Win, 0);
                        break;

                    case MTC_MUI.MTCmui_Foul:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Foul, 0);
                        break;

                    case MTC_MUI.MTCmui_Offside:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Offside, 0);
                        break;

                    case MTC_MUI.MTCmui_YellowCard:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.YellowCard, 0);
                        break;

                    case MTC_MUI.MTCmui_RedCard:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.RedCard, 0);
                        break;

                    case MTC_MUI.MTCmui_UiRed:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.UiRed, 0);
                        break;

                    case MTC_MUI.MTCmui_UiBlue:
                        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.UiBlue, 0);
                        break;

					case MTC_MUI.MTCmui_LensFlares:
						ModelUIManager.I.RequestHide (ModelUIManager.ModelType.LensFlares, 0);
						break;

					case MTC_MUI.MTCmui_LensFlaresSmall:
						ModelUIManager.I.RequestHide (ModelUIManager.ModelType.LensFlaresSmall, 0);
						break;
                }
                // The flag is cleared after the switch, so a set index with no matching case is
                // still cleared.
                MtcMuiFlags[i] = false;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern for the two effect flags, but clears each flag before the hide
    /// request instead of after it.
    /// </summary>
    private void MtcHideMef()
    {
        for (int i = 0; i < 2; ++i)
        {
            if (MtcMefFlags[i])
            {
                MtcMefFlags[i] = false;
                switch ((MTC_MEF)i)
                {
                    case MTC_MEF.MTCmef_Win:
                        EffectUIManager.I.RequestHide(EffectUIManager.EffectType.Win, 0);
                        break;

                    case MTC_MEF.MTCmef_UiRed:
                        EffectUIManager.I.RequestHide(EffectUIManager.EffectType.UiRed, 0);
                        break;
                }
            }
        }
    }
	//--------------------------------------------------------------------------.
	/// <summary>
	/// TRNメインリソース初期化
	/// </summary>
	/// <param name="onComplete">終了時コールバック.</param>
	private void MatchResourceInit(Action onComplete)
	{
        // All setup runs inside the LoadInGame callback, and character loading is nested inside
        // that again. onComplete therefore fires only after both loads finish, and callers must
        // not read the Gm* arrays before then.
        stadiumModelManager.LoadInGame((StadiumScript stadiumScr) =>
        {
            StadiumScr = stadiumScr;
            StadiumScr.StadiumReset(false);

			// The goals are looked up by child name under FieldGo. If a child is missing, Find
			// returns null, the gameObject access throws, and the rest of the setup never runs.
			GameObject groundGo = FieldGo.transform.Find ("GoalTeam0").gameObject;

			GoalScr[0] = groundGo.GetComponentInChildren<GoalScript>();

			groundGo = FieldGo.transform.Find ("GoalTeam1").gameObject;

			GoalScr[1] = groundGo.GetComponentInChildren<GoalScript>();

			MtcLoadChrModels(() =>
				{
                    PlMgrScr.SetActionSkillOmenEffects(LoadModelActionSkillOmenEffects());

                    GmPlayerTopGo = ChrModelManager.I.GetPlayersGo(); // 選手の親を取得する

					GameObject playerGo;
					PlayerScript playerScr;
					// Running write index into MtcRtyCachePlGos. Starters are stored first (team
					// 0, then team 1), then bench players in the same team order. The retry code
					// depends on this layout when it treats the first GAME_ALL_PLAYER_NUM entries
					// as starters.
					int rtyIdx = 0;

					for (int tmNo = 0; tmNo < GAME_TEAM_NUM; ++tmNo)
					{
						for (int plInTmNo = 0; plInTmNo < GAME_TEAM_PLAYER_NUM; ++plInTmNo)
						{
							playerGo = ChrModelManager.I.GetModel(tmNo, plInTmNo, false, true);

							playerScr = playerGo.AddComponent<PlayerScript>();
							// Both arrays get the same object here. Substitutions later overwrite
							// GmPlayerGos, but none of the methods here write GmPlayerGosRtyBK
							// again.
							GmPlayerGosRtyBK[tmNo, plInTmNo] = playerGo;	// レディに戻った時用バックアップを設定
							GmPlayerGos[tmNo, plInTmNo] = playerGo;
							GmPlayerScrs[tmNo, plInTmNo] = playerScr;

							MtcRtyCachePlGos[rtyIdx] = playerGo;
							++rtyIdx;

							playerGo.transform.position = FormMgrScr.GetPos(tmNo, plInTmNo);

							GmPlShdwScrs[tmNo, plInTmNo] = CreateShadow(playerGo, 1.0f);

							// For starters the third argument equals the slot index.
							// MtcChangeOneMember passes the bench model index there instead.
							playerScr.SetupPlayer(tmNo, plInTmNo, plInTmNo );
						}
					}

					GmBenchTopGo = ChrModelManager.I.GetBenchGo();

					for (int tmNo = 0; tmNo < GAME_TEAM_NUM; ++tmNo)
					{
						for (int plInTmNo = 0; plInTmNo < GAME_TEAM_BENCH_NUM; ++plInTmNo)
						{
							// Bench models follow the team's starters in model index, so bench
							// slot 2 maps to model GAME_TEAM_PLAYER_NUM + 2. They get no
							// PlayerScript or shadow here; a PlayerScript is added only when one
							// is substituted in.
							playerGo = ChrModelManager.I.GetModel(tmNo, plInTmNo + GAME_TEAM_PLAYER_NUM, false, true);
							GmBenchGos[tmNo, plInTmNo] = playerGo;

							MtcRtyCachePlGos[rtyIdx] = playerGo;
							++rtyIdx;

							playerGo.transform.SetParent(GmBenchTopGo.transform);
							playerGo.SetActive(false);
						}
					}

					GmBenchTopGo.SetActive(false);

					GmRefereeTopGo = ChrModelManager.I.GetRefereeGo();

					for (int plInTmNo = 0; plInTmNo < GAME_REFEREE_NUM; ++plInTmNo)
					{
						// Every non-team group passes 2 as the first argument and uses fixed index
						// offsets: referees from 0, Spv at 3 and 4, cheer from 5, mascots from 11.
						// These ranges stay apart only while GAME_REFEREE_NUM is at most 3 and
						// GAME_CHEER_NUM at most 6. A null model is skipped, which leaves its
						// array entry unset; the reset code checks these entries for null.
						playerGo = ChrModelManager.I.GetModel(2, 0 + plInTmNo, false, true);
						if (playerGo == null)
						{
							continue;
						}

						playerGo.SetActive(false);
						GmRefereeGos[plInTmNo] = playerGo;
						GmRefereeScrs[plInTmNo] = playerGo.AddComponent<NPCScript>();
                        playerGo.transform.SetParent(GmRefereeTopGo.transform);

						ShadowScript shdwScr;

						shdwScr = CreateShadow(playerGo, 1.0f);

						if (shdwScr != null && playerGo != null)
						{
							// Unlike the other groups, the referee shadow is parented to the
							// referee root rather than to the model. Hiding a referee model
							// therefore leaves its shadow alone, which is why the reset code hides
							// GmRefShdwGos separately.
							shdwScr.transform.SetParent(GmRefereeTopGo.transform);
							GmRefShdwGos[plInTmNo] = shdwScr.gameObject;
						}
					}

					GmRefereeTopGo.SetActive(false);

					GmSpvTopGo = ChrModelManager.I.GetSpvGo();

					for (int plInTmNo = 0; plInTmNo < 2; ++plInTmNo)
					{
						playerGo = ChrModelManager.I.GetModel(2, 3 + plInTmNo, false, true);
						if (playerGo == null)
						{
							continue;
						}

						GmSpvGos[plInTmNo] = playerGo;
						GmSpvScrs[plInTmNo] = playerGo.AddComponent<NPCScript>();
                        playerGo.transform.SetParent(GmSpvTopGo.transform);

						ShadowScript shdwScr;

						shdwScr = CreateShadow(playerGo, 1.0f);

						if (shdwScr != null && playerGo != null)
						{
							shdwScr.transform.SetParent(playerGo.transform);
							// Spv shadows start inactive, while the Spv models themselves stay
							// active under their inactive root.
							shdwScr.gameObject.SetActive(false);
							GmSpvShdwGos[plInTmNo] = shdwScr.gameObject;
						}
					}

					GmSpvTopGo.SetActive(false);

					GmCheerTopGo = ChrModelManager.I.GetCheerGo();

					for (int plInTmNo = 0; plInTmNo < GAME_CHEER_NUM; ++plInTmNo)
					{
						playerGo = ChrModelManager.I.GetModel(2, 5 + plInTmNo, false, true);
						if (playerGo == null)
						{
							continue;
						}

						// Each cheer model gets its own new CheerPos holder carrying an Animator
						// and an NPCScript. The chain is GmCheerTopGo, then the holder, then the
						// model, then the shadow, and there are two NPCScripts per member: the
						// holder's in GmCheerPosScrs and the model's in GmCheerScrs. A holder is
						// created only for a non-null model.
						GameObject cheerPosGo = new GameObject("CheerPos" + plInTmNo);
						cheerPosGo.AddComponent<Animator>();
						GmCheerPosScrs[plInTmNo] = cheerPosGo.AddComponent<NPCScript>();
						GmCheerPosScrs[plInTmNo].transform.SetParent(GmCheerTopGo.transform);

						GmCheerGos[plInTmNo] = playerGo;
						GmCheerScrs[plInTmNo] = playerGo.AddComponent<NPCScript>();
						playerGo.transform.SetParent(GmCheerPosScrs[plInTmNo].transform);

						ShadowScript shdwScr;

						shdwScr = CreateShadow(playerGo, 1.0f);

						if (shdwScr != null && playerGo != null)
						{
							shdwScr.transform.SetParent(playerGo.transform);
							GmChrShdwGos[plInTmNo] = shdwScr.gameObject;
						}
					}

					GmCheerTopGo.SetActive(false);

					GmMascotTopGo = ChrModelManager.I.GetMascotGo();

					for (int plInTmNo = 0; plInTmNo < GAME_MASCOT_NUM; ++plInTmNo)
					{
						playerGo = ChrModelManager.I.GetModel(2, 11 + plInTmNo, false, true);
						if (playerGo == null)
						{
							continue;
						}

						GmMascotGos[plInTmNo] = playerGo;
						GmMascotScrs[plInTmNo] = playerGo.AddComponent<NPCScript>();
                        playerGo.transform.SetParent(GmMascotTopGo.transform);

						ShadowScript shdwScr;

						shdwScr = CreateShadow(playerGo, 1.0f);

						if (shdwScr != null && playerGo != null)
						{
							shdwScr.transform.SetParent(playerGo.transform);
							GmMstShdwGos[plInTmNo] = shdwScr.gameObject;
						}
					}

					GmMascotTopGo.SetActive(false);
					onComplete();
				}
			);
		}, FieldGo);
	}

	/// <summary>
	/// Dereferences all 32 cache entries without null checks, so it requires MatchResourceInit to
	/// have filled all 32. It works in two passes. The first strips PlayerScript and ChrAnim from
	/// every entry and parks it under GmSpvTopGo. The second hands starters and bench players back
	/// out in cache order, which undoes any substitutions made since the match began.
	/// </summary>
	private void MtcRtyPlayerGameObjReInit()
	{
		// 選手とベンチ選手のコンポーネントの消去
		for (int i = 0; i < 32; ++i)
		{
			GameObject playerGo = MtcRtyCachePlGos[i];

			playerGo.SetActive (true);

			PlayerScript playerScr = playerGo.GetComponent<PlayerScript> ();

			if (playerScr != null)
			{
				playerScr.ActSklEffDestroy();
				// Destroy takes effect at the end of the frame, so GetComponent may still return
				// this script within the same frame.
				Destroy (playerScr);
			}

			ChrAnim anim = playerGo.GetComponent<ChrAnim> ();

			if (anim != null)
			{
				Destroy (anim);
			}

			playerGo.transform.SetParent(GmSpvTopGo.transform);
			playerGo.SetActive (false);
		}

		// 選手とベンチ選手をテーブルごとに配置する
		for(int i = 0; i < 32; ++i)
		{
			GameObject playerGo = MtcRtyCachePlGos[i];

			playerGo.SetActive (true);

			// Rebuilds the slot from the cache position. For example, i = GAME_TEAM_PLAYER_NUM + 2
			// gives team 1, slot 2. GmPlayerScrs is not touched here and keeps pointing at the
			// destroyed scripts until MtcRtyPlScrReInit runs.
			if (i < GAME_ALL_PLAYER_NUM)
			{	// 先発メンバーとして使う
				playerGo.transform.SetParent(GmPlayerTopGo.transform);

				int tmNo = (i < GAME_TEAM_PLAYER_NUM) ? 0 : 1;
				int plInTmNo = (i < GAME_TEAM_PLAYER_NUM) ? i : i - GAME_TEAM_PLAYER_NUM;

				GmPlayerGos[tmNo, plInTmNo] = playerGo;
			}
			else
			{	// ベンチメンバーとして使う
				playerGo.transform.SetParent(GmBenchTopGo.transform);
				playerGo.SetActive (false);
			}
		}

		// 応援団等の再初期化
		if (GmRefereeTopGo != null)
		{
			GmRefereeTopGo.SetActive (false);
		}

		for (int plInTmNo = 0; plInTmNo < GAME_REFEREE_NUM; ++plInTmNo)
		{
			if (GmRefereeGos [plInTmNo] != null)
			{
				GmRefereeGos [plInTmNo].SetActive (false);
			}

			if (GmRefShdwGos [plInTmNo] != null)
			{
				GmRefShdwGos [plInTmNo].SetActive (false);
			}
		}

		if (GmSpvTopGo != null)
		{
			GmSpvTopGo.SetActive (false);
		}

		for (int plInTmNo = 0; plInTmNo < 2; ++plInTmNo)
		{
			if (GmSpvGos [plInTmNo] != null)
			{
				GmSpvGos [plInTmNo].SetActive (false);
			}

			if (GmSpvShdwGos [plInTmNo] != null)
			{
				GmSpvShdwGos [plInTmNo].SetActive (false);
			}
		}

		if (GmCheerTopGo != null)
		{
			GmCheerTopGo.SetActive (false);
		}

		for (int plInTmNo = 0; plInTmNo < GAME_CHEER_NUM; ++plInTmNo)
		{
			if (GmCheerGos [plInTmNo] != null)
			{
				GmCheerGos [plInTmNo].SetActive (false);
			}

			if (GmChrShdwGos [plInTmNo] != null)
			{
				GmChrShdwGos [plInTmNo].SetActive (false);
			}
		}

		// Mascot models and their shadows are set active while every other group's members are set
		// inactive. All of them stay hidden while GmMascotTopGo is inactive.
		for (int plInTmNo = 0; plInTmNo < GAME_MASCOT_NUM; ++plInTmNo)
		{
			if (GmMascotGos [plInTmNo] != null)
			{
				GmMascotGos [plInTmNo].SetActive (true);
			}

			if (GmMstShdwGos [plInTmNo] != null)
			{
				GmMstShdwGos [plInTmNo].SetActive (true);
			}
		}

		if (GmMascotTopGo != null)
		{
			GmMascotTopGo.SetActive (false);
		}
	}

	/// <summary>
	/// Adds a new PlayerScript to each starter in GmPlayerGos and stores it in GmPlayerScrs. It
	/// then re-runs the player manager's change initialization and rebinds the name icon and shadow
	/// to the same object. It relies on GmPlayerGos having been rebuilt by
	/// MtcRtyPlayerGameObjReInit.
	/// </summary>
	private void MtcRtyPlScrReInit()
	{
		for (int tmNo = 0; tmNo < GAME_TEAM_NUM; ++tmNo)
		{
			for (int plInTmNo = 0; plInTmNo < GAME_TEAM_PLAYER_NUM; ++plInTmNo)
			{
				GameObject playerGo = GmPlayerGos[tmNo, plInTmNo];
				PlayerScript playerScr = playerGo.AddComponent<PlayerScript>();
				GmPlayerScrs[tmNo, plInTmNo] = playerScr;

				playerScr.SetupPlayer(tmNo, plInTmNo, plInTmNo);
				PlMgrScr.ChangePlayerInitialize(playerGo, playerScr, tmNo, plInTmNo);

				// Team 0 reads the player team's info and any other team reads the enemy's. The
				// status is indexed by slot, matching the starter order restored from the cache.
				Soccer.Common.GameMatchTeamInfo tmInfo = tmNo == 0 ? GameMatchModel.matchInfo.playerTeamInfo : GameMatchModel.matchInfo.enemyTeamInfo;

				PlStatus pl = tmInfo.players [plInTmNo];

				PlNameIconScript playerInfoScr = PlMgrScr.GetNameIconScr (tmNo, plInTmNo);

				if (playerInfoScr != null)
				{

					playerInfoScr.ReSetup (pl.shortName, pl.category, pl.rarity,playerGo, playerScr);
				}

				if (GmPlShdwScrs [tmNo, plInTmNo] != null)
				{
					GmPlShdwScrs [tmNo, plInTmNo].Resetup (playerGo);
				}
			}
		}
	}

	/// <summary>
	/// Strips PlayerScript and ChrAnim from every object currently under the bench root, including
	/// players moved there by MtcChangeOneMember, and leaves each one inactive. Children are not
	/// re-parented during the loop, so childCount stays stable while iterating.
	/// </summary>
	private void MtcDestroyBenchPlayerComponent()
	{
		for (int j = 0; j < GmBenchTopGo.transform.childCount; ++j)
		{
			GameObject playerGo = GmBenchTopGo.transform.GetChild (j).gameObject;

			playerGo.SetActive (true);

			PlayerScript playerScr = playerGo.GetComponent<PlayerScript> ();

			if (playerScr != null)
			{
				playerScr.ActSklEffDestroy();
				Destroy (playerScr);
			}

			ChrAnim anim = playerGo.GetComponent<ChrAnim> ();

			if (anim != null)
			{
				Destroy (anim);
			}

			playerGo.SetActive (false);
		}
	}

    /// <summary>
    /// oldPlNo is the field slot being replaced and newPlInTmNo is the model index brought in. The
    /// new model takes over the slot in GmPlayerGos and GmPlayerScrs and the outgoing model's
    /// position, while the old model moves under the bench root. Both objects end up inactive and
    /// are kept in the MtcChgDemo fields for later use.
    /// </summary>
    private void MtcChangeOneMember(int teamNo, int oldPlNo, int newPlInTmNo)
    {
		GameObject oldPlGo = GmPlayerGos [teamNo, oldPlNo];
		PlayerScript playerScr;
		PlayerScript oldPlScr = GmPlayerScrs [teamNo, oldPlNo];

		// The kick lines are reset with the outgoing script before that script is replaced in the
		// arrays.
		KickLineBScr.KickLineResetUp (oldPlScr);
		KickLineRScr.KickLineResetUp (oldPlScr);

		GameObject playerGo = ChrModelManager.I.GetModel(teamNo, newPlInTmNo, false, false);
		playerScr = playerGo.AddComponent<PlayerScript>();

        GameObject benchGo = ChrModelManager.I.GetBenchGo();
        GameObject playerParentGo = ChrModelManager.I.GetPlayersGo();
        playerGo.transform.SetParent(playerParentGo.transform);
        oldPlGo.transform.SetParent(benchGo.transform);

        playerGo.transform.position = oldPlGo.transform.position;

		GmPlayerGos[teamNo, oldPlNo] = playerGo;
		GmPlayerScrs[teamNo, oldPlNo] = playerScr;

		// The slot and the model index are passed separately. ChangeRound and ChangeTime record
		// the round and game second of the change.
		playerScr.SetupPlayer(teamNo, oldPlNo, newPlInTmNo);
		playerScr.IsChangeMember = true;
		playerScr.ChangeRound = MtcRound;
		playerScr.ChangeTime = MtcPlayGameSec;
        playerScr.InitSkillCommonParam();
        
		PlMgrScr.ChangePlayerInitialize(playerGo, playerScr, teamNo, oldPlNo);

        Soccer.Common.GameMatchTeamInfo tmInfo = teamNo == 0 ? GameMatchModel.matchInfo.playerTeamInfo : GameMatchModel.matchInfo.enemyTeamInfo;

        PlStatus pl = tmInfo.players [newPlInTmNo];

		PlNameIconScript playerInfoScr = PlMgrScr.GetNameIconScr (teamNo, oldPlNo);

		if (playerInfoScr != null)
		{
			playerInfoScr.ReSetup (pl.shortName, pl.category, pl.rarity, playerGo, playerScr);
		}

		if (GmPlShdwScrs [teamNo, oldPlNo] != null)
		{
			GmPlShdwScrs [teamNo, oldPlNo].Resetup (playerGo);
		}

		// The member-change event is written to the result data only when the match is not in
		// replay. Team 0 is recorded as Own and any other team as Opponent.
		if (!IsMtcInReplay ())
		{
			if (teamNo == 0)
			{
				gameResultData.AddEventMemberChange (MatchPeriod, MtcPlayGameSec, GameSide.Own, (PlayerIndexNo)oldPlNo, (PlayerIndexNo)newPlInTmNo);
			}
			else
			{
				gameResultData.AddEventMemberChange (MatchPeriod, MtcPlayGameSec, GameSide.Opponent, (PlayerIndexNo)oldPlNo, (PlayerIndexNo)newPlInTmNo);
			}
		}

		if (teamNo == 0)
		{
			// The deck index is stored one-based: model index 3 is stored as 4.
			T0PlDeckIndexs[oldPlNo] = newPlInTmNo + 1;
		}
		else
		{
			T1PlDeckIndexs[oldPlNo] = newPlInTmNo + 1;
		}

		oldPlGo.SetActive (false);
		playerGo.SetActive (false);

		MtcChgDemoOldPlGo = oldPlGo;
		MtcChgDemoOldPlScr = oldPlScr;
		MtcChgDemoNewPlGo = playerGo;
		MtcChgDemoNewPlScr = playerScr;

		if (teamNo == 0)
		{
			// Swaps the table entries at the slot and at the model index. For example, with
			// table[2] = a and table[14] = b, a change from 2 to 14 leaves table[2] = b and
			// table[14] = a. The remaining-changes count is then decremented and clamped at 0.
			int swap = MtcChgPlTbl [oldPlNo];
			MtcChgPlTbl [oldPlNo] = MtcChgPlTbl [newPlInTmNo];
			MtcChgPlTbl [newPlInTmNo] = swap;
			--MtcChgPlNumRemain;
			if (MtcChgPlNumRemain < 0)
			{
				MtcChgPlNumRemain = 0;
			}
		}
		else
		{
			int swap = MtcChgEmTbl [oldPlNo];
			MtcChgEmTbl [oldPlNo] = MtcChgEmTbl [newPlInTmNo];
			MtcChgEmTbl [newPlInTmNo] = swap;
			--MtcChgEmNumRemain;
			if (MtcChgEmNumRemain < 0)
			{
				MtcChgEmNumRemain = 0;
			}
		}
	}

	public int trainingDifficult {
		get {
			// Converts the input difficulty to a zero-based value, so difficulty 1 gives 0.
			return trainingInputParam.difficulty - 1;
		}
	}

	public Training.InputParam trainingInputParam {
		get {
			return mTrainigInputParam;
		}
		set {
			mTrainigInputParam = value;
		}
	}

	public Training.OutputParam trainingOutputParam {
		get {
			return mTrainingOutputParam;
		}
	}

    public bool GetFormAllMode()
    {
        return formAllThrowInFlag;    // 全員交代モードで一人つつスロットインをしていているかどうかのフラグの取得
    }

	// チュートリアルのヒント保存処理.
	protected bool CheckTrainingHintSaveKey() {
		// Returns true only the first time a given training type and difficulty pair is checked.
		bool ret = false;

		Soccer.Common.QuestTrainingSetModelAbstract.Param questParam = GameMatchModel.training.questTrainingSet;
		int difficlt = questParam.Difficulty;
		string keyName = GetHintSaveKey(questParam.TrainingType);

		// ヒント初回確認.
		int old = SaveData.GetInt (SaveData.CommonSaveDataKey, keyName, 0);
		// Each training type's key holds one bit per difficulty. For example, with difficulty 2
		// and a stored value of 1, bit 4 is clear, so the value becomes 5, is saved, and true is
		// returned; the next call sees bit 4 set and returns false.
		if ((old & (1 << difficlt)) == 0) {
			old |= 1 << (difficlt & 31);
			SaveData.SetInt (SaveData.CommonSaveDataKey, keyName, old);
			SaveData.Save ();
			ret = true;
		}

		return ret;
	}
	// チュートリアルのヒント保存処理.
	protected static string GetHintSaveKey(int type) {
		// A type of 3 gives the key HintKeyName followed by "_3".
		return HintKeyName + "_" + type;
	}
	// ヒント保存削除処理.
	public static void DeleteHintSaveData() {
		// Deletes the hint keys for types 0 through 21 under each listed SaveData key.
		for(int i = 0; i <= 21; ++i ) {
			string keyName = GetHintSaveKey(i);

			SaveData.DeleteKey (SaveData.Key.Common, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg2, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg3, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg4, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg5, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonStg6, keyName);
			SaveData.DeleteKey (SaveData.Key.CommonLocal, keyName);
		}
	}

	public void GameTrnChangeBall(int index)
	{
		// An index at or past the count is ignored and leaves the current ball in place. A
		// negative index reaches the List indexer, which throws.
		if(index < TrnBallList.Count)
		{
			BallGo = TrnBallList[index].gameObject;
			BallScr = TrnBallList[index];

		}
	}

    public void GameTrnSetBall(BallScript ball)
    {
		TrnBallList.Add(ball);
    }

	public int GameTrnBallNum()
	{
		return TrnBallList.Count;
	}

	public BallScript GameTrnGetBall(int index)
	{
		if(index < TrnBallList.Count)
		{
			return TrnBallList[index];
		}
		else
		{
			return null;
		}

	}

    /// <summary>
    /// The ball is captured when the call is made, so later changes to the list do not affect which
    /// ball is disabled. Out-of-range indexes start nothing.
    /// </summary>
    public void GameTrnBallDisable(int index ,float time,Action<Vector3> ballLostFunc)
    {
		if(index < TrnBallList.Count)
		{
        	StartCoroutine(GameTrnBallDisableTime(TrnBallList [index],time, ballLostFunc));
		}
    }

	IEnumerator GameTrnBallDisableTime(BallScript ball, float time ,Action<Vector3> ballLostFunc)
	{
		yield	return new WaitForSeconds(time);

		// Unity's null check also catches a ball destroyed during the wait. The ball is detached
		// from any player and deactivated, and its final position is passed to the callback when
		// one is given.
		if(ball != null)
		{
			ball.FitPlayer (null, 0.0f);
			ball.gameObject.SetActive(false);
			if(ballLostFunc != null)
			{
				ballLostFunc(ball.transform.position);
			}
		}
	}

	/// <summary>
	/// The module is cast with as, so if it is not a GameMgrTrnBaseballPinball the cast yields null
	/// and the call throws.
	/// </summary>
	public void NextGameTrnBaseballKickIndex()
	{
		(training.trainingModule as GameMgrTrnBaseballPinball).ResetKickIndex();
	}

	public void GameTrnBaseballKickAll(bool onoff)
	{
	}

	public void SetGameTrnBaseballLKick()
	{
	}

	public void SetGameTrnBaseballRKick()
	{
	}

	public void SetGameTrnBaseballBKick()
	{
	}

	public void SetGameTrnBaseballPlaceReset(bool onoff)
	{
	}

	public void SetGameTrnBaseballBatterInfinity(bool onoff)
	{
	}

	public void SetGameTrnBaseballTapBallDrop(bool onoff)
	{
	}

	/// <summary>
	/// Builds the output parameters, a TrainingConditions object under this manager, the gallery
	/// and the result data, then picks the training class by GameKind. It disables offside before
	/// the module's Init, which receives onComplete and reports through it.
	/// </summary>
	private void GameTrnInit(Action<bool> onComplete)
	{
		// 出力パラメータを作成
		mTrainingOutputParam = new Training.OutputParam ();

		// TrainingConditionを作成.
		GameObject condGo = new GameObject ("TrainingCondition");
		condGo.transform.SetParent (this.transform);
		trainingCondition = condGo.AddComponent<TrainingConditions> ();
		trainingCondition.Init (trainingInputParam);

		// トレーニングギャラリー作成
		trainingGallery = new TrainingGalleryModule ();
		trainingGallery.Init (GameMatchModel.training.questTrainingGalleryWord,
							  GameMatchModel.training.questTrainingGalleryWordPatterns,
							  GameMatchModel.training.questTrainingGalleryPlace);

		// リザルトデータを作成.
		gameResultData.Init(GameResultData.GameType.Training,true);

		switch (GameKind)
		{
			case GAME_KIND.GAME_TRN_00:
				training = new GameMgrTrnPass ();
				break;
			case GAME_KIND.GAME_TRN_01:
				training = new GameMgrTrnShoot ();
				break;
			case GAME_KIND.GAME_TRN_02:
			training = new GameMgrTrnDribble ();
			break;
		case GAME_KIND.GAME_TRN_03:
			training = new GameMgrTrnVolley ();
			break;
		case GAME_KIND.GAME_TRN_04:
			training = new GameMgrTrnDefense ();
			break;
		case GAME_KIND.GAME_TRN_05:
			training = new GameMgrTrnSetPlay ();
			break;
		case GAME_KIND.GAME_TRN_06:
			training = new GameMgrTrnFormation ();
			break;
		case GAME_KIND.GAME_TRN_07:
			training = new GameMgrTrnNewShoot ();
			break;
		case GAME_KIND.GAME_TRN_09:
			training = new GameMgrTrnMoveShoot ();
			break;
		case GAME_KIND.GAME_TRN_10:
			training = new GameMgrTrnBaseball ();
			break;
		default:
			break;
		}

		PlMgrScr.SetOffsideEnable (false);
		training.Init(onComplete, this);
	}

	private void GameTrnMove()
	{
		// ポーズが残っているのなら、演出を強制終了する
		CheckSysPause ();

		// CheckSysPause runs first so that a pending system pause reaches the UI before the module
		// and gallery update.
		training.Update();

		trainingGallery.Update ();
	}

	private void GameTrnDestroy()
	{
		if (training != null)
		{
			training.Destroy();
		}
	}

    /// <summary>
    /// The training type is read from the quest set, not from GameKind. BaseballPinball ends
    /// through ForceBaseballEnd and every other type through ForceTimeLimit; nothing happens when
    /// no module exists.
    /// </summary>
    public void ForceTrainingTimeLimit()
    {
		if (training != null)
		{
			if (training != null)
			{
				QuestTrainingSetModel.TrainingType kind = (QuestTrainingSetModel.TrainingType)GameMatchModel.training.questTrainingSet.TrainingType;

				switch (kind)
				{
				case QuestTrainingSetModel.TrainingType.BaseballPinball:
					training.trainingModule.ForceBaseballEnd();
					break;
				default:
					training.trainingModule.ForceTimeLimit();
					break;
				}
			}
		}
    }

	/// <summary>
	/// Consumes the pause request: both flags are cleared even when no training UI exists, and the
	/// UI is notified only when it is present.
	/// </summary>
	public void CheckSysPause()
	{
		if (SystemPauseOn)
		{
			SystemPauseOn = false;
			SystemBackKey = false;

			if (trainingUI != null)
			{
				trainingUI.OnSystemPause ();
			}
		}
	}

	/// <summary>
	/// Forwards to the module's pause-timer output and does nothing when no training module exists.
	/// </summary>
	public void TrainingPauseTimer()
	{
		if (training != null)
		{
			if (training != null)
			{
				training.trainingModule.OutputPauseTimer();
			}
		}
	}

	/// <summary>
	/// Forwards to the module's start-timer output and does nothing when no training module exists.
	/// </summary>
	public void TrainingStartTimer()
	{
		if (training != null)
		{
			if (training != null)
			{
				training.trainingModule.OutputStartTimer();
			}
		}
	}

	/// <summary>
	/// ゴールエリアにヒットした時にトレーニングに通知する
	/// </summary>
	public void TrainingHitGoalArea()
	{
		// Notifies the module of a goal-area hit, doing nothing when no training module exists.
		if (training != null)
		{
			if (training != null)
			{
				training.trainingModule.OnHitGoalArea();
			}
		}
	}
}
