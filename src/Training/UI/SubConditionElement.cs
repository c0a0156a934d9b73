/*
 * Shows one condition line and a clear marker, both found by child name in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Training.UI{
	public class SubConditionElement : MonoBehaviour{
		
		private Text mTxtConditions;
		
		private GameObject mTxtCongratulation;
		
		public string conditions
		{
			get{return mTxtConditions.text;}
			set{mTxtConditions.text = value;}
		}
		
		public bool isClear
		{
			get{return mTxtCongratulation.activeSelf;}
			set{mTxtCongratulation.SetActive(value);
				// Setting the element back to not cleared hides the marker but leaves the text
				// gray.
				if(value){mTxtConditions.color = Color.gray;}
			}
		}
		
		private void Awake()
		{
			mTxtCongratulation = transform.FindChild("Text_Clear").gameObject;
			mTxtConditions = transform.FindChild("Text_Conditions").GetComponent<Text>();
			isClear = false;
		}
		
		
	}
}
