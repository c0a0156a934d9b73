/*
 * Runs the result screen on a timer built from Time.deltaTime. After 1 s it calls the new-record
 * callback, after 1.5 s the shout callback, after 2 s it shows the coach window with a random
 * line, and after 3 s it shows the tap prompt. Once 3 s have passed, any touch or mouse press
 * plays the tap sound and calls the end callback. It then destroys the registered objects,
 * releases the coach model and destroys itself. The coach model created in Awake is released on
 * that path or in OnDestroy and set to null, so it is released only once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public class TrainingResultScore : MonoBehaviour {

	/// <summary>
	/// These thresholds are in seconds, measured against mTimer.
	/// </summary>
	private const float NEWRECORD_TIME = 1f;
	private const float SHOUT_TIME = 1.5f;
	private const float TEXT_TIME = 2f;
	private const float TAPSTART_TIME = 3f;
	
	private Action mEndFunc;
	private Action mNRFunc;
	private Action mShoutFunc;

	private float mTimer;

	[SerializeField]
	private Training.UI.ImageNum mScore;
	
	private RectTransform mEffectGaugeLimit;

	/// <summary>
	/// Objects added here are destroyed together with this screen when it is tapped away.
	/// </summary>
	private List<GameObject> mAddDestroy = new List<GameObject>();

	private bool mCoachTextFlag;
	private GameObject mCoachTextWindow;
	private Text mCoachText;
	private string[] mCoachTextDescription;
	private GameObject mTapNext;
	private Image mTapNextImg;
	private bool mTapNextFlag;

	protected GameObject mCoachModel;
	[SerializeField]
	protected RawImage mCoachRawImage;

	public void AddDestroyObject(GameObject obj){
		mAddDestroy.Add(obj);
	}

	public void SetScore(int score) {
		mScore.value = score;
	}

	public void SetEndFunc(Action func){
		mEndFunc = func;
	}
	public void SetNewRecordFunc(Action func){
		mNRFunc = func;
	}
	public void SetShoutFunc(Action func){
		mShoutFunc = func;
	}
	
	public void SetEffect() {

		var soul_effect = TrainingObjectSetup.InstantiateObject("Effects/Training/rankresult");
		TransformTool.SetLayerNo(soul_effect.transform, 5);
		mEffectGaugeLimit = soul_effect.AddComponent<RectTransform>();
		mEffectGaugeLimit.localScale = Vector3.one;
		// worldPositionStays is true, so the anchored position is zeroed afterwards to place the
		// effect at the anchor.
		mEffectGaugeLimit.SetParent(this.transform,true);
		mEffectGaugeLimit.anchoredPosition3D = Vector3.zero;

	}

	bool CheckInput()
	{
		// Mobile players count any touch; other platforms count the left or right mouse button
		// while it is held, not just on the frame it is pressed.
		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer)	
		{
			if(Input.touchCount > 0)
			{
				return true;
			}
		}
		else
		{
			if(Input.GetMouseButton(0)
			   || Input.GetMouseButton(1))
			{
				return true;
			}            
		}
		return false;
	}
	
	private void Awake()
	{	
		mCoachTextFlag = false;
		mCoachTextWindow = transform.FindChild("Window").gameObject;
		mCoachText = transform.FindChild("Window/Text_Message").GetComponent<Text>();
		mCoachTextWindow.SetActive(false);

		mTapNextFlag = false;
		mTapNext = transform.FindChild("TapNext").gameObject;
		mTapNextImg = transform.FindChild("TapNext/Img_TapToNext").GetComponent<Image>();
		mTapNext.SetActive(false);

		mCoachModel = new GameObject();
		mCoachModel.name = "TrainingResultDialog";
		TrainingHintDialog.SetupRenderCoach(mCoachModel, mCoachRawImage);
	}
	private void Start () {
		mTimer = 0;
	}
	
	// Update is called once per frame
	private void Update () {
		mTimer += Time.deltaTime;

		if(mTimer > NEWRECORD_TIME && mNRFunc != null){
			mNRFunc();
			// Each callback is cleared after running, so it fires at most once.
			mNRFunc = null;
		}
		if(mTimer > SHOUT_TIME && mShoutFunc != null){
			mShoutFunc();
			mShoutFunc = null;
		}

		// SetCoachText(null) sets the flag early, so the coach window never appears.
		if(mTimer > TEXT_TIME && !mCoachTextFlag){
			mCoachTextFlag = true;
			mCoachTextWindow.SetActive(true);
			mCoachText.text = RandomCoarchText();
		}

		if(mTimer > TAPSTART_TIME && !mTapNextFlag){
			mTapNextFlag = true;
			mTapNext.SetActive(true);
			var color = mTapNextImg.color;
			color.a = 1;
			mTapNextImg.DOFade(0.1f,1).SetLoops(-1,LoopType.Yoyo);
		}
		
		
		// Checked every frame after 3 s, so a touch or press already held at that moment ends the
		// screen at once.
		if( mTimer > TAPSTART_TIME && CheckInput() ){
			//タップのSE
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			// Called with no null check, so SetEndFunc must have been called before the timer
			// passes 3 s.
			mEndFunc();

			for(int i = 0;i < mAddDestroy.Count;i++){
				Destroy(mAddDestroy[i]);
			}
			if (mCoachModel != null) {
				TrainingHintDialog.DestroyRenderCoach(mCoachModel);
			}
			// Cleared so that OnDestroy, which Destroy triggers, does not release the model a
			// second time.
			mCoachModel = null;
			Destroy(gameObject);
		} 
	
	}

	public void OnDestroy() {
		if (mCoachModel != null) {
			TrainingHintDialog.DestroyRenderCoach(mCoachModel);
		}
		mCoachModel = null;	
	}

	public void SetCoachText(string coachText){
		if(coachText == null){
			mCoachTextFlag = true;
			return;
		}
		// The coach text is a comma-separated list of candidate lines.
		mCoachTextDescription = coachText.Split(',');
	}

	string RandomCoarchText(){
		// The random index covers the first count entries, where count is the number of non-empty
		// entries; for "a,b,c" count is 3 and the pick is a, b or c.
		int count = 0;
		for(int i = 0;i < mCoachTextDescription.Length;i++){
			if(mCoachTextDescription[i] != string.Empty){
				count++;
			}
		}
		int index = UnityEngine.Random.Range(0,count);
		return index < mCoachTextDescription.Length ? mCoachTextDescription[index] : string.Empty;
	}
}
