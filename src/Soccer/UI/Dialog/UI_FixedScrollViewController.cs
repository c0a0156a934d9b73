/*
 * Snaps a ScrollRect's content to multiples of FixedSize along y. A drag hands control to the
 * ScrollRect. On release, the nearest index goes through SetIdx, and Update eases the content
 * there each frame until it snaps and reports.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 固定幅スクロール. A vertical list whose entries are FixedSize apart: after a drag the content
	/// settles on the nearest entry, and onFinishScroll is called once it stands still.
	/// </summary>
	public class UI_FixedScrollViewController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		[SerializeField]
		private float mFixedSize = 100f;
		[SerializeField]
		private float mMoveRate = 0.2f;

		public Action onFinishScroll;

		private ScrollRect mScrollRect;
		private int mIdx;
		private bool mIsDrag;
		private bool mIsMove;

		public float FixedSize { get { return mFixedSize; } }

		public int Idx { get { return mIdx; } }

		private RectTransform Content
		{
			get
			{
				if (mScrollRect == null) { mScrollRect = GetComponent<ScrollRect>(); }
				return mScrollRect.content;
			}
		}

		public void SetIdx(int idx)
		{
			// Clamps to the children that exist: with 5 children, 7 becomes 4 and -1 becomes 0.
			// With no children the index is 0.
			mIdx = Mathf.Max(0, Mathf.Min(idx, Content.childCount - 1));
			mIsMove = true;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			mIsDrag = true;
			mIsMove = false;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			mIsDrag = false;
			// For example, y 260 with size 100 gives 2.6, which rounds to index 3.
			SetIdx(Mathf.RoundToInt(Mathf.Abs(Content.anchoredPosition.y) / mFixedSize));
		}

		private void Update()
		{
			if (mIsDrag || !mIsMove)
			{
				return;
			}
			// Zeroing the velocity stops the ScrollRect's inertia from pulling against the glide.
			if (mScrollRect != null) { mScrollRect.velocity = Vector2.zero; }
			Vector2 pos = Content.anchoredPosition;
			float target = mFixedSize * mIdx;
			// Covers mMoveRate of the remaining gap each frame, so the step shrinks as the target
			// gets close.
			pos.y = Mathf.Lerp(pos.y, target, mMoveRate);
			if (Mathf.Abs(pos.y - target) < 0.5f)
			{
				pos.y = target;
				mIsMove = false;
			}
			Content.anchoredPosition = pos;
			// Runs only on the frame the content settles, because later frames return early once
			// mIsMove is false.
			if (!mIsMove && onFinishScroll != null)
			{
				onFinishScroll();
			}
		}
	}
}
