/*
 * Animates a card in and out with DOTween, tracking a state of Hide, In, Out or Disp. Disp tweens
 * the card from the origin at zero scale up to its shown pose, and Hide tweens it back down. If
 * the card is showing when SetCardId runs, it tweens out, swaps the image and tweens back in.
 * Images are rebuilt only when the wanted id differs from the shown one, on both this object and a
 * reverse-side child created in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class TeamChrCard : MonoBehaviour {
	
	enum StateId{
		Hide,
		In,
		Out,
		Disp,
	}
	
	private StateId m_state_id;
	
	[SerializeField]
	private int m_card_id = -1;
	
	private int m_disp_card_id = -1;
	
	private GameObject mReverseCard;

	private Transform _transform;
	
	public Ease m_easetype = Ease.InOutBack;
	public float m_scale_card = 1.5f;
	
	private static float s_height = 0.2f;
	private static float s_start_height = 0f;
	private static float s_time = 0.5f;
	
	/// <summary>
	/// These read s_start_height and s_height, which must stay declared above them, because static
	/// initializers run in textual order.
	/// </summary>
	private static readonly Vector3 scStartPos = new Vector3(0.00f, s_start_height, 0.00f);
	private static readonly Vector3 scStartScale = Vector3.zero;
	private static readonly Vector3 scEndPos = new Vector3(0.64f, s_height, 0.00f);
	private static readonly Vector3 scEndScale = new Vector3(1f,1.5f,1.5f);
	
	public void Awake(){
		
		_transform = transform;
		
		GameObject reverseCardGo = new GameObject();
		reverseCardGo.transform.SetParent(_transform);
		reverseCardGo.transform.localScale = Vector3.one;
		// This is a world position applied after parenting, so the child's local offset depends on
		// where this object is during Awake.
		reverseCardGo.transform.position = new Vector3(-1.28f,0f,-0.001f);
		TransformTool.SetLayerNo(reverseCardGo.transform, 10);
		mReverseCard = reverseCardGo;
	}
	
	DG.Tweening.Sequence mTweenSequence;
	
	/// <summary>
	/// カードを切り替える.
	/// </summary>
	/// <param name="card_id">Card identifier.</param>
	public void SetCardId(int card_id){
		if(m_card_id == card_id){
			return;
		}
		m_card_id = card_id;
		// In Hide or Out the new id is only stored. Whatever next runs CheckCard, either Disp or
		// the pending swap, picks up the latest value.
		switch(m_state_id){
		case StateId.Hide:
		case StateId.Out:
			break;
		default:
			m_state_id = StateId.Out;
			// The sequence targets this transform, so DOKill also stops any earlier sequence
			// before a new one starts.
			this.gameObject.transform.DOKill();
			mTweenSequence = DOTween.Sequence().SetTarget(this.gameObject.transform);
			mTweenSequence.Append(this.gameObject.transform.DOLocalMove(scStartPos,s_time).SetEase(m_easetype)).Join(this.gameObject.transform.DOScale(scStartScale,s_time).SetEase(m_easetype).OnComplete(ChangeCardIdAndDisp)).SetRecyclable();
			break;
		}
	}
	
	/// <summary>
	/// カードを非表示にする.
	/// </summary>
	public void Hide(){
		switch(m_state_id){
		case StateId.Hide:
		case StateId.Out:break;
		default:
			m_state_id = StateId.Out;
			this.gameObject.transform.DOKill();

			mTweenSequence = DOTween.Sequence().SetTarget(this.gameObject.transform);
			// Snaps to the shown pose first, so the exit always starts from the same place, even
			// if the entry was interrupted midway.
			this.gameObject.transform.localPosition = scEndPos;
			this.gameObject.transform.localScale = scEndScale;
			mTweenSequence.Append(this.gameObject.transform.DOLocalMove(scStartPos,s_time).SetEase(m_easetype)).Join(this.gameObject.transform.DOScale(0f,s_time).SetEase(m_easetype).OnComplete(()=>{
				ChangeState(StateId.Hide);
			})).SetRecyclable();
			break;
		}
	}
	
	/// <summary>
	/// カードを表示する.
	/// </summary>
	public void Disp(){
		switch(m_state_id){
		case StateId.In:
		case StateId.Disp:
			break;
		default:
			CheckCard();
			m_state_id = StateId.In;
			this.gameObject.transform.DOKill();

			mTweenSequence = DOTween.Sequence().SetTarget(this.gameObject.transform);
			this.gameObject.transform.localPosition = scStartPos;
			this.gameObject.transform.localScale = scStartScale;
			// OnComplete sits on the joined scale tween, which lasts as long as the move, so the
			// state flips when both finish.
			mTweenSequence.Append(this.gameObject.transform.DOLocalMove(scEndPos,0.5f).SetEase(m_easetype)).Join(this.gameObject.transform.DOScale(scEndScale,0.5f).SetEase(m_easetype).OnComplete(()=>{
				ChangeState(StateId.Disp);
			})).SetRecyclable();
			break;
		}
	}
	
	private void ChangeState(StateId new_state_id){
		m_state_id = new_state_id;
	}
	
	private void CheckCard(){
		// m_disp_card_id records what is drawn, so repeated Disp calls skip reloading. The old
		// controllers are destroyed and fresh ones added on both sides.
		if(m_card_id != m_disp_card_id){
			if(mReverseCard == null){
				return;
			}
			if(this == null || this.gameObject == null){
				return;
			}
			TeamCardController team = GetComponent<TeamCardController>();
			if(team != null){
				Destroy(team);
			}
			team = mReverseCard.GetComponent<TeamCardController>();
			if(team != null){
				Destroy(team);
			}
			team = this.gameObject.AddComponent(typeof(TeamCardController)) as TeamCardController;
			team.SetData(m_card_id);
			team = mReverseCard.AddComponent(typeof(TeamCardController)) as TeamCardController;
			team.SetData(m_card_id);
			m_disp_card_id = m_card_id;
		}
	}
	
	private void ChangeCardIdAndDisp(){
		CheckCard();
		// Setting Hide first lets Disp get past its In/Disp guard and start the entry tween.
		m_state_id = StateId.Hide;
		Disp();
	}
}
