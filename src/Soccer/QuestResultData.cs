/*
 * Flattens a quest clear response into the fields a result dialog reads: sub-mission texts with
 * before and after states, experience, rewards, opened facilities and orders, scores and play
 * points. The lists the model constructor builds itself are created before any null check, so they
 * come out empty rather than null when the response lacks that data. getItemList and techs,
 * however, are assigned straight from the model. ResultItemData, ClearEvaluationData,
 * FacilityOpenData and QuestClearRewardData are the small row types those lists hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer {
	namespace UIScene {
		public class QuestResultData {
			public string								clearTitle;		//クリア名
			public string								questName;		//クエスト名
			public QuestType							questType;		//クエスト種類
			public List<bool>							preSubQuestClearStateList;	//クリア前のサブクエスト達成状況
			public List<bool>							nowSubQuestClearStateList;	//クリア後のサブクエスト達成状況
			public List<string>							subQuestTextList;			//サブクエストのテキスト
			public int									level;			//ユーザーレベル
			public int									exp;			//経験値
			public List<int>							expList;		//レベル別経験値
			public int									addExp;			//獲得経験値
			public List<ResultItemData>					getItemList;	//獲得アイテム
			public List<int>							clearEvaluationIdList;
			public List<FacilityOpenData>				openFacilityList;	//開放された施設
			public List<QuestClearRewardData>			rewardList;
			public List<Common.UserPresentModel.Param>	bigRewardList;
			public Common.TrophyModelAbstract.Param		rewardTrophy;
			public bool									canRetry;
			public List<int>							openSVOIdList;
			public bool									isStageClear;
			public bool									isAreaOpen;
			public bool									isBaseMapOpen;
			public bool									isPresentQuest;
			public int									getGold;
			public int									getSpirits;
			public bool									isBoost;
			public bool									isRankUp;
			public int									currentRank;
			public int									baseTechPoint;
			public int									nextRank;
			public int									myTeamScore;
			public int									enemyTeamId;
			public int									enemyTeamScore;
			public TechRank								techRank;
			public int									techPoint;
			public List<Common.PlayPointModel.Param>	techs;
			public bool									canFollow;
			public string								followTargetName;	//フォロー対象ユーザー名
			public int									loseAdviceToScene;
			public string								loseAdviceMessage;
			public List<ClearEvaluationData>			clearEvaluationMasterDataList;
			public List<Common.SupervisionOrderModel.Param>	superViewOrderMasterDataList;
			/// <summary>
			/// These multipliers start at 1, but the model constructor overwrites all four from the
			/// response, so the defaults only hold for an object built with the parameterless
			/// constructor.
			/// </summary>
			public int									multiExp = 1;	//経験値倍率
			public int									multiMoney = 1;
			public int									multiSpirit = 1;
			public int									multiCrystal = 1;
			public QuestResultData() {
			}
			
			public QuestResultData( Common.AjaxQuestController.Clear.Model.Param model ) {
				clearTitle             = model.clearTitle;
				questName              = model.questStage.Name;
				questType              = (QuestType)model.questStage.Type;
				
				// The three texts are looked up by the stage's three sub-mission ids, and both
				// state lists take the first three entries of the response arrays. The text list
				// and the two state lists are therefore read side by side by index, and each state
				// source needs at least three entries.
				subQuestTextList       = new List<string>
				{ 
					model.submissions[model.questStage.SubMissionId1].Text, 
					model.submissions[model.questStage.SubMissionId2].Text, 
					model.submissions[model.questStage.SubMissionId3].Text
				};
				nowSubQuestClearStateList
					               = new List<bool> { model.nowSubMissionStates[ 0 ], model.nowSubMissionStates[ 1 ], model.nowSubMissionStates[ 2 ] };
				preSubQuestClearStateList
					               = new List<bool> {model.preSubMissionStates[0], model.preSubMissionStates[1], model.preSubMissionStates[2]};
				
				// 開放された施設
				openFacilityList = new List<FacilityOpenData>();
				if ( model.obtainTownBuildables != null ) {
					for ( int i = 0; i < model.obtainTownBuildables.Count; ++i ) {
						Common.TownBuildableLevelUpModel.Param facility = model.obtainTownBuildables[ i ];
						openFacilityList.Add(new FacilityOpenData(){facilityId=facility.BuildingId,message=facility.Text});
					}
				}

				// ユーザーに与えられた報酬一覧
				clearEvaluationIdList = new List<int>();
				clearEvaluationMasterDataList = new List<ClearEvaluationData>();
				rewardList = new List<QuestClearRewardData>();
				bigRewardList = new List<Common.UserPresentModel.Param>();
				
				// Each play point becomes an evaluation row whose id and index are its position,
				// so three play points give ids 0, 1 and 2 in response order.
				for (int i = 0; i < model.playPoints.Count; i++) {
					Common.PlayPointModel.Param playPointModel = model.playPoints[i];
					clearEvaluationIdList.Add(i);				
					ClearEvaluationData evaluationData = new ClearEvaluationData{index=i,title=playPointModel.Name,point=playPointModel.Point};
					clearEvaluationMasterDataList.Add(evaluationData);
				}
				
				level					= model.userLevel;
				addExp					= model.getAddExp;
				exp						= model.getExp;
				level					= model.userLevel;
				expList					= GetExpList(model.expLevels);
				
				// Retry is offered only for training or baseball stages that have no event present
				// and a tapPassNextStage of zero or less; a match stage, for example, never gets
				// it.
				canRetry				= (model.questStage.Type == QuestStageNodeData.STAGE_TYPE_TRAINING || model.questStage.Type == QuestStageNodeData.STAGE_TYPE_BASEBALL) && model.userEventPresent == null && model.tapPassNextStage <= 0;
				// userId and followTargetName are set only when a helper user came back; otherwise
				// userId keeps 0 and canFollow is false.
				if ( model.helpUser != null ) {
					canFollow			= true;
					userId				= model.helpUser.Id;
					followTargetName	= model.helpUser.UserName;
				}
				else {
					canFollow			= false;
				}
				
				//クエストクリアによって市街地が開放された場合
				releaseTown = model.isOpenTownByLevelUp;
                releaseLeague = model.isOpenLeagueByLevelUp;
                releaseTappass = model.isOpenFirstTimeTapPass;
                release2015Tour = model.isShow2015Tour;
                isClearStagePos = model.isLastStageNumber;


                getGold					= model.getMoney; 
				getSpirits				= model.getSpirit; 
				getItemList				= model.getItemList;
				
				multiExp				= model.multiExp;
				multiMoney				= model.multiMoney;
				multiCrystal			= model.multiCrystal;
				multiSpirit				= model.multiSpirit;
				
				// Boost is flagged when any one of the four boost percentages is above zero; a
				// positive spirit boost alone is enough.
				isBoost					= model.boostMultiExpPer > 0 || model.boostMultiSpiritPer > 0 || model.boostMultiMoneyPer > 0 || model.boostMultiCrystalPer > 0 ? true : false;
				// This constructor always leaves area opening and base map opening false.
				isAreaOpen				= false;
				isBaseMapOpen			= false;
				
				//バステ関連
				loseAdviceMessage		= model.loseAdviceMessage;
				loseAdviceToScene		= model.loseAdviceToScene;

				// Detail rewards go into bigRewardList unchanged. The rest become
				// QuestClearRewardData rows carrying type, value id and result text. A null reward
				// list leaves both lists empty.
				if ( model.questRewardInfo != null ) {
					for ( int i = 0; i < model.questRewardInfo.Count; ++i ) {
						Common.UserPresentModel.Param questRewardItemData = model.questRewardInfo[ i ];
						if(model.questRewardInfo[i].IsDetail){
							bigRewardList.Add(model.questRewardInfo[i]);
						}else{
							rewardList.Add(new QuestClearRewardData(){type=questRewardItemData.Type,itemId=questRewardItemData.ValueId,rewardName=questRewardItemData.ResultText});
						}//end if
					}
				} //end if
				rewardTrophy = model.rewardTrophy;
				
				openSVOIdList = new List<int>();
				superViewOrderMasterDataList = new List<Common.SupervisionOrderModel.Param>();
				// Each obtained order adds its id to openSVOIdList and its full entry to
				// superViewOrderMasterDataList, so index i of both lists refers to the same order.
				if ( model.obtainSupervisionOrders != null ) {
					for (int i=0; i<model.obtainSupervisionOrders.Count; ++i) {
						Common.SupervisionOrderModel.Param superViewOrderMasterData = model.obtainSupervisionOrders[i];
						openSVOIdList.Add(superViewOrderMasterData.Id);
						superViewOrderMasterDataList.Add(superViewOrderMasterData);
					}
				}
				
				//ストーリーリザルトタブ用
				isStageClear = model.isStageClear;
				// Scores, rank and play point totals for the story result tab are taken directly
				// from the response.
				myTeamScore         = model.ownScore;
				enemyTeamId         = model.opponentTeamId;
				enemyTeamScore      = model.opponentScore;
				// The grade is cast straight to TechRank, so grade 0 reads as D and grade 5 as SS.
				techRank            = (TechRank)model.grade;
				techPoint           = model.totalPlayPoint;
				techs				= model.playPoints;

                // A present quest is any result that carries an event present; the same condition
                // also blocks retry above.
                if (model.userEventPresent != null)
                {
                    isPresentQuest = true;
                }else {
                    isPresentQuest = false;
                }
			}
			
			/// <summary>
			/// レベル別経験値情報をリザルトで使いやすいリストに
			/// </summary>
			/// <returns>The expList.</returns>
			/// <param name="list">レベル別経験値情報</param>
			private List<int> GetExpList(List<LevelUserExperienceModelAbstract.Param> list)
			{
				List<int> returnList = new List<int>();
				
				if (list != null && list.Count > 0)
				{
					//リザルトで表示するゲージの初期値は0とする
					for ( int j = 0; j < list[0].Level - 1; j++)
					{
						returnList.Add(0);
					}
					foreach (LevelUserExperienceModelAbstract.Param itemData in list)
					{
						returnList.Add(itemData.Exp);
					}
				}
				
				return returnList;
			}
			
			//ストーリーのクエスト種類
			public enum QuestType
			{
				MATCH		= 1,	//試合
				TRAINING	= 2,	//強化
				STORY		= 3,	//ストーリー描画
				BASEBALL	= 4
			}

			public enum TechRank
			{
			    D,
			    C,
			    B,
			    A,
			    S,
			    SS,
			}
								
			public bool												releaseTown;//クエストリザルト終了時に市街地開放が行われたかどうか
            public bool                                             releaseLeague;//クエストリザルト終了時にリーグ開放が行われたかどうか
            public bool                                             releaseTappass; //クエストリザルト終了時にタップパス開放が行われたかどうか

            public bool                                             release2015Tour; //クエストクリアで2015シーズンツアー
            public bool                                             isClearStagePos; //ストーリー最終クリア
            
            public int												userId;//フォロー対象ユーザーＩＤ
			
			/// <summary>
			/// Starts at rank H; nothing in this class changes it.
			/// </summary>
			public UI_League.LEAGUE_RANK							nextLeague = UI_League.LEAGUE_RANK.H;
			
			public enum USE_ITEM_EFFECT_TARGET
			{
				EXP,
				GOLD,
				SPIRITS,
				CRYSTAL
			}
		}
		
		//獲得したアイテムの使用用
		public class ResultItemData
		{
			public enum ItemType
			{
				Item,
				Medal
			}
			public ItemType itemType;
			//アイテムＩＤ
			public int itemId;
			//数
			public int num;
		}
	
		//評価リザルト
		public class ClearEvaluationData
		{
			public int index;     //選択肢
			public string title;   //選択肢の文字
			public int point; //ポイント
		}

		public class FacilityOpenData
		{
			public int facilityId;//施設ＩＤ
			public string message;//メッセージ
		}

		/// <summary>
		/// クリアのリザルトリストの１エントリ
		/// </summary>
		public class QuestClearRewardData
		{
			public Common.UserPresentModel.PresentType type;								//プレゼントの種類（カード、アイテムなど)
			public int itemId;
			public string rewardName;
			
			public bool showItemOnly;//アイテム演出時以外はレビューのみを表示するへんすう
			public int amount;//単体演出で使用するアイテム数
			
			public QuestClearRewardData() {}
			
			/// <summary>
			/// True for every present type except SelectCard.
			/// </summary>
			public bool IsPresent{
				get{
					return type != Common.UserPresentModel.PresentType.SelectCard ;
				}
			}
		}
	} // end namespace
} // end namespace
