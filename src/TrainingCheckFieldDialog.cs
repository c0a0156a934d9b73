/*
 * Dialog that shows a pulsing "tap to start" image and a pulsing title. A screen tap plays the tap
 * sound unless isPause is set, then fades the CanvasGroup out and calls OnClose through
 * Util.Action.CallOnce when the fade ends. Hide does not remove the dialog; Close destroys it.
 * Awake looks up its children by fixed paths and moves the canvas onto a child camera when one
 * exists.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;
using Soccer.UI.Dialog;

using Training.UI;

public class TrainingCheckFieldDialog : Soccer.UI.Dialog.UI_DialogAbstract{

	public bool isPause;

	private Transform mTrsTapStart;
	private Image mImgTapToStart;
	private Image mImgTapToStartBg;

	private bool mIsShowTapToStart = false;

	private Text mTitleText;

	public Action OnClose;
	
	protected override void Awake()
	{
		base.Awake();
		mTrsTapStart = transform.FindChild("Content/TapStart");
		mImgTapToStart = mTrsTapStart.FindChild("Img_TapToStart").GetComponent<Image>();
		mImgTapToStartBg = mTrsTapStart.FindChild("Img_Bg").GetComponent<Image>();
		mTitleText = transform.FindChild("Content/Title/Text_Title").GetComponent<Text>();

		// Alpha is forced to 1 first, so the endless yoyo fade pulses between full opacity and
		// 0.1, one second each way.
		Color imgColor = mImgTapToStart.color;
		imgColor.a = 1;
		mImgTapToStart.color = imgColor;
		mImgTapToStart.DOFade(0.1f,1).SetLoops(-1,LoopType.Yoyo);

		mImgTapToStartBg.DOFade(1,1);

		mTitleText.DOFade(0.5f,1).SetLoops(-1,LoopType.Yoyo);
		Canvas canvas = GetComponent<Canvas>();
		SetCanvasCamera(canvas);
	}

	public void SetCanvasCamera(Canvas canvas)
	{
		if (canvas == null) {
			return;	
		}
		Transform cameraTrs = transform.FindChild("TrainingCheckFieldDialog_Camera");
		var cameraObj = cameraTrs != null ? cameraTrs.GetComponent<Camera>() : null;
		if (cameraObj == null) {
			return;			
		}
		// This switch happens only when both the canvas and the named camera child are present;
		// otherwise the canvas keeps its settings.
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = cameraObj;
	}

	
	public override void Open(){
		Show();
	}

	public override void Close(){
		Destroy(this.gameObject);
	}

	public void OnDestroy(){
	}

	public void OnTapScreen(){

		if(!isPause){Singleton<SoundUtil>.I.CallSysSE_Tap();}
		Hide();
	}

	void Show(){

	}

	void Hide(){
		Sequence seq = DOTween.Sequence();
		CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
		// Needs a CanvasGroup on the same object; the sequence has this single half-second fade.
		seq.Append(canvasGroup.DOFade(0, 0.5f));
		seq.OnComplete(() => {
			Util.Action.CallOnce(ref OnClose);
		});
	}
		
}
