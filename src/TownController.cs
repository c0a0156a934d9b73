using UnityEngine;

/// <summary>
/// 街の入力. Reads the touches (or the mouse) each frame into a TownCtrlState that Town, TownCamera
/// and TownObj read through GetState. While IsStop, or disabled, it reports no input.
/// </summary>
public class TownController : MonoBehaviour
{
	/// <summary>これ以上動いたらタップではない（画面の短辺に対する比率）</summary>
	private const float TAP_MOVE_RATE = 0.03f;
	/// <summary>これ以上長く触ったらタップではない（秒）</summary>
	private const float TAP_TIME = 0.5f;

	private TownCtrlState mState = new TownCtrlState();
	private Vector2 mDownPos;
	private float mTchTime;
	private bool mMoved;

	public bool IsStop { get; set; }

	public TownCtrlState GetState()
	{
		return mState;
	}

	private void OnDisable()
	{
		mState.Clear();
	}

	private void Update()
	{
		int count = 0;
		Vector2 p0 = Vector2.zero;
		Vector2 p1 = Vector2.zero;
		if (!IsStop)
		{
			if (Input.touchCount > 0)
			{
				count = Input.touchCount >= 2 ? 2 : 1;
				p0 = Input.GetTouch(0).position;
				if (count == 2) { p1 = Input.GetTouch(1).position; }
			}
			else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				count = 1;
				p0 = Input.mousePosition;
			}
		}
		UpdateState(count, p0, p1, Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled : Input.GetMouseButtonUp(0));
	}

	/// <summary>
	/// One frame of input: count fingers (0, 1 or 2) at p0 and p1; released is true on the frame the
	/// single finger leaves.
	/// </summary>
	private void UpdateState(int count, Vector2 p0, Vector2 p1, bool released)
	{
		TownCtrlState s = mState;
		bool wasTch = s.isTch && !s.isUp;
		bool wasPnch = s.isPnch;
		s.oldOrig[0] = s.posOrig[0];
		s.oldOrig[1] = s.posOrig[1];
		s.isDown = false;
		s.isUp = false;
		s.isTap = false;

		if (count == 2)
		{
			s.posOrig[0] = p0;
			s.posOrig[1] = p1;
			s.isTch = false;
			if (!wasPnch)
			{
				s.isDown = true;
				s.pnchStartOrig[0] = p0;
				s.pnchStartOrig[1] = p1;
				s.oldOrig[0] = p0;
				s.oldOrig[1] = p1;
			}
			s.isPnch = true;
			float startLen = (s.pnchStartOrig[0] - s.pnchStartOrig[1]).magnitude;
			s.pnchStreach = startLen > 0f ? (p0 - p1).magnitude / startLen : 1.0f;
			// ピンチの後はタップにしない
			mMoved = true;
			return;
		}
		s.isPnch = false;
		s.pnchStreach = 1.0f;

		if (count == 1)
		{
			s.posOrig[0] = p0;
			if (!wasTch)
			{
				s.isDown = true;
				s.oldOrig[0] = p0;
				mDownPos = p0;
				mTchTime = 0f;
				mMoved = wasPnch;
			}
			s.isTch = true;
			mTchTime += Time.deltaTime;
			if ((p0 - mDownPos).magnitude > Mathf.Min(Screen.width, Screen.height) * TAP_MOVE_RATE)
			{
				mMoved = true;
			}
			if (released)
			{
				s.isUp = true;
				s.isTap = !mMoved && mTchTime <= TAP_TIME;
			}
			return;
		}
		s.isTch = false;
	}
}
