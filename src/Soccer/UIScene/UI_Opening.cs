/*
 * Shows the registration dialog as the opening scene and switches to the Quest scene once
 * registration succeeds. Also defines EventBannerData, which turns a BannerModel.Param into a
 * display time, an image path and a forward type and parameter for the event-banner controller.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using System;

namespace Soccer.UIScene
{
	public class UI_Opening : UIController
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


			// onComplete fires before the dialog exists. The scene change waits for
			// SuccessCallback.
			onComplete( true );

			UI_RegisterDialog dialog = UIManager.I.CreateDialog<UI_RegisterDialog> ( ResourceInfo.UI.Dialog.CreateRegisterDialog(), true );
			dialog.SuccessCallback = () =>
			{
				SceneManager.I.ChangeScene ( SceneManager.Scene.Quest, false, false );
			};
			dialog.Open();

		}


		public override void Close()
		{
			base.Close();
		}

	}

	public class EventBannerData  
	{
		public int forwardParam;
		public UI_EventBannerController.ForwardType forwardType;
		public float displaySecound;
		public string ImagePath;

		public EventBannerData () {}
		public EventBannerData ( BannerModel.Param model ) 
		{
			this.displaySecound = model.ShowTime;

			this.ImagePath = model.ImagePath;
			// model.Type is turned into its string and resolved to a ForwardType by name, with
			// NONE passed as the fallback.
			this.forwardType = EnumExtensions.GetByString<UI_EventBannerController.ForwardType>( model.Type.ToString(), UI_EventBannerController.ForwardType.NONE );
			// Link must be empty or an integer string, because int.Parse throws on anything else,
			// including null. When Link is empty, forwardParam stays 0.
			if(model.Link != string.Empty)
			{
				this.forwardParam = int.Parse ( model.Link );
			}
		}
	}
}
