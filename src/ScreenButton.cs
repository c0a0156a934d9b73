/*
 * Fires OnClick once per touch: only on the first frame that any touch is down, then again only
 * after every touch has lifted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenButton : MonoBehaviour {
	public Button.ButtonClickedEvent OnClick;
	
	private int mTapCount;
	
	private void Update()
	{
		if(Input.touchCount > 0)
		{
			mTapCount++;
		}
		else{
			mTapCount = 0;
		}
		
		if(mTapCount == 1){
			OnClick.Invoke();
		}
	}
	
}
