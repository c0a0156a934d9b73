/*
 * A banner carousel: Init clones a hidden template banner for each EventBannerData, loads its
 * image from the network and lays the banners side by side. UpdateCurrentBanner shifts every
 * banner so the current index sits at x 0 and shows the arrow buttons only when there is somewhere
 * to move. A coroutine waits the current banner's own display time, steps to the next banner with
 * wrap-around and restarts itself, and any arrow press restarts that timer. OnSelect sends the
 * player to a screen chosen by the banner's forwardType.
 */
using UnityEngine;
using System.Collections;
using Soccer.Common;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
    public class UI_EventBannerController : MonoBehaviour
    {
        /// <summary>
        /// The banner data's forwardType value, which OnSelect uses to pick where a tap leads.
        /// </summary>
        public enum ForwardType : int
        {
            NONE = 0,
            GACHA = 1,
            EVENT_QUEST = 2,
            LEAGUE = 3,
            NEWS = 4,
            OPITNION_BOX = 5,
        }

        private readonly float BANNER_SHOW_TIME_MAX = 5.0f;
        /// <summary>
        /// Every clone gets this same name, so banners are told apart only by their child position.
        /// </summary>
        private readonly string BANNER_NODE_NAME = "Banner";

        private GameObject mImageBannerListParent;
        private GameObject mImageBannerBase;
        private GameObject mButtonLeft;
        private GameObject mButtonRight;
        /// <summary>
        /// Index into mEventBannerDataList of the banner now at x 0.
        /// </summary>
        public int mCurrentBannerIdx;
        /// <summary>
        /// Copied from the list count in Init; the layout loop and the wrap-around use this instead
        /// of the list.
        /// </summary>
        private int mBannerNumMax;
        private List<EventBannerData> mEventBannerDataList;
        /// <summary>
        /// The running auto-advance coroutine, kept so RestartCoroutine can stop it before starting
        /// another.
        /// </summary>
        private IEnumerator coroutine;

        /// <summary>
        /// Receives forwardParam for banners whose type OnSelect does not handle itself.
        /// </summary>
        public System.Action<int> onSelectBanner;

        void Awake()
        {
            mEventBannerDataList = new List<EventBannerData>();

            Transform myTransform = this.transform;
            // The arrow buttons are optional; each stays null if its child is missing, and later
            // code checks before using it.
            if( myTransform.FindChild("ButtonLeft") != null)
            {
                mButtonLeft = myTransform.FindChild("ButtonLeft").gameObject;
            }

            if (myTransform.FindChild("ButtonRight") != null)
            {
                mButtonRight = myTransform.FindChild("ButtonRight").gameObject;
            }

            // The template is hidden and its parent, the scroll content, becomes the parent of
            // every clone.
            mImageBannerBase = myTransform.FindChild("BannerList/Content/ImageBannerBase").gameObject;
            mImageBannerListParent = mImageBannerBase.transform.parent.gameObject;
            mImageBannerBase.SetActive(false);

            this.mCurrentBannerIdx = 0;
        }

        public void Init(List<EventBannerData> banner_list)
        {
            // The given list is kept, not copied, so later changes to it show up in OnSelect and
            // the coroutine.
            this.mEventBannerDataList = banner_list;

            foreach( var data in this.mEventBannerDataList)
            {
                var go = this.InstantiateChild(mImageBannerBase,mImageBannerListParent);
                go.SetActive(true);
                go.name = BANNER_NODE_NAME;

                // The image is fetched from data.ImagePath through the SetNetImage extension.
                go.GetComponent<UnityEngine.UI.Image>().SetNetImage(data.ImagePath);
            }

            mCurrentBannerIdx = 0;
            mBannerNumMax = mEventBannerDataList.Count;
            UpdateCurrentBanner();
            // Starts auto-advance from the first banner once the layout is set.
            RestartCoroutine();
        }

        public void RestartCoroutine()
        {
            // Stopping the old coroutine first keeps a single timer; without it every press would
            // add another.
            if( coroutine != null )
            {
                StopCoroutine(coroutine);
            }

            coroutine = OnAutoChangeBanner();
            StartCoroutine(coroutine);
        }

        public void UpdateCurrentBanner()
        {
            var content = mImageBannerListParent.transform;

            if( mButtonLeft != null)
            {
                // Left shows only past the first banner and right only before the last, so with
                // one banner neither is shown.
                mButtonLeft.SetActive(mCurrentBannerIdx > 0);
            }
            if (mButtonRight != null)
            {
                mButtonRight.SetActive(mCurrentBannerIdx < (mBannerNumMax -1));
            }

            for ( int index = 0; index < mBannerNumMax; ++index)
            {
                // index + 1 skips the first child of the content, which is taken to be the hidden
                // template.
                var banner = content.GetChild(index + 1).GetComponent<RectTransform>();

                var banner_width = banner.sizeDelta.x;
                var banner_pos = banner.anchoredPosition;
                // Example: banners 600 wide with the current index 2 put banner 0 at -1200, banner
                // 2 at 0 and banner 3 at 600.
                banner_pos.x = (index * banner_width) - (mCurrentBannerIdx * banner_width);
                banner.anchoredPosition = banner_pos;

            }
        }

        public void OnButtonLeft()
        {
            // Does nothing at the first banner; there is no wrap-around on manual moves.
            if (mCurrentBannerIdx > 0)
            {
                Singleton<SoundUtil>.I.CallSE(103);
                this.mCurrentBannerIdx--;
                UpdateCurrentBanner();
                // Restarting gives the banner just reached its full display time.
                RestartCoroutine();
            }
        }

        public void OnButtonRight()
        {
            if ( mCurrentBannerIdx < (mBannerNumMax - 1))
            {
                Singleton<SoundUtil>.I.CallSE(103);
                this.mCurrentBannerIdx++;
                UpdateCurrentBanner();
                RestartCoroutine();
            }
        }

        public IEnumerator OnAutoChangeBanner()
        {
            var nowBanner = mEventBannerDataList[mCurrentBannerIdx];
            // Each banner waits its own displaySecound, read when the wait starts.
            yield return new WaitForSeconds(nowBanner.displaySecound);
            // Wraps to the first banner after the last. Example: with 4 banners, index 3 becomes
            // (3 + 1) % 4 = 0.
            mCurrentBannerIdx = ((mCurrentBannerIdx + 1) % mBannerNumMax);
            UpdateCurrentBanner();
            // Starting a fresh coroutine from inside this one keeps the cycle going, one banner
            // per run.
            RestartCoroutine();
        }

        /// <summary>
        /// Plays the tap sound and then acts on the current banner's forwardType and forwardParam.
        /// </summary>
        void OnSelect()
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();

            switch( mEventBannerDataList[mCurrentBannerIdx].forwardType)
            {
                case ForwardType.GACHA:
                    // A forwardParam of 0 or less leaves the stored gacha cabinet id unchanged
                    // before switching scenes.
                    if( mEventBannerDataList[mCurrentBannerIdx].forwardParam > 0)
                    {
                        Singleton<DataManager>.I.SceneData.SelectGachaCabinetId = mEventBannerDataList[mCurrentBannerIdx].forwardParam;
                    }
                    Singleton<UIManager>.I.UIFooter.ChangeScene(UIScene.UI_Footer.FooterScene.Gacha,false);
                    break;
                case ForwardType.EVENT_QUEST:
                    if (mEventBannerDataList[mCurrentBannerIdx].forwardParam > 0)
                    {
                        Singleton<DataManager>.I.SceneData.SelectQuestEventId = mEventBannerDataList[mCurrentBannerIdx].forwardParam;
                    }
                    // Marks the scene data so the quest screen can tell it was opened from a
                    // banner.
                    Singleton<DataManager>.I.SceneData.isCallFromEventBanner = true;
                    Singleton<UIManager>.I.UIFooter.ChangeScene(UIScene.UI_Footer.FooterScene.Quest , true);
                    break;
                case ForwardType.LEAGUE:
                    Singleton<UIManager>.I.UIFooter.ChangeScene(UIScene.UI_Footer.FooterScene.League, false);
                    break;
                case ForwardType.NEWS:
                    var webDialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog());
                    var url = "news/show";
                    if ( mEventBannerDataList[mCurrentBannerIdx].forwardParam > 0)
                    {
                        // Example: forwardParam 12 gives "news/show/id/12?returnUrl=/news/show";
                        // without a param the plain news page opens.
                        url += "/id/" + mEventBannerDataList[mCurrentBannerIdx].forwardParam + "?returnUrl=/news/show";
                    }
                    webDialog.OpenURL( url );
                    webDialog.Start();
                    break;
                case ForwardType.OPITNION_BOX:
                    var dialog = Singleton<UIManager>.I.CreateDialog<UI_OpinionBoxDialog>(ResourceInfo.UI.MenuDialog.CreateOpinionBoxDialog());
                    // The dialog closes itself when its onClose fires.
                    dialog.onClose = () =>
                    {
                        dialog.Close();
                    };
                    dialog.Open();
                    break;
                default:
                    // Reached for NONE and for any value the cases above do not list.
                    Action.Call(onSelectBanner, mEventBannerDataList[mCurrentBannerIdx].forwardParam);
                    break;
            }
        }
    }
}
