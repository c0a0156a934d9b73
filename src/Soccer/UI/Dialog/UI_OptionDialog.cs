/*
 * Builds the options menu dialog and opens the sub-dialogs behind each of its buttons: sound,
 * flick, camera, notification, account, safety password and cache clearing. Init reads the cached
 * user model to set the stopper toggles and the safety buttons, then asks the server for the
 * account record, which fills mEmail and mAccountType. Those two fields then choose which account
 * flow the account button opens and which password endpoint is used. Every child dialog is routed
 * through SetChildDialogCamerae so it renders with this dialog's camera. Several flows chain
 * confirm dialogs and end by switching to the title scene.
 */
using Soccer.Common;
using System;

using UnityEngine;
using UnityEngine.UI;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// Creating the dialog is not enough: Init must run before the toggles, the safety buttons and
    /// the account fields hold real values, and Open does nothing here.
    /// </summary>
    public class UI_OptionDialog : UI_DialogAbstract
    {
        /// <summary>
        /// The stopper setting is shown as a pair of toggles set to opposite states; only the On
        /// toggle gets a listener in Init.
        /// </summary>
        [SerializeField] private Toggle mStopperToggleOn = null;
        [SerializeField] private Toggle mStopperToggleOff = null;

        /// <summary>
        /// Each of these buttons must have a child named "Select"; ChangeSafetySetting lights the
        /// child of one button and hides the other's to show the current choice.
        /// </summary>
        [SerializeField] private Button mSafetyOnButton = null;
        [SerializeField] private Button mSafetyOffButton = null;

        /// <summary>
        /// Fixed message texts for the account flows below, put into the confirm dialogs' message
        /// field instead of going through TextManager.
        /// </summary>
        private readonly string NOT_SATISFIED_NEW_GAME_CONDITION_MESSAGE = "お客様は\n「引き継ぎニューゲーム」\nの条件を満たしておりません";
        private readonly string CONFIRM_NEW_GAME_MESSAGE = "【引き継ぎニューゲーム】\n\n引き継ぎニューゲームでは、以下のデータを\nリセットし最初からゲームを開始いたします\n\n<リセットされるデータ>\n１．通常クエストのクリア状況\n２．通常クエストのサブミッションクリア状況\n＊上記以外の所持選手やレベル等の\nデータは引き継がれます\n＊一度リセットされたデータは復元できません\nので、予めご了承ください\n＊エリアのクリア報酬およびコンプリート報酬\nをお持ちのお客様はプレゼント受け取り時に\nダイヤに変わります\n＊リセット後は特定箇所が省略された\nチュートリアルから開始されます\n\n引き継ぎニューゲームは\n１回のみご利用頂けます\n\n「引き継ぎニューゲーム」を行いますか？";
        private readonly string FINAL_CONFIRM_NEW_GAME_MESSAGE = "一度リセットされたデータは\n復元できません\n本当に「引き継ぎニューゲーム」\nを行いますか？";
        private readonly string FINISH_NEW_GAME_MESSAGE = "引き継ぎニューゲームに\n成功しました。\nタイトルへ戻ります";
        private readonly string CHANGE_PASSWORD_SUCCESS_MESSAGE = "パスワード変更に成功しました\nパスワードを紛失しないよう\nお気をつけください";
        private readonly string CHANGE_SECRET_QUESTION_SUCCESS_MESSAGE = "秘密の質問を変更しました";
        private readonly string REGIST_ACCOUNT_SUCCESS_MESSAGE = "ユーザー登録に成功しました\nメールアドレスと\nパスワードを紛失しないよう\nお気をつけください";

        /// <summary>
        /// An empty string means no account email is known, and OnAccountSettingButton then starts
        /// registration. It is replaced only when the server returns a non-null email.
        /// </summary>
        private string mEmail = string.Empty;
        /// <summary>
        /// Starts as GAME until getAccount returns. SendReqChangePassword uses it to pick the
        /// password endpoint.
        /// </summary>
        private AjaxAccountController.AccountType mAccountType = AjaxAccountController.AccountType.GAME;
        private bool mIsPassword;

        private UserModel.Param userParam;

        /// <summary>
        /// Holds the last stopper value this dialog applied, so OnStopperToggle can ignore events
        /// that repeat it.
        /// </summary>
        public bool mIsStopper = false;

        /// <summary>
        /// Tracks which safety button is selected; the On and Off handlers open a dialog only when
        /// it would change this value.
        /// </summary>
        public bool SafetyFlag = false;

        /// <summary>
        /// Invoked through Util.Action.CallOnce, which receives the field by reference, when the
        /// close button is pressed.
        /// </summary>
        public Action onClose = null;

        public override void Open()
        {
        }

        /// <summary>
        /// Destroys the whole GameObject, so any pending callback that reaches
        /// SetChildDialogCamerae afterwards finds this object destroyed.
        /// </summary>
        public override void Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The stopper and safety values below are read from the user param that the cache callback
        /// stored in userParam.
        /// </summary>
        public void Init()
        {            
            UserModelCache.I.Get(model => {
                userParam = model;
            });
            // Captured into a local so the toggles and mIsStopper all get the same value.
            bool is_stopper = userParam.ext.IsStopper;
            // The gold password flag sets the safety buttons. For example, IsGoldPassword true
            // lights the On button's Select child and sets SafetyFlag to true.
            if(userParam.ext.IsGoldPassword){
                ChangeSafetySetting(true);
            }else{
                ChangeSafetySetting(false);
            }

            // The toggles are set before the listener is attached, so this initial assignment
            // cannot send a setting update to the server.
            mStopperToggleOn.isOn = is_stopper;
            mStopperToggleOff.isOn = !is_stopper;
            mStopperToggleOn.onValueChanged.AddListener(OnStopperToggle);
            // mIsStopper is stored after the listener is attached. Any later event with the same
            // value is dropped by the guard in OnStopperToggle.
            mIsStopper = is_stopper;
            // The account request runs asynchronously. Until it answers, mEmail stays empty and
            // the account button opens the registration flow.
            getAccount();
        }

        private UI_ConfirmDialog CreateConfirmDialog(ResourceInfo info)
        {
            return UIManager.I.CreateDialog<UI_ConfirmDialog>(info, true);
        }

        /// <summary>
        /// Only calls the owner's callback; this handler does not destroy the dialog itself.
        /// </summary>
        public void OnCloseButton()
        {
            Util.Action.CallOnce(ref onClose);
        }

        /// <summary>
        /// Sound, flick and camera settings all follow the same order: create, share the camera,
        /// set onClose, Init, then Open. Their onClose is an empty lambda, so closing is left to
        /// those dialogs.
        /// </summary>
        public void OnSoundSettingButton()
        {
            UI_SoundSettingDialog dialog = UIManager.I.CreateDialog<UI_SoundSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateSoundSettingDialog());

            SetChildDialogCamerae(dialog);

            dialog.onClose = () => { };

            dialog.Init();

            dialog.Open();
        }

        public void OnClickFlickButton()
        {
            UI_FlickSettingDialog dialog = UIManager.I.CreateDialog<UI_FlickSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateFlickSettingDialog());

            SetChildDialogCamerae(dialog);

            dialog.onClose = () => { };

            dialog.Init();

            dialog.Open();
        }

        public void OnClickCameraButton()
        {
            UI_CameraSettingDialog dialog = UIManager.I.CreateDialog<UI_CameraSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateCameraSettingDialog());

            SetChildDialogCamerae(dialog);

            dialog.onClose = () => { };

            dialog.Init();

            dialog.Open();
        }

        public void OnClickNotificationButton()
        {

            UI_NotificationSettingDialog dialog = UIManager.I.CreateDialog<UI_NotificationSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateNotificationSettingDialog());

            SetChildDialogCamerae(dialog);

            // Unlike the three settings dialogs above, the notification dialog is closed here
            // through its own Close when it reports closing.
            dialog.onClose = () =>
            {
                dialog.Close();
            };

            dialog.Init();

            dialog.Open();
        }

        /// <summary>
        /// Returns early when the value already matches mIsStopper. Otherwise it records the new
        /// value and sends it to the server.
        /// </summary>
        public void OnStopperToggle(bool is_on)
        {
            if (is_on == mIsStopper)
            {
                return;
            }
            mIsStopper = is_on;

            OnChangedStopper();
        }

        /// <summary>
        /// Sends only the isStopper field. The server's message on success and the error on failure
        /// are both shown in the common UI dialog. The toggles are not reverted on error.
        /// </summary>
        private void OnChangedStopper()
        {
            AjaxUserController.SettingData data = new AjaxUserController.SettingData();
            data.isStopper = mIsStopper;

            AjaxUserController.UpdateSetting.Action(data, (resultModel) =>
            {
                UIManager.I.UIDialog.Show(resultModel.message);
            }, (error) =>
            {
                UIManager.I.UIDialog.Show(error);
            });
        }

        /// <summary>
        /// Does nothing while SafetyFlag is already true. The password dialog gets this instance
        /// through Init(this) and can call ChangeSafetySetting on it.
        /// </summary>
        public void OnSafetySettingOn(){
            if(!SafetyFlag){
                UI_GoldPasswordOnDialog dialog =  UIManager.I.CreateDialog<UI_GoldPasswordOnDialog>(
                ResourceInfo.UI.MenuDialog.CreateGoldPasswordOnDialog());
                dialog.Init(this);
            }
        }

        /// <summary>
        /// The mirror of OnSafetySettingOn: it acts only while SafetyFlag is true.
        /// </summary>
        public void OnSafetySettingOff(){
            if(SafetyFlag){
                UI_GoldPasswordOffDialog dialog =  UIManager.I.CreateDialog<UI_GoldPasswordOffDialog>(
                ResourceInfo.UI.MenuDialog.CreateGoldPasswordOffDialog());
                dialog.Init(this);
            }
        }

        /// <summary>
        /// Sets the two Select markers and SafetyFlag together so the buttons always match the
        /// flag. FindChild returns null if the child is missing, and SetActive then throws.
        /// </summary>
        public void ChangeSafetySetting(bool SettingFlg){
            if(SettingFlg){
                mSafetyOnButton.gameObject.transform.FindChild("Select").gameObject.SetActive(true);
                mSafetyOffButton.gameObject.transform.FindChild("Select").gameObject.SetActive(false);
                SafetyFlag = true;
            }else{
                mSafetyOnButton.gameObject.transform.FindChild("Select").gameObject.SetActive(false);
                mSafetyOffButton.gameObject.transform.FindChild("Select").gameObject.SetActive(true);
                SafetyFlag = false;
            }
        }

        /// <summary>
        /// The flow depends on whether an account email is known. Empty means the registration
        /// dialog, which offers game-account and Google sign-up. Otherwise the registered-account
        /// dialog offers password change, secret question change and the carry-over new game.
        /// </summary>
        public void OnAccountSettingButton()
        {
            if (mEmail == string.Empty)
            {
                UI_RegistAccountDialog dialog = UIManager.I.CreateDialog<UI_RegistAccountDialog>(
                       ResourceInfo.UI.MenuDialog.CreateRegistAccountDialog());

                SetChildDialogCamerae(dialog);

                dialog.onClose = () =>
                {
                    dialog.Close();
                };

                // The game-account sign-up opens an input dialog. After a successful
                // SendReqRegister it fetches the account again, so mEmail is filled and the next
                // press opens the registered-account dialog. It then closes both dialogs and shows
                // the success message.
                dialog.onStartRegist = () => {

                    UI_InputNewAccountDialog new_dialog = UIManager.I.CreateDialog<UI_InputNewAccountDialog>(
                        ResourceInfo.UI.MenuDialog.CreateInputNewAccountDialog());

                    SetChildDialogCamerae(new_dialog);

                    new_dialog.onClose = () =>
                    {
                        new_dialog.Close();
                    };

                    new_dialog.onSoccerSubmit = (new_account_data) =>
                    {
                        // The second callback passed here is empty, so a failed registration keeps
                        // both dialogs open.
                        new_dialog.SendReqRegister(() =>
                        {
                            getAccount();

                            // ダイアログ閉じて次のダイアログへ
                            dialog.Close();
                            new_dialog.Close();

                            // ユーザー登録完了ダイアログ表示
                            UI_ConfirmDialog success_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                            SetChildDialogCamerae(success_dialog);
                            success_dialog.message.text = REGIST_ACCOUNT_SUCCESS_MESSAGE;
                            success_dialog.SetCallback(() =>
                            {
                                success_dialog.Close();
                            }, null);
                            success_dialog.Open();

                        }, () => { });
                    };

                    new_dialog.Init();

                    new_dialog.Open();
                };

                // The Google sign-up repeats the game-account flow but uses the Google input
                // prefab and onGoogleSubmit. The input dialog is only created inside the
                // permission callback.
                dialog.onStartGoogleRegist = () => {

                    Native.CheckAndRequestPermission(() => { // GoogleAccountにアクセスが許可されたとき
                        UI_InputNewAccountDialog new_dialog = UIManager.I.CreateDialog<UI_InputNewAccountDialog>(
                            ResourceInfo.UI.MenuDialog.CreateInputNewGoogleAccountDialog());

                        SetChildDialogCamerae(new_dialog);

                        new_dialog.onClose = () =>
                        {
                            new_dialog.Close();
                        };

                        new_dialog.onGoogleSubmit = (new_google_data) => {
                            new_dialog.SendReqRegister(() =>
                            {
                                getAccount();

                                // ダイアログ閉じて次のダイアログへ
                                dialog.Close();
                                new_dialog.Close();

                                // ユーザー登録完了ダイアログ表示
                                UI_ConfirmDialog success_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                                SetChildDialogCamerae(success_dialog);
                                success_dialog.message.text = REGIST_ACCOUNT_SUCCESS_MESSAGE;
                                success_dialog.SetCallback(() =>
                                {
                                    success_dialog.Close();
                                }, null);
                                success_dialog.Open();

                            }, () => { });
                        };

                        new_dialog.Init();

                        new_dialog.Open();
                    } );
                    
                };

                dialog.Open();
            }
            else
            {
                // The registered-account dialog is initialised with the account type and email
                // that getAccount stored. Each of its buttons builds its own child dialog on
                // demand.
                UI_RegistedAccountDialog dialog = UIManager.I.CreateDialog<UI_RegistedAccountDialog>(
                       ResourceInfo.UI.MenuDialog.CreateRegistedAccountDialog());

                SetChildDialogCamerae(dialog);

                dialog.onClose = () =>
                {
                    dialog.Close();
                };

                // パスワード変更ボタン押下時
                dialog.onChangePassword = () =>
                {
                    UI_ChangePasswordDialog pass_dialog = UIManager.I.CreateDialog<UI_ChangePasswordDialog>(
                        ResourceInfo.UI.MenuDialog.CreateChangePasswordDialog());

                    SetChildDialogCamerae(pass_dialog);

                    pass_dialog.onClose = () =>
                    {
                        pass_dialog.Close();
                    };
                    // 変更ボタン押下時
                    pass_dialog.onSubmit = (string input_now_password, string new_password, string re_enter_password) =>
                    {
                        // SendReqChangePassword picks the server endpoint by mAccountType. The
                        // password dialog closes only when the request succeeds.
                        SendReqChangePassword(input_now_password, new_password, re_enter_password, () =>
                        {
                            pass_dialog.Close();

                            // パスワード変更完了ダイアログ表示
                            UI_ConfirmDialog success_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                            SetChildDialogCamerae(success_dialog);
                            success_dialog.message.text = CHANGE_PASSWORD_SUCCESS_MESSAGE;
                            success_dialog.SetCallback(() =>
                            {
                                success_dialog.Close();
                            }, null);
                            success_dialog.Open();

                        }, () => { });
                    };

                    pass_dialog.Init();

                    pass_dialog.Open();
                };

                // 秘密の質問変更ボタン押下時
                dialog.onChangeSecretQuestion = () =>
                {
                    UI_ChangeSecretQuestionDialog secret_dialog = UIManager.I.CreateDialog<UI_ChangeSecretQuestionDialog>(
                        ResourceInfo.UI.MenuDialog.CreateChangeSecretQuestionDialog());

                    SetChildDialogCamerae(secret_dialog);

                    secret_dialog.onClose = () =>
                    {
                        secret_dialog.Close();
                    };

                    secret_dialog.onSubmit = (int question_id, string question_answer) =>
                    {
                        // On failure, SendReqChangeQuestion shows the server error and leaves the
                        // secret question dialog open for another try.
                        SendReqChangeQuestion(question_id, question_answer, () =>
                        {
                            secret_dialog.Close();

                            // ダイアログ表示
                            UI_ConfirmDialog success_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                            SetChildDialogCamerae(success_dialog);
                            success_dialog.message.text = CHANGE_SECRET_QUESTION_SUCCESS_MESSAGE;
                            success_dialog.SetCallback(() =>
                            {
                                success_dialog.Close();
                            }, null);
                            success_dialog.Open();

                        }, () => { });
                    };

                    secret_dialog.Init();

                    secret_dialog.Open();
                };

                // 引き継ぎニューゲームボタン押下時
                dialog.onContinuedNewGame = () =>
                {
                    // 条件を満たしているかのチェック
                    bool isCondition = true;
                    // With the condition true, the flow runs a large confirm dialog, then a final
                    // confirm, then a finish dialog whose button returns to the title scene.
                    // Cancelling at either confirm step just closes that dialog.
                    if (isCondition)
                    {
                        // 確認ダイアログ表示
                        UI_ConfirmDialog confirm_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateConfirmLargeDialog());
                        SetChildDialogCamerae(confirm_dialog);
                        confirm_dialog.message.text = CONFIRM_NEW_GAME_MESSAGE;
                        // The first callback is the accept action and the second is the cancel
                        // action. The single-button dialogs further down pass null as the second
                        // one.
                        confirm_dialog.SetCallback(() =>
                        {
                            confirm_dialog.Close();

                            // 最終確認ダイアログ表示
                            UI_ConfirmDialog final_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateConfirmDialog());
                            SetChildDialogCamerae(final_dialog);
                            final_dialog.message.text = FINAL_CONFIRM_NEW_GAME_MESSAGE;
                            final_dialog.SetCallback(() =>
                            {
                                final_dialog.Close();

                                // ニューゲーム完了ダイアログ表示
                                UI_ConfirmDialog finish_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                                SetChildDialogCamerae(finish_dialog);
                                finish_dialog.message.text = FINISH_NEW_GAME_MESSAGE;
                                // noStack: true makes the title scene the only entry, so there is
                                // nothing to go back to.
                                finish_dialog.SetCallback(() =>
                                {
                                    finish_dialog.Close();
                                    // タイトルシーンに戻る
                                    SceneManager.I.ChangeScene(SceneManager.Scene.Title, noStack: true);
                                }, null);
                                finish_dialog.Open();
                            }, () =>
                            {
                                final_dialog.Close();
                            });
                            final_dialog.Open();
                        }, () =>
                        {
                            confirm_dialog.Close();
                        });

                        confirm_dialog.Open();
                    }
                    else
                    {
                        // 条件を満たしていない場合のダイアログ表示
                        UI_ConfirmDialog ok_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                        SetChildDialogCamerae(ok_dialog);
                        ok_dialog.message.text = NOT_SATISFIED_NEW_GAME_CONDITION_MESSAGE;
                        ok_dialog.SetCallback(() =>
                        {
                            ok_dialog.Close();
                        }, null);
                        ok_dialog.Open();
                    }
                };

                // アカウントがある場合
                dialog.Init(mAccountType, mEmail);
            }
        }

        /// <summary>
        /// Asks for confirmation and then clears the data cache. The follow-up dialog sends the
        /// player to the title scene from either of its callbacks, so clearing the cache always
        /// ends at the title.
        /// </summary>
        public void OnChacheClearButton()
        {
            UI_ConfirmDialog dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateConfirmDialog());
            SetChildDialogCamerae(dialog);
            dialog.message.text = TextManager.I.Translate(Lang.COMMON_CONFIRM_CLEAR_CACHE);
            dialog.SetCallback(() => {
                dialog.Close();
                // The OK dialog is created only in DataManager.ClearCache's completion callback,
                // after the clear has finished.
                DataManager.ClearCache(() => {
                    UI_ConfirmDialog ok_dialog = CreateConfirmDialog(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                    SetChildDialogCamerae(ok_dialog);
                    ok_dialog.message.text = TextManager.I.Translate(Lang.COMMON_GO_BACK_TITLE);
                    ok_dialog.SetCallback(() => {
                        ok_dialog.Close();
                        SceneManager.I.ChangeScene(SceneManager.Scene.Title, noStack: true);
                    }, () => {
                        ok_dialog.Close();
                        SceneManager.I.ChangeScene(SceneManager.Scene.Title, noStack: true);
                    });
                });
            }, () => {
                dialog.Close();
            });
            dialog.Open();
        }

        /// <summary>
        /// Copies this dialog's world camera into the child's canvas. It returns silently, leaving
        /// the child as it is, if this dialog is destroyed or if either canvas or the camera is
        /// missing.
        /// </summary>
        private void SetChildDialogCamerae(UI_DialogAbstract childDialog)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null. This
            // catches calls from callbacks that arrive after Close.
            if (this == null)
            {
                return;
            }
            Canvas canvas = gameObject.GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            Camera camera = canvas.worldCamera;
            if (camera == null)
            {
                return;
            }
            Canvas childCanvas = childDialog.GetComponent<Canvas>();
            if (childCanvas == null)
            {
                return;
            }
            // The child's render mode is forced before its camera is set, and this overrides
            // whatever mode its prefab had.
            childCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            childCanvas.worldCamera = camera;//カメラ設定が効かないため、必ずRenderMode.ScreenSpaceCameraに設定する
        }

        /// <summary>
        /// Fetches the account record and stores email, password flag and type. A null result
        /// leaves all three unchanged. An error shows a message and closes this dialog when that
        /// message is dismissed.
        /// </summary>
        private void getAccount()
        {
            AjaxAccountController.Get.Action((result) => {
                if (result != null)
                {
                    // A null email keeps the previous value, usually the initial empty string, so
                    // the registration flow stays selected.
                    if (result.email != null)
                    {
                        mEmail = result.email;
                    }
                    mIsPassword = result.isPassword;
                    // The server's numeric type is cast straight to the enum, with no range check.
                    mAccountType = (AjaxAccountController.AccountType)result.type;
                }
            }, (error) => {
                UIManager.I.UIDialog.Show(error, () =>
                {
                    Close();
                });
            }, (model) =>
            {

            });
        }

        /// <summary>
        /// Only the success path calls back. On error the server message is shown and neither
        /// callback runs.
        /// </summary>
        public void SendReqChangeQuestion(int questionId, string answer, Action onSuccess, Action onError)
        {
            AjaxAccountController.ChangeSoccerAccountQuestion.Action(questionId, answer,
                (sucess) =>
                {
                    onSuccess();
                }, (error) =>
                {
                    UIManager.I.UIDialog.Show(error);
                });
        }

        public void SendReqChangePassword(string currPassword, string newPassword, string newConfirmPassword, Action onSuccess, Action onError)
        {
            // GAME accounts use the soccer-account password change. Any other type uses the
            // Google-account password setter with the same three arguments. In both branches the
            // error is only shown, never passed to onError.
            if(mAccountType == AjaxAccountController.AccountType.GAME)
            {
                AjaxAccountController.ChangeSoccerAccountPassword.Action(currPassword, newPassword, newConfirmPassword,
                    (sucess) =>
                    {
                        onSuccess();
                    }, (error) =>
                    {
                        UIManager.I.UIDialog.Show(error);
                    });
            }
            else
            {
                AjaxAccountController.SetGoogleAccountPassword.Action(currPassword, newPassword, newConfirmPassword,
                    (success) =>
                    {
                        onSuccess();
                    }, (error) =>
                    {
                        UIManager.I.UIDialog.Show(error);
                    });
            }
        }
    }
}
