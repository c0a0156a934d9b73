/*
 * Shows a user's profile: club name, user name, club level, experience to the next level with a
 * gauge, appeal comment, captain card and appeal trophy. The club, user and comment buttons each
 * open a large input dialog with a length limit. Non-empty text is checked by a server validate
 * call, and the text the server returns is shown in a confirmation dialog. On Yes, both dialogs
 * close and the owner's callback receives that text plus an action that updates the label, so the
 * label changes only when the owner runs that action. The trophy button opens the trophy dialog
 * and redraws the trophy node from its result.
 */
using Soccer.Common;
using static Soccer.Common.AjaxUserController.Status;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_UserStatusDialog : UI_DialogAbstract
    {

        /// <summary>
        /// Views assigned in the inspector and filled by Init from the status model.
        /// </summary>
        [SerializeField]
        private Text mTextClubName;
        [SerializeField]
        private Text mTextUserName;
        [SerializeField]
        private Image mClubIcon;
        [SerializeField]
        private UI_PlayerSmallCardController mPlayerIcon;
        [SerializeField]
        private Text mTextComment;
        [SerializeField]
        private Text mClubLevelNum;
        [SerializeField]
        private Text mClubExpNum;
        [SerializeField]
        private Slider mClubExpGuage;
        [SerializeField]
        private UI_TrophyNode mTrophyNode;
        [SerializeField]
        private GameObject mNoTrophy;

        /// <summary>
        /// The input dialog that is currently open; opening another one closes it, and Close closes
        /// it along with this dialog.
        /// </summary>
        private UI_DialogAbstract mDialog;

        public Action onBackCallBack;
        /// <summary>
        /// Each change callback receives the validated text and an action to run once the change
        /// has been applied, which writes that text into the matching label.
        /// </summary>
        public Action<string, Action> onChangeClubNameCallBack;
        public Action<string, Action> onChangeNameCallBack;
        public Action<string, Action> onChangeCommentCallBack;

        #region 特別な定数値

        private readonly int CLUB_NAME_LIMIT = 12;  // クラブ名入力値は最大12文字
        private readonly int USER_NAME_LIMIT = 8;  // ユーザー名は最大8文字
        private readonly int COMMENT_LIMIT = 24;  // コメント入力値は最大24文字

        #endregion

        public override void Open()
        {
        }

        public override void Close()
        {
            if (mDialog != null)
            {
                mDialog.Close();
            }
            Destroy(gameObject);
        }

        public void Init(Model.Param model)
        {
            // The club emblem is loaded from an asset bundle path built from the team id.
            mClubIcon.SetAssetBundleSprite(
                AssetBundleManager.TeamIcon.TeamEmblemPath(model.user.TeamId));


            mTextClubName.text = model.user.Name;
            mTextUserName.text = model.user.UserName;
            mClubLevelNum.text = model.user.Level.ToString("N0");
            // If Exp already exceeds NextLevelExp, a dash is shown instead of a negative
            // remainder; otherwise, for example, NextLevelExp 1000 with Exp 750 shows 250.
            if(model.user.NextLevelExp < model.user.Exp)
            {
                mClubExpNum.text = "　―　";
            }
            else
            {
                mClubExpNum.text = (model.user.NextLevelExp - model.user.Exp).ToString("N0");
            }
            // The gauge spans the current level's range, so NowLevelExp 500, NextLevelExp 1000 and
            // Exp 750 fill it halfway.
            mClubExpGuage.minValue = model.user.NowLevelExp;
            mClubExpGuage.maxValue = model.user.NextLevelExp;
            mClubExpGuage.value = model.user.Exp;
            mTextComment.text = model.user.AppealComment;

            mPlayerIcon.SetCardImage(model.captainCard.Id);
            mPlayerIcon.ShowCardOnly();

            // The trophy node is shown only when an appeal trophy id is set and the trophy data
            // came with the model; otherwise the no-trophy view is shown.
            if (model.user.AppealTrophyId > 0 && model.user.trophy != null)
            {
                mTrophyNode.gameObject.SetActive(true);
                mNoTrophy.SetActive(false);
                mTrophyNode.SetTorophyData(model.user.trophy, -1);
            }
            else
            {
                mTrophyNode.gameObject.SetActive(false);
                mNoTrophy.SetActive(true);
            }
        }

        /// <summary>
        /// OKボタン
        /// </summary>
        public void OnButtonOk()
        {
            // OK only runs onBackCallBack through CallOnce and does not close this dialog itself.
            Common.Util.Action.CallOnce(ref onBackCallBack);
        }

        public void OnButtonClub()
        {

            var dialog = UIManager.I.CreateDialog<UI_LargeInputDialog>(
                ResourceInfo.UI.Common.CreateLargeInputDialog(), true);
            // The current label text is the starting value and CLUB_NAME_LIMIT is the length
            // limit; the lambda receives the text the player entered.
            dialog.SetData("クラブ名入力", "クラブ名を入力してください", "※クラブ名は最長12文字までです", mTextClubName.text, CLUB_NAME_LIMIT, input_text =>
            {
                // Unity's null check is true once this component has been destroyed, so input that
                // arrives after the status dialog has closed is ignored.
                if (this == null)
                {
                    return;
                }

                // 空は格納できないので閉じると変更前のパラメータに戻る
                if (string.IsNullOrEmpty(input_text))
                {
                    // Empty input only shows a message and returns, so nothing is sent to the
                    // server.
                    UIManager.I.UIDialog.Show("入力欄が空欄です", null, null);
                    return;
                }

                // The callback receives the server's result, and its name replaces the typed text
                // before the confirmation is shown.
                Common.AjaxUserController.NameValidate.Action(input_text,
                    result =>
                    {
                        input_text = result.name;

                        // 確認ダイアログ展開
                        var confirm_dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(
                            ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                        confirm_dialog.message.text = string.Format("クラブ名は\n\n{0}\n\nでよろしいですか？", input_text);
                        confirm_dialog.SetCallback(
                            () =>
                            {
                                // Yes closes the input and confirmation dialogs before the owner's
                                // callback runs.
                                dialog.Close();
                                confirm_dialog.Close();

                                // The label and the header's club name change only when the owner
                                // invokes the passed action; FindObjectOfType takes the first
                                // active UI_Header it finds.
                                Common.Util.Action.Call(onChangeClubNameCallBack, input_text, () =>
                                {
                                    mTextClubName.text = input_text;
                                    FindObjectOfType<UIScene.UI_Header>().ClubName = input_text;
                                });

                            },
                            () =>
                            {
                                confirm_dialog.Close();
                            });
                        confirm_dialog.Open();
                    });
            });
            dialog.Open();
            // The new input dialog is opened before any earlier one is closed, and mDialog then
            // tracks the new one.
            if (mDialog != null)
            {
                mDialog.Close();
            }
            mDialog = dialog;
        }
        /// <summary>
        /// USERボタン
        /// </summary>
        public void OnButtonUser()
        {
            // 入力画面を呼び出す
            var dialog = UIManager.I.CreateDialog<UI_LargeInputDialog>(
                ResourceInfo.UI.Common.CreateLargeInputDialog(), true);
            // Same flow as the club name, using USER_NAME_LIMIT and UsernameValidate; afterwards
            // only the local label is updated, not the header.
            dialog.SetData("ユーザー名入力", "ユーザー名を入力してください", "※ユーザー名は最長8文字までです", mTextUserName.text, USER_NAME_LIMIT, input_text =>
            {
                if (this == null)
                {
                    return;
                }

                // 空は格納できないので閉じると変更前のパラメータに戻る
                if (string.IsNullOrEmpty(input_text))
                {
                    UIManager.I.UIDialog.Show("入力欄が空欄です", null, null);
                    return;
                }

                Common.AjaxUserController.UsernameValidate.Action(input_text,
                    result =>
                    {
                        // The server result's userName replaces what was typed, so the
                        // confirmation and the saved name use the validated form.
                        input_text = result.userName;

                        // 確認ダイアログ展開
                        var confirm_dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(
                            ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                        confirm_dialog.message.text = string.Format("ユーザー名は\n\n{0}\n\nでよろしいですか？", input_text);
                        confirm_dialog.SetCallback(
                            () =>
                            {
                                dialog.Close();
                                confirm_dialog.Close();

                                // サーバーに送信処理
                                Common.Util.Action.Call(onChangeNameCallBack, input_text, () =>
                                {
                                    mTextUserName.text = input_text;
                                });
                            },
                            () =>
                            {
                                confirm_dialog.Close();
                            });
                        confirm_dialog.Open();
                    });
            });
            dialog.Open();

            if (mDialog != null)
            {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        /// <summary>
        /// COMMENTボタン
        /// </summary>
        public void OnButtonComment()
        {
            // 入力画面を呼び出す
            // 入力画面作成
            var dialog = UIManager.I.CreateDialog<UI_LargeInputDialog>(
                ResourceInfo.UI.Common.CreateLargeInputDialog(), true);
            // Same flow again for the comment, using COMMENT_LIMIT and CommentValidate.
            dialog.SetData("コメント編集", "コメントを入力してください", "※コメントは最長24文字までです",
                mTextComment.text, COMMENT_LIMIT, (input_text) =>
                {
                    if (this == null)
                    {
                        return;
                    }

                    // 空は格納できないので閉じると変更前のパラメータに戻る
                    if (string.IsNullOrEmpty(input_text))
                    {
                        UIManager.I.UIDialog.Show("入力欄が空欄です", null, null);
                        return;
                    }

                    Common.AjaxUserController.CommentValidate.Action(input_text,
                        result =>
                        {
                            // The validated comment from the server replaces the typed text before
                            // confirmation.
                            input_text = result.comment;

                            // 確認ダイアログ展開
                            var confirm_dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(
                                ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                            confirm_dialog.message.text = string.Format("コメントは\n\n{0}\n\nでよろしいですか？", input_text);
                            confirm_dialog.SetCallback(
                                () =>
                                {
                                    dialog.Close();
                                    confirm_dialog.Close();

                                    // サーバーに送信処理
                                    Common.Util.Action.Call(onChangeCommentCallBack, input_text, () =>
                                    {
                                    // UIの変更
                                        mTextComment.text = input_text;
                                    });
                                },
                                () =>
                                {
                                    confirm_dialog.Close();
                                });
                            confirm_dialog.Open();
                        });
                });

            dialog.Open();
            if (mDialog != null)
            {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        public void OnClickTorophy()
        {
            // The callback runs when the trophy dialog closes and receives its last appeal trophy;
            // the node is redrawn with the same -1 id that Init uses.
            UI_TrophyDialog.ShowTrophyDialog(trophy =>
            {
                // The trophy dialog passes null when nothing new was picked, and the shown
                // trophy is then left as it is.
                if (trophy == null)
                {
                    return;
                }
                mTrophyNode.gameObject.SetActive(true);
                mNoTrophy.SetActive(false);
                mTrophyNode.SetTorophyData(trophy, -1);
            });
        }
    }
}
