/*
 * Match scene controller. Open hides the header, footer and screen tap, hides MoveResultButton,
 * instantiates the game prefab and gives its GameManagerScript a reference to this controller and
 * the onComplete callback. The retire methods and SendMatchResult pick the next scene from the
 * tutorial state, SceneData.MatchType and the league flag, posting results over Ajax for friend,
 * league and quest matches. Which exit paths destroy the game instance, and whether they do so
 * before or after the server replies, differs per method.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Soccer.Common;

namespace Soccer.UIScene
{
	public class UI_InGame : Soccer.Common.UIController
	{

		[SerializeField]
		private Prefab GameMain_prefab  ;


        private GameObject GameMainObj;
		
		private GameObject moveResultButton;


		public override void Open (System.Action<bool> onComplete)
		{
			Singleton<Soccer.Common.UIManager> .I.SetDisplayFooter(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayHeader(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayScreenTap(false);

			

            // A child named MoveResultButton must exist; if FindChild returns null, .gameObject
            // throws.
            moveResultButton = transform.FindChild("MoveResultButton").gameObject;
			moveResultButton.SetActive(false);


            GameMainObj = GameObject.Instantiate(GameMain_prefab.gameObject);

            // The back reference is assigned before Open is called on the game manager.
            GameMainObj.GetComponent<GameManagerScript>().uiInGame = this;

            GameMainObj.GetComponent<GameManagerScript>().Open(onComplete);

        }

		public override void Close()
		{
			
			DestroyGameObject();			
			
			base.Close();
		}
		
		private void DestroyGameObject()
		{
			
			GameObject.Destroy(GameMainObj.gameObject);
		}

		
		/// <summary>
		/// In the tutorial versus match, this advances tutorial progress, moves to OutGameTuto from
		/// the callback, and returns without destroying the instance. Otherwise it changes to Quest
		/// and then destroys the instance.
		/// </summary>
		public void InGameRetire()
		{
            if ( Soccer.UI.Tutorial.TutorialProgress.IsTutorialVSMatch() )
            {
                Soccer.UI.Tutorial.UI_TutoInGameWindow.Destroy();

                Soccer.UI.Tutorial.TutorialProgress.NextProgress(
                    (result) => {
                        Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.OutGameTuto,false);
                    }
                );
                return;
            }
            else
            {
                Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest,false);
            }
            
			DestroyGameObject();
		}

        /// <summary>
        /// Changes to League using the default second ChangeScene argument, then destroys the
        /// instance.
        /// </summary>
        public void InLeagueGameRetire()
        {
            Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.League);

            DestroyGameObject();
        }

		/// <summary>
		/// Posts the retire with the result string. Both success branches reset MatchType to
		/// OtherMatch: a match started from the town returns to Town, and any other returns to
		/// Quest with the top area map flag set.
		/// </summary>
		public void InFriendMatchRetire()
		{
            AjaxFriendController.MatchRetire.Action(
                Singleton<GameManagerScript>.I.gameResultData.GetSendString(),
                result => {
                if((Singleton<DataManager> .I.SceneData.MatchType == DataManager.MatchType.FriendMatchTown)){
                    Singleton<DataManager> .I.SceneData.MatchType = DataManager.MatchType.OtherMatch;
                    Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Town, false);
                }
				else{
                    Singleton<DataManager> .I.SceneData.MatchType = DataManager.MatchType.OtherMatch;
                    Singleton<DataManager> .I.SceneData.QuestTopAreaMap = true;
                    Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest,false);
				}

            },
            error => {
                Singleton<Soccer.Common.UIManager> .I.UIDialog.Show( error, () => Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest, false));
            });
            // Runs as soon as the request is sent, without waiting for the response.
            DestroyGameObject();
		}

		/// <summary>
		/// Uses the same tutorial branching as InGameRetire; otherwise it changes to InGameResult.
		/// The league and quest success callbacks in SendMatchResult finish through this method.
		/// </summary>
		public void OnInGameResultButton()
        {
            if (Soccer.UI.Tutorial.TutorialProgress.IsTutorialVSMatch() )
            {
                Soccer.UI.Tutorial.UI_TutoInGameWindow.Destroy();

                Soccer.UI.Tutorial.TutorialProgress.NextProgress(
                    (result) => {
                        Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.OutGameTuto, false);
                    }
                );
                return;
            }
            else
            {
                Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.InGameResult);
            }
			DestroyGameObject();
		}

        /// <summary>
        /// Advances tutorial progress without destroying the game instance.
        /// </summary>
        public void OnInGameTuto()
        {
            
            Soccer.UI.Tutorial.UI_TutoInGameWindow.Destroy();

            Soccer.UI.Tutorial.TutorialProgress.NextProgress(
                (result) => {
                    Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.OutGameTuto,false);
                }
            );
        }

        /// <summary>
        /// Branches in this order: tutorial, any MatchType other than None (friend match), league,
        /// and otherwise a story match. continueDia is used only in the story branch.
        /// </summary>
        public void SendMatchResult(int continueDia = 0)
        {
			if( Soccer.UI.Tutorial.TutorialProgress.IsTutorialVSMatch() )
            {
                Soccer.UI.Tutorial.UI_TutoInGameWindow.Destroy();

                Soccer.UI.Tutorial.TutorialProgress.NextProgress(
                    (result) => {
                        Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.OutGameTuto, false);
                    }
                );

				return;
			}

			if(Singleton<DataManager> .I.SceneData.MatchType != DataManager.MatchType.None)
            {//フレンドマッチ

				Soccer.Common.AjaxFriendController.MatchClear.Action(Singleton<GameManagerScript>.I.gameResultData.GetSendString(),

					result => {
						if(Singleton<DataManager> .I.SceneData.MatchType == DataManager.MatchType.FriendMatchTown){
							Singleton<DataManager> .I.SceneData.MatchType = DataManager.MatchType.OtherMatch;
							Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Town);
						}
						else{
                            Singleton<DataManager>.I.SceneData.MatchType = DataManager.MatchType.OtherMatch;
                            Singleton<DataManager>.I.SceneData.QuestTopAreaMap = true;
                            Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest);
						}
						
					},
                    error => {
                        Singleton<Soccer.Common.UIManager> .I.UIDialog.Show( error, () => Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest));
                    });
                // Destroyed right after the friend request is sent. The league and quest branches
                // instead destroy on success through OnInGameResultButton.
                DestroyGameObject();

			}else if(Singleton<GameManagerScript>.I.GameMatchModel.isLeague)
            {//リーグ戦

                // On error, the dialog leads to League, and this method does not destroy the
                // instance.
                Soccer.Common.AjaxLeagueController.Clear.Action(
                    Singleton<GameManagerScript>.I.gameResultData.GetSendString(),
                    result => {
                        Singleton<DataManager>.I.SceneData.QuestIsLeague = true;
                        Singleton<DataManager>.I.SceneData.LeagueResultData = result;

                        moveResultButton.SetActive(false);
                        OnInGameResultButton();
                    },
                    error => {
                        Singleton<Soccer.Common.UIManager> .I.UIDialog.Show( error, () => Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.League));
                    }
                );

			}else
			{//バトルストーリー
                // A continue first fetches the cached user model. It then sends the diamonds, the
                // gold, the continue id and the result. On success it stores the continue record
                // and both scores and reloads InGame.
                if (continueDia > 0)
                {//コンティニュー
                   

                    Soccer.Common.ModelCacheAbstrcat<Soccer.Common.UserModelCache, Soccer.Common.UserModel.Param>.I.Get(ret =>
                    {
                        // cID stays 0 when no continue record exists.
                        long cID = 0;
                        if (Singleton<DataManager> .I.SceneData.m_Continue != null) cID = Singleton<DataManager>.I.SceneData.m_Continue.Id;
                        Soccer.Common.AjaxQuestController.ContinueMatch.Action(continueDia, ret.ext.Gold, cID, Singleton<GameManagerScript>.I.gameResultData.GetSendString(),
                            result =>
                            {
                                Singleton<DataManager>.I.SceneData.m_Continue = result.userQuestContinue;
                                Singleton<DataManager> .I.SceneData.continueOwnScore = result.own;
                                Singleton<DataManager> .I.SceneData.continueOppScore = result.opp;

                                Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.InGame,true);
                            },
                            error => {
                                Singleton<Soccer.Common.UIManager>.I.UIDialog.Show(error, () => Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest));
                            });
                    }, false);

                } else
                {
				    long cID = 0;
					if(Singleton<DataManager> .I.SceneData.m_Continue != null) cID = Singleton<DataManager>.I.SceneData.m_Continue.Id;
                    Soccer.Common.AjaxQuestController.Clear.Action(Singleton<GameManagerScript>.I.gameResultData.GetSendString(), cID,
                    result => {
                        Singleton<DataManager>.I.SceneData.QuestIsLeague = false;

                        // The result is wrapped for the result scene, and the button is hidden
                        // before moving on.
                        Singleton<DataManager>.I.SceneData.QuestResultData = new QuestResultData(result);
                        moveResultButton.SetActive(false);
                        OnInGameResultButton();
                    },
                    error => {
                        Singleton<Soccer.Common.UIManager> .I.UIDialog.Show( error, () => Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest));
                    });
                }
			}
        }

		/// <summary>
		/// Shows the button that Open hid.
		/// </summary>
		private void ShowBackTitleButton()
        {
			moveResultButton.SetActive(true);
		}


    }
}
