/*
 * Fills a skill panel's name, level, description and strong-point grid from plain values, or
 * resets it to an empty state with a fixed placeholder name and no grid bits.
 */
using UnityEngine;
using UnityEngine.UI;

using Soccer;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
public class UI_ActionSkillBase : MonoBehaviour
{
    [SerializeField]
    private  Text mDesc;
    [SerializeField]
    private  Text mName;
    [SerializeField]
    private  Text mLv;
    [SerializeField]
    private  Image mTitle;

    [SerializeField]
    private  UI_StrongPointController mGrid;

    public void SetInfo( string name, int level, string desc , int grid_area )
    {
        mDesc.text       = desc;
        mName.text       = name;
        // The level is shown with an "Lv." prefix, so level 3 becomes "Lv.3".
        mLv.text         = "Lv." + level;
        mGrid.SetStrongPointBit( grid_area );
    }

    public void SetEmptyInfo()
    {
        mName.text = "無し";
        mDesc.text = "";
        mLv.text = "";
        mGrid.SetStrongPointBit( 0 );
    }

}
}
