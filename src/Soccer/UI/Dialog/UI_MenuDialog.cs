using Soccer.Common;
using Soccer.UI.Common;
using Soccer.UIScene;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_MenuDialog : UI_DialogAbstract, IModelEventLisitener<UserModel.Param>
    {
        [SerializeField]
        private UI_BadgeController presetBadge;

        [SerializeField]
        private UI_BadgeController mailboxBadge;

        [SerializeField]
        private UI_BadgeController friendBattleBadge;

        [SerializeField]
        private Image androidArchive;

        [SerializeField]
        private Image iOSArchive;

        public UI_MenuDialog()
        {
        }

        public override void Open()
        {
            // 本当はオープン時に呼びたくないが知りたい。
            UserModelCache.I.AddEventListener(this);

#if USE_STORE_IOS
            androidArchive.enabled = false;
#else            
            iOSArchive.enabled = false;
#endif
            
            UserModelCache.I.Get((model) =>
            {
                presetBadge.OnChangeNumber(model.ext.PresentNum);
                mailboxBadge.OnChangeNumber(model.ext.DirectionMessageNum);
                friendBattleBadge.OnChangeNumber(model.fmachedNum);
            });
        }

        public override void Close()
        {
            UserModelCache.I.RemoveEventListener(this);
            UnityEngine.Object.Destroy(gameObject);
        }

        // お知らせボタン
        public void OnInfomationButton()
        {
            var dlg = UIManager.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateNoticeWebViewDialog());
            dlg.OpenURL("news/show");
            dlg.Start();
        }

        private void GetPresentList(Int32 target_page_idx,
                                    Action<Int32, Int32, Int32, List<PresentData>> callback,
                                    Action open = null)
        {
            Soccer.Common.AjaxPresentController.List.Action(target_page_idx,
                                              (model) =>
                                              {
                                                  ShowPresentList(model, callback, open);
                                              });
        }

        private void ShowPresentList(Soccer.Common.AjaxPresentController.PresentListModel.Param model,
                                     Action<Int32, Int32, Int32, List<PresentData>> callback,
                                     Action open = null)
        {
            var present_data_list = new List<PresentData>();

            var total_present_count = model.paging.Count;
            var current_page_idx = model.paging.Page;
            var total_page_count = model.paging.MaxPage;

            foreach (var present in model.userPresents)
            {
                present_data_list.Add(new PresentData(present));
            }

            callback(total_present_count,
                     current_page_idx,
                     total_page_count,
                     present_data_list);

            Soccer.Common.Util.Action.Call(open);
        }

        // プレゼントボタン
        public void OnPresentButton()
        {
            Soccer.Common.AjaxPresentController.List.Action(1,
                                              (model0) =>
                                              {
                                                  var dialog = UIManager.I.CreateDialog<UI_PresentListDialog>(ResourceInfo.UI.MenuDialog.CreatePresentListDialog());

                                                  dialog.onClose = () =>
                                                                   {
                                                                       dialog.Close();
                                                                   };

                                                  dialog.onSubmit = (target_page_idx,
                                                                     receive_present_id_list,
                                                                     callback) =>
                                                                    {
                                                                        Soccer.Common.AjaxPresentController.Accept.Action(target_page_idx,
                                                                                                            receive_present_id_list,
                                                                                                            (model) =>
                                                                                                            {
                                                                                                                // 現在はプレゼント受取の演出がないので更新フラグを dialog 側で
                                                                                                                // 保持するようにした。
                                                                                                                if (model.acceptCardCount > 0)
                                                                                                                {
                                                                                                                    dialog.SetUserCardUpdate(true);
                                                                                                                }

                                                                                                                if (model.acceptBuildingCount > 0)
                                                                                                                {
                                                                                                                    dialog.SetUserTownBuildingUpdate(true);
                                                                                                                }

                                                                                                                UIManager.I.UIDialog.Show(model.message,
                                                                                                                                          () =>
                                                                                                                                          {
                                                                                                                                              ShowPresentList(model, callback);
                                                                                                                                          });
                                                                                                            });
                                                                    };
                                                  dialog.onGetList = (target_page_idx, callback) =>
                                                                     {
                                                                         GetPresentList(target_page_idx, callback);
                                                                     };

                                                  ShowPresentList(model0, dialog.Init, dialog.Open);
                                              });
        }

        // ユーザー情報ボタン
        public void OnStatusButton()
        {
            var dialog = UIManager.I.CreateDialog<UI_UserStatusDialog>(ResourceInfo.UI.MenuDialog.CreateUserStatusDialog());

            dialog.onBackCallBack = () =>
                                    {
                                        dialog.Close();
                                    };

            dialog.onChangeClubNameCallBack = (input_text, callback) =>
                                              {
                                                  Soccer.Common.AjaxUserController.UpdateName.Action(input_text,
                                                                    (model) =>
                                                                    {
                                                                        Soccer.Common.Util.Action.CallOnce(ref callback);
                                                                    },
                                                                    (error) =>
                                                                    {
                                                                        UIManager.I.UIDialog.Show(error);
                                                                    });
                                              };

            dialog.onChangeNameCallBack = (input_text, callback) =>
                                          {
                                              Soccer.Common.AjaxUserController.UpdateUserName.Action(input_text,
                                                                    (model) =>
                                                                    {
                                                                        Soccer.Common.Util.Action.CallOnce(ref callback);
                                                                    },
                                                                    (error) =>
                                                                    {
                                                                        UIManager.I.UIDialog.Show(error);
                                                                    });
                                          };

            dialog.onChangeCommentCallBack = (input_text, callback) =>
                                             {
                                                 Soccer.Common.AjaxUserController.UpdateAppealComment.Action(input_text,
                                                                            (model) =>
                                                                            {
                                                                                Soccer.Common.Util.Action.CallOnce(ref callback);
                                                                            },
                                                                            (error) =>
                                                                            {
                                                                                UIManager.I.UIDialog.Show(error);
                                                                            });
                                             };

            Soccer.Common.AjaxUserController.Status.Action((model) =>
                          {
                              dialog.Open();
                              dialog.Init(model);
                          });
        }

        // 設定ボタン
        public void OnOptionButton()
        {
            var dialog = UIManager.I.CreateDialog<UI_OptionDialog>(ResourceInfo.UI.MenuDialog.CreateOptionDialog());

            dialog.onClose = () =>
                             {
                                 dialog.Close();
                             };

            dialog.Init();
            dialog.Open();
        }

        // タイトルに戻るボタン
        public void OnTitleButton()
        {
            var dlg = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog());
            dlg.message.text = "タイトルに戻りますか？";
            dlg.SetCallback(() =>
            {
                SceneManager.I.ChangeScene(SceneManager.Scene.Title);
            }, () =>
            {
                dlg.GetComponent<UI_DialogWindowController>().Close();
            });
        }

        // フレンドボタン
        public void OnFriendButton()
        {
            UI_FriendMenuDialog.CreateDialog(() => { UserModelCache.I.Get((model) =>
                                                      {
                                                        presetBadge.OnChangeNumber(model.ext.PresentNum);
                                                        mailboxBadge.OnChangeNumber(model.ext.DirectionMessageNum);
                                                        friendBattleBadge.OnChangeNumber(model.fmachedNum);
                                                      });
                });
        }

        // ダイレクトメッセージボタン
        public void OnMailboxButton()
        {
            UI_MailListDialog.CreateDialog(() =>
            {
                UserModelCache.I.Get((ret) =>
                {
                    if (ret.ext.DirectionMessageNum > 0)
                    {
                        Soccer.Common.AjaxUserController.My.Action((result) => {
                            Singleton<UIManager>.I.OnModelCacheNotify(result.user);
                            mailboxBadge.OnChangeNumber(result.user.ext.DirectionMessageNum);
                            friendBattleBadge.OnChangeNumber(result.user.fmachedNum);
                        });
                    }
                });
            });
        }

        // アイテムボタン
        public void OnItemButton()
        {
        }

        // ヘルプボタン
        public void OnHelpButton()
        {
            var dlg = UIManager.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog());
            dlg.OpenURL("help/top");
        }

        // 実績ボタン
        public void OnAchievementButton()
        {
            Soccer.Common.AjaxAchievementController.List.Action((result) =>
            {
                foreach (KeyValuePair<int, UserAchievementModelAbstract.Param> kvp in result.userAchievements)
                {
                    NetworkNative.UnlockAchievement(new AchievementData
                    {
                        id = kvp.Value.AchievementId,
                        key = result.achievements[kvp.Value.AchievementId-1].Key,
                    });
                }
            }, null, (complete) =>
            {
                Soccer.Common.Util.Action.Call(ShowAchievements);               
            });
        }

        // 実績UIを表示する
        private void ShowAchievements()
        {
            if (NetworkNative.GoGoolgePlayGamesIsSignedIn() 
                && NetworkNative.IsAchievementServicesConnected())
            {
                NetworkNative.GoGooglePlayGamesSignInAndShowAchievement();
            }
            else
            {
                var title = TextManager.I.Translate(Lang.ACHIEVEMENT_LOGIN_GOOGLE_TITLE);
                var message = TextManager.I.Translate(Lang.ACHIEVEMENT_LOGIN_GOOGLE_MESSAGE);
                UIManager.I.UIDialog.ShowYesNo(
                    message,
                    () =>
                    {
                        NetworkNative.GoGooglePlayGamesSignInAndShowAchievement();
                    }
                );
            }
        }

        // サーバー選択ボタン
        public void OnSelectServerButton()
        {
            Close();
            SceneManager.I.ChangeScene(SceneManager.Scene.SelectServer);
        }

        // 閉じるボタン
        public void OnCloseButton()
        {
            Close();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            UserModelCache.I.RemoveEventListener(this);
        }

        public void OnModelCacheNotify(UserModel.Param model)
        {
            if (model == null || model == null)
            {
                return;
            }

            var tmp = model;

            if (tmp != null)
            {
                presetBadge.OnChangeNumber(tmp.ext.PresentNum);
                mailboxBadge.OnChangeNumber(model.ext.DirectionMessageNum);
                friendBattleBadge.OnChangeNumber(model.fmachedNum);
            }
        }
    }
}
