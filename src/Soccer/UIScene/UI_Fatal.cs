/*
 * Error screen. Open hides the header and footer, reports completion at once, and then shows a
 * dialog with the translated return-to-title text. Its confirm action saves application data and
 * loads build scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	public class UI_Fatal : Soccer.Common.UIController
	{
		public override void Open (System.Action<bool> onComplete)
		{
			Singleton<Soccer.Common.UIManager> .I.SetDisplayFooter(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayHeader(false);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayScreenTap(true);

			if (onComplete != null) onComplete.Invoke(true);

			Singleton<Soccer.Common.UIManager> .I.UIDialog.Show(Singleton<Soccer.Common.TextManager>.I.Translate(Soccer.Common.Lang.FATAL_RETURN_TO_TITLE),
				                         () => 
                                            {
                                                // Data is saved before LoadLevel, because loading
                                                // scene 0 replaces the current scene.
                                                Singleton<DataManager>.I.SaveApplicationData();
                                                Application.LoadLevel(0); 

                                            },
										null);


		}

	}
}
