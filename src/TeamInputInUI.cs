/*
 * Collects up to two input points while this UI element is pressed and exposes them as mInputCount
 * and mInputPosition. Pointer down and up events set a flag. While the flag is set, Update polls
 * touches, the mouse or the scroll wheel; otherwise it clears everything.
 */
using UnityEngine;
using UnityEngine.EventSystems; 
using System.Collections.Generic;

public class TeamInputInUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	private bool isInput;

	private bool isInputed;
	
	//タッチしている指の数
	public int mInputCount { get; private set; }

	//参照するタッチしてる指の座標配列
	public List<Vector2> mInputPosition{ get; private set; }
	
	// Use this for initialization
	void Start () {
		isInput = false;
		isInputed = false;
		mInputCount = 0;
		// Two slots are created up front because ExecInput writes by index and never adds entries.
		mInputPosition = new List<Vector2>(2);
		mInputPosition.Add(Vector2.zero);
		mInputPosition.Add(Vector2.zero);
	}
	//------------------------------
	// UIのイベントハンドラ
	//------------------------------
	public void OnPointerDown (PointerEventData eventData) {
		isInput = true;
	}
	public void OnPointerUp (PointerEventData eventData) {
		isInput = false;
	}
	private void ExecInput(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			mInputCount = Input.touchCount;
			// Touches past the second are ignored, and slots beyond the count keep their older
			// positions.
			if(mInputCount > 2){
				mInputCount = 2;
			}
			for(int i=0; i<mInputCount; i++){
				mInputPosition[i] = Input.touches[i].position;
			}
		} else if(Input.GetMouseButton(0) == true){
			mInputCount = 1;
			mInputPosition[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		} else if(Input.mouseScrollDelta[1] != 0.0f) {
			mInputCount = 2;
			mInputPosition[0] = Vector2.zero;
			if(isInputed){
				mInputPosition[1] = mInputPosition[1] + new Vector2(0.0f, Input.mouseScrollDelta[1]);
			} else {
				mInputPosition[1] = new Vector2(0.0f, Input.mouseScrollDelta[1]);
			}
			isInputed = true;
		} else {
			isInputed = false;
		}
	}
	private void EmptyInput(){
		isInputed = false;
		mInputCount = 0;
		for(int i=0; i<mInputPosition.Count; i++){
			mInputPosition[i] = Vector2.zero;
		}
	}
	// Update is called once per frame
	void Update () {
		if(isInput)
		{
			ExecInput();
		}else{
			EmptyInput();
		}
	}
}
