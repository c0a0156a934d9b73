/*
 * Drives one tappable object on the quest map: placement from its data, a looping shake while its
 * status is NG, a press pulse on tap and a one-time server request for its reward. A successful
 * request destroys the attached effect and plays the Tap animation, then notifies the UI and
 * either shrinks and destroys the object or marks it OK.
 */
using UnityEngine;
using System.Collections;
using Soccer;
using Soccer.Common;
using Soccer.Common.Util;
using DG.Tweening;

public class QuestMapTapObj : MonoBehaviour {
	private Animator m_Aniamtor;
	private Animator Anim {
		get {
			if(m_Aniamtor == null){
				m_Aniamtor = GetComponent<Animator>();
			}
			return m_Aniamtor;
		}
	}
	[SerializeField]
	TapItemObjectModelAbstract.Param m_TapObj;
	[SerializeField]
	UserTapItemObjectModelAbstract.Param m_UserTapObj;
	GameObject m_Effect = null;

    System.Action<GameObject, UserTapItemObjectModelAbstract.Param> m_UiCallback;
	Tween m_Tween;

	void OnDestory() {
		DestroyEffect();
	}

	public void SetData(TapItemObjectModelAbstract.Param tapObj,UserTapItemObjectModelAbstract.Param userTapObj,System.Action<GameObject,UserTapItemObjectModelAbstract.Param> uiCallback){

		// データ設定 //
		m_TapObj = tapObj;
		m_UserTapObj = userTapObj;
		m_UiCallback = uiCallback;
		this.transform.localPosition = GetPos(userTapObj.Position);
		this.transform.localEulerAngles = new Vector3(0, tapObj.Direction, 0);

		SetLoopTween();
	}
	public void SetEffect(GameObject effect){
		m_Effect = effect;
	}

	void DestroyEffect(){
		if(m_Effect != null){
			GameObject.Destroy(m_Effect);
            m_Effect = null;
		}
	}

	/// <summary>
	/// Expects "x:z" integers; for example, "3:-5" gives (3, 0, -5), and any other format makes
	/// int.Parse or the indexing throw.
	/// </summary>
	private Vector3 GetPos(string str){
		var xy = str.Split(':');
        return new Vector3(int.Parse(xy[0]), 0, int.Parse(xy[1]));
	}
	/// <summary>
	/// タップしたとき
	/// </summary>
	public void OnTap(System.Action tapCallback){
		// Kill(true) completes the running tween before removing it, and the rotation reset clears
		// any leftover shake angle.
		if(m_Tween != null){
			m_Tween.Kill(true);
			m_Tween = null;
			this.transform.localRotation = Quaternion.identity;
		}
		// Only NG objects send the request; others just pulse and then go back through
		// SetLoopTween.
		if(m_UserTapObj.Status == (int)UserTapItemObjectModelAbstract.STATUS.NG){
			m_Tween = this.transform.DOScale(0.9f, 0.1f).SetLoops(2, LoopType.Yoyo);
			SendEvent(tapCallback);
		}else{
			m_Tween = this.transform.DOScale(0.9f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(SetLoopTween);
			tapCallback.Call();
		}
	}
	/// <summary>
	/// ループ用しゃかしゃかするアニメーションへ
	/// </summary>
	private void SetLoopTween(){
		if (m_UserTapObj.Status == (int)UserTapItemObjectModelAbstract.STATUS.NG)
		{
			if (m_Tween != null)
			{
				m_Tween.Kill(true);
				m_Tween = null;
			}
			m_Tween = this.transform.DOShakeRotation(1, 15, 10, 200).SetLoops(-1);
		}
	}
    private bool isSended;
	private void SendEvent(System.Action tapCallback){
        // isSended stops repeat taps from sending a second request while one is running or after
        // success; the error path clears it so a later tap can retry.
        if (isSended)
        {
            tapCallback.Call();
            return;
        }
        isSended = true;
		AjaxQuestController.GetTapItemObject.Action(
			m_UserTapObj.Id,
			(AjaxQuestController.GetTapItemObject.Model.Param param) => {
				DestroyEffect();
				StartCoroutine(AfterSendEffect("GetItem!", tapCallback));
			},
			(Error error) => {
				tapCallback.Call();
				isSended = false;
			},
			null
		);
	}

	/// <summary>
	/// 現在は再生時間１以下なら終了。エフェクトの連携が変更になったらかえる必要あり
	/// </summary>
	/// <returns>The send effect.</returns>
	/// <param name="message">Message.</param>
	private IEnumerator AfterSendEffect(string message,System.Action tapCallback) {
		Anim.SetTrigger("Tap");
		// Waits one frame so the Tap trigger has moved the Animator into the new state before
		// normalizedTime is read.
		yield return 0;
		while(true){
			float statetime = Anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
			if(statetime > 1.0f){
				break;
			}
			yield return 0;
		}
		m_UiCallback.Call(this.gameObject,m_UserTapObj);
		if(m_TapObj.TapType == (int)TapItemObjectModelAbstract.TAP_TYPE.App){
			if(m_Tween != null){
				m_Tween.Kill(true);
				m_Tween = null;
			}
			// The shrink waits longer for each reward entry; for example, "a,b,c" gives a count of
			// 3 and a delay of 1.0 + 2 × 1.2 = 3.4 seconds.
			int count = m_UserTapObj.Reward.Split(',').Length;

			this.transform.DOScale(0, 0.5f).SetDelay(1.0f + ((count - 1) * 1.2f)).SetEase(Ease.InBack).OnComplete(() => {
				GameObject.Destroy(this.gameObject);
			});
		}else{
			// Marking the object OK sends later taps down the non-request branch of OnTap.
			m_UserTapObj.Status = (int) UserTapItemObjectModelAbstract.STATUS.OK;
		}

		tapCallback.Call();
	}
}
