using UnityEngine;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 矢印などのループ揺れ. While on, the object swings by mOffset from where it stood and back once
	/// every mTime seconds; off puts it back.
	/// </summary>
	public class UI_TweenLoop : MonoBehaviour
	{
		[SerializeField]
		private Vector3 mOffset = new Vector3(10f, 0f, 0f);
		[SerializeField]
		private float mTime = 1.0f;

		private bool mIsTween = true;
		private bool mHasBase;
		private Vector3 mBasePos;
		private float mTimer;

		public void SetTween(bool isTween)
		{
			if (!isTween && mHasBase)
			{
				transform.localPosition = mBasePos;
			}
			mIsTween = isTween;
			mTimer = 0f;
		}

		void Update()
		{
			if (!mHasBase)
			{
				mBasePos = transform.localPosition;
				mHasBase = true;
			}
			if (!mIsTween)
			{
				return;
			}
			mTimer += Time.deltaTime;
			transform.localPosition = mBasePos + mOffset * Mathf.PingPong(mTimer * 2f / mTime, 1f);
		}
	}
}
