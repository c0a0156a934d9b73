/*
 * Drives the out-game tutorial as a state machine that reloads its own scene once per step. Open
 * reads the saved progress into currentProgress, moving 0 to 1 for a registered account. Update
 * waits until mIsExec is clear and no fade is running, skips a few frames, then dispatches once
 * for that step: a story dialog, a tutorial match, registration, gacha, team or quest selection. A
 * finished story or dummy dialog adds one to the progress, saves it and reloads this scene, which
 * starts the next step.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	public class UI_OutGameTutorial : UI_Scene<UI_OutGameTutorial>
	{
		private UI_AdvDialog mAdvDialog = null;
		private UI_OutGameDummyScene mDummyDialog = null;

		[SerializeField] private Image mBg;

		private Progress currentProgress = Progress.Prologue;
		private bool mIsExec;

		/// <summary>
		/// Frames still to skip before the dispatch. Open sets 3, and the post-decrement in Update
		/// lets 3, 2, 1 and 0 each return, so the dispatch happens at -1.
		/// </summary>
		private int mWaitTime = 0;

		protected override void Awake()
		{
			base.Awake();
			mIsExec = false;
		}

		public override void Open( Action<bool> onComplete )
		{
			mIsExec = true;

			// The stored int is cast straight to Progress. A value that matches no case makes
			// Update only set mIsExec.
			int prog = TutorialProgress.GetProgress();

			// A registered account never starts the tutorial at 0.
			if (Singleton<DataManager>.I.Account.IsRegistered () && prog == 0) {
				prog = 1;
			}

			currentProgress = (Progress)prog;

			switch ( currentProgress )
			{
				case Progress.Prologue: // チュートリアル会話
					break;

				case Progress.InGameTutorial: // チュートリアル初試合
					break;

				case Progress.Regist: // 本登録
					break;

				case Progress.InGameVS: // 敵チームとの初試合
					break;

				case Progress.Gacha: // ガチャ引いて育てる
					break;

				case Progress.Stamen: // スタメン選択
					break;

				case Progress.Quest: // クエストステージ選択
					break;

				case Progress.Complete: // クエストへ
					break;
			}

			UIManager.I.SetDisplayHeader( false );
			UIManager.I.SetDisplayFooter( false );
			onComplete(true);
			// Clearing mIsExec lets Update go ahead, after the mWaitTime countdown set on the next
			// line.
			mIsExec = false;
			mWaitTime = 3;
		}

		public override void Close()
		{
			// base.Close runs first. Header and footer are then shown again unless the saved
			// progress is 0 or 6.
			base.Close();

			// 最後はフッターを表示する
			if ( TutorialProgress.GetProgress() != 0 && TutorialProgress.GetProgress() != 6 )
			{
				UIManager.I.SetDisplayHeader( true );
				UIManager.I.SetDisplayFooter( true );
			}
		}

		protected override void Update()
		{
			// Update does nothing while Open is running, after this load's dispatch, or during any
			// fade.
			if ( mIsExec == true || UIManager.I.UIFade.IsFadeNow() == true )
			{
				return;
			}

			if ( mWaitTime-- >= 0 )
			{
				return;
			}

            switch (currentProgress)
			{
				case Progress.Prologue: // チュートリアル会話
					InitStory(100001);
					break;

				case Progress.InGameTutorial: // チュートリアル初試合
					// マッチ
					Soccer.Common.AjaxTutorialController.PuniconMatch.Action(
						matchModel =>
						{
							Singleton<DataManager>.I.SceneData.GameMatchModel = matchModel;
							SceneManager.I.ChangeScene ( SceneManager.Scene.InGameTuto, false, false );
						},
						null,
						null);
					
					break;

				case Progress.InGameVS: // 敵チームとの初試合
					// マッチ
					Soccer.Common.AjaxTutorialController.FirstMatch.Action(
						matchModel =>
						{
							Singleton<DataManager>.I.SceneData.GameMatchModel = matchModel;
							SceneManager.I.ChangeScene ( SceneManager.Scene.InGame, false, false );
						},
						null,
						null);
					break;

				case Progress.Regist: // 本登録

					// A VersionId of 2015 or lower goes to the Registration scene; any higher
					// value goes to Registration2016.
					if ( Singleton<DataManager>.I.VersionId <= 2015 )
					{
						SceneManager.I.ChangeScene ( SceneManager.Scene.Registration, false, false );
					}
					else
					{
						SceneManager.I.ChangeScene ( SceneManager.Scene.Registration2016, false, false );
					}
					break;

				case Progress.Gacha: // ガチャ引いて育てる
                    UI_TutoInGameWindow.Destroy();
					UIManager.I.UIFooter.ChangeScene( UI_Footer.FooterScene.Gacha, false );
					SceneManager.I.ChangeScene ( SceneManager.Scene.Gacha, false, false );
					break;

				case Progress.Stamen: // スタメン選択
					UIManager.I.UIFooter.ChangeScene( UI_Footer.FooterScene.Team, false );
					SceneManager.I.ChangeScene ( SceneManager.Scene.Team, false, false );
					break;

				case Progress.Quest: // クエストステージ選択
					Soccer.Common.AjaxTutorialController.FirstQuestPortal.Action(
						result =>
						{
							// The portal is saved before branching. Portal 2 sets team 36 and
							// world 0. Every other portal sets team 1 and leaves
							// SelectQuestWorldId as it was.
							TutorialProgress.SetPortal ( result.portalId );
							switch ( result.portalId )
							{
							case 2:
								Singleton<DataManager>.I.SceneData.SelectQuestTeamId = 36;
								Singleton<DataManager>.I.SceneData.SelectQuestWorldId = 0;
								Singleton<DataManager>.I.SceneData.QuestTopWorldMap = true;
								Singleton<DataManager>.I.SceneData.SelectQuestPortal = result.portalId;	

								UIManager.I.UIFooter.ChangeScene( UI_Footer.FooterScene.Quest, false );
								SceneManager.I.ChangeScene ( SceneManager.Scene.Quest, false, false );
								break;

							default:
					                Singleton<DataManager>.I.SceneData.SelectQuestTeamId = 1;
					                Singleton<DataManager>.I.SceneData.QuestTopWorldMap = true;
					                Singleton<DataManager>.I.SceneData.SelectQuestPortal = result.portalId;	
            
					                UIManager.I.UIFooter.ChangeScene( UI_Footer.FooterScene.Quest, false );
					                SceneManager.I.ChangeScene ( SceneManager.Scene.Quest, false, false );
				                    break;
							}
							
						},
						null,
						null);
					break;

				case Progress.Complete: // クエストへ
					UIManager.I.UIFooter.ChangeScene( UI_Footer.FooterScene.Quest, false );
					SceneManager.I.ChangeScene ( SceneManager.Scene.Quest, false, false );
					break;
			}

			// Set after the switch so each scene load dispatches only once. The next step comes
			// only from reloading the scene.
			mIsExec = true;
		}

		private void InitStory ( int scinario_id )
		{
			UIManager.I.SetDisplayFooter( false );
			UIManager.I.SetDisplayHeader( false );
			UIManager.I.SetDisplayScreenTap( true );

			ShowStory(scinario_id);
		}

		private void InitStoryPreRegist ( int scinario_id )
		{
			UIManager.I.SetDisplayFooter( false );
			UIManager.I.SetDisplayHeader( false );
			UIManager.I.SetDisplayScreenTap( true );

			mAdvDialog.IsTutorialPreRegist = true;
			ShowStory(scinario_id);
		}

		private void ShowStory ( int scinario_id )
		{
			// Fetches the scenario through the tutorial Ajax controller. The callback does a 0.01
			// second fade-out, then creates the story dialog with OnStoryFinish as its end
			// handler, hides mBg and loads the scenario into the dialog.
			Soccer.Common.AjaxTutorialController.ShowStory.Action(
				scinario_id,
				(result) =>
				{
					UIManager.I.UIFade.Out ( ( ) => 
						{
							mAdvDialog = UIManager.I.CreateDialog<UI_AdvDialog> ( ResourceInfo.UI.AdvDialog.CreateAdvDialog(), true );
							mAdvDialog.OnFinish = OnStoryFinish;
							mAdvDialog.Open();

							mBg.enabled = false;
							mAdvDialog.Setup ( result.scenarioSetting.Id, result.scenarioSetting, result.scenarioDataAll, true , UI_AdvDialog.CallFrom.Tutorial);
						}, 0.01f, 0.0f);


				},
				null,
				null);
		}

		private void OnStoryFinish ()
		{
			if ( mAdvDialog != null )
			{
				mAdvDialog.Close();
				mAdvDialog = null;
			}

			// Steps to the next enum value by integer arithmetic, e.g. Prologue plus one. The
			// reload waits for the SetProgress callback, so Open runs only after the save has
			// answered.
			currentProgress = (Progress)(int)currentProgress + 1;
			TutorialProgress.SetProgress ( (int)currentProgress,
				result =>
				{
					SceneManager.I.ChangeScene ( SceneManager.Scene.OutGameTuto, true, false );
				});
		}
		
		private void OnDialogEnd()
		{
			// Same advance, save and reload as OnStoryFinish, for the placeholder dialog from
			// SetDummyDialog. That dialog is closed only once the save returns.
			currentProgress = (Progress)(int)currentProgress + 1;
			TutorialProgress.SetProgress((int)currentProgress,
				result =>
			    {
		            mDummyDialog.Close();
				    SceneManager.I.ChangeScene ( SceneManager.Scene.OutGameTuto, true, false );
			    });
		}

		private void SetDummyDialog()
		{
			// The dialog shows the step's name and sends its tap to OnDialogEnd. The reference is
			// kept so OnDialogEnd can close it.
			UI_OutGameDummyScene dummy = UIManager.I.CreateDialog<UI_OutGameDummyScene> ( ResourceInfo.UI.TutorialDialog.CreateDummyTutorialDialog(), true );
			dummy.SetScene(currentProgress);
			dummy.SetNext(OnDialogEnd);
			dummy.Open();
			mDummyDialog = dummy;
		}

		public override bool OnBackButton()
		{
			// Returns true for every back press on this scene.
			return true;
		}
	}
}
