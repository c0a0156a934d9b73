/*
 * Runs the in-game tutorial match: it creates the tutorial prefab, gives its GameManagerScript a
 * reference back to this controller and opens it. The result button then either advances tutorial
 * progress and returns to the out-game tutorial, or goes to the quest world map. SendMatchResult
 * posts the match result.
 */
using UnityEngine;
using System;
using Soccer.Common;
using Soccer.UI.Tutorial;
using Soccer.UI;

namespace Soccer.UIScene
{
	public class UI_InGameTuto: UIController
	{
		[SerializeField]
		private Prefab GameTuto_prefab;
		private GameObject GameMainObj;
			
		public override void Open(System.Action<bool> onComplete)
		{
			// UI初期化
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(false);
						
			// プレハブから生成
			GameMainObj = Instantiate(GameTuto_prefab.gameObject);
			// The back-reference is assigned before Open, so the game manager already holds it
			// when it is opened.
			GameMainObj.GetComponent<GameManagerScript>().uiInGameTuto = this;
			GameMainObj.GetComponent<GameManagerScript>().Open(onComplete);		
		}

		public override void Close()
		{
			DestroyGameObject();
			base.Close();
		}	
		
		private void DestroyGameObject()
		{
			Destroy(GameMainObj);	
		}

		public void OnInGameResultButton()
		{
			UI_TutoInGameWindow.Destroy ();

      // The scene changes only inside the NextProgress callback, and the bool result passed to
      // that callback is ignored.
      if (TutorialProgress.IsTutorialPuniconTutorial ()) {
        TutorialProgress.NextProgress (delegate(bool result) {
          SceneManager.I.ChangeScene (SceneManager.Scene.OutGameTuto);
        });
      } else {
        // The world-map flag and the footer tab are set before the scene change to Quest.
        DataManager.I.SceneData.QuestTopWorldMap = true;
        UIManager.I.UIFooter.ChangeScene(UI_Footer.FooterScene.Quest);
        SceneManager.I.ChangeScene(SceneManager.Scene.Quest);
      }
		}		
    
    public void SendMatchResult () {
        // The result string comes from the singleton GameManagerScript rather than from the
        // created object. Success clears the league flag, and the error handler does nothing.
        Soccer.Common.AjaxQuestController.Clear.Action(Singleton<GameManagerScript>.I.gameResultData.GetSendString(), Soccer.Common.AjaxQuestController.Clear.QUEST_TYPE.NORMAL, (model) => {
          DataManager.I.SceneData.QuestIsLeague = false;
        }, (error) => {
        }, null
      );
    }
	}
}
