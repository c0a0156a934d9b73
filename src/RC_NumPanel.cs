/*
 * A panel holding one integer that wraps within MinValue up to, but not including, MaxValue. Step
 * buttons change the value, and CheckIndex wraps it and writes it to the input field. The load
 * buttons and the Enter key in the field pass the value to OnLoadClickCallback, together with an
 * action the receiver may run afterwards. Typed text is read back from a separate display text,
 * and only positive numbers are taken from it.
 */
using System;
using Action = System.Action;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>数値入力パネル.
/// ボタンや入力欄で値を増減し、適用時にコールバックで通知する.
/// </summary>
public class RC_NumPanel : MonoBehaviour
{
    // ------------------------------------------------.
    // Member variable.
    // ------------------------------------------------.
    /// <summary>タイトル表示用テキスト.</summary>
    [SerializeField]
    private Text textTitleScr;
    /// <summary>値表示用テキスト.</summary>
    [SerializeField]
    private Text textInputNumScr;
    /// <summary>入力用テキスト.</summary>
    [SerializeField]
    private InputField inputNumberScr;
    /// <summary>適用ボタン.</summary>
    [SerializeField]
    private GameObject loadPanelGo;
    /// <summary>ベース画像</summary>
    [SerializeField]
    private GameObject panelBgGo;
    // ------------------------------------------------.
    // Private variable.
    // ------------------------------------------------.
    /// <summary>最小値.</summary>
    private int mMinValue;
    /// <summary>最大値.</summary>
    private int mMaxValue = 1;
    /// <summary>最小の値を変更.</summary>
    public int MinValue
    {
        get {
            return this.mMinValue;
        } set {
            // Setting a bound re-wraps the current value at once. Raising the minimum above the
            // value moves it to MaxValue - 1, not to the minimum: with Max 10, setting Min 5 while
            // the value is 0 gives 9.
            mMinValue = value;
            CheckIndex();
        }
    }

    /// <summary>最大の値を変更.</summary>
    public int MaxValue {
        get {
            return this.mMaxValue;
        } set {
            mMaxValue = value;
            CheckIndex();
        }
    }

    /// <summary>現在の値.</summary>
    private int mCurrValue;
    /// <summary>
    /// The setter does not check the range; every caller here follows a change with CheckIndex.
    /// </summary>
    public int CurrValue {
        get {
            return this.mCurrValue;
        } set {
            this.mCurrValue = value;
        }
    }

    /// <summary>タイトルテキスト変更.</summary>
    public string Title {
        get {
            return this.textTitleScr.text;
        } set {
            this.textTitleScr.text = value;
        }
    }

    /// <summary>値変更時に通知するコールバック.</summary>
    public Action<int, Action> OnLoadClickCallback { get; set; }

    /// <summary>適用ボタンの表示.</summary>
    public bool EnableLoadButton {
        get {
            return this.loadPanelGo.activeSelf;
        } set {
            this.loadPanelGo.SetActive(value);
        }
    }

    public bool EnableBgPanel {
        get {
            // Works without a background object: it reports the panel as hidden and ignores
            // changes.
            if (this.panelBgGo != null) {
                return this.panelBgGo.activeSelf;
            } else {
                return false;
            }
        } set {
            if (this.panelBgGo != null) {
                this.panelBgGo.SetActive(value);
            }
        }
    }

    public Color BgPanelColor {
        // Only the setter is public; it tints the background image when one is assigned.
        private get {
            return Color.white;
        } set {
            if (this.panelBgGo != null) {
                this.panelBgGo.GetComponent<Image>().color = value;
            }
        }
    }
    // ------------------------------------------------.
    // Monobehavior function.
    // ------------------------------------------------.
    /// <summary>初期化.</summary>
    private void Awake ()
    {
        // Runs CheckIndex so the input field shows the starting value, which is 0 with the default
        // bounds.
        CheckIndex();

        AddNumberFieldOnEnter();
    }

    /// <summary>値.</summary>
    private void CheckIndex()
    {
        // Values wrap instead of clamping: below the minimum jumps to one less than the maximum, at
        // or above the maximum jumps to the minimum. With Min 0 and Max 1, pressing +1 from 0 gives
        // 1, which wraps back to 0.
        if (this.CurrValue < this.MinValue) {
            this.CurrValue = this.MaxValue - 1;
        } else if (this.MaxValue <= this.CurrValue) {
            this.CurrValue = this.MinValue;
        }
        // Rewrites the field after every check so it always shows the wrapped value.
        this.inputNumberScr.text = this.CurrValue + string.Empty;
    }

    /// <summary>適用時のコールバックを呼ぶ.</summary>
    private void OnLoadCallback(Action onSuccess)
    {
        // With no callback assigned, applying does nothing.
        if (this.OnLoadClickCallback != null) {
            this.OnLoadClickCallback(this.CurrValue, onSuccess);
        }
    }

    /// <summary>ボタン押下.</summary>
    /// <param name="btn">ボタンのゲームオブジェクト情報.</param>
    public void OnButtonClick(UnityEngine.Object btn)
    {
        switch (btn.name) {
        case "btn_p1":
            // The increment goes through the property's getter and setter, and CheckIndex then
            // wraps the result.
            ++CurrValue;
            CheckIndex();
            break;
        case "btn_m1":
            --CurrValue;
            CheckIndex();
            break;
        case "btn_p10":
            CurrValue += 10;
            CheckIndex();
            break;
        case "btn_m10":
            CurrValue -= 10;
            CheckIndex();
            break;
        case "btn_p100":
            CurrValue += 100;
            CheckIndex();
            break;
        case "btn_m100":
            CurrValue -= 100;
            CheckIndex();
            break;
        case "btn_p1000":
            CurrValue += 1000;
            CheckIndex();
            break;
        case "btn_m1000":
            CurrValue -= 1000;
            CheckIndex();
            break;
        case "btn_load":
            // A typed value is taken in before the current value is sent.
            CheckInputField();
            OnLoadCallback(() => {
                // 決定なので何もしない.
            });
            break;
        // Steps by one and applies the result in a single click.
        case "btn_m1l":
            --CurrValue;
            CheckIndex();
            OnLoadCallback(() => {
                // 決定なので何もしない.
            });
            break;
        case "btn_p1l":
            ++CurrValue;
            CheckIndex();
            OnLoadCallback(() => {
                // 決定なので何もしない.
            });
            break;
        }
    }

    /// <summary>inputFieldでエンターキー　イベント登録.</summary>
    private void AddNumberFieldOnEnter()
    {
        var inputFiled = this.inputNumberScr;
        inputFiled.onEndEdit.AddListener((string val) => {
            // onEndEdit also fires when the field loses focus, so this key check limits applying
            // to Return or keypad Enter.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
                this.CheckInputField();
                // Only on this path does the success action do any work: it reselects and
                // reactivates the field so the next number can be typed at once.
                OnLoadCallback(delegate() {
                    EventSystem.current.SetSelectedGameObject(inputFiled.gameObject, null);
                    inputFiled.ActivateInputField();
                });
            }
        });
    }

    /// <summary>text to int.</summary>
    private void CheckInputField()
    {
        int inputNum = GetInputNumber();
        // Zero and negative results, including the -1 for no number, are ignored, so 0 cannot be
        // entered by typing even when it is in range.
        if (0 < inputNum) {
            if (inputNum != this.CurrValue) {
                this.CurrValue = inputNum;
                // A typed value is wrapped like a stepped one: with Max 100, typing 250 gives the
                // minimum.
                this.CheckIndex();
            }
        }
    }

    /// <summary>Inputの値取得.</summary>
    /// <returns>文字列をint値に変更し返す.取得不可の場合は-1が返る.</returns>
    private int GetInputNumber()
    {
        // Reads the display text, not inputNumberScr directly.
        var textNum = this.textInputNumScr;
        if (0 < textNum.text.Length) {
            int number = 0;
            if (int.TryParse(textNum.text, out number)) {
                return number;
            } else {
                // Text that is not an integer is replaced by the minimum and -1 is returned, so
                // the current value stays.
                textNum.text = this.MinValue + string.Empty;
            }
        }
        return -1;
    }
}
