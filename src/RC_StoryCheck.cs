/*
 * Tester screen for story backgrounds: buttons step a background number through 1 to 999, and
 * btn_load fetches that background's bundle and shows the texture with its bundle path. A second
 * button toggles the touch panel between transparent and opaque white.
 */
using Soccer.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RC_StoryCheck : RC_Check
{
    private const float CAMSPEED = 10f;
    private const int MAX_TEAM = 1000;

    [SerializeField]
    private GameObject storeGo;

    private int mStep = 0;
    private float mHeadRotY = 45f+90f;
    private int mBgNo = 1;

    private GameObject mModelGo;

    //evt 初期化
    private void Awake()
    {
        this.CheckBgIndex();
        this.LoadAsset(mBgNo);
    }

    private void Update()
    {
    }

    public void OnButtonClick(UnityEngine.Object btn)
    {
        switch (btn.name)
        {
            case "btn_p1": mBgNo++; CheckBgIndex(); break;
            case "btn_m1": mBgNo--; CheckBgIndex(); break;
            case "btn_p10": mBgNo += 10; CheckBgIndex(); break;
            case "btn_m10": mBgNo -= 10; CheckBgIndex(); break;
            case "btn_p100": mBgNo += 100; CheckBgIndex(); break;
            case "btn_m100": mBgNo -= 100; CheckBgIndex(); break;
            case "btn_load": LoadAsset(mBgNo); break;

            case "btn_bk_color": mColorIndex++; ChangeColor(); break;
        }
    }

    private void ChangeColor()
    {
        // Only two colours exist: index 0 gives fully transparent black, 1 gives opaque white, and
        // each press flips between them.
        mColorIndex = mColorIndex % 2;

        // If the TouchPanel child is missing, a press only changes the index.
        var tar = gameObject.transform.FindChild("Canvas/TouchPanel");
        if (tar != null)
        {
            var img = tar.GetComponent<Image>();

            var col = new Color();
            if (mColorIndex == 0)
            {
                col = Color.black;
                col.a = 0f;
            }
            else
            {
                col = Color.white;
                col.a = 1f;
            }

            img.color = col;
        }
    }

    int mColorIndex = 0;

    public void OnTouchScreen()
    {
        mStep += 1;
        mStep %= 6;
    }

    private void CheckBgIndex()
    {
        // Wrapping jumps to the far end: 5 minus 10 gives -5, which becomes 999, and 995 plus 10
        // becomes 1.
        if (mBgNo <= 0)
        {
            mBgNo = 999;
        }
        else if (1000 <= mBgNo)
        {
            mBgNo = 1;
        }

        this.ChangeText("text_no", string.Empty + mBgNo, false);
    }

    public void LoadAsset(int bgNo)
    {
        Singleton<AssetBundleManager>.I.LoadCollectInit();

        string aBgResourceName = AssetBundleManager.ADV.Bg(bgNo);
        var bgBi = Singleton<AssetBundleManager>.I.GetBundleInfo(aBgResourceName);
        LoadCollectAppend(bgBi, new Action<Texture2D>((tex) =>
        {
            ChangeImage("image_bg", tex);
            ChangeText("text_bg", GetAbPath(bgBi), true);
        }));

        // The batch completion callback is empty; the per-asset callback above shows the texture.
        Singleton<AssetBundleManager>.I.LoadCollectLoad((ptrs) =>
        {

        });
    }
}
