using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// スワイプ検出. A horizontal drag longer than mSwipeLength calls onSwipe once when it ends;
	/// is_left is true when the finger moved to the right (the page on the left is wanted).
	/// </summary>
	public class UI_SwipeController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField]
		private float mSwipeLength = 80f;

		public Action<bool> onSwipe;

		private Vector2 mBeginPos;
		private bool mIsDrag;

		public void OnBeginDrag(PointerEventData eventData)
		{
			mBeginPos = eventData.position;
			mIsDrag = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (!mIsDrag)
			{
				return;
			}
			mIsDrag = false;
			float dx = eventData.position.x - mBeginPos.x;
			if (Mathf.Abs(dx) < mSwipeLength || Mathf.Abs(dx) < Mathf.Abs(eventData.position.y - mBeginPos.y))
			{
				return;
			}
			if (onSwipe != null)
			{
				onSwipe(dx > 0f);
			}
		}
	}
}
