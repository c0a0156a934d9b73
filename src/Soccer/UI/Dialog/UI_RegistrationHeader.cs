/*
 * A header with one label that starts empty on Awake and is set by SetLabel; SetShow shows or
 * hides the whole header object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_RegistrationHeader : MonoBehaviour
    {
        [SerializeField]
        Text mLabelText;

        void Awake()
        {
            mLabelText.text = string.Empty;
        }

        public void SetLabel(string label)
        {
            mLabelText.text = label;
        }

        public void SetShow( bool is_show )
        {
            gameObject.SetActive(is_show);
        }
    }
}
