/*
 * Lets the player switch event and building notifications on or off, and sends only the changed
 * settings to the server when the dialog is closed. Init loads the cached user, copies its ext
 * flags onto paired on/off toggles and attaches handlers that write each choice into
 * DataManager.I.Config. OnCloseButton compares those config values with the server values held in
 * UserSetting, so Init's callback must have run first.
 */
using System;
using Action = System.Action;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
    public class UI_NotificationSettingDialog : UI_DialogAbstract {
        [SerializeField]
        private Toggle mEventToggle;

        [SerializeField]
        private Toggle mEventToggleOff;

        [SerializeField]
        private Toggle mBuildingToggle;

        [SerializeField]
        private Toggle mBuildingToggleOff;

        private UserExtModel.Param UserSetting;

        public Action onClose;

        public override void Open() {
        }

        public override void Close() {
            Destroy(gameObject);
        }

        public void Init() {
            //サーバーからの通知設定を取得して反映
            UserModelCache.I.Get(delegate(UserModel.Param UserModel) {
                UserSetting = UserModel.ext;

                // The server stores flags as ints where 1 means on; any other value selects the
                // off toggle.
                if (UserSetting.isNotificationEvent == 1) {
                    mEventToggle.isOn = true;
                } else {
                    mEventToggleOff.isOn = true;
                }

                if (UserSetting.isNotificationBuild == 1) {
                    mBuildingToggle.isOn = true;
                } else {
                    mBuildingToggleOff.isOn = true;
                }
            });

            // Only the on toggles get listeners, so their isOn value alone decides the stored
            // config flag.
            mEventToggle.onValueChanged.AddListener(OnEventToggleChange);
            mBuildingToggle.onValueChanged.AddListener(OnBuildingToggleChange);
        }

        public void OnCloseButton() {
            bool is_changed = false;
            var new_setting = new AjaxUserController.SettingData();

            int eventToggle = DataManager.I.Config.IsNotificationEvent ? 1:0;
            // Example: a server value of 1 with the config now false gives 0, so notificationEvent
            // is set to false and marked as changed.
            if (UserSetting.isNotificationEvent != eventToggle ) {
                new_setting.notificationEvent = DataManager.I.Config.IsNotificationEvent;
                is_changed = true;
            }

            int buildingToggle = DataManager.I.Config.IsNotificationBuild ? 1 : 0;
            if (UserSetting.isNotificationBuild != buildingToggle) {
                new_setting.notificationBuild = DataManager.I.Config.IsNotificationBuild;
                is_changed = true;
            }

            // On success the returned user replaces the cached one before closing. On error the
            // dialog stays open and shows the error.
            if (is_changed) {
                AjaxUserController.UpdateSetting.Action( new_setting, delegate (AjaxUserController.UpdateSetting.Model.Param resultModel) {
                    UserModelCache.I.Set(resultModel.user, true);
                    Util.Action.CallOnce(ref onClose);
                }, delegate (Error error) {
                    Singleton<UIManager>.I.UIDialog.Show(error, null);
                });
            } else {
                Util.Action.CallOnce(ref onClose);
            }
        }
        public void OnEventToggleChange(bool isOn) {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            DataManager.I.Config.IsNotificationEvent = isOn;
        }
        public void OnBuildingToggleChange(bool isOn) {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            DataManager.I.Config.IsNotificationBuild = isOn;
        }
    }
}
