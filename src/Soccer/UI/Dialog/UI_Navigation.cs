/*
 * Runs a navigation dialog made of a character image and a message text. Awake finds both by child
 * path under "Contents". Init sets the character, the message and then the anchored position, and
 * later calls can change each part on its own. Open does nothing. Close destroys the whole game
 * object, so a closed dialog cannot be reopened, while SetShow only toggles whether it is active.
 * A button touch forwards to the onTouch callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
    public class UI_Navigation : UI_DialogAbstract
    {
        private RectTransform mNaviTransform;
        private Text mTextMessage;
        private UI_NavigationCharController mNaviCharController;

        public System.Action onTouch;


        protected override void Awake()
        {
            // If any child name differs from this hierarchy, FindChild returns null and the
            // GetComponent calls below throw NullReferenceException.
            var cover = this.transform.FindChild("Contents");

            mNaviTransform = cover.FindChild("NavigationWindow").GetComponent<RectTransform>();
            mTextMessage = cover.FindChild("NavigationWindow/TextMessage").GetComponent<Text>();
            mNaviCharController = cover.FindChild("NavigationWindow/Navigators").GetComponent<UI_NavigationCharController>();
        }

        public override void Open()
        {
        }
        public override void Close()
        {
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Needs Awake to have run first, because it uses the references cached there.
        /// </summary>
        public void Init(UIManager.LOAD2DBUSTUPCHR chara_type,int show_type , Vector2 pos , string message)
        {
            mNaviCharController.SetCharacter(chara_type , show_type);
            UpdateMessage(message);
            SetPosition(pos);
        }

        public void SetShow(bool is_on)
        {
            gameObject.SetActive(is_on);
        }

        public void SetPosition(Vector2 pos)
        {
            // The position is relative to the window's anchors, not a screen pixel coordinate.
            mNaviTransform.anchoredPosition = pos;
        }

        public void UpdateNavi(UIManager.LOAD2DBUSTUPCHR chara_type,int show_type)
        {
            mNaviCharController.SetCharacter(chara_type , show_type);
        }

        public void UpdateMessage(string message)
        {
            mTextMessage.text = message;
        }

        public void OnTouchButton()
        {
            Soccer.Common.Util.Action.Call(onTouch);
        }


    }
}
