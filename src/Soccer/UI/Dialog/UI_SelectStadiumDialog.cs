/*
 * Lets the player choose one stadium from a list, cycling through it with left and right buttons
 * or swipes. Open finds the child UI by fixed paths, wires the swipe target to the same handlers
 * as the buttons, starts the looping button motion and advances the tutorial. Init must follow
 * Open, because it clones the selector toggle that Open found and picks the starting index.
 * SetCallback stores the OK and close handlers. ChangeStadium then shows the entry at mSelectIdx:
 * it sets the name immediately and, once the sprite has loaded, the image, the in-use icon and the
 * selector toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UIScene;
using Soccer.UI.Tutorial;

using static Soccer.Common.AssetBundleManager.Images.VSGameView;

using DG.Tweening;

namespace Soccer.UI.Dialog {
    public class UI_SelectStadiumDialog : UI_DialogAbstract {

        /// <summary>OKボタンが押されたら受け取れるコールバック。</summary>
        Action<long> okCallback;

        /// <summary>閉じる時の処理。</summary>
        System.Action closeCallBack;

        /// <summary>現在選んでいるスタジアムのインデックス番号</summary>
        int mSelectIdx;

        /// <summary>現在選んでいるスタジアムのID</summary>
        long mSelectedStadiumBuildingId;

        /// <summary>スタジアムデータのリスト</summary>
        List<StadiumData> mStadiumList;

        /// <summary>スタジアムの画像リスト</summary>
        [SerializeField] List<Sprite> mStadiumImageList;

        /// <summary>スタジアム選択状態の制御</summary>
        List<Toggle> mSelectorList;

        /// <summary>Selectorの複製用</summary>
        GameObject mSelectorBase;

        /// <summary>現状のスタジアム画像</summary>
        Image mCurrentStadiumImage;

        /// <summary>スタジアム種別テキスト</summary>
        Text mTextStadiumType;

        /// <summary>スタジアム名テキスト</summary>
        Text mTextStadiumName;

        /// <summary>選択中のスタジアムアイコン</summary>
        GameObject mSelectedIcon;

        /// <summary>右ボタン。点滅させるので保持する</summary>
        [SerializeField] RectTransform mButtonRight;

        /// <summary>フィールド（右ボタンのダミー）</summary>
        [SerializeField] GameObject mButtonRightField;

        /// <summary>左ボタン。点滅させるので保持する</summary>
        [SerializeField] RectTransform mButtonLeft;

        /// <summary>フィールド（左ボタンのダミー）</summary>
        [SerializeField] GameObject mButtonLeftField;



        /// <summary>
        /// ダイアログが開かれる時の初期化処理。
        /// </summary>
        public override void Open() {

            mStadiumList = new List<StadiumData>();

            // 表示関連初期化
            mSelectorList = new List<Toggle>();

            // Transform.FindChild returns null for a missing path, so renaming any of these
            // children makes the access that follows throw.
            Transform content = this.transform.FindChild("Contents");
            GameObject selector_root = content.FindChild("SelectorList/Selector").gameObject;
            mSelectorBase = selector_root;
            // The template selector is itself the first toggle. Init therefore clones only for
            // entries after the first, and toggle index i matches stadium index i.
            mSelectorList.Add(mSelectorBase.GetComponent<Toggle>());

            mCurrentStadiumImage = content.FindChild("StadiumBg/Stadium").GetComponent<Image>();
            mTextStadiumType = content.FindChild("StadiumBg/PlateType/TextType").GetComponent<Text>();
            mTextStadiumName = content.FindChild("StadiumBg/TextStadiumName").GetComponent<Text>();
            mSelectedIcon = content.FindChild("StadiumBg/SelectedIcon").gameObject;

            var swipe_sc = content.FindChild("StadiumBg/SwipeTarget").GetComponent<UI_SwipeController>();
            // A swipe with is_left true acts like the left button and any other swipe like the
            // right one, so swipes share the wrap-around and sound logic.
            swipe_sc.onSwipe = (is_left) => {
                if( is_left ) {
                    OnLeftButton();
                } else {
                    OnRightButton();
                }
            };

            // ボタンの点滅
            RectTransform button = mButtonLeft;
            // The left button moves 20 to the right and then tweens to 30 left of that point over
            // 1 second. SetLoops(-1) repeats this with restarts indefinitely. For example,
            // starting at x 0, it runs from 20 to -10 and jumps back to 20.
            button.anchoredPosition = new Vector2(button.anchoredPosition.x + 20f, button.anchoredPosition.y);
            button.DOAnchorPos(new Vector3(button.anchoredPosition.x - 30f, button.anchoredPosition.y), 1.0f)
                .SetLoops(-1);

            button = mButtonRight;
            // This mirrors the left button. Starting at x 0, it runs from -20 to 10 and then
            // restarts.
            button.anchoredPosition = new Vector2(button.anchoredPosition.x - 20f, button.anchoredPosition.y);
            button.DOAnchorPos(new Vector3(button.anchoredPosition.x + 30f, button.anchoredPosition.y), 1.0f)
                .SetLoops(-1);

            // スタジアム選択説明2
            TutorialProgress.FirstStamenStadium();
        }

        /// <summary>
        /// 閉じましょう。
        /// </summary>
        public override void Close() {
            if (gameObject != null) {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="data_list">スタジアムデータのリスト</param>
        /// <param name="userTownBuilidingId">選択中のスタジアムID</param>
        public void Init(List<StadiumData> data_list, long userTownBuilidingId) {
            // If no entry's id matches userTownBuilidingId, the index stays 0 and the first
            // stadium is shown.
            mSelectIdx = 0;
            mSelectedStadiumBuildingId = userTownBuilidingId;
            mStadiumList = data_list;
            // A single pass both finds the matching index and clones selectors. For example, 3
            // stadiums give the template plus 2 clones under the template's parent.
            for (int d_idx = 0, iLen = mStadiumList.Count; d_idx < iLen; d_idx++) {
                if( mStadiumList[d_idx].id == mSelectedStadiumBuildingId ) {
                    mSelectIdx = d_idx;
                }

                if( 0 < d_idx ) {
                    GameObject new_root = this.InstantiateChild(mSelectorBase, mSelectorBase.transform.parent.gameObject);
                    mSelectorList.Add(new_root.GetComponent<Toggle>());
                }
            }

            // スタジアムが１つしかなければ表記を消す
            if( 1 == mStadiumList.Count ) {
                mButtonLeft.gameObject.SetActive(false);
                mButtonRight.gameObject.SetActive(false);
                mButtonLeftField.SetActive(false);
                mButtonRightField.SetActive(false);
                mSelectorBase.SetActive(false);
            }

            ChangeStadium();
        }

        /// <summary>
        /// OKボタンを押した時のコールバック関数などを設定。
        /// </summary>
        /// <param name="okCallback"></param>
        /// <param name="closeCallBack"></param>
        public void SetCallback(Action<long> okCallback, System.Action closeCallBack) {
            this.okCallback = okCallback;
            this.closeCallBack = closeCallBack;
        }

        /// <summary>
        /// スタジアムを変更する
        /// </summary>
        void ChangeStadium() {
            // mSelectorList is created in Open, so this returns early when Open has not run.
            if( null == mSelectorList ) {
                return;
            }

            // 情報のセット
            StadiumData sd = mStadiumList[mSelectIdx];
            mTextStadiumName.text = sd.name;

            //--アセットバンドルロード--------start------------------
            Stadium.LoadStadiumSprite(sd.stadiumId, sd.stadiumLevel, (spr) => {
                    if( (this != null) && (mCurrentStadiumImage != null) ) {
                        mCurrentStadiumImage.sprite = spr;
                   
                        if (mSelectedIcon != null) {
                            // The icon appears only when the displayed stadium's id equals the id
                            // passed to Init, which marks the one already in use.
                            mSelectedIcon.SetActive( mSelectedStadiumBuildingId == sd.id );
                        }

                        if( null != mSelectorList ) {
                            // The toggle is chosen by the value mSelectIdx has when the load
                            // completes.
                            mSelectorList[mSelectIdx].isOn = true;
                        }
                    }
                });
            //--アセットバンドルロード--------end------------------
        }

        #region ボタン

        /// <summary>
        /// The system back action closes the dialog the same way as the close button.
        /// </summary>
        public override void OnBackButton() {
            OnCloseButton();
        }
        /// <summary>
        /// バツボタンなどを押したとき&システム的なキャンセルが発生したときに閉じる処理
        /// </summary>
        public void OnCloseButton() {
            // The close handler is passed by reference to CallOnce.
            Soccer.Common.Util.Action.CallOnce(ref closeCallBack);
        }

        /// <summary>
        /// スタジアム決定ボタン
        /// </summary>
        public void OnOkButton() {
            // The OK handler receives the id of the displayed stadium, not its list index.
            Soccer.Common.Util.Action.CallOnce(ref okCallback, mStadiumList[mSelectIdx].id);
        }

        /// <summary>
        /// 左ボタン
        /// </summary>
        public void OnLeftButton() {
            // The index wraps from the first entry to the last. For example, with 4 stadiums, 0
            // becomes 3.
            mSelectIdx--;
            if (mSelectIdx < 0) {
                mSelectIdx = mStadiumList.Count - 1;
            }

            // The change sound plays only when there is more than one stadium to move between.
            if( 1 < mStadiumList.Count ) {
                Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
            }
            ChangeStadium();
        }

        /// <summary>
        /// 右ボタン
        /// </summary>
        public void OnRightButton() {
            // The index wraps from the last entry to the first. For example, with 4 stadiums, 3
            // becomes 0.
            mSelectIdx++;
            if (mSelectIdx >= mStadiumList.Count) {
                mSelectIdx = 0;
            }

            if( 1 < mStadiumList.Count ) {
                Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
            }
            ChangeStadium();
        }
        #endregion
    }
}
