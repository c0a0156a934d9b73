/*
 * Holds a serialized list of tutorial messages and a fade color, and builds overlap tutorial
 * dialogs from them. Messages can be read or replaced by index. Each Start method goes through
 * StartOverlapTutorialWithoutOpen, which creates the dialog through UIManager and hands it the
 * list, the fade color and the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;


namespace Soccer.UI.Tutorial
{
    public class TutorialMessages : MonoBehaviour
    {
        [SerializeField]
        public List<TutorialMessage> messageList = null;

        [SerializeField]
		public int mNaviChrAnimId = 0;

        [SerializeField]
        public Color mFadeColor = new Color( 0.0f , 0.0f , 0.0f , 0.0f );

        [SerializeField]
        public int mNaviChrId = 4;

        public string GetMessageString(int id)
        {
            // Any out-of-range id, including a negative one, gives string.Empty rather than
            // throwing.
            if (id >= 0 && id < this.messageList.Count)
            {
                return this.messageList[id].message;
            }
            return string.Empty;
        }

        public void ChangeMessageString( int id , string message )
        {
            // An invalid id is ignored silently, so the caller gets no sign that nothing changed.
            if ( id < 0 || id >= this.messageList.Count )
                return;

            this.messageList[id].message = message;
        }

        public UI_TutorialOverlapDescription StartOverlapTutorial(UnityEngine.Events.UnityAction callback = null)
        {
            UI_TutorialOverlapDescription desc = StartOverlapTutorialWithoutOpen(callback);
            desc.Open();
            return desc;
        }

        public UI_TutorialOverlapDescription StartOverlapTutorialWithModel(GameObject model, UnityEngine.Events.UnityAction callback = null)
        {
            UI_TutorialOverlapDescription desc = StartOverlapTutorialWithoutOpen(callback);
            desc.SetNaviModel(model);
            return desc;
        }
        public UI_TutorialOverlapDescription StartOverlapTutorialWithoutOpen(UnityEngine.Events.UnityAction callback = null)
        {
            UI_TutorialOverlapDescription overlap = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(
                ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true
            );
            overlap.SetData(this.messageList, this.mFadeColor, callback );
            return overlap;

        }

    }
}
