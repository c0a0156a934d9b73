/*
 * Tutorial form of the opening scene. It shows the tutorial registration dialog. On success it
 * advances the stored tutorial progress, fades out over 0.12 seconds once the progress call
 * returns, and reloads the out-game tutorial scene, which then runs the next step.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;

namespace Soccer.UIScene
{
	public class UI_OpeningInTutorial : UIController
	{
		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open( Action<bool> onComplete )
		{
			UIManager.I.SetDisplayFooter( false );
			UIManager.I.SetDisplayHeader( false );
			UIManager.I.SetDisplayScreenTap( true );


			onComplete( true );

			UI_RegisterDialog dialog = UIManager.I.CreateDialog<UI_RegisterDialog> ( ResourceInfo.UI.Dialog.CreateRegisterDialogInTutorial(), true );
			dialog.SuccessCallback = () =>
			{
				TutorialProgress.NextProgress( result =>
					{
						UIManager.I.UIFade.Out( () =>
						{
							SceneManager.I.ChangeScene ( SceneManager.Scene.OutGameTuto, false, false );
						}, 0.12f, 0.0f );
					});


			};
			dialog.Open();
			UIManager.I.UIFade.In();
		}


		public override void Close()
		{
			base.Close();
		}

	}
}
