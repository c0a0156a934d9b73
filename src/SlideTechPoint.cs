/*
 * Shows one sliding score row: Play fills the name and a "BONUS" or "SCORE" label with a signed
 * point value and colour, places the node to the right in a column stacked by index, slides it
 * left over inoutTime with DOTween, then invokes the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Training;

public class SlideTechPoint : MonoBehaviour
{
	[SerializeField]
	private RectTransform	mNode			;
	[SerializeField]
	private Text			mTextName		;
	[SerializeField]
	private Text			mTextPoint		;

	public void Play( System.Action callback ,string name,int point,PointEffectManager.PointType pointType, float inoutTime , float waitTime ,Color pointColor,int index)
	{
		if( mTextName != null ){
			mTextName.text = name;
		}

		if( mTextPoint != null ){
			string pointStr = string.Empty;
			if (pointType == PointEffectManager.PointType.Bonus) {
				pointStr = "BONUS ";
			} else {
				pointStr = "SCORE ";
			}
			// Positive values get an explicit plus, so 5 gives "SCORE +5", -5 gives "SCORE -5" and
			// 0 gives "SCORE 0".
			if( point > 0 ){
				mTextPoint.text = pointStr + "+" + point.ToString();
			}else if( point < 0 ){
				mTextPoint.text = pointStr + "-" + Mathf.Abs(point).ToString();
			}else{
				mTextPoint.text = pointStr + point.ToString();
			}
			
			mTextPoint.color = pointColor;
		}

		float starPositionX = mNode.sizeDelta.x / 2;
		// Each index sits one node height plus 10 lower; a 40-high node at index 2 starts at y =
		// -100.
		float startPositionY = (float)(mNode.sizeDelta.y+10) * -index;

		//初期化
		mNode.localScale = Vector3.one;
		mNode.anchoredPosition = new Vector2(starPositionX,startPositionY);

		//アニメーション
		Sequence seq = DOTween.Sequence();
		// The node moves from +half its width to -half its width, keeping its row.
		seq.Append(mNode.DOAnchorPos(new Vector2(-starPositionX,startPositionY), inoutTime));
		seq.AppendCallback(() =>
		{
			if( callback != null ){
				callback.Invoke();
			}
		});
	}
}
