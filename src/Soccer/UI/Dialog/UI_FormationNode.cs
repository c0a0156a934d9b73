/*
 * Marks a formation choice as focused by showing two child objects found by name in Awake.
 * Activating plays a tap sound unless call_SE is false; Awake hides both silently.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_FormationNode : MonoBehaviour
    {
        GameObject mFocusFrame;
        GameObject mFocusLabel;

        void Awake()
        {
            Transform trans = transform;
            mFocusFrame = trans.FindChild("ImageSelectFrame").gameObject;
            mFocusLabel = trans.FindChild("ImageSelectLabel").gameObject;
            UpdateActive(false, true);
        }

        public void UpdateActive(bool is_active, bool call_SE = true)
        {
            mFocusFrame.SetActive(is_active);
            mFocusLabel.SetActive(is_active);
            if(is_active && call_SE)
            {
                SoundUtil.I.CallSysSE_Tap();
            }
        }
    }
}
