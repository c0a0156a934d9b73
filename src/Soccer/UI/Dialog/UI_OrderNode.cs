/*
 * Shows one supervision order. Awake caches named children, and SetNodeData fills in the name and
 * description, shows the single type marker that matches the order's type, and locks the button
 * when the order is already selected.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_OrderNode : MonoBehaviour
    {
        [SerializeField]
        int mOrderNo;

        Text mName;
        Text mDescription;
        List<GameObject> mTypeList;

        Transform mSelectButton;
        GameObject mSelectedText;
        GameObject mNonSelectedText;

        void Awake()
        {
            mTypeList = new List<GameObject>();

            Transform trans = transform;
            mName = trans.FindChild("TextInstructionName").GetComponent<Text>();
            mDescription = trans.FindChild("TextInstructionDescription").GetComponent<Text>();
            var types = trans.FindChild("Types");
            // Iterating a Transform yields its direct children; the check leaves out the container
            // itself.
            foreach(Transform t in types)
            {
                if (t != types)
                {
                    mTypeList.Add(t.gameObject);
                }
            }

            mSelectButton = trans.FindChild("ButtonInstructionChange");
            mSelectedText = mSelectButton.FindChild("TextParent/TextSelected").gameObject;
            mNonSelectedText = mSelectButton.FindChild("TextParent/TextNonSelected").gameObject;
        }

        public int orderNo
        {
            get
            {
                return mOrderNo;
            }
        }

        public int orderType
        {
            get;
            private set;
        }

        public void SetNodeData(SupervisionOrderModel.Param data, bool is_selected)
        {
            // Replaces the serialized order number with the data's id.
            mOrderNo = data.Id;
            mName.text = data.Name;
            mDescription.text = data.Description;

            orderType = data.Type;
            // Type works as an index into the Types children: type 2 shows the third child and
            // hides the rest, and a value outside the list hides all of them.
            for (int i = 0, max = mTypeList.Count; i < max; i++)
            {
                mTypeList[i].SetActive(i == data.Type);
            }

            mSelectButton.GetComponentInChildren<Button>().interactable = !is_selected;

            mSelectedText.SetActive(is_selected);
            mNonSelectedText.SetActive(!is_selected);
        }
    }
}
