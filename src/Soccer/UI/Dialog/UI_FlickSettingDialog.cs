/*
 * Lets the player set flick sensitivity with a slider and up/down buttons. Init reads the cached
 * user settings and places the slider from the stored percentage, scaled to the slider's maximum.
 * Each slider change writes the fraction value / maxValue into the local config. On close, that
 * fraction is turned back into an integer percent and sent to the server only when it differs from
 * the stored one. A successful update refreshes the user cache and closes the dialog, while an
 * error is shown and the dialog stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// フリック感度の設定ダイアログ
    /// </summary>
    public class UI_FlickSettingDialog : UI_DialogAbstract
    {
        [SerializeField]
        private Slider mFlickSlider;

        /// <summary>
        /// Filled by the cache callback in Init; OnCloseButton compares against its FlickSense.
        /// </summary>
        private UserExtModel.Param UserSetting;

        /// <summary>
        /// While true, OnChangeFlickSensitive skips the tap sound; Init raises it around loading
        /// the cached value into the slider.
        /// </summary>
        private bool isInit = true;

        public Action onClose;

        public override void Open()
        {
            
        }

        public override void Close()
        {
            Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(gameObject);
        }

        public void Init()
        {
            isInit = true;
            UserModelCache.I.Get((UserModel.Param UserModel) =>
            {
                UserSetting = UserModel.ext;
                // Stored percent to slider position, e.g. FlickSense 50 with maxValue 10 gives 5.
                mFlickSlider.value = UserSetting.FlickSense / 100f * mFlickSlider.maxValue;
            });
            isInit = false;
        }

        /// <summary>
        /// 閉じるボタン
        /// フリック感度をサーバーに送信して
        /// ローカルのフリック感度をリセットする
        /// </summary>
        public void OnCloseButton()
        {
            AjaxUserController.SettingData data = new AjaxUserController.SettingData();
            bool is_request = false;

            // Converts the config fraction back to a percent, e.g. 0.5 becomes 50; the cast drops
            // any fraction of a percent.
            int TempFlick = (int)(Singleton<DataManager>.I.Config.FlickSensitive * 100);

            if (UserSetting.FlickSense != TempFlick)
            {
                data.flickSense = TempFlick;
                is_request = true;
            }

            if (is_request)
            {
                // Close runs only in the success callback, after the cache holds the server's
                // updated user.
                AjaxUserController.UpdateSetting.Action(data,
                (AjaxUserController.UpdateSetting.Model.Param resultModel) =>
                {
                    UserModelCache.I.Set(resultModel.user);
                    Close();
                },
                (Error error) =>
                {
                    Singleton<UIManager>.I.UIDialog.Show(error);
                });
            }
            else
            {
                Close();
            }
        }


        /// <summary>
        /// フリック感度が変更された時に呼ばれる
        /// </summary>
        public void OnChangeFlickSensitive(float value)
        {          
            // Slider position to fraction, e.g. 5 of maxValue 10 gives 0.5; this is what
            // OnCloseButton later compares and sends.
            Singleton<DataManager>.I.Config.FlickSensitive = (value / mFlickSlider.maxValue);

            if(!isInit)
            {
                Singleton<SoundUtil>.I.CallSysSE_Tap();
            }            
        }

        /// <summary>
        /// 上ボタンが押された時に呼ばれる
        /// </summary>
        public void OnClickUp()
        {
            // Unity's Slider clamps the value to its range and raises its change event, so
            // OnChangeFlickSensitive runs from here too.
            mFlickSlider.value += 1;
        }


        /// <summary>
        /// 下ボタンが押された時に呼ばれる
        /// </summary>
        public void OnClickDown()
        {
            mFlickSlider.value -= 1;
        }
    }
}
