/*
 * Asks for a birth year and month. CreateInputAgeDialog wires the submit and close callbacks,
 * fills the fields and opens the dialog. Each edit strips non-digit characters. Submit requires
 * both fields, a month from 1 to 12, and a date not later than the server's current month. A valid
 * submit passes year and month to onSubmit and clears onClose, so closing after a submit does not
 * also report a cancel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// 年齢入力ダイアログ
    /// </summary>
    public class UI_InputAgeDialog : UI_DialogAbstract
    {
        [SerializeField]
        private InputField mYearInput;

        [SerializeField]
        private InputField mMonthInput;

        public System.Action onClose;

        /// <summary>
        /// Receives year and month on a valid submit.
        /// </summary>
        public System.Action<int, int> onSubmit;

        /// <summary>
        /// 生成時に呼ぶメソッド
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="submit"></param>
        /// <param name="close"></param>
        /// <returns></returns>
        public static UI_InputAgeDialog CreateInputAgeDialog(int year, int month, Action<int, int> submit, Action close)
        {
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_InputAgeDialog>(ResourceInfo.UI.MenuDialog.CreateInputAgeDialog(), true);
            dialog.onSubmit = submit;
            dialog.onClose = close;
            dialog.Init(year, month);
            dialog.Open();

            return dialog;
        }

        public override void Open()
        {

        }

        public override void Close()
        {
            Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(gameObject);
        }

        public void Init(int year, int month)
        {
            // Zero or negative values leave the field empty rather than showing them.
            if (year > 0)
            {
                mYearInput.text = year.ToString();
            }
            else
            {
                mYearInput.text = string.Empty;
            }

            if (month > 0)
            {
                mMonthInput.text = month.ToString();
            }
            else
            {
                mMonthInput.text = string.Empty;
            }
        }


        /// <summary>
        /// 閉じるボタン押下時の処理
        /// onCloseメソッドが呼ばれるが、ボタンを押して閉じる処理は何もしない
        /// つまり、何もせず閉じるだけ
        /// </summary>
        public void OnCloseButton()
        {
            Close();
        }


        /// <summary>
        /// 送信ボタン押下時の処理
        /// </summary>
        public void OnSubmitButton()
        {
            if (string.IsNullOrEmpty(mYearInput.text) || string.IsNullOrEmpty(mMonthInput.text))
            {
                Singleton<UIManager>.I.UIDialog.Show("生年月日を入力してください");
                return;
            }


            // Both fields hold only digits because the change handlers strip everything else.
            int year = int.Parse(mYearInput.text);
            int month = int.Parse(mMonthInput.text);

            if (month <= 0 || month > 12)
            {
                Singleton<UIManager>.I.UIDialog.Show("不正な日付が入力されています");
                return;
            }

            DateTime now = Singleton<DataManager>.I.TimeData.GetServerNow();
            // Rejects a future year or month, e.g. in year Y month 6, Y/7 is rejected while Y/6
            // passes.
            if (now.Year < year || (now.Year == year && now.Month < month))
            {
                Singleton<UIManager>.I.UIDialog.Show("不正な日付が入力されています");
                return;
            }

            Util.Action.CallOnce(ref onSubmit, year, month);

            // Cleared so the Close below does not invoke the cancel callback after a submit.
            onClose = null;
            Close();
        }


        /// <summary>
        /// 年が変わった場合に呼ぶ
        /// 半角数字以外を削除する
        /// </summary>
        /// <param name="text"></param>
        public void OnChangeYearValue(string text)
        {
            // Keeps only ASCII digits, e.g. "19a8" becomes "198".
            mYearInput.text = System.Text.RegularExpressions.Regex.Replace(text, "[^0-9]", string.Empty);
        }


        /// <summary>
        /// 月が変わった場合に呼ぶ
        /// 半角数字以外を削除する
        /// </summary>
        /// <param name="text"></param>
        public void OnChangeMonthValue(string text)
        {
            mMonthInput.text = System.Text.RegularExpressions.Regex.Replace(text, "[^0-9]", string.Empty);
        }
    }
}
