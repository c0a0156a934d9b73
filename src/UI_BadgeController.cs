/*
 * Drives a number badge: zero or less hides it, and a positive count shows up to 999, with the
 * sign flag on above that. The badge widens for three-digit values. The lazy getters look up the
 * number child and RectTransform again if the fields are still null.
 */
using UnityEngine;
using Soccer.UI.Dialog;

public class UI_BadgeController : MonoBehaviour
{
    /// <summary>
    /// Counts above this show as 999 with showSign set.
    /// </summary>
    private readonly int BADGE_NUMBER_MAX = 999;
    private readonly float BADGE_SIZE_EXPAND = 80;
    private readonly float BADGE_SIZE_NORMAL = 50;

    private UI_SpriteNum mBadgeNumberText;
    private RectTransform mRectTransform;

    void Awake()
    {
        var myTransform = transform;
        mBadgeNumberText = myTransform.FindChild("UI_Num_Count").GetComponent<UI_SpriteNum>();
        mRectTransform = GetComponent<RectTransform>();

        // The badge starts hidden until a positive count arrives.
        OnChangeNumber(0);
    }

    /// <summary>
    /// Looks the child up again if Awake has not filled the field yet.
    /// </summary>
    UI_SpriteNum BadgeNumber
    {
        get
        {
            if (mBadgeNumberText == null)
            {
                mBadgeNumberText = transform.FindChild("UI_Num_Count").GetComponent<UI_SpriteNum>();
            }

            return mBadgeNumberText;
        }
    }

    RectTransform m_RectTransform
    {
        get
        {
            if (mRectTransform == null)
            {
                mRectTransform = GetComponent<RectTransform>();
            }

            return mRectTransform;
        }
    }

    public void OnChangeNumber(int new_number)
    {
        int _num = 0;
        // Zero or negative hides the badge; the update below is then skipped.
        if (new_number <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else if (!gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(true);
        }

        // Also false when a parent is inactive, so the number and width are not updated then.
        if (gameObject.activeInHierarchy)
        {
            // Example: 1500 shows 999 with the sign; 42 shows 42 without it.
            if (new_number > BADGE_NUMBER_MAX)
            {
                _num = BADGE_NUMBER_MAX;
                BadgeNumber.showSign = true;
            }
            else
            {
                _num = new_number;
                BadgeNumber.showSign = false;
            }

            BadgeNumber.Value = _num;

            // Three digits widen the badge to 80; fewer keep it at 50. Example: 250 gives 80, 99
            // gives 50.
            if ((_num / 100) > 0)
            {
                m_RectTransform.sizeDelta = new Vector2(BADGE_SIZE_EXPAND, m_RectTransform.sizeDelta.y);
            }
            else
            {
                m_RectTransform.sizeDelta = new Vector2(BADGE_SIZE_NORMAL, m_RectTransform.sizeDelta.y);
            }
        }
    }
}
