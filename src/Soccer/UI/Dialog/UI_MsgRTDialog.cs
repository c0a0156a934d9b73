/*
 * Shows a talking character rendered into a RenderTexture beside speech-bubble message windows. A
 * factory loads the dialog prefab and calls Setup (a manager chosen by team and number) or
 * SetupPlayer (a customised player). Either one spawns a UI_MsgRTModel, which loads the model
 * asynchronously and hands it back through SetChrModelChrGo. SetFirstMessage shows the first
 * message after a delay, and each OnClickManager call shows the next loop message in a cycle. Each
 * window is replaced by the next one or closed after five seconds. Finishing a message window
 * destroys the dialog, and OnDestroy removes the model object and runs onFinish.
 */
using System.Runtime.CompilerServices;
using Soccer;
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// RenderTextureを使用したMessageウィンドウ
    /// UI_AdvMessageWindowを使用する
    /// </summary>
    public class UI_MsgRTDialog : MonoBehaviour
    {
        /// <summary>
        /// Canvas sorting orders for the order argument of the factories.
        /// </summary>
        public static class SortingLayer
        {
            /// <summary>
            /// Equals the default order argument of both factories.
            /// </summary>
            public const int UI = 9;
        }

        /// <summary>
        /// 最初のメッセージ
        /// </summary>
        private MessageClass m_firstMessage;
        

        /// <summary>
        /// ループするメッセージ
        /// </summary>
        private MessageClass[] m_loopMessages;
        

        /// <summary>
        /// ループするメッセージ番号
        /// </summary>
        private int m_loopMessageCount;
        

        /// <summary>
        /// RenderTexture
        /// </summary>
        [SerializeField] private RenderTexture[] RenderTextures;
        

        /// <summary>
        /// RenderTexture表示用のRawImage
        /// </summary>
        [SerializeField] private RawImage RenderTextureImage;

        /// <summary>
        /// 本体アセットプレハブ
        /// </summary>
        [SerializeField] private Prefab ChrModel_prefab;
        /// <summary>
        /// The spawned model-management object, which OnDestroy removes together with the dialog.
        /// </summary>
        private GameObject mChrModelGo;

        /// <summary>
        /// メッセージウィンドウプレハブ
        /// 0:吹き出し上
        /// 1:吹き出し下
        /// </summary>
        [SerializeField] private GameObject[] MessageWindow_prefab;

        /// <summary>
        /// メッセージウィンドウのルート
        /// </summary>
        [SerializeField] private GameObject MessageWindowRoot_GO;

        /// <summary>
        /// The window currently shown, or null when none is open.
        /// </summary>
        private UI_AdvMessageWindow m_MessageWindowScr;

        /// <summary>
        /// モデル管理が使用するCHR
        /// </summary>
        public GameObject m_ChrModelChrGo;

        /// <summary>
        /// モデル管理が使用するCHRのAnimator
        /// </summary>
        public Animator m_ChrModelChrAnimator;

        /// <summary>
        /// 終了時に実行するアクション
        /// </summary>
        private UnityAction m_onFinish;

        /// <summary>
        /// Message shown by the AnimTest context-menu entry.
        /// </summary>
        public string testText;


        /// <summary>
        /// メッセージクラス
        /// </summary>
        public class MessageClass
        {
            /// <summary>
            /// メッセージウィンドウの種類
            /// </summary>
            public int WindowType;
            

            /// <summary>
            /// メッセージ
            /// </summary>
            public string Message;
            

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public MessageClass()
            {
                // The parameterless constructor gives a type 0 window with a fixed default line
                // that contains inline tags.
                WindowType = 0;
                Message    = "頑張っていこう！<m_anm0><stop> ";
            }
            

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="windowType">メッセージウィンドウの種類(0:通常,1:戦術)</param>
            /// <param name="message">メッセージ(<br>と記述すると改行)</param>
            public MessageClass(int windowType, string message)
            {
                WindowType = windowType;
                Message    = message;
            }
        }



        /// <summary>
        /// The Canvas camera and sorting order are applied only when uiCamera is given; with a null
        /// camera the order argument is ignored.
        /// </summary>
        public static UI_MsgRTDialog CreateInstance(MessageClass firstMessage, MessageClass[] loopMessages, int renderTextureNo, int teamId, int managerNo, Camera uiCamera = null, int order = 9, UnityAction onFinish = null)
        {
            GameObject dialog_go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Dialog/Adv/UI_MsgRTDialog00"));
            UI_MsgRTDialog scr = dialog_go.GetComponent<UI_MsgRTDialog>();
            scr.Setup(firstMessage, loopMessages, renderTextureNo, teamId, managerNo, onFinish);

            if (uiCamera != null) {
                Canvas canvas = dialog_go.GetComponent<Canvas>();
                canvas.worldCamera = uiCamera;
                canvas.sortingOrder = order;
            }

            return scr;
        }

        public static UI_MsgRTDialog CreateInstancePlayer(MessageClass firstMessage, MessageClass[] loopMessages, int renderTextureNo, PersonCustomModel.Param person, Camera uiCamera = null, int order = 9, UnityAction onFinish = null)
        {
            GameObject dialog_go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Dialog/Adv/UI_MsgRTDialog00"));
            UI_MsgRTDialog scr = dialog_go.GetComponent<UI_MsgRTDialog>();
            scr.SetupPlayer(firstMessage, loopMessages, renderTextureNo, person, onFinish);

            if (uiCamera != null)
            {
                Canvas canvas = dialog_go.GetComponent<Canvas>();
                canvas.worldCamera = uiCamera;
                canvas.sortingOrder = order;
            }

            return scr;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="firstMessage"></param>
        /// <param name="loopMessages"></param>
        /// <param name="renderTextureNo"></param>
        /// <param name="teamId"></param>
        /// <param name="managerNo"></param>
        /// <param name="onFinish"></param>
        public void Setup(MessageClass firstMessage, MessageClass[] loopMessages, int renderTextureNo, int teamId, int managerNo, UnityAction onFinish)
        {
            m_onFinish = onFinish;

            // These fields must be set before SetFirstMessage or OnClickManager read them;
            // OnClickManager needs a non-null, non-empty loop array.
            m_firstMessage        = firstMessage;
            m_loopMessages        = loopMessages;
            m_loopMessageCount    = 0;

            // These are cleared because the character only arrives later through SetChrModelChrGo,
            // once the model has loaded.
            m_MessageWindowScr    = null;
            m_ChrModelChrGo       = null;
            m_ChrModelChrAnimator = null;

            // モデル管理
            mChrModelGo = GameObject.Instantiate(ChrModel_prefab.gameObject);
            UI_MsgRTModel scr = mChrModelGo.GetComponent<UI_MsgRTModel>();
            // renderTextureNo selects the target texture and, inside the model, the camera layer,
            // so it must be a valid index into both arrays.
            scr.Setup(this, RenderTextures[renderTextureNo], renderTextureNo, teamId, managerNo);

            // The RawImage shows the same texture that the model camera renders into.
            RenderTextureImage.texture = RenderTextures[renderTextureNo];
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="firstMessage"></param>
        /// <param name="loopMessages"></param>
        /// <param name="renderTextureNo"></param>
        /// <param name="person"></param>
        /// <param name="onFinish"></param>
        public void SetupPlayer(MessageClass firstMessage, MessageClass[] loopMessages, int renderTextureNo, PersonCustomModel.Param person, UnityAction onFinish)
        {
            m_onFinish = onFinish;

            m_firstMessage        = firstMessage;
            m_loopMessages        = loopMessages;
            m_loopMessageCount    = 0;

            m_MessageWindowScr    = null;
            m_ChrModelChrGo       = null;
            m_ChrModelChrAnimator = null;

            // モデル管理
            mChrModelGo = GameObject.Instantiate(ChrModel_prefab.gameObject);
            var scr = mChrModelGo.GetComponent<UI_MsgRTModel>();
            // Same as Setup, except that the model is built from the player's customisation data
            // instead of a manager asset bundle.
            scr.SetupPlayer(this, RenderTextures[renderTextureNo], renderTextureNo, person);

            RenderTextureImage.texture = RenderTextures[renderTextureNo];
        }
        

        /// <summary>
        /// メッセージウィンドウセットアップ
        /// </summary>
        /// <param name="windowType">メッセージウィンドウの種類(0:通常,1:戦術)</param>
        /// <param name="message">メッセージ(<br>と記述すると改行)</param>
        private void SetupMessage(int windowType, string message)
        {
            // 既存ウィンドウ破棄
            if (m_MessageWindowScr != null)
            {
                // Only one window exists at a time, so a new message replaces the current one at
                // once.
                GameObject.Destroy(m_MessageWindowScr.gameObject);
                m_MessageWindowScr = null;
            }

            // プレハブから生成
            GameObject newMessageWindow_go = GameObject.Instantiate(MessageWindow_prefab[windowType]);

            // 親を設定
            newMessageWindow_go.transform.SetParent(MessageWindowRoot_GO.transform);
            // Scale and position are reset after reparenting so the window sits at the root's
            // origin at its prefab size.
            newMessageWindow_go.transform.localScale    = Vector3.one;
            newMessageWindow_go.transform.localPosition = Vector3.zero;

            // 取得
            m_MessageWindowScr = newMessageWindow_go.GetComponent<UI_AdvMessageWindow>();
            // If the model has not finished loading, this passes null.
            m_MessageWindowScr.SetChrImage(m_ChrModelChrGo);
            
            // チーム名を取得する
            string teamName = string.Empty;
            string userName = string.Empty;
            // The names stay empty strings if the callback has not assigned them by the time Get
            // returns.
            UserModelCache.I.Get(param => { teamName = param.Name; userName = param.UserName; }, false);

            // メッセージ設定
            string str = message.Replace("<br>", "\r\n").Replace("<pname>", userName);
            str = str.Replace("<tname>", teamName);
            
            // If this window finishes, OnMessageFinish destroys the whole dialog, not just this
            // window.
            m_MessageWindowScr.Setup(null, string.Empty, str, null, new UnityEngine.Events.UnityAction<int>(OnMessageFinish), false);
            m_MessageWindowScr.StartMove();

            // 5秒後にメッセージウィンドウを閉じる
            this.CancelInvoke("CloseMessageWindow");
            // Cancelling first restarts the five-second timer for each new message, so an earlier
            // timer cannot close a later window.
            this.Invoke("CloseMessageWindow", 5.0f);
        }
        

        /// <summary>
        /// メッセージウィンドウを閉じる
        /// </summary>
        private void CloseMessageWindow()
        {
            // メッセージウィンドウが
            if (m_MessageWindowScr != null)
            {
                // 破棄
                GameObject.Destroy(m_MessageWindowScr.gameObject);
                m_MessageWindowScr = null;
            }
        }
        

        /// <summary>
        /// AnimatorのAnimNoをリセット
        /// </summary>
        /// <param name="anim"></param>
        /// <returns></returns>
        private IEnumerator ResetAnimNoProc(Animator anim)
        {
            // 5F待ち、アニメ遷移のブレンドが終わる時間分
            yield return null;
            // Five frames are waited before AnimNo is cleared, giving the animation transition
            // blend time to end.
            yield return null;
            yield return null;
            yield return null;
            yield return null;

            if (anim != null)
            {
                // The null check covers an Animator that was destroyed during the wait.
                anim.SetInteger("AnimNo", -1);
            }

            yield break;
        }

        /// <summary>
        /// The spawned model object is removed before completion is reported through onFinish.
        /// </summary>
        private void OnDestroy() {
            if (mChrModelGo != null) {
                GameObject.Destroy(mChrModelGo);
                mChrModelGo = null;
            }
            if (m_onFinish != null)
            {
                m_onFinish();
            }
        }
        

        /// <summary>
        /// メッセージ終了通知
        /// </summary>
        /// <param name="res"></param>
        public void OnMessageFinish(int res)
        {
            GameObject.Destroy(this.gameObject);
        }


        /*----------------------------------------------------------------------------------------------------*/
        // ボタン
        //

        /// <summary>
        /// 監督キャラクリック時
        /// </summary>
        public void OnClickManager()
        {
            // メッセージ設定
            SetupMessage(m_loopMessages[m_loopMessageCount].WindowType, m_loopMessages[m_loopMessageCount].Message);
            // With three loop messages, clicks show indices 0, 1 and 2, then wrap back to 0.
            m_loopMessageCount++;

            if (m_loopMessages.Length <= m_loopMessageCount)
            {
                m_loopMessageCount = 0;
            }
        }
        
        /*----------------------------------------------------------------------------------------------------*/
        // 外部
        //

        /// <summary>
        /// モデル管理が生成したChrGoの登録
        /// </summary>
        /// <param name="chrGo"></param>
        public void SetChrModelChrGo(GameObject chrGo)
        {
            m_ChrModelChrGo = chrGo;
            // The added UI_MsgRTChara resets AnimNo to -1 when its OnMotionEnd is invoked on the
            // character.
            m_ChrModelChrGo.AddComponent<UI_MsgRTChara>();
            m_ChrModelChrAnimator = m_ChrModelChrGo.GetComponent<Animator>();
        }

        /// <summary>
        /// 最初のメッセージを表示する
        /// </summary>
        /// <param name="delay">遅延</param>
        public void SetFirstMessage(float delay = 1.0f)
        {
            // If the object is inactive, nothing is scheduled and the first message is not shown
            // by this call.
            if (this.gameObject.activeInHierarchy)
            {
                this.Invoke("coSetFirstMessage", delay);
            }
        }
        private void coSetFirstMessage()
        {
            // Relies on m_firstMessage having been set by Setup or SetupPlayer.
            SetupMessage(m_firstMessage.WindowType, m_firstMessage.Message);
        }
        

        /// <summary>
        /// オブジェクトが無効になった時、ウィンドウを閉じる
        /// </summary>
        void OnDisable()
        {
            CloseMessageWindow();

            // Cancels every pending Invoke on this component, including both the delayed first
            // message and the five-second close.
            this.CancelInvoke();
        }

        /// <summary>
        /// アニメ再生
        /// </summary>
        [ContextMenu("AnimTest")]
        public void SetAnimTest()
        {
            SetupMessage(0, testText);
        }
    }
}
