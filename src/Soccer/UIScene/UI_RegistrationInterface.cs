/*
 * Declares the registration screen operations: showing tutorial messages over an ID range with a
 * callback, and opening the name input and club selection dialogs.
 */
using Soccer.UI.Tutorial;
using UnityEngine;
using UnityEngine.Events;

namespace Soccer.UIScene
{
	public interface UI_RegistrationInterface
	{
		UI_TutorialOverlapDescription SetMessage(int start_id, int end_id, int navi_id, UnityAction callback);
		UI_TutorialOverlapDescription SetMessageBackable(int start_id, int end_id, int navi_id, UnityAction callback);
		void CreateInputGMNameDialog();
		void CreateClubSelectDialog(bool is_first);
	}
}
