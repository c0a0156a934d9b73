/*
 * Fetches the friend summary from the server and shows follow and follower counts and a badge. On
 * request it opens a list dialog for follows, followers or search. CreateDialog requests the
 * summary first and builds the dialog only inside the response, so SetData runs before any button
 * can be pressed. The list dialog gets callbacks that send each follow, unfollow, search and
 * paging request back through AjaxFriendController. Its back callback re-enables this dialog's
 * buttons and refetches the summary. Every server callback checks whether this component has been
 * destroyed before touching it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_FriendMenuDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Built in SetData from the latest server summary. The button handlers read counts and
        /// page size from it when they open the list dialog, so it must be set before any of them
        /// runs.
        /// </summary>
        FriendMenuData mFriendMenuData;

        [SerializeField]
        Text mFollowNowNum;
        [SerializeField]
        Text mFollowMaxNum;

        [SerializeField]
        Text mFollowerNowNum;
        [SerializeField]
        Text mFollowerMaxNum;

        [SerializeField]
        UI_BadgeController m_FriendBadge;

        /// <summary>
        /// Only the most recent list dialog is kept here; Close closes it together with this
        /// dialog.
        /// </summary>
        UI_FriendListDialog mFriendListDialog;
        UI_PlayerStatusDialog mPlayerStatusDialog;

        public System.Action onCloseCallBack;


        public static void CreateDialog(System.Action onClose)
        {
            AjaxFriendController.Info.Action(result =>
            {
                var dialog = Singleton<UIManager>.I.CreateDialog<UI_FriendMenuDialog>(ResourceInfo.UI.MenuDialog.CreateFriendMenuDialog());
                dialog.onCloseCallBack = onClose;
                dialog.SetData(result);
                dialog.Open();
            });
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            // Closes an open list dialog first so it does not outlive the menu that holds its
            // callbacks.
            if (mFriendListDialog != null)
            {
                mFriendListDialog.Close();
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// 友達メニューを更新する
        /// </summary>
        public void UpdateFriend()
        {
            // Unity's overloaded == returns true for a destroyed object. The check stops SetData
            // from writing to text components of a dialog that was closed while the request was
            // pending.
            AjaxFriendController.Info.Action(result =>
            {
                if (this == null) return;
                SetData(result);
            });
        }

        public void SetData(AjaxFriendController.Info.Model.Param result)
        {
            mFriendMenuData = new FriendMenuData(result);

            mFollowNowNum.text = mFriendMenuData.follow_num.ToString();
            mFollowMaxNum.text = mFriendMenuData.follow_max.ToString();
            mFollowerNowNum.text = mFriendMenuData.follower_num.ToString();
            mFollowerMaxNum.text = mFriendMenuData.follower_max.ToString();

            // The badge number comes from the cached user model, not from result. It is set
            // whenever the cache supplies it, which may be after SetData returns.
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
            {
                m_FriendBadge.OnChangeNumber(model.fmachedNum);
            });

        }

        public void SetButtonInteractive(bool isActive)
        {
            // Without includeInactive, GetComponentsInChildren returns only components on active
            // objects. Children that are inactive now keep whatever interactable state they had.
            Selectable[] selectables = GetComponentsInChildren<Selectable>();

            for (int i = 0; i < selectables.Length; i++)
            {
                selectables[i].interactable = isActive;
            }
        }

        void CreateFriendListDialog(UI_FriendListDialog.LIST_TYPE type, List<FriendModel.Param> list_data, int pageMax, int friendNum = 0)
        {
            // Blocks this menu's buttons while the list dialog is up; OnBackFromFriendListCallBack
            // turns them back on.
            SetButtonInteractive(false);

            mFriendListDialog = Singleton<UIManager>.I.CreateDialog<UI_FriendListDialog>(ResourceInfo.UI.MenuDialog.CreateFriendListDialog());
            // All callbacks are assigned before Init so the list dialog can use them from its
            // first request.
            mFriendListDialog.onBack = OnBackFromFriendListCallBack;
            mFriendListDialog.onClickPlayerIcon = OnClickPlayerIconCallBack;
            mFriendListDialog.onRemoveFollower = OnRemoveFollowCallBack;
            mFriendListDialog.onRemoveFollowed = OnRemoveFollowedCallBack;
            mFriendListDialog.onSetFollow = OnSetFollowCallBack;
            mFriendListDialog.onClubNameSearch = OnClubNameSearchCallBack;
            mFriendListDialog.onUserNameSearch = OnUserNameSearchCallBack;
            mFriendListDialog.onRecommendedSearch = OnRecommendedSearchCallBack;
            mFriendListDialog.onUpdateFollowList = OnUpdateFollowList;
            mFriendListDialog.onUpdateFollowerList = OnUpdateFollowerList;

            mFriendListDialog.Init(type, list_data, pageMax, friendNum);

            // Only follow and follower lists show a count against their maximum. Search lists get
            // none, which matches the default friendNum of 0 passed from OnButtonsearch.
            switch (type)
            {
                case UI_FriendListDialog.LIST_TYPE.FOLLOW:
                    mFriendListDialog.SetFFCount("フォロー数", mFriendMenuData.follow_num, mFriendMenuData.follow_max);
                    break;
                case UI_FriendListDialog.LIST_TYPE.FOLLOWER:
                    mFriendListDialog.SetFFCount("フォロワ―数", mFriendMenuData.follower_num, mFriendMenuData.follower_max);
                    break;
                default:
                    break;
            }

            mFriendListDialog.Open();
        }

        public void OnButtonClose()
        {
            // onCloseCallBack is passed by reference so the helper can change the field itself
            // before the dialog is destroyed.
            Util.Action.CallOnce(ref onCloseCallBack);
            Close();
        }

        public void OnButtonFollowList()
        {
            // The first open always loads page 1; later pages come through OnUpdateFollowList.
            AjaxFriendController.FollowList.Action(1, result =>
            {
                if (this == null) return;
                CreateFriendListDialog(UI_FriendListDialog.LIST_TYPE.FOLLOW, result.friends,
                    mFriendMenuData.listNumPerpage, mFriendMenuData.follow_num);
            });
        }

        public void OnButtonFollowerList()
        {
            AjaxFriendController.FollowerList.Action(1, result =>
            {
                if (this == null) return;
                CreateFriendListDialog(UI_FriendListDialog.LIST_TYPE.FOLLOWER, result.friends,
                    mFriendMenuData.listNumPerpage, mFriendMenuData.follower_num);
            });
        }

        /// <summary>
        /// Called by the list dialog when paging. The friends for the requested page go to its
        /// callback, not to this dialog.
        /// </summary>
        public void OnUpdateFollowList(int page, System.Action<List<FriendModel.Param>> callback)
        {
            AjaxFriendController.FollowList.Action(page, result =>
            {
                if (this == null) return;
                Util.Action.Call<List<FriendModel.Param>>(callback, result.friends);
            });
        }

        public void OnUpdateFollowerList(int page, System.Action<List<FriendModel.Param>> callback)
        {
            AjaxFriendController.FollowerList.Action(page, result =>
            {
                if (this == null) return;
                Util.Action.Call<List<FriendModel.Param>>(callback, result.friends);
            });
        }

        public void OnButtonsearch()
        {
            // Search opens with a null list and a friend count of 0; results arrive later through
            // the search callbacks.
            CreateFriendListDialog(UI_FriendListDialog.LIST_TYPE.SEARCH, null, mFriendMenuData.listNumPerpage);
        }

        public void OnButtonBattle()
        {
            // The battle list receives UpdateFriend to refresh this menu, and a callback that
            // pushes its badge count into this dialog's badge.
            UI_FriendBattleListDialog.CreateDialog(UpdateFriend, badgeCount=> { 
                m_FriendBadge.OnChangeNumber(badgeCount); }
            );
        }

        void OnBackFromFriendListCallBack()
        {
            // Refetching the summary shows counts changed by follows or unfollows made in the list
            // dialog.
            SetButtonInteractive(true);       
            UpdateFriend();
        }

        void OnClickPlayerIconCallBack(FriendModel.Param friend, int friend_team_id)
        {
            // Each tap replaces the field with a new status dialog; its back callback closes
            // whichever dialog the field holds at that moment.
            mPlayerStatusDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog());
            mPlayerStatusDialog.InitTeamId(friend_team_id);
            mPlayerStatusDialog.onBackCallBack = () =>
            {
                mPlayerStatusDialog.Close();
            };
            mPlayerStatusDialog.Init(UI_PlayerListDialog.CALL_TYPE.FRIEND, friend.userCommon.Id, friend.userCardStatusTotal.Id, null);
            mPlayerStatusDialog.Open();
        }

        void OnRemoveFollowCallBack(int user_id, System.Action<int> onSuccess)
        {
            // The server result is not inspected. On response, the same user_id is handed to
            // onSuccess so the list dialog can update that entry.
            AjaxFriendController.UnFollow.Action(user_id, result =>
            {
                if (this == null) return;
                Util.Action.Call<int>(onSuccess, user_id);
            });
        }

        void OnRemoveFollowedCallBack(int user_id, System.Action<int> onSuccess)
        {
            AjaxFriendController.RemoveFollower.Action(user_id, result =>
            {
                if (this == null) return;
                Util.Action.Call<int>(onSuccess, user_id);
            });
        }

        void OnSetFollowCallBack(int user_id, System.Action<int> onSuccess)
        {
            AjaxFriendController.Follow.Action(user_id, result =>
            {
                if (this == null) return;
                Util.Action.Call<int>(onSuccess, user_id);
            });
        }

        void OnClubNameSearchCallBack(string target_name, int page, System.Action<List<FriendModel.Param>> onSuccess)
        {
            AjaxFriendController.SearchByName.Action(target_name, page, result =>
            {
                if (this == null) return;
                Util.Action.Call<List<FriendModel.Param>>(onSuccess, result.friends);
            });
        }

        void OnUserNameSearchCallBack(string target_name, int page, System.Action<List<FriendModel.Param>> onSuccess)
        {
            AjaxFriendController.SearchByUserName.Action(target_name, page, result =>
            {
                if (this == null) return;
                Util.Action.Call<List<FriendModel.Param>>(onSuccess, result.friends);
            });
        }

        void OnRecommendedSearchCallBack(System.Action<List<FriendModel.Param>> onSuccess)
        {
            // Unlike the name searches, this takes no page or text from the list dialog and always
            // sends 1.
            AjaxFriendController.SearchByLevel.Action(1, result =>
            {
                if (this == null) return;
                Util.Action.Call<List<FriendModel.Param>>(onSuccess, result.friends);
            });
        }
    }
}
