/*
 * Drives a greeting sequence during registration in which a 3D navigator character, rendered to a
 * RawImage, talks through message windows obtained from the parent UI_RegistrationInterface.
 * Callers must use SetCallCharacter and SetParent before Open, because Open passes mCharType to
 * SetupRenderNaviChar and its setup callback calls mParent.SetMessage. The integer mPhase is a
 * small state machine polled by Update. The first message's end callback sets phase 4, so Update
 * requests the name input dialog once and moves to phase 5. ReOpen shows a second message whose
 * end callback sets phase 7, so Update opens the club select dialog and closes this one. While a
 * message window is tracked, Update mirrors its talking state to the character's mouth animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_RegistGreetingDialog : UI_DialogAbstract
    {
        #region member variables
        [SerializeField]
        private RawImage mTexture;

        // Private members

        private int mCharType;

        /// <summary>
        /// Phase values: 0 waits for render setup, 1 waits for the current animation to finish, 2
        /// idles while the first message plays, 4 opens the name dialog, 5 waits, 6 idles during
        /// the second message, and 7 finishes.
        /// </summary>
        private int mPhase;
        private float mTimer;

        /// <summary>
        /// Root of the render setup created in Open and released in OnDestroy through
        /// DestroyRenderNaviChar.
        /// </summary>
        private GameObject mNaviCharObj;
        private Animator mNaviAnim;

        private UIScene.UI_RegistrationInterface mParent;

        private UI.Tutorial.UI_TutorialOverlapDescription mDlg;
        /// <summary>
        /// Message window of the current message dialog; Update drives the mouth animation only
        /// while this is non-null, and each pre-close callback clears it.
        /// </summary>
        private UI_AdvMessageWindow mMsgSys;
        #endregion

        #region method
        /// <summary>
        /// base.Awake is not called here, so the base class's Awake behaviour is skipped for this
        /// dialog.
        /// </summary>
        protected override void Awake()
        {
            // アニメはけさせません。
        }

        public override void Close()
        {
            Destroy(this.gameObject);
        }

        public void OnDestroy()
        {
            // Released only if Open created the render object.
            if (this.mNaviCharObj != null)
            {
                UI.Tutorial.UI_TutorialOverlapDescription.DestroyRenderNaviChar(this.mNaviCharObj);
            }
            this.mNaviCharObj = null;
        }

        // サーバーからの登場キャラ設定
        public void SetCallCharacter(int type)
        {
            this.mCharType = type;
        }

        // 親の登録
        public void SetParent(UIScene.UI_RegistrationInterface dlg)
        {
            this.mParent = dlg;
        }

        public void ReOpen()
        {
            // ReOpen relies on Open having run already, since mNaviAnim is assigned inside Open's
            // setup callback.
            this.mPhase = 6;

            mNaviAnim.SetInteger("AnimNo", 0);
            // When this second message ends, phase 7 makes Update finish. The texture is hidden
            // and moved back under this dialog so that it survives the message dialog closing.
            this.mDlg = this.mParent.SetMessage(3, 4, -1, () =>
            {
                this.mPhase = 7;
                this.mTexture.enabled = false;
                this.mTexture.gameObject.GetComponent<RectTransform>().SetParent(this.gameObject.GetComponent<RectTransform>());
            });
            // The message dialog's window is found at the path "Content/Window".
            this.mMsgSys = this.mDlg.gameObject.transform.FindChild("Content/Window").GetComponent<UI_AdvMessageWindow>();
            this.mDlg.Open();
            this.mDlg.SetDontMoveWindow();
            // Pins the message window at y -330.
            this.mDlg.gameObject.transform.FindChild("Content/Window").GetComponent<RectTransform>().localPosition = new Vector2(0, -330f);

            // Before the message dialog closes, the character image slides back to (40,-40) and
            // fades out, and mMsgSys is dropped so Update stops driving the mouth.
            this.mDlg.mPreCloseCallback = () =>
            {
                this.mTexture.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(40f, -40f), 0.2f);
                this.mTexture.DOColor(new Color(1f, 1f, 1f, 0f), 0.18f);
                this.mMsgSys = null;
            };

            // 親の影響を受けるようにする
            this.mTexture.enabled = true;
            // Reparenting under the message dialog's Content makes the character image move and
            // fade together with that dialog.
            this.mTexture.gameObject.GetComponent<RectTransform>().SetParent(this.mDlg.gameObject.transform.FindChild("Content").GetComponent<RectTransform>());
            this.mTexture.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            this.mTexture.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(40f, -40f);

            // Slides from (40,-40) to (0,-40) over 0.2 s while fading in. The tween reads its
            // start color when it begins playing, after the alpha 0 assignment below, so the fade
            // runs from transparent to opaque.
            this.mTexture.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0f, -40f), 0.2f);
            this.mTexture.DOColor(new Color(1f, 1f, 1f, 1f), 0.2f);
            this.mTexture.color = new Color(1f, 1f, 1f, 0f);
        }

        public override void Open()
        {
            // Phase 0 holds until the render setup callback runs.
            this.mPhase = 0;

            this.mNaviCharObj = new GameObject();
            UI.Tutorial.UI_TutorialOverlapDescription.SetupRenderNaviChar(this.mNaviCharObj, this.mTexture, this.mCharType, 100, () =>
            {
                var cam = this.mNaviCharObj.GetComponentInChildren<Camera>();
                // Any previous temporary texture is released before a 1024x1024 texture with a
                // 16-bit depth buffer is allocated for the camera.
                if (cam.targetTexture != null)
                {
                    RenderTexture.ReleaseTemporary(cam.targetTexture);
                }
                cam.targetTexture = RenderTexture.GetTemporary(1024, 1024, 16);

                var camObj = cam.gameObject;
                // The camera is turned 180 degrees about Y, tilted -5 degrees about X, and placed
                // at a fixed local position in front of the character.
                camObj.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(-5f, Vector3.right);
                camObj.transform.localPosition = new Vector3(0.65f, 0.33f, 19.7f);

                this.mNaviCharObj.transform.FindChild("NaviChrObj").rotation = Quaternion.AngleAxis(0.7f, Vector3.up);

                this.mTexture.enabled = true;
                this.mTexture.texture = cam.targetTexture;

                // mNaviAnim is assigned here, and Update's phase 1 and mouth control both read it,
                // which is safe only because those states are entered after this line.
                this.mNaviAnim = this.mNaviCharObj.GetComponentInChildren<Animator>();

                // テキストを決定したら開始
                this.mDlg = this.mParent.SetMessage(0, 3, -1, () =>
                {
                    // When the first message ends, phase 4 makes Update open the name input dialog
                    // on the next frame, and the texture returns under this dialog.
                    this.mPhase = 4;
                    this.mTexture.enabled = false;
                    this.mTexture.gameObject.GetComponent<RectTransform>().SetParent(this.gameObject.GetComponent<RectTransform>());
                });
                this.mMsgSys = this.mDlg.gameObject.transform.FindChild("Content/Window").GetComponent<UI_AdvMessageWindow>();
                this.mDlg.Open();
                this.mDlg.SetDontMoveWindow();
                this.mDlg.gameObject.transform.FindChild("Content/Window").GetComponent<RectTransform>().localPosition = new Vector2(0, -330f);

                // デイアログ閉じたら会話ウィンドウの表示を終了する
                this.mDlg.mPreCloseCallback = () =>
                {
                    this.mTexture.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(40f, -40f), 0.2f);
                    this.mTexture.DOColor(new Color(1f, 1f, 1f, 0f), 0.18f);
                    this.mMsgSys = null;
                };

                // The phase is set to 2 here and then to 1 at the end of the same callback, so the
                // state that takes effect is 1.
                this.mPhase = 2;

                // 親の影響を受けるようにする
                this.mTexture.gameObject.GetComponent<RectTransform>().SetParent(this.mDlg.gameObject.transform.FindChild("Content").GetComponent<RectTransform>());
                this.mTexture.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
                this.mTexture.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(40f, -40f);

                this.mTexture.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0f, -40f), 0.2f);
                this.mTexture.DOColor(new Color(1f, 1f, 1f, 1f), 0.2f);
                this.mTexture.color = new Color(1f, 1f, 1f, 0f);

                this.mPhase = 1;
            });
            // 本来であれば最初からレンダー用のキャラは作ってあったほうが望ましいです。
        }

        void Update()
        {
            // 口パクコントロール
            if (this.mMsgSys != null)
            {
                // Mouth movement follows GetIsTalking every frame while a message window is
                // tracked.
                if (this.mMsgSys.GetIsTalking() == true)
                {
                    this.mNaviAnim.SetBool("IsMouthAnim", true);
                }
                else
                {
                    this.mNaviAnim.SetBool("IsMouthAnim", false);
                }
            }

            switch (this.mPhase)
            {
                // ここで手の挨拶から始まり
                case 0:
                    break;
                // ここで待機モーションに移行する。
                case 1:
                    // Waits until the layer-0 state has played through once (normalizedTime >= 1),
                    // then switches AnimNo back to 0 and idles in phase 2.
                    var statieInfo = this.mNaviAnim.GetCurrentAnimatorStateInfo(0);
                    if (statieInfo.normalizedTime >= 1f)
                    {
                        this.mNaviAnim.SetInteger("AnimNo", 0);
                        this.mTimer = 0.25f;
                        this.mPhase = 2;
                    }
                    break;
                // 再生開始
                case 2:
                    break;
                case 3:
                    break;
                // ここで遷移
                case 4:
                    // Runs once because the phase moves to 5 immediately.
                    this.mParent.CreateInputGMNameDialog();
                    this.mPhase = 5;
                    break;
                case 5:
                    break;
                case 6:
                    break;
                // ここで複帰
                case 7:
                    // Opens the club select dialog and then destroys this dialog.
                    this.mParent.CreateClubSelectDialog(true);
                    this.Close();
                    break;
            }
        }
        #endregion
    }
}
