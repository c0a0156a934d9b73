/*
 * Two toggles choose simple or full graphics, kept in sync with Config.IsSimpleGraphic. Init reads
 * the config value. OnChangeToggle keeps the two toggles opposite and writes the choice back at
 * once. The close button only invokes onClose; destroying the dialog happens in Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// グラフィック設定ダイアログ
    /// </summary>
    public class UI_GraphicSettingDialog : UI_DialogAbstract
    {
        [SerializeField]
        private Toggle mSimpleToggle;

        [SerializeField]
        private Toggle mAllToggle;

        public System.Action onClose;

        public override void Open()
        {

        }

        public override void Close()
        {
            GameObject.Destroy(gameObject);
        }

        public void Init()
        {
            mSimpleToggle.isOn = Singleton<DataManager>.I.Config.IsSimpleGraphic;
            // The two toggles always hold opposite states.
            mAllToggle.isOn = !mSimpleToggle.isOn;
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public void OnCloseButton()
        {
            Util.Action.CallOnce(ref onClose);
        }

        /// <summary>
        /// どちらかが選択された場合
        /// </summary>
        /// <param name="is_on">Is on.</param>
        public void OnChangeToggle(bool is_on)
        {
            // is_on is taken as the simple toggle's state, whichever toggle raised the event.
            mSimpleToggle.isOn = is_on;
            mAllToggle.isOn = !mSimpleToggle.isOn;
            Singleton<DataManager>.I.Config.IsSimpleGraphic = is_on;
        }
    }
}
