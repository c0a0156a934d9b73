/*
 * On select, moves the pivot of the child named Text to (0.5, 0.75), if found.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixInputFieldCaret : MonoBehaviour , ISelectHandler {
	public void OnSelect (BaseEventData eventData){
		RectTransform tr = (RectTransform)transform.FindChild ("Text");
		if( tr != null ){
			tr.pivot = new Vector2( 0.5f ,0.75f );
		}
	}
}
