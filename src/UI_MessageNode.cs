/*
 * Displays one message row: the title, a time string built from CheckedAt, and a new badge when
 * Checked is 0. On click it hides the badge locally and passes the row's index to the supplied
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;
using Soccer.Common.Util;


public class UI_MessageNode : MonoBehaviour
{
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Text m_Date;
    [SerializeField]
    private Image m_New;

    private System.Action<int> onClick;

    private int mIndex;

    public void SetData(int index, UserDirectionMessageModelAbstract.Param model, System.Action<int> click)
    {
        mIndex = index;

        m_Title.text = model.Title;
        m_Date.text = DataManager.I.TimeData.GetTimeStringFormLong(model.CheckedAt);
        m_New.enabled = (model.Checked == 0);

        onClick = click;
    }

    public void OnClickNode()
    {
        m_New.enabled = false;
        Action.Call(onClick, mIndex);
    }
}
