/*
 * Shows a one-off message dialog loaded from resources, with player and team name tokens filled in
 * from the cached user model. For the REPORTER bust-up type, it hides the bust-up image and
 * renders a navigation character instead. Update keeps that character's mouth animation in step
 * with the message window's talking state. When the message window finishes, the dialog destroys
 * itself, and OnDestroy then runs onFinish and tears down the navigation character.
 */
using Soccer.Common;
using Soccer.UI.Tutorial;
using UnityEngine;
using UnityEngine.UI;


namespace Soccer.UI.Dialog
{
    public class UI_MsgDialog : MonoBehaviour
    {
        [SerializeField]
        private UI_AdvMessageWindow m_MessageWindowScr;

        [SerializeField]
        private Image m_BustupImage;

        protected GameObject mNaviModel;

        protected Animator mNaviAnim;

        [SerializeField]
        protected RawImage mNaviRawImage;

        private System.Action m_onFinish;

        ///--------------------------------------------------------------------------------
        // インスタンス
        public static UI_MsgDialog CreateInstance(string message, System.Action onFinish = null, int typeNo = 0, bool autoFinish = false, UIManager.LOAD2DBUSTUPCHR bustupChr = UIManager.LOAD2DBUSTUPCHR.REPORTER) {
            GameObject dialog_go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Dialog/Adv/UI_MsgDialog"));
            UI_MsgDialog scr = dialog_go.GetComponent<UI_MsgDialog>();
            scr.Setup(message, onFinish, bustupChr, typeNo, autoFinish);
            return scr;
        }

        ///--------------------------------------------------------------------------------
        // 設定
        public void Setup(string message, System.Action onFinish, UIManager.LOAD2DBUSTUPCHR bustupChr, int typeNo, bool autoFinish = false)
        {
            // チーム名を取得する
            string teamName = string.Empty;
            string userName = string.Empty;
            // The replacements below use whatever names the callback has assigned by the time Get
            // returns; if it has not run, both tokens become empty strings.
            UserModelCache.I.Get(param => { teamName = param.Name; userName = param.UserName; }, false);
            // The "<br>" tag becomes a CRLF line break, and "<pname>" and "<tname>" become the
            // user and team names.
            string str = message.Replace("<br>", "\r\n").Replace("<pname>", userName);
            str = str.Replace("<tname>", teamName);

            m_MessageWindowScr.Setup(null, string.Empty, str, null, new UnityEngine.Events.UnityAction<int>(OnMessageFinish), autoFinish);
            m_MessageWindowScr.StartMove();

            // Only the REPORTER type creates a navigation character; for other types the bust-up
            // image stays as it is and no model is made.
            if (bustupChr == UIManager.LOAD2DBUSTUPCHR.REPORTER) {
                m_BustupImage.gameObject.SetActive(false);
                // ナビゲーションキャラ変更
                mNaviModel = new GameObject();
                // mNaviModel starts as an empty object, and its Animator is looked up later in
                // Update.
                UI_TutorialOverlapDescription.SetupDefaultRenderNaviChar(mNaviModel, mNaviRawImage, typeNo);
            }
            m_onFinish = onFinish;

        }

        /// <summary>
        /// onFinish runs whenever the dialog is destroyed, whether the message finished or the
        /// object was destroyed from outside.
        /// </summary>
        private void OnDestroy() {
            if (m_onFinish != null) {
                m_onFinish();
            }
            if (mNaviModel != null) {
                UI_TutorialOverlapDescription.DestroyRenderNaviChar(mNaviModel);
            }
            mNaviModel = null;
        }
        public void Update()
        {
            // The Animator is looked up each frame until it is found, because the character under
            // mNaviModel may not exist yet.
            if (mNaviAnim == null && mNaviModel != null) {
                mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
            }
            if (mNaviAnim != null) {
                if (m_MessageWindowScr.GetIsTalking()) {
                    mNaviAnim.SetBool("IsMouthAnim", true);
                }
                else {
                    mNaviAnim.SetBool("IsMouthAnim", false);
                }
            }
        }

        public void OnMessageFinish(int res)
        {
            // Destroying the object triggers OnDestroy, which is where onFinish is called.
            GameObject.Destroy(base.gameObject);
        }

        public void SetMessageSkip()
        {
            m_MessageWindowScr.SetMessageSkip();
        }
        public void SetNaviChrDestroy()
        {
            m_MessageWindowScr.SetChrImageDestroy();
        }
    }
}
