/*
 * Displays one item-effect banner with a minute countdown. SetData picks the banner sprite by item
 * ID and effect type, loading it from Resources once per name and caching it, then sets the gauge
 * to the full time limit and restarts a repeating 60-second tick. Each tick subtracts 60 seconds,
 * updates the gauge and minute count, and deactivates the node once the time reaches zero or
 * below. effectType stays -1 until SetData, and UI_ItemEffect compares it to choose which node to
 * reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common ;


namespace Soccer
{
    namespace UI
    {
        namespace Dialog
        {
            // アイテム効果バナー
            public class ItemEffectNode : MonoBehaviour
            {
                private readonly string BANNER_IMAGE_NAME = "ItemEffectBanner_{0}_{1}";		// アイテムID_効果タイプ
                private readonly string BANNER_IMAGE_PATH = "Images/Dummy/ItemEffectBanner/";
                private readonly float COUNT_DOWN_TIME = 60;
                public int effectType { get; private set; }

                private Image mBanner;
                private Slider mTimeLimitGuage;
                private UI_SpriteNum mTimeLimitNum;
                private Dictionary<string, Sprite> mBannerImgCacheList;
                private float mTimeLimit;


                private void Awake()
                {
                    mBannerImgCacheList = new Dictionary<string, Sprite >();

                    Transform root = this.transform;

                    mBanner = root.FindChild("Banner").GetComponent<Image>();
                    mTimeLimitGuage = root.FindChild("Guage_TimeLimit").GetComponent<Slider>();
                    mTimeLimitNum = root.FindChild("Num_TimeLimit").GetComponent<UI_SpriteNum>();

                    mTimeLimitGuage.minValue = 0;
                    mTimeLimitGuage.maxValue = 1;
                    mTimeLimitGuage.value = 0;
                    mTimeLimitNum.Value = 0;
                    effectType = -1;
                    mTimeLimit = 0;
                }

                // データ設定
                public void SetData(int item_id, int effect_type, float time_limit)
                {
                    effectType = effect_type;
                    string banner_img_name = string.Format(BANNER_IMAGE_NAME, item_id, effectType);
                    // A resource that fails to load is cached as null too, so the load is not
                    // retried for the same name.
                    if (!mBannerImgCacheList.ContainsKey(banner_img_name))
                    {
                        Sprite banner_img = Resources.Load<Sprite>(BANNER_IMAGE_PATH + banner_img_name);
                        mBannerImgCacheList.Add(banner_img_name, banner_img);
                    }

                    mBanner.sprite = mBannerImgCacheList[banner_img_name];
                    mTimeLimit = time_limit;
                    mTimeLimitGuage.maxValue = mTimeLimit;
                    mTimeLimitGuage.value = mTimeLimit;

                    // The number shows whole minutes, so a 150-second limit displays 2; the gauge
                    // only moves at each 60-second tick.
                    mTimeLimitNum.Value = Mathf.FloorToInt(mTimeLimit / COUNT_DOWN_TIME);
                    // Cancelling first keeps a repeated SetData from stacking a second countdown;
                    // the first tick comes a full 60 seconds later.
                    CancelInvoke("CountDonwTimeLimit");
                    InvokeRepeating("CountDonwTimeLimit", COUNT_DOWN_TIME, COUNT_DOWN_TIME);
                }

                // 制限時間のカウントダウン
                void CountDonwTimeLimit()
                {
                    mTimeLimit = mTimeLimit - COUNT_DOWN_TIME;
                    mTimeLimitGuage.value = mTimeLimit;
                    mTimeLimitNum.Value = Mathf.FloorToInt(mTimeLimit / COUNT_DOWN_TIME);

                    // With 150 seconds the ticks leave 90, 30 and then -30, so the node hides on
                    // the third tick, about three minutes after SetData.
                    if (mTimeLimit <= 0)
                    {
                        CancelInvoke("CountDonwTimeLimit");
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
