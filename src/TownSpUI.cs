/*
 * Shows the town's screen-space UI with a short delay: SetVisible hides the children of every
 * top-level child except one named "Store" and remembers those children, and after 0.3 seconds
 * Update turns their children back on. mStep1 drives this: 0 waits, 1 reveals once, 2 is idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.UI.Common;


public class TownSpUI : MonoBehaviour
{
    void Start()
    {
        // Only a canvas on this object is moved to camera rendering, on the main camera.
        var target_canvas = GetComponent<Canvas>();
        if( target_canvas != null )
        {
            Singleton<UI_CameraManager>.I.ChangeRenderModeCamera( GetComponent<Canvas>() );
        }
    }

    int mStep1 = 0;
    float mTimer1;
    List<GameObject> mListCurrUIItems = new List<GameObject>();

    void Update()
    {
        switch (mStep1)
        {
            case 0:

                mTimer1 += Time.deltaTime;
                // Example: at 60 frames per second about 19 frames pass before step 1 is reached.
                if (0.3f < mTimer1)
                {
                    ++mStep1;
                }
                break;

            case 1:
                ++mStep1;

                for (int i = 0, size = mListCurrUIItems.Count; i < size; ++i)
                {
                    // Entries destroyed since SetVisible are skipped.
                    if (mListCurrUIItems[i] == null) { continue; }
                    mListCurrUIItems[i].SetAllChildActive( true );
                }

                break;

            case 2:
                break;
        }
    }

    public void SetVisible(bool visible)
    {
        // Rebuilt on every call, so only the children found now are revealed later.
        mListCurrUIItems.Clear();

        gameObject.SetActive(visible);

        for (int i = 0, size = gameObject.transform.childCount; i < size; ++i)
        {
            var go = gameObject.transform.GetChild(i).gameObject;

            // The "Store" child is neither hidden nor revealed by this delay.
            if (go.name.Equals("Store"))
            {
                continue;
            }
            mListCurrUIItems.Add( go );
            go.SetAllChildActive( false );
        }

        // Only showing restarts the delay; hiding leaves the step and timer alone, and Update does
        // not run while the object is inactive.
        if (visible)
        {
            mStep1 = 0;
            mTimer1 = 0;
        }
    }
}
