/*
 * Minimal scene controller. Open hides the header and footer, enables screen tap and reports
 * completion at once. OnTitleButton changes to the Title scene.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UIScene
{
	public class UI_InGameParamSet : UIController
	{
		protected override void Awake()
		{
			base.Awake();
		}
		
		
		public override void Open (System.Action<bool> onComplete)
		{

			
			Singleton<Soccer.Common.UIManager> .I.SetDisplayFooter(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayHeader(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayScreenTap(true);
			
			// onComplete must not be null, because it is invoked without a check.
			onComplete(true);
		}
		
		public void OnTitleButton()
		{
			Singleton<Soccer.Common.SceneManager> .I.ChangeScene(Soccer.Common.SceneManager.Scene.Title);
		}
		
		public override void Close()
		{
			base.Close();
		}
	}
}
