/*
 * A floating countdown panel for one town building under construction. Create clones a "TimePanel"
 * template found once under the "SpUI" object, attaches this component with its target and hides
 * the clone's children. On its first Update the panel moves above the building and reveals itself;
 * after that each frame it follows the building and shows the remaining time and a progress fill,
 * until the building is gone, its status is no longer 0 or its end time has passed, and then the
 * panel destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownTimePanel : MonoBehaviour
{
    /// <summary>
    /// Static, so every panel shares one lookup; Unity's == reports destroyed objects as null, so
    /// the search runs again after they are gone.
    /// </summary>
    static GameObject mTimePanelGo = null;
    static GameObject mSpUIGo = null;

    TownCamera mCamScr;
    TownObj mTargetTownObj;
    Text mText;
    Image mImageProg;

    void Start()
    {
        // Expects an object named "TownCamera" carrying TownCamera in the scene.
        mCamScr = GameObject.Find("TownCamera").GetComponent<TownCamera>();
        mText = transform.Find("TextTime").GetComponent<Text>();
        mImageProg = transform.Find("ImageProg").GetComponent<Image>();
        mImageProg.fillAmount = 0.0f;
        mStep1 = 0;
    }

    int mStep1 = 0;

    void Update()
    {
        switch (mStep1)
        {
            // Snapping before turning the children on keeps the panel from showing one frame at
            // the template's position.
            case 0:
                ++mStep1;
                Snap();
                gameObject.SetAllChildActive(true);
                break;

            case 1:
                StepSnap();
                break;

            case 2:
                DestroyObject(gameObject);
                break;
        }
    }

    void StepSnap()
    {
        if (mTargetTownObj == null)
        {
            ++mStep1;
            return;
        }

        // dt is the value from TownObj.GetOffsetTime(0), measured on the same scale as
        // BuildStartAt and BuildEndAt.
        var dt = TownObj.GetOffsetTime(0);

        if (mTargetTownObj.UserTownBuilding.Status != 0)
        {
            ++mStep1;
            return;
        }

        if (mTargetTownObj.UserTownBuilding.BuildEndAt < dt)
        {
            ++mStep1;
            return;
        }

        Snap();
        var remain = mTargetTownObj.UserTownBuilding.BuildEndAt - dt;
        // Example: start 1000, end 1600, dt 1300 gives remain 300, total 600, progress 0.5 and the
        // text "5分 ".
        var total = (float)(mTargetTownObj.UserTownBuilding.BuildEndAt - mTargetTownObj.UserTownBuilding.BuildStartAt);
        var prog = 1.0f - (remain / total);
        // The shown time is capped at the build's total length.
        mText.text = MakeRemainText(total < remain ? (long)total : remain, false);
        mImageProg.fillAmount = prog;
    }

    public void Snap()
    {
        // Follows a point 5 units above the building, converted to a screen position by the town
        // camera.
        var sppos = mCamScr.GetSPUIScreenPos(mTargetTownObj.transform.position + new Vector3(0, 5, 0));
        gameObject.transform.position = new Vector3(sppos.x, sppos.y, 0);
    }

    /// <summary>
    /// Formats seconds as the two largest non-zero units. Examples: 0 gives "-" by default or "0秒"
    /// with noZeroSec false; 125 gives "2分 5秒"; 3725 gives "1時間 2分"; 90061 gives "1日 1時間 1分".
    /// </summary>
    public static string MakeRemainText(long remain, bool noZeroSec = true)
    {
        if (remain < 60)
        {
            if (noZeroSec && remain == 0)
            {
                return "-";
            }
            else
            {
                return remain + "秒";
            }
        }
        else if (remain < 3600)
        {
            var remain_sec = remain % 60;
            var remain_min = remain / 60;
            var remain_time_text = string.Empty;
            remain_time_text += remain_min + "分 ";
            if (0 < remain_sec)
            {
                remain_time_text += remain_sec + "秒";
            }
            return remain_time_text;
        }
        else if (remain < 86400)
        {
            var remain_min = (remain % 3600) / 60;
            var remain_hour = remain / 3600;
            var remain_time_text = remain_hour + "時間 ";
            if (0 < remain_min)
            {
                remain_time_text += remain_min + "分";
            }
            return remain_time_text;
        }
        else
        {
            var remain_min = (remain % 3600) / 60;
            var remain_hour = remain / 3600;
            var remain_days = remain_hour / 24;
            // Leaves only the hours beyond whole days.
            remain_hour -= remain_days * 24;
            var remain_time_text = remain_days + "日 ";
            if (0 < remain_hour)
            {
                remain_time_text += remain_hour + "時間 ";
            }
            if (0 < remain_min)
            {
                remain_time_text += remain_min + "分";
            }
            return remain_time_text;
        }
    }

    void SetTownObject(TownObj to)
    {
        mTargetTownObj = to;
        // Resetting the step makes the next Update snap and reveal the panel again.
        mStep1 = 0;
    }

    public static void Create(TownObj targetTownObj)
    {
        if( mTimePanelGo == null )
        {
            mSpUIGo = GameObject.Find("SpUI");
            if( mSpUIGo != null )
            {
                var tr = TransformTool.GetTargetTransformEquals(mSpUIGo.transform, "TimePanel");
                if( tr != null )
                {
                    mTimePanelGo = tr.gameObject;
                }
            }
        }
        // Without the SpUI object or the template, no panel is made and the call returns quietly.
        if( mSpUIGo == null || mTimePanelGo == null ) { return; }

        var go = Instantiate(mTimePanelGo);
        var timePanel = go.AddComponent<TownTimePanel>();
        timePanel.SetTownObject(targetTownObj);
        go.transform.SetParent(mSpUIGo.transform);
        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        go.SetActive(true);
        // The clone is active but its children stay hidden until its first Update has placed it.
        go.SetAllChildActive(false);
    }
}
