/*
 * Shows a combo count with digit sprites, popping in and later shrinking away. TechGoalCmbSetUp
 * stores the number before Start, Start picks the tens and ones sprites and scales from zero up to
 * 1.2 and back to 1, and only after that finishes does Update react to Erase by shrinking to zero
 * and destroying the object. Phase 0 blocks erasing until the pop-in is complete.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TechGoalCmbUI : MonoBehaviour
{
	[SerializeField] Sprite[] NumSpr;

	GameObject Num0Go;
	GameObject Num1Go;
	Image Num0Img;
	Image Num1Img;
	Tween SclTween;
	
	int CmbNum;
	bool EraseFlag;
	RectTransform RectTr;
	int Phase = 0;
	float Timer;

	static readonly Vector3 INIT_POS = new Vector3(140, 168, 0);
	static readonly Vector3 SCL_NML_SIZE = new Vector3(1f, 1f, 1f);
	static readonly Vector3 SCL_MAX_SIZE = new Vector3(1.2f, 1.2f, 1f);

	void Start()
	{

		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		RectTr = GetComponent<RectTransform>();
		RectTr.localScale = Vector3.zero;
		RectTr.localPosition = INIT_POS;
		Num0Go = FindOwnDigit("Cnum0");
		Num0Img = Num0Go.GetComponent<Image>();
		Num1Go = FindOwnDigit("Cnum1");
		Num1Img = Num1Go.GetComponent<Image>();

		// For 23 the tens image shows NumSpr[2] and the ones image NumSpr[3]; below 10 the tens
		// image is turned off and only the ones digit shows.
		if( CmbNum >= 10 ) Num1Img.sprite = NumSpr[ CmbNum / 10];
		else Num1Go.SetActive(false);
		Num0Img.sprite = NumSpr[ CmbNum % 10];

		Phase = 0;
		RectTr.DOScale(SCL_MAX_SIZE, 0.3f).SetEase(Ease.OutCubic).OnComplete(()=>{
			// SetUpdate(true) makes this tween ignore Time.timeScale, while the first 0.3 second
			// grow tween does not.
			RectTr.DOScale(SCL_NML_SIZE, 0.1f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(()=>{
				Phase = 1;
			});
		});
	}

	void Update()
	{

		switch( Phase ) {
		case 0: break;
		case 1:
			if( EraseFlag ) {
				// Phase goes back to 0 so the shrink tween is started only once even though Update
				// keeps running.
				Phase = 0;
				RectTr.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(EraseCallback);
			}
			break;
		}
	}

	void EraseCallback()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Searches this object's children, inactive ones included, and only then falls back to a
	/// scene-wide GameObject.Find by name.
	/// </summary>
	GameObject FindOwnDigit( string name )
	{
		foreach( Transform t in GetComponentsInChildren<Transform>(true) ) {
			if( t.name == name ) return t.gameObject;
		}
		return GameObject.Find(name);
	}

	public void TechGoalCmbSetUp( int num )
	{
		CmbNum = num;
		EraseFlag = false;
	}

	public void Erase()
	{
		EraseFlag = true;
	}
}
