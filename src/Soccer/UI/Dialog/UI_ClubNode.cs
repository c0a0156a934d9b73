/*
 * A club tile that flips between a main image and a description panel. SetData resets the tile to
 * the main side and requests two team images from asset bundles. Each load callback applies its
 * sprite only if the tile still shows the same club. ChangePanel animates the flip with a DOTween
 * sequence, and OnClick passes the club id to onSelect.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;
using System.IO;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_ClubNode : MonoBehaviour
    {
        int mClubId;
        /// <summary>
        /// Each half of a flip takes 0.1 s, so a full flip takes 0.2 s.
        /// </summary>
        readonly float CHANGE_PANEL_ANIMATION_DURATION = 0.1f;
        bool mIsShowMain;

        [SerializeField]
        Image mMainImage;
        [SerializeField]
        Image mDescriptionImage;
        [SerializeField]
        Text mDescriptionText;

        public Action<int> onSelect;

        public void SetData(int club_id, string description)
        {
            mIsShowMain = true;
            mMainImage.rectTransform.localScale = Vector3.one;
            // The description image is squashed to zero height, so only the main side shows after
            // a reset.
            mDescriptionImage.rectTransform.localScale = new Vector3(1, 0, 1);

            mClubId = club_id;
            // Both images stay hidden until their sprites arrive.
            mMainImage.enabled = false;
            mDescriptionImage.enabled = false;
            var path = AssetBundleManager.TeamIcon.TeamNewGamePath(club_id,false);
            Singleton<AssetBundleManager>.I.LoadAsset( path , Path.GetFileName( path ) , asset => {
                // Loads finish later, and the tile may be destroyed or given another club by then,
                // so stale results are dropped.
                if( this == null ){ return; }
                if (mClubId == club_id)
                {
                    mMainImage.sprite = ImageExtensions.CreateSpriteFromTexture2d(asset);
                    mMainImage.enabled = true;
                }
            }, "prefab");
            path = AssetBundleManager.TeamIcon.TeamNewGamePath(club_id, true);
            Singleton<AssetBundleManager>.I.LoadAsset(path, Path.GetFileName(path), asset =>
            {
                if (this == null) { return; }
                if (mClubId == club_id)
                {
                    mDescriptionImage.sprite = ImageExtensions.CreateSpriteFromTexture2d(asset);
                    mDescriptionImage.enabled = true;
                }
            }, "prefab");

            mDescriptionText.text = description.ReplaceHTML();
        }

        /// <summary>
        /// 画像とテキストを表示し変える
        /// </summary>
        public void ChangePanel()
        {
            mIsShowMain = !mIsShowMain;
            var sequence = DOTween.Sequence();
            if (mIsShowMain)
            {
                // The visible panel first shrinks to zero height and then the other one grows,
                // which reads as a flip.
                sequence.Append(mDescriptionImage.rectTransform.DOScaleY(0, CHANGE_PANEL_ANIMATION_DURATION));
                sequence.Append(mMainImage.rectTransform.DOScaleY(1, CHANGE_PANEL_ANIMATION_DURATION));
            }
            else
            {
                sequence.Append(mMainImage.rectTransform.DOScaleY(0, CHANGE_PANEL_ANIMATION_DURATION));
                sequence.Append(mDescriptionImage.rectTransform.DOScaleY(1, CHANGE_PANEL_ANIMATION_DURATION));
            }
            var es = EventSystem.current;
            if (null != es)
            {
                // Input is turned off for the whole flip so taps cannot start overlapping
                // sequences; it comes back when the sequence completes.
                es.enabled = false;
                sequence.OnComplete(() => es.enabled = true);
            }
            sequence.Play();
        }

        public void OnClick()
        {
            // Passes the id stored by the latest SetData call.
            Common.Util.Action.Call(onSelect, mClubId);
        }
    }
}
