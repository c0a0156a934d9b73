/*
 * One toggle row of a filter list. It shows a name, an optional club emblem and a shown-or-hidden
 * state. Each tap flips that state and reports the filter id and new state to the callback given
 * in SetNodeData.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    public class UI_FilterNode : MonoBehaviour
    {
        int mFilterId;
        bool mIsSelect;

        [SerializeField]
        Image mClubIcon;
        [SerializeField]
        Text mFilterName;
        [SerializeField]
        Transform mSelectButton;
        [SerializeField]
        Image mDeSelectMask;
        [SerializeField]
        Text mSelectedText;
        System.Action<int, bool> mSelectCallback;

		void Awake()
		{
			mClubIcon.enabled = true;
		}
		

        public void SetNodeData(string filtername, int filterid, bool is_selected, System.Action<int, bool> callback, int club_id = 0)
        {
            // Only club ids 1 to 126 load an emblem; the default 0, or any other value, hides the
            // icon.
            if (0 < club_id && club_id < 127)
            {
                mClubIcon.enabled = true;
                mClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(club_id));
            }
            else
            {
                mClubIcon.enabled = false;
            }
            
            mFilterName.text = filtername;
            mFilterId = filterid;

            mSelectCallback = callback;

            // The initial state is applied without calling back.
            if (is_selected)
            {
                Select();
            }
            else
            {
                DeSelect();
            }
        }

        public bool IsSelected()
        {
            return mIsSelect;
        }

        public void Select()
        {
            mDeSelectMask.enabled = false;
            mSelectedText.text = "表示";
            mIsSelect = true;
        }

        public void DeSelect()
        {
            mDeSelectMask.enabled = true;
            mSelectedText.text = "非表示";
            mIsSelect = false;
        }

        /// <summary>
        /// The callback is invoked directly, so SetNodeData must have set it first. The sound
        /// depends on the direction: close when turning off, tap when turning on.
        /// </summary>
        public void OnSelect(bool playSE)
        {
            if (mIsSelect)
            {
                if (playSE)
                {
                    SoundUtil.I.CallSysSE_Close();
                }
                DeSelect();
            }
            else
            {
                if (playSE)
                {
                    SoundUtil.I.CallSysSE_Tap();
                }
                Select();
            }
            mSelectCallback(mFilterId , mIsSelect);
        }
    }
}
