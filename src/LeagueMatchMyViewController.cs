/*
 * Shows the player's own league card: total power, appeal comment, a bonus percentage line, and
 * club name, user name, level and emblem that arrive later from UserModelCache. When the
 * starting-lineup bonus is positive, a coroutine rewrites the bonus text every frame with a
 * pulsing alpha. Both bonus values are kept in fields so that OnEnable can restart the pulse after
 * the object is reactivated, and OnDisable stops it. OnCommentEdit chains an input dialog, a
 * server validation, a confirmation dialog and a server update.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;

public class LeagueMatchMyViewController : MonoBehaviour
{
    [SerializeField]
    private Text mClubName;

    [SerializeField]
    private Text mUserName;

    [SerializeField]
    private Text mTotalPower;

    [SerializeField]
    private Text mLevel;

    [SerializeField]
    private Text mBonus;

    [SerializeField]
    private Text mBonusLabel;

    [SerializeField]
    private Text mComment;

    [SerializeField]
    private Image mEmblem;

    private Coroutine m_EffectCoroutine;
    /// <summary>
    /// Both bonus fields stay at -1 until SetData runs with mBonus assigned. OnEnable restarts the
    /// pulse only when powerBonus &gt;= 0 and stamenBonus &gt; 0.
    /// </summary>
    private int powerBonus = -1;
    private int stamenBonus = -1;


    public void SetData(UserLeagueModel.Param userLeague, int bonus = 0)
    {
        mTotalPower.text = userLeague.StatusTotalValue.ToString();
        mComment.text = userLeague.AppealComment;
        if (mBonus != null)
        {
            powerBonus = userLeague.Bonus;
            stamenBonus = bonus;
            if (bonus > 0)
            {
                mBonusLabel.text = "自総合力+スタメンボーナス";
                mBonus.text = string.Format("{0}+<color=yellow>{1}</color>%", userLeague.Bonus, bonus);
                // Unity cannot start a coroutine on an inactive object. In that case no pulse
                // starts here; OnEnable starts it from the stored bonuses once the object becomes
                // active.
                if (this.gameObject.activeInHierarchy)//なぜかまれにこれがfalseのときがあった..
                {
                    // Stop any running pulse first, so that repeated SetData calls never leave two
                    // coroutines writing to mBonus.
                    if (m_EffectCoroutine != null)
                    {
                        StopCoroutine(m_EffectCoroutine);
                        m_EffectCoroutine = null;
                    }
                    m_EffectCoroutine = StartCoroutine(coFadeAnim());
                }
            }
            else
            {
                // Without a positive bonus, the pulse must stop, or its next frame would overwrite
                // this plain text with the two-part coloured format.
                if (m_EffectCoroutine != null)
                {
                    StopCoroutine(m_EffectCoroutine);
                    m_EffectCoroutine = null;
                }
                mBonusLabel.text = "自総合力ボーナス";
                mBonus.text = string.Format("{0}%", userLeague.Bonus);
            }
        }
        // The callback fills the name, level and emblem fields whenever the cache answers, which
        // may be after SetData has returned.
        UserModelCache.I.Get(result =>
        {
            mClubName.text = result.Name;
            mUserName.text = result.UserName;
            if (mLevel != null)
            {
                mLevel.text = result.Level.ToString();
            }
            mEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(result.TeamId));
        }, false);
    }

    private System.Collections.IEnumerator coFadeAnim()
    {
        if (mBonus == null)
        {
            yield break;
        }
        while (true)
        {
            // Repeat gives 0..2 over a 2 second cycle, and subtracting 1 and taking the absolute
            // value gives a triangle wave 1→0→1. For example, at Time.time 0.5 this gives |0.5-1|
            // = 0.5, and 0.5*255 = 127 after truncation; at 1.0 the alpha is 0.
            int alpha = (int)(Mathf.Abs(Mathf.Repeat(Time.time, 2.0f) - 1.0f) * 255);
            alpha = Mathf.Clamp(alpha, 0, 255);
            // x2 turns the alpha into two hex digits appended to #ffff00 as an RGBA colour, so 127
            // gives "#ffff007f".
            mBonus.text = string.Format("{0}+<color=#ffff00" + alpha.ToString("x2") + ">{1}%</color>", powerBonus, stamenBonus);
            yield return null;
        }

    }

    void OnEnable()
    {
        if (powerBonus >= 0 && stamenBonus > 0 && m_EffectCoroutine == null)
        {
            m_EffectCoroutine = StartCoroutine(coFadeAnim());
        }
    }

    void OnDisable()
    {
        if (m_EffectCoroutine != null)
        {
            StopCoroutine(m_EffectCoroutine);
            m_EffectCoroutine = null;
        }
    }

    /// <summary>
    /// コメント編集
    /// </summary>
    public void OnCommentEdit()
    {
        UI_LargeInputDialog dialog = UIManager.I.CreateDialog<UI_LargeInputDialog>(ResourceInfo.UI.Common.CreateLargeInputDialog(), true);
        dialog.SetData("コメント入力", "コメントを入力してください", "※コメントは最長20文字までです", mComment.text, 20, input_text =>
        {
            // Unity's overloaded equality makes this true once the view has been destroyed, so a
            // late dialog callback touches nothing.
            if (this == null)
            {
                return;
            }

            // Empty input shows a message and stops here, so nothing is sent to the server.
            if (string.IsNullOrEmpty(input_text))
            {
                UIManager.I.UIDialog.Show("入力欄が空欄です", null, null);
                return;
            }

            AjaxLeagueController.CommentValidate.Action(input_text, validate =>
                {
                    // The server's returned comment replaces the typed one, so the text that is
                    // confirmed and saved is the validated version.
                    input_text = validate.comment;
                    UI_ConfirmDialog confirm_dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                    confirm_dialog.message.text = string.Format("コメントは\n\n{0}\n\nでよろしいですか？", input_text);
                    confirm_dialog.SetCallback(
                        () =>
                        {
                            dialog.Close();
                            confirm_dialog.Close();

                            // Both dialogs are already closed, so on success only the label and
                            // UI_League's cached league model are updated.
                            AjaxLeagueController.UpdateComment.Action(input_text, model =>
                                {
                                    mComment.text = input_text;
                                    var ui = FindObjectOfType<Soccer.UIScene.UI_League>();
                                    if (ui != null)
                                    {
                                        ui.leagueTopModel.userLeague = model.userLeague;
                                    }
                                }, null, null);
                        },
                    () =>
                    {
                        // Cancelling closes only the confirmation, which leaves the input dialog
                        // open for another edit.
                        confirm_dialog.Close();
                    });
                    confirm_dialog.Open();
                }, null, null);
        });
        dialog.Open();
    }
}
