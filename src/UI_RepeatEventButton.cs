/*
 * A selectable that fires RepeatDownEvent over and over while it is held. LateUpdate counts down
 * with unscaled time while the button is pressed and selected. Otherwise it resets the countdown
 * and returns any UI_ButtonTweenController to its normal color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Soccer.UI.Dialog;

public class UI_RepeatEventButton : Selectable
{
    [SerializeField]
    private float repeatInterval=0.2f;
    public UnityEvent RepeatDownEvent;

    float count = 0;
    UI_ButtonTweenController btc = null;

    UI_ButtonTweenController m_btc
    {
        get
        {
            // Looked up lazily; it stays null when the component is absent, which LateUpdate
            // checks.
            if (btc == null) { this.btc = this.GetComponent<UI_ButtonTweenController>();}
            return btc;
        }
    }

    void LateUpdate()
    {
        if (this.currentSelectionState == SelectionState.Pressed && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == gameObject)
        {
            // The count starts at 0, so the first event fires on the first pressed frame. With the
            // default 0.2 seconds, more events follow about every 0.2 seconds, unaffected by
            // timeScale.
            this.count -= Time.unscaledDeltaTime;
            if (count < 0)
            {
                count = repeatInterval;
                RepeatDownEvent.Invoke();
            }
        }
        else
        {
            count = 0;

            if (m_btc != null)
            {
                m_btc.SetColorNormal();
            }
        }


    }
}
