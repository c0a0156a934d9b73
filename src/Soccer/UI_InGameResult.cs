/*
 * Runs the result scene. Open hides header and footer and queues model, effect and jingle bundles;
 * once loading finishes, it builds the league or the quest result dialog according to
 * SceneData.QuestIsLeague. The dialog's finish callback then picks the next scene, clearing the
 * stored result data before each scene change. mResultDialog holds the current dialog so the
 * finish handlers and the back button can reach it. mUserTeamId, read from the user model cache in
 * Awake, goes to each dialog's Init.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.UI.Dialog;
using Soccer.Common;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Soccer
{
	namespace UIScene
	{
		public class UI_InGameResult : UI_Scene<UI_InGameResult>
		{
			/// <summary>
			/// Set by whichever Create method ran and null until the load callback builds a dialog,
			/// which is why OnBackButton checks it.
			/// </summary>
			UI.Dialog.UI_DialogAbstract mResultDialog;
			
			//マスク
			[SerializeField]
			private Image							m_Background;
			[SerializeField]
			private AjaxQuestController.Clear.Model.Param			mRequestClearModel;
			private int				mUserTeamId;
		
			protected override void Awake()
			{
				base.Awake();
				//ユーザーモデル
				UserModelCache.I.Get( ( UserModel.Param model ) => { mUserTeamId = model.TeamId; }, false );
			}
			
			public override void Open(System.Action<bool> onComplete)
			{
				UIManager.I.SetDisplayFooter(false);
				UIManager.I.SetDisplayHeader(false);
                UIManager.I.SetDisplayScreenTap(true);
				
				//バンドルの展開を開始
                AssetBundleManager.I.LoadCollectInit();

				//必要なモデル、エフェクト表示データを追加
				AppendModelUIAssetBundle();

				//必要なバンドルを追加
				AppendJingleSound();

				//バックグラウンドで数種類ロードを行うので、完了時のコールバックを宣言
                AssetBundleManager.I.LoadCollectLoad( (BundlePointers ptrs) => {
					//再度クエスト中のbgm
                    SoundUtil.I.CallBgm("bgm_001");

					// onComplete is called only after the chosen dialog has been created, opened
					// and initialised, so the caller waits for the whole bundle load.
					if( DataManager.I.SceneData.QuestIsLeague ) {
						CreateLeagueResultDialog(onComplete);
					} else {
						CreateQuestResultDialog(onComplete);
					}

				} );
				
			}

			/// <summary>
			/// モデル、エフェクト表示データを追加
			/// </summary>
			public void AppendModelUIAssetBundle()
			{
				// Each manager gets its list only when IsValid reports true; otherwise its models
				// or effects are not queued.
				if ( ModelUIManager.IsValid() )
				{
					List<ModelUIManager.ModelUIDataFromAssetBundle> list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();

					// Eight model types and five effect types are queued; their numeric arguments
					// pass unchanged to the managers.
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.League_MatchResult_Clear_ClassUp, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.League_MatchResult_Clear_Daily, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.League_MatchResult_Clear_Point, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.League_ResultBoost, 2, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.LeagueUp, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.RankUp, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.LevelUp, 1, 0, 1 ) );
					list.Add( new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.ItemEffect, 1, 0, 1 ) );

					ModelUIManager.I.AddAssetBundlesLoadCollectAppend( list );
				}
				
				if ( EffectUIManager.IsValid() )
				{
					List<EffectUIManager.EffectUIDataFromAssetBundle> list = new List<EffectUIManager.EffectUIDataFromAssetBundle>();

					list.Add( new EffectUIManager.EffectUIDataFromAssetBundle( EffectUIManager.EffectType.LeagueUpF, 1, 0, 1 ) );
					list.Add( new EffectUIManager.EffectUIDataFromAssetBundle( EffectUIManager.EffectType.LevelUpF, 1, 0, 1 ) );
					list.Add( new EffectUIManager.EffectUIDataFromAssetBundle( EffectUIManager.EffectType.LevelUpB, 1, 0, 1 ) );
					list.Add( new EffectUIManager.EffectUIDataFromAssetBundle( EffectUIManager.EffectType.ItemEffectB, 1, 0, 1 ) );
					list.Add( new EffectUIManager.EffectUIDataFromAssetBundle( EffectUIManager.EffectType.ItemEffectF, 1, 0, 1 ) );

					EffectUIManager.I.AddAssetBundlesLoadCollectAppend( list );
				}
			}

			/// <summary>
			/// サウンドバンドルを追加
			/// </summary>
			public void AppendJingleSound()
			{
				// Adds the result dialog jingles to the sound collection so they load before the
				// completion callback runs.
				SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.ResultDialogJingles());
			}
						
			public override void Close()
			{
				base.Close();
			}
			
			///ストーリー場合のリザルトウインドウを作成
			private void CreateQuestResultDialog(Action<bool> onComplete)
			{
				// The dialog is opened before Init receives the stored quest result and the user's
				// team id; onComplete follows, so the scene reports ready with the dialog set up.
				UI_QuestNewResultDialog dialog = UIManager.I.CreateDialog<UI_QuestNewResultDialog>( ResourceInfo.UI.QuestResultDialog.CreateQuestNewResultDialog(), true );
				
				mResultDialog = dialog;
				dialog.onFinish = OnQuestResultFinish;
				dialog.onFollow = OnQuestResultFollow;
				dialog.Open();
				
				// リザルト情報を解析
				QuestResultData resultData = DataManager.I.SceneData.QuestResultData;
				
				dialog.Init(mUserTeamId,resultData);
				
				onComplete(true);
			}
			
			///リザルト画面終了時の処理
			void OnQuestResultFinish()
			{
				//マップへ帰る為の処理
				//マップ上にポジションエフェクトを設置するデータを格納
				if(DataManager.I.SceneData.SelectQuestEventId > 0 && DataManager.I.SceneData.QuestResultData.isClearStagePos)
				{
					//イベント用の設定
					DataManager.I.SceneData.QuestTopAreaMap		= true;
                    // When an event was selected and the last story stage was cleared, the next
                    // scene is told to open at the top area map as if called from the event
                    // banner, and the event and stage selections are reset to 0.
                    DataManager.I.SceneData.isCallFromEventBanner = true;
					DataManager.I.SceneData.SelectQuestEventId	= 0;
					DataManager.I.SceneData.SelectQuestStageId	= 0;
				}

				// Branch priority is town release, then league release, then lose advice, and
				// otherwise back to Quest. Each branch closes the dialog and nulls QuestResultData
				// before changing scene, which is why the event check above must read it first.
				// The release branches also set ext.ftt or ext.ftl to 1 on the cached user model
				// and store it back.
				if(DataManager.I.SceneData.QuestResultData.releaseTown)
				{
					//市街地開放演出

					//Dialogを閃光で閉じると市街地開放演出が始まる
					mResultDialog.Close();
					
					//情報を維持
					
					UserModelCache.I.Get( (UserModel.Param model) => { model.ext.ftt = 1; UserModelCache.I.Set( model ); }, false ); 

					DataManager.I.SceneData.QuestResultData = null;
					SceneManager.I.ChangeScene(SceneManager.Scene.Town);
                } else if (DataManager.I.SceneData.QuestResultData.releaseLeague)
                {
                    //リーグ開放演出

                    //Dialogを閃光で閉じると開放演出が始まる
                    mResultDialog.Close();

                    //情報を維持

                    UserModelCache.I.Get((UserModel.Param model) => { model.ext.ftl = 1; UserModelCache.I.Set(model); }, false);

                    DataManager.I.SceneData.QuestResultData = null;
                    SceneManager.I.ChangeScene(SceneManager.Scene.League);
                }
				else if(
					DataManager.I.SceneData.QuestResultData.loseAdviceToScene > 0 &&
					!string.IsNullOrEmpty(DataManager.I.SceneData.QuestResultData.loseAdviceMessage)
				)
				{
					// The result dialog stays open until the user answers: Yes goes to the advised
					// scene and No returns to Quest, and both clear QuestResultData first.
					UIManager.I.UIDialog.ShowYesNo(
						DataManager.I.SceneData.QuestResultData.loseAdviceMessage
						, () =>　//YES
						{ 							
							mResultDialog.Close();
							
							//アドバイス先のシーンへ
							SceneManager.Scene toScene = (SceneManager.Scene)DataManager.I.SceneData.QuestResultData.loseAdviceToScene;
							DataManager.I.SceneData.QuestResultData = null;
							SceneManager.I.ChangeScene(toScene); 
						}
						, () => //NO
						{ 							
							mResultDialog.Close();
							
							//クエストへ戻る
							DataManager.I.SceneData.QuestResultData = null;
                            SceneManager.I.ChangeScene(SceneManager.Scene.Quest);
						}
					);
				}
				else
				{
					mResultDialog.Close();
					
					//リザルトページに飛ぶ前にクエスト情報を削除
					DataManager.I.SceneData.QuestResultData = null;
					
					// ストーリーモードならワールドマップに戻る
					SceneManager.I.ChangeScene( SceneManager.Scene.Quest );
				}
			}
			
			/// <summary>
			/// リーグ場合のリザルトウインドウを作成
			/// </summary>
			private void CreateLeagueResultDialog(Action<bool> onComplete)
			{
                // League results come from SceneData.LeagueResultData, so it must be set whenever
                // QuestIsLeague is true.
                AjaxLeagueController.Clear.Model.Param resultData = DataManager.I.SceneData.LeagueResultData;

                // LeagueAppVersion 0 selects UI_LeagueMatchResultDialog; any other value selects
                // UI_LeagueMatchResultDialogNew and also picks its resource by that value.
                if (resultData.league.LeagueAppVersion == 0)
                {
                    //旧リザルト
                    UI_LeagueMatchResultDialog dialog = UIManager.I.CreateDialog<UI_LeagueMatchResultDialog>(ResourceInfo.UI.LeagueDialog.CreateLeagueMatchResultDialog(0), true);
                    mResultDialog = dialog;
                    dialog.onFinish = OnLeagueResultFinish;
                    dialog.onFollow = OnQuestResultFollow;
                    dialog.Open();
                    dialog.Init(mUserTeamId, resultData);
                } else
                {
                    //新リザルト
                    UI_LeagueMatchResultDialogNew dialog = UIManager.I.CreateDialog<UI_LeagueMatchResultDialogNew>(ResourceInfo.UI.LeagueDialog.CreateLeagueMatchResultDialog(resultData.league.LeagueAppVersion), true);
                    mResultDialog = dialog;
                    dialog.onFinish = OnLeagueResultFinish;
                    dialog.onFollow = OnQuestResultFollow;
                    dialog.Open();

                    //リザルト情報を解析
                    dialog.Init(mUserTeamId, resultData);
                }

				
				//背景はなしに
				m_Background.enabled = false;
				// Only the league path hides the background before reporting completion; the quest
				// path leaves it enabled.
				onComplete( true );
			}
			
			///リーグリザルト画面終了時の処理
			void OnLeagueResultFinish()
			{
				// Same flow as the quest finish but without the release branches. Every branch
				// also resets QuestIsLeague to false and nulls LeagueResultData, so the next Open
				// takes the quest path unless the flag is set again.
				if(
					DataManager.I.SceneData.LeagueResultData.loseAdviceToScene > 0 &&
					!string.IsNullOrEmpty(DataManager.I.SceneData.LeagueResultData.loseAdviceMessage)
				)
				{
					UIManager.I.UIDialog.ShowYesNo(
						DataManager.I.SceneData.LeagueResultData.loseAdviceMessage
						, () =>　//YES
						{ 							
							mResultDialog.Close();
							
							//アドバイス先のシーンへ
							SceneManager.Scene toScene = (SceneManager.Scene)DataManager.I.SceneData.LeagueResultData.loseAdviceToScene;
							DataManager.I.SceneData.QuestIsLeague 	 = false;
							DataManager.I.SceneData.LeagueResultData = null;
							SceneManager.I.ChangeScene(toScene);
						}
						, () => //NO
						{ 							
							mResultDialog.Close();
							
							//リーグへ戻る
							DataManager.I.SceneData.QuestIsLeague 	 = false;
							DataManager.I.SceneData.LeagueResultData = null;
							SceneManager.I.ChangeScene(SceneManager.Scene.League);
						}
					);
				}
				else
				{
					mResultDialog.Close();
					
					//リザルトページに飛ぶ前にリーグ情報を削除
					DataManager.I.SceneData.QuestIsLeague 	 = false;
					DataManager.I.SceneData.LeagueResultData = null;
					
					// リーグに戻る
					SceneManager.I.ChangeScene( SceneManager.Scene.League );					
				}
			}
			
			//フォローの処理
			void OnQuestResultFollow( int user_id, System.Action onSuccess )
			{
				// Ignores user_id and only calls onSuccess; the quest and league dialogs both use
				// this as their follow handler.
				Util.Action.Call(onSuccess);
			}

			public override bool OnBackButton()
			{
				// Back presses go to the current dialog when one exists, and true is returned
				// whether or not one does.
				if( mResultDialog!=null )
				{
					mResultDialog.OnBackButton();
				}
				return true;
			}
		}
	} // end namespace
} // end namespace
