/*
 * A list row for one home. It shows the club emblem and home name, marks whether the home is
 * selected, and passes the home id to onSelect when its button is used.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_HomeNode : MonoBehaviour
    {
        int mHomeId;

        [SerializeField]
        Image mClubIcon;
        [SerializeField]
        Text mHomeName;
        [SerializeField]
        Transform mSelectButton;
        [SerializeField]
        GameObject mSelectedText;
        [SerializeField]
        GameObject mNonSelectedText;

        public Action<int> onSelect;

        void Awake()
        {
            mClubIcon.enabled = true;
        }

        public void SetNodeData(HomeData data, bool is_selected)
        {
            mHomeId = data.homeId;
            // A club id of 0 or less hides the emblem instead of loading one.
            if (0 < data.clubId)
            {
                mClubIcon.enabled = true;
                mClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(data.clubId));
            }
            else
            {
                mClubIcon.enabled = false;
            }
            mHomeName.text = data.homeName;
            // The selected row's button is disabled so the current home cannot be chosen again;
            // two text objects swap to show which state applies.
            mSelectButton.GetComponentInChildren<Button>().interactable = !is_selected;
            mSelectedText.SetActive(is_selected);
            mNonSelectedText.SetActive(!is_selected);
        }

        public void OnSelect()
        {
            Common.Util.Action.Call(onSelect, mHomeId);
        }
    }
}
