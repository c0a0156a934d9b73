/*
 * Shows one card or crystal gained from a gacha draw. Awake swaps the placeholder icon for a
 * small-card clone, SetData fills in the name, rarity toggles and "new" badge, and
 * PlayShowAnimation pops the node in from zero scale. A click on the card reports the node's list
 * index through onClickCallBack.
 */
using UnityEngine;
using Soccer.UIScene;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;
using DG.Tweening;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
    public class UI_GachaResultNode : MonoBehaviour
    {
        /// <summary>
        /// Longest player name shown in full. Longer names become 8 characters plus an ellipsis,
        /// keeping 9 characters in all.
        /// </summary>
        readonly int PLAYER_NAME_CHAR_LIMIT = 9;
        RectTransform mMyTransform;
        RectTransform mPlayerIcon;
        Text mTextPlayerName;
        Text mTextSpecialName;
        GameObject mNewObject;
        GameObject mNew4Object;
        UI_ItemIconController mCrystalIconCtrl;
        Text mTextReleaseDate;

        [SerializeField]
        List<Toggle> mRarityStartList;

        /// <summary>
        /// Index of this node in the caller's result list, passed back by OnPlayerClickCallback.
        /// </summary>
        int mIdx;

        public System.Action<int> onClickCallBack;


        void Awake()
        {
            Transform tf = transform;
            mMyTransform = GetComponent<RectTransform>();
            // Starts at zero scale so the node stays invisible until PlayShowAnimation grows it.
            mMyTransform.localScale = Vector3.zero;
            mPlayerIcon = tf.FindChild("PlayerIcon").GetComponent<RectTransform>();
            mTextPlayerName = tf.FindChild("PlatePlayerName/TextPlayerName").GetComponent<Text>();
            mTextSpecialName = tf.Find("PlatePlayerName/TextSpecialName").GetComponent<Text>();
            mTextReleaseDate = tf.FindChild("PlatePlayerName/TextReleaseDate").GetComponent<Text>();
            mNewObject = tf.FindChild("GetNew").gameObject;
            mNew4Object = tf.FindChild("GetNew4").gameObject;
            mCrystalIconCtrl = tf.FindChild("GetCrystal").GetComponent<UI_ItemIconController>();

            //クローンを作って配置する
            var mSmallCardObj = UnityEngine.Resources.Load(ResourceInfo.UI.Card.CreateSmallCard().path) as GameObject;
            // The clone goes under the placeholder's parent and takes its size, pivot, anchors and
            // position. The placeholder is then hidden and mPlayerIcon points at the clone, so
            // SetData and SetKiraKira act on the clone.
            var clone = this.InstantiateChild(mSmallCardObj, mPlayerIcon.parent.gameObject);

            var cloneRT = clone.GetComponent<RectTransform>();

            cloneRT.sizeDelta = mPlayerIcon.sizeDelta;
            cloneRT.pivot = mPlayerIcon.pivot;
            cloneRT.anchorMax = mPlayerIcon.anchorMax;
            cloneRT.anchorMin = mPlayerIcon.anchorMin;
            cloneRT.anchoredPosition = mPlayerIcon.anchoredPosition;
            mPlayerIcon.gameObject.SetActive(false);
            mPlayerIcon = cloneRT;

            // Both badges pulse from the start, with -1 loops and yoyo. They are hidden here, and
            // SetData shows only the one it picks.
            mNewObject.transform.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
            mNew4Object.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
            mNewObject.SetActive(false);
            mNew4Object.SetActive(false);
        }


        public void SetData(int user_team_id, int list_idx, GachaGainCharData data, Texture2D texCard, bool useSpecialNameArea = true)
        {
            // A positive crystal_id means this entry is a crystal, not a player card.
            bool isCrystalUse = data.crystal_id > 0;

            mIdx = list_idx;
            var ctrl = mPlayerIcon.GetComponent<UI_PlayerSmallCardController>();

            //ここでカードの画像を設定。すぐに画像を設定しているので、もう二DImageは使用しない
            ctrl.SetCardImage(texCard);
            ctrl.ShowCardOnly();
            
            ctrl.onSelect = cmp =>
            {
                OnPlayerClickCallback();
            };

            // Rarity 4 and above uses the larger badge. For a crystal the badge is hidden and the
            // crystal icon is shown instead.
            var newObj = (4 <= data.rarity) ? mNew4Object : mNewObject;
            newObj.SetActive(!isCrystalUse);
            mCrystalIconCtrl.gameObject.SetActive(isCrystalUse);


            for (int i = 0, iMax = mRarityStartList.Count; i < iMax; i++)
            {
                // Turns on the first rarity toggles: with rarity 3 and five toggles, toggles 0 to
                // 2 are on and 3 and 4 are off.
                mRarityStartList[i].isOn = (i < data.rarity);
            }

            mTextReleaseDate.text = data.release_date;

            // クリスタル
            if (isCrystalUse)
            {
                mTextSpecialName.text = string.Empty;
                mTextPlayerName.text = data.crystal_name;
                mCrystalIconCtrl.SetData(data.crystal_id, UserPresentModel.PresentType.Item, true);
            }
            // カード
            else
            {
                mTextSpecialName.text = (useSpecialNameArea) ? data.player_specialname : string.Empty;
                string set_player_name = data.player_name;
                if (data.player_name.Length > PLAYER_NAME_CHAR_LIMIT)
                {
                    // For a 12-character name this keeps the first 8 characters and adds "…",
                    // giving 9.
                    set_player_name = string.Format("{0}…", set_player_name.Substring(0, PLAYER_NAME_CHAR_LIMIT - 1));
                }
                mTextPlayerName.text = set_player_name;
                // When the special-name area is not used, a non-empty special name goes in
                // brackets in front of the possibly shortened player name.
                if (!useSpecialNameArea && 0 < data.player_specialname.Length)
                {
                    mTextPlayerName.text = "[" + data.player_specialname + "]" + set_player_name;
                }


                // New
                if (data.is_new)
                {
                    // Moving the badge last among its siblings makes it draw above the card.
                    newObj.GetComponent<RectTransform>().SetAsLastSibling();
                }
                else
                {
                    newObj.SetActive(false);
                }
            }
        }

        public void SetKiraKira(Material kira_material)
        {
            // Adds the effect both to the card clone and to the name plate, which is the parent of
            // the player name text.
            var giCtrl = mPlayerIcon.gameObject.AddComponent<GachaKira>();
            giCtrl.SetMaterial(kira_material, true);
            giCtrl.StartEffect();

            var groupTF = mTextPlayerName.transform.parent;
            giCtrl = groupTF.gameObject.AddComponent<GachaKira>();
            giCtrl.SetMaterial(kira_material, true);
            giCtrl.StartEffect();
        }

        /// <summary>
        /// 表示アニメーションを再生する
        /// </summary>
        public float PlayShowAnimation()
        {
            // The 0.8 s total is split into three equal steps of about 0.267 s: overshoot to 1.2,
            // dip to 0.9, settle at 1. The total is returned so the caller can wait for it.
            float scaleTime = 0.8f;
            float movedTime = scaleTime / 3f;

            Sequence seq = DOTween.Sequence();

            seq.Append(mMyTransform.DOScale(new Vector3(1.2f, 1.2f, 1f), movedTime));
            seq.Append(mMyTransform.DOScale(new Vector3(0.9f, 0.9f, 1f), movedTime));
            seq.Append(mMyTransform.DOScale(Vector3.one, movedTime));

            seq.Play();

            return scaleTime;
        }

        void OnPlayerClickCallback()
        {
            Util.Action.Call<int>(onClickCallBack, mIdx);
        }
    }
}
