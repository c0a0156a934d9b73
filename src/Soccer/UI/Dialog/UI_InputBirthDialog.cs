/*
 * Collects a birth year and month, checks them, and passes the first day of that month as a
 * DateTime to a callback supplied by the caller. Show stores the yes and no callbacks and any
 * prefill values. OnYesButton validates the input before calling the yes callback. Close, and the
 * back button through it, go to OnNoButton, which runs the close animation and then the no
 * callback.
 */
using System;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_InputBirthDialog : UI_DialogAbstract
    {
        [SerializeField]
        private InputField m_YearInput;
        [SerializeField]
        private InputField m_MonthInput;

        public override bool IsShowBackButton()
        {
            return false;
        }
        public override void OnBackButton()
        {
            Close();
        }

        private Action<DateTime> m_YesCallback;
        private Action m_NoCallback;

        public override void Open()
        {
        }

        public override void Close()
        {
            OnNoButton();
        }

        public void Show(Action<DateTime> yesCallback, Action noCallback = null)
        {
            // Zero for year and month leaves both input fields with whatever text they already
            // hold.
            Show(0, 0, yesCallback, noCallback);
        }

        public void Show(int year, int month, Action<DateTime> yesCallback, Action noCallback)
        {
            OpenWithAnimation(() =>
            {
                m_YesCallback = yesCallback;
                m_NoCallback = noCallback;

                gameObject.SetActive(true);

                if (year > 0)
                {
                    m_YearInput.text = year.ToString();
                }
                
                if (month > 0)
                {
                    m_MonthInput.text = month.ToString();
                }
            }, () => { }, false);
        }

        public void OnYesButton()
        {
            if (string.IsNullOrEmpty(m_YearInput.text) ||
               string.IsNullOrEmpty(m_MonthInput.text))
            {
                UIManager.I.UIDialog.Show(Lang.ACCOUNT_INPUT_BIRTH);
                return;
            }

            var year = 0;
            var month = 0;
            // A failed parse leaves 0, so text such as "abc" is caught by the range checks below.
            int.TryParse(m_YearInput.text, out year);
            int.TryParse(m_MonthInput.text, out month);
            
            var now = System.DateTime.Now;
            // Accepts years from 1850 up to and including the current year, so a future year is
            // rejected.
            if(year < 1850 || now.Year < year)
            {
                UIManager.I.UIDialog.Show(Lang.ACCOUNT_INPUT_BIRTH_YEAR);
                return;
            }
            if(month < 1 || 12 < month)
            {
                UIManager.I.UIDialog.Show(Lang.ACCOUNT_INPUT_BIRTH_MONTH);
                return;
            }
            
            var birth = DateTime.MaxValue;
            // For year 1990 and month 7 this parses "1990-7-01", giving 1 July 1990, because the
            // day is always the first.
            DateTime.TryParse(string.Format("{0}-{1}-01", year, month), out birth);
            
            Soccer.Common.Util.Action.CallOnce(ref m_YesCallback, birth);
        }

        public void OnNoButton()
        {
            CloseWithAnimation(() => { }, () =>
            {
                Soccer.Common.Util.Action.CallOnce(ref m_NoCallback);
            });
        }
    }
}
