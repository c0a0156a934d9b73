using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ボタン長押し. Holding the pointer down for mLongPressTime seconds calls onLongClick once with
	/// this object. With mIsDisableOnPointerExit, leaving the button cancels the press.
	/// </summary>
	public class UI_ButtonLongPressHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		[SerializeField]
		private float mLongPressTime = 0.5f;

		public bool mIsDisableOnPointerExit = false;

		public Action<GameObject> onLongClick;

		private bool mIsPress;
		private float mTimer;

		public void OnPointerDown(PointerEventData eventData)
		{
			mIsPress = true;
			mTimer = 0f;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			mIsPress = false;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (mIsDisableOnPointerExit)
			{
				mIsPress = false;
			}
		}

		private void Update()
		{
			if (!mIsPress)
			{
				return;
			}
			mTimer += Time.unscaledDeltaTime;
			if (mTimer >= mLongPressTime)
			{
				// 一回の押下で一度だけ
				mIsPress = false;
				if (onLongClick != null)
				{
					onLongClick(gameObject);
				}
			}
		}
	}
}
