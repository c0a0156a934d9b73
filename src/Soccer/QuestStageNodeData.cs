/*
 * Builds one stage row from master stage data plus optional match, enemy deck and per-user
 * records. The full constructor also fills sub-mission titles and clear flags, match settings and
 * the helper flag; the shorter one fills only the basic fields. Both derive questStatus through
 * SetQuestStatus, and both set canPlay only when a user record exists.
 */
using System.Collections.Generic;
using Soccer.UI.Dialog;
using Soccer.Common;

namespace Soccer
{
	namespace UIScene
	{
		public class QuestStageNodeData
		{
			public const int STAGE_TYPE_MATCH = 1;
			public const int STAGE_TYPE_TRAINING = 2;
			public const int STAGE_TYPE_STORY = 3;
			public const int STAGE_TYPE_BASEBALL = 4;
			
			
			//ストーリーのフェイズのID。
			public int									id;
			//ストーリーのフェイズの番号。
			public int									number;
			//ステージの名前。
			public string								name;
			//ステージの場所の名前。
			public string								placeName;
			//所属しているストーリーのフェイズのID。
			public int									questAreaId;
			//説明。
			public string								note;
			//ステージの種類
			public int									type;
			//ステージクリア条件
			public string								stageClearConditions;
			//サブクエストのタイトルリスト
			public List<string>							subQuestTitleList;
			//クラブチームのId
			public int									clubId;
			//試合時間
			public int									time;
			//天候タイプ
			public int									periodType;
			//サポートNPCが出るかどうか。	0:なし 1:あり 2:なし
			public int									npcFlg;
			//オート再生を利用できるかどうか
			public int									autoFlg;
			//リストのアイコンを表示するかどうか
			public bool									isShowListIcon;
			public bool									canPlay = true;

			//表示用ステージ状態
			public UI.Dialog.UI_StageSelectDialog.QUEST_STATUS	questStatus;

			//サブクエスト達成フラグリスト
			public List<bool>							subQuestClearFlagList;

			public QuestStageNodeData(){}
			public QuestStageNodeData( Common.QuestStageModel.Param stageModel, Common.QuestMatchModel.Param matchModel, Common.QuestEnemyDeckModel.Param enemyDeckModel, Common.UserQuestStageModel.Param userQuestStageModel, Dictionary<int, SubMissionModel.Param> submissionModels )
			{
				id						= stageModel.Id;
				placeName				= stageModel.NumberPlateName;
				number					= stageModel.Number;
                // Without an enemy deck, the club id falls back to 1.
                clubId                  = enemyDeckModel != null ? enemyDeckModel.TeamId : 1;
				name					= stageModel.Name;
				questAreaId				= stageModel.QuestAreaId;

				// All three flags stay false when the user has no record for the stage; otherwise
				// a clear count above zero marks that sub-mission as done.
				subQuestClearFlagList	= new List<bool>{ false,false,false };
				if (userQuestStageModel != null)
				{
					subQuestClearFlagList[0] = userQuestStageModel.ClearSubMission1Count > 0;
					subQuestClearFlagList[1] = userQuestStageModel.ClearSubMission2Count > 0;
					subQuestClearFlagList[2] = userQuestStageModel.ClearSubMission3Count > 0;
				}
				
				type					= stageModel.Type;
				stageClearConditions	= stageModel.ClearCondition;
				// A sub-mission id missing from the dictionary shows "-" instead of a title.
				subQuestTitleList		= new List<string> { submissionModels.ContainsKey(stageModel.SubMissionId1) ? submissionModels[stageModel.SubMissionId1].Text : "-", submissionModels.ContainsKey(stageModel.SubMissionId2) ? submissionModels[stageModel.SubMissionId2].Text : "-", submissionModels.ContainsKey(stageModel.SubMissionId3) ? submissionModels[stageModel.SubMissionId3].Text : "-" };
				SetQuestStatus(userQuestStageModel);
				
				// Without a match model, time, periodType and autoFlg stay 0.
				if ( matchModel != null )
				{
					time					= matchModel.Minute;
					periodType				= matchModel.PeriodType;
					autoFlg					= matchModel.AutoPlayFlag;
				}
					
				// Disabling helpers takes priority over the stage setting: DisableHelper 1 gives
				// npcFlg 2, otherwise QuestNpcHelper gives 1, and in any other case npcFlg stays
				// 0.
				if (matchModel != null && matchModel.DisableHelper == 1)
				{
					npcFlg				= 2;
				}
				else if (stageModel != null && stageModel.QuestNpcHelper)
				{
					npcFlg				= 1;
				}

				canPlay = userQuestStageModel != null;
			}

			//ログイン時に完了しているクエストを見る時用
			public QuestStageNodeData( Common.QuestStageModel.Param stageModel, Common.UserQuestStageModel.Param userQuestStageModel )
			{
				id						= stageModel.Id;
				placeName				= stageModel.NumberPlateName;
				number					= stageModel.Number;
				name					= stageModel.Name;
				questAreaId				= stageModel.QuestAreaId;
				stageClearConditions	= stageModel.ClearCondition;
				type					= stageModel.Type;

				SetQuestStatus(userQuestStageModel);
				autoFlg					= 0;
				canPlay = userQuestStageModel != null;
			}

			/// <summary>
			/// No record gives NONE; no clears and no plays gives NEW; all three sub-missions
			/// cleared gives COMPLETED; any other cleared case gives CLEARED. A record with plays
			/// but no clears leaves questStatus as it was.
			/// </summary>
			private void SetQuestStatus( Common.UserQuestStageModel.Param userQuestStageModel )
			{
				if (userQuestStageModel != null)
				{
					if (userQuestStageModel.ClearedCount == 0)
					{
						if (userQuestStageModel.PlayCount == 0)
						{
							questStatus			= UI.Dialog.UI_StageSelectDialog.QUEST_STATUS.NEW;
						}
					}
					else if (userQuestStageModel.IsClearSubMission1 && userQuestStageModel.IsClearSubMission2 && userQuestStageModel.IsClearSubMission3)
					{
						questStatus			= UI.Dialog.UI_StageSelectDialog.QUEST_STATUS.COMPLETED;
					}
					else
					{
						questStatus			= UI.Dialog.UI_StageSelectDialog.QUEST_STATUS.CLEARED;
					}
				}
				else
				{
					questStatus				= UI.Dialog.UI_StageSelectDialog.QUEST_STATUS.NONE;
				}
			}
		}
	} // end namespace
} // end namespace
