/*
 * A confirmation dialog for copying a deck. Init puts deck names on the buttons and disables the
 * button of the deck being copied from. Pressing another button opens a yes/no prompt. On yes, the
 * dialog reports the chosen index through onPressButton and destroys itself. Init must run before
 * any button is pressed, because the prompt reads the current deck's name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UI.Dialog
{
	public class UI_CopyDeckDialog : UI_DialogAbstract
	{
		[SerializeField]
		List<Button> mButtonList;
		[SerializeField]
		List<Text> mButtonText;
		
		int currentIndex;
		
		public System.Action<int> onPressButton;

		public override void Close()
		{
			GameObject.Destroy(this.gameObject);
		}

		public override void Open()
		{
			
		}
		
		/// <summary>
		/// Names fill the buttons in order, up to whichever list is shorter, and a null list leaves
		/// the texts unchanged. current_index must be a valid index into mButtonList.
		/// </summary>
		public void Init(List<string> deck_name_list, int current_index){
			currentIndex = current_index;
			mButtonList[current_index].interactable = false;
			if(deck_name_list != null){
				for(int i=0; i<mButtonText.Count; i++){
					if(deck_name_list.Count <= i){
						break;
					}
					mButtonText[i].text = deck_name_list[i];
				}
			}
		}
		
		public void OnButtonCallback(int id)
		{
			Singleton<Soccer.Common.UIManager>.I.UIDialog.ShowYesNo(Singleton<TextManager>.I.Translate(Lang.STAMEN_DECKCOPY_CONFIRM, mButtonText[currentIndex].text, mButtonText[id].text), () => {
				// Unity's overloaded == treats a destroyed component as null, so a yes that
				// arrives after the dialog has closed does nothing.
				if(this == null || this.gameObject == null){
					return;
				}
				onPressButton.Invoke(id);
				OnCloseButton();
			}, ()=>{});
		}

		public void OnCloseButton()
		{
			this.Close();
		}
	}
}
