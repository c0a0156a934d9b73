/*
 * Plays a flip-book animation over an object's children. One child is shown at full scale at a
 * time while the others are shrunk to 0.01, and the display steps to the next child at a frame
 * interval read from the object's name.
 */
using UnityEngine;

public class TownObjAnimParapara : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        mPara2TarAry = new Transform[gameObject.transform.childCount];
        for (int child = 0; child < gameObject.transform.childCount; child++)
        {
            mPara2TarAry[child] = gameObject.transform.GetChild(child);
        }

        // The name's second '_' token is a frame count at 30 fps, so "name_3" gives 0.1 s;
        // int.Parse throws if that token is not an integer. With no second token, or with fewer
        // than two children, mStep1 stays 0 and Update does nothing.
        float one_frame = 1f / 30f;
        string[] ary = gameObject.name.Split('_');
        if (1 < ary.Length)
        {
            if ( 1 < mPara2TarAry.Length)
            {
                mInterval = one_frame * int.Parse(ary[1]);
                mTimer1 = 0;
                mStep1 = 1;
                mPara2TarAry[0].gameObject.SetActive(true);
                mPara2CurrIndex = 0;
            }
        }
	}
	
	// Update is called once per frame
    void Update()
    {
        switch (mStep1)
        {
            case 0:
                break;
            case 1:
                mTimer1 += Time.deltaTime;
                if (mInterval < mTimer1)
                {
                    mStep1++;
                }
                break;
            // This case is reached one frame after the timer passes mInterval, so each step takes
            // the interval plus one frame. The index wraps to 0 after the last child.
            case 2:
                mStep1 = 1;
                mTimer1 = 0;
                mPara2TarAry[mPara2CurrIndex].localScale = new Vector3(0.01f, 0.01f, 0.01f);
                mPara2CurrIndex++;
                if (mPara2TarAry.Length <= mPara2CurrIndex)
                {
                    mPara2CurrIndex = 0;
                }
                mPara2TarAry[mPara2CurrIndex].localScale = new Vector3(1, 1, 1);
                break;
        }
    }
    int mStep1;
    float mTimer1;
    float mInterval;
    Transform[] mPara2TarAry;
    int mPara2CurrIndex;
}
