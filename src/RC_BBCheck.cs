/*
 * Previews two background sprites, a large one and a small one, each chosen by its own index that
 * wraps within 0 to 29999. Step buttons change an index and refresh its label. The two load
 * buttons, and Awake for both, fetch the sprite for the current index and show it with its bundle
 * path. A color button toggles the touch panel behind the images between clear and opaque white.
 */
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>部活背景確認用.</summary>
public class RC_BBCheck : RC_Check
{
    // ------------------------------------------------.
    // Member variable.
    // ------------------------------------------------.
    [SerializeField]
    private GameObject storeGo;

    // ------------------------------------------------.
    // Private variable.
    // ------------------------------------------------.
    /// <summary>ステップ.</summary>
    private int mStep;
    /// <summary>角度.</summary>
    private float mHeadRotY = 135f;
    /// <summary>大BbgNo.</summary>
    private int mBgLargeId;
    /// <summary>小BbgNo.</summary>
    private int mBgSmallId;
    /// <summary>大背景の最大値.</summary>
    private const int BG_LARGE_MAX = 30000;
    /// <summary>色No.</summary>
    private int mColorIndex;

    // ------------------------------------------------.
    // Monobehavior function.
    // ------------------------------------------------.
    /// <summary>初期化.</summary>
    private void Awake()
    {
        // Both indexes start at 0, so the first load shows large and small background 0.
        CheckBgLargeIndex();
        CheckBgSmallIndex();
        LoadAsset2(mBgLargeId, 0);
        LoadAsset2(mBgSmallId, 1);
    }

    /// <summary>毎フレームの更新処理.</summary>
    private void Update(){}

    /// <summary>ボタン押下.</summary>
    public void OnButtonClick(Object btn)
    {
        // Large-background buttons use the plain names and small-background buttons the "icon"
        // names; each set has its own load button.
        switch (btn.name) {
            case "btn_p1":
                ++mBgLargeId;
                CheckBgLargeIndex();
                break;
            case "btn_m1":
                --mBgLargeId;
                CheckBgLargeIndex();
                break;
            case "btn_p10":
                mBgLargeId += 10;
                CheckBgLargeIndex();
                break;
            case "btn_m10":
                mBgLargeId -= 10;
                CheckBgLargeIndex();
                break;
            case "btn_p100":
                mBgLargeId += 100;
                CheckBgLargeIndex();
                break;
            case "btn_m100":
                mBgLargeId -= 100;
                CheckBgLargeIndex();
                break;
            case "btn_load":
                LoadAsset2(mBgLargeId, 0);
                break;
            case "btn_icon_p1":
                ++mBgSmallId;
                CheckBgSmallIndex();
                break;
            case "btn_icon_m1":
                --mBgSmallId;
                CheckBgSmallIndex();
                break;
            case "btn_icon_p10":
                mBgSmallId += 10;
                CheckBgSmallIndex();
                break;
            case "btn_icon_m10":
                mBgSmallId -= 10;
                CheckBgSmallIndex();
                break;
            case "btn_icon_p100":
                mBgSmallId += 100;
                CheckBgSmallIndex();
                break;
            case "btn_icon_m100":
                mBgSmallId -= 100;
                CheckBgSmallIndex();
                break;
            case "btn_load2":
                LoadAsset2(mBgSmallId, 1);
                break;
            case "btn_bk_color":
                ++mColorIndex;
                // ChangeColor reduces the counter to 0 or 1 itself, so repeated clicks just
                // alternate.
                ChangeColor();
                break;
        }
    }

    /// <summary>色変更.</summary>
    private void ChangeColor()
    {
        // Keeps mColorIndex at 0 or 1: 0 gives fully transparent black and 1 gives opaque white.
        mColorIndex %= 2;
        // If the panel path is not found, the click changes only the counter.
        var img = transform.FindChild("Canvas/TouchPanel");
        if (img != null) {
            var canvasImg = img.GetComponent<Image>();
            Color color = new Color();
            if (mColorIndex == 0) {
                color = Color.black;
                color.a = 0f;
            } else {
                color = Color.white;
                color.a = 1f;
            }
            canvasImg.color = color;
        }
    }

    /// <summary>画面をタッチ.</summary>
    public void OnTouchScreen()
    {
        ++mStep;
        mStep %= 6;
    }

    /// <summary>大背景インデックス確認.</summary>
    private void CheckBgLargeIndex()
    {
        mHeadRotY = 135f;
        mStep = 0;
        // Any overshoot snaps to a fixed end, so large steps do not carry over: 29950 plus 100
        // gives 0, not 50, and 50 minus 100 gives 29999.
        if (mBgLargeId < 0) {
            // The index wraps within 0..BG_LARGE_MAX-1.
            mBgLargeId = BG_LARGE_MAX - 1;
        } else if (BG_LARGE_MAX <= mBgLargeId) {
            mBgLargeId = 0;
        }
        ChangeText("TextNo", string.Empty + mBgLargeId, false);
    }

    /// <summary>小背景インデックス確認.</summary>
    private void CheckBgSmallIndex()
    {
        if (mBgSmallId < 0) {
            // Uses the same wrap as the large index, but the bound is written as a literal 30000
            // rather than BG_LARGE_MAX, so the two limits are set separately.
            mBgSmallId = 30000 - 1;
        } else if (30000 <= mBgSmallId) {
            mBgSmallId = 0;
        }
        ChangeText("TextNo2", string.Empty + mBgSmallId, false);
    }

    /// <summary>背景をダウンロード.</summary>
    /// <param name="bbNo">部活項目　No 値.</param>
    /// <param name="no">何番目.</param>
    public void LoadAsset2(int bbNo, int no)
    {
        // Any value of no other than 0 selects the small background.
        if (no == 0) {
            var info = AssetBundleManager.Stadium.BGMiddle.Large00(bbNo);
            // A lookup that returns null leaves the image and its label as they were.
            if (info != null) {
                var img = transform.FindChild("Canvas/image2");
                // The sprite is set from the bundle path, and the label gets the versioned path
                // from GetAbPath.
                img.GetComponent<Image>().SetAssetBundleSprite(info.Path);
                ChangeText("text_icon_s", GetAbPath(info));
            }
        } else {
            var info = AssetBundleManager.Stadium.BGMiddle.Small00(bbNo);
            if (info != null) {
                var img = transform.FindChild("Canvas/image3");
                img.GetComponent<Image>().SetAssetBundleSprite(info.Path);
                ChangeText("text_icon_l", GetAbPath(info));
            }
        }
    }
}
