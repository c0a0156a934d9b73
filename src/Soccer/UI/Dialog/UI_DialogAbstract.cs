/*
 * Base class for dialogs. On Awake it hands its Canvas, if it has one, to the camera manager along
 * with the isSystem flag, and it declares Open and Close for subclasses. It also holds a request
 * lock flag that subclasses read and write around server calls, and a default back button that
 * calls Close. Its animation hooks only toggle the object's active state and call the completion
 * callback at once.
 */
using System;
using UnityEngine;
using Soccer.UI.Common;


namespace Soccer.UI.Dialog
{
	public abstract class UI_DialogAbstract : MonoBehaviour
	{
		private bool m_HttpRequestLock;
		[SerializeField]
		private bool isSystem;
		[SerializeField]
		private bool isSystemBackable;

		private enum WaitType
		{
			None = 0,
			Open,
			OpenIgnoreTimeScale,
			Close,
			CloseIgnoreTimeScale,
		}

		public bool HttpRequestLock
		{
			get{ return m_HttpRequestLock; }
			set{ m_HttpRequestLock = value; }
		}
			

		public bool IsSystemBackable
		{
			get{ return isSystemBackable; }
		}

		protected virtual void Awake()
		{
			ChangeRenderModeCamera();
		}
		
		protected virtual void SetIsSystem(bool isSystem)
		{
			this.isSystem = isSystem;
			ChangeRenderModeCamera();
		}

		private void ChangeRenderModeCamera()
		{
			Canvas canvas = GetComponent<Canvas>();
			if(canvas != null)
			{
				// The isSystem flag chooses the render camera. SetIsSystem calls this again so
				// that a changed flag takes effect.
				UI_CameraManager.I.ChangeRenderModeCamera(GetComponent<Canvas>(), isSystem);
			}
		}

		protected virtual void OnDestroy()
		{
			this.DestroyAndSetNull();
		}

		public virtual void ForceClose()
		{
			Close();
		}

		public virtual bool IsShowBackButton()
		{
			return true;
		}

		public virtual void OnBackButton()
		{
			// An override of IsShowBackButton that returns false makes the back button do nothing.
			if(IsShowBackButton()){
				Close();
			}
		}


		public abstract void Open();

		public abstract void Close();

		protected virtual void OpenWithAnimation(Action onComplete, bool isForce = false)
		{
			OpenWithAnimation(null, onComplete, isForce);
		}

		protected virtual void OpenWithAnimation(Action onStart, Action onComplete, bool isForce = false)
		{
			this.gameObject.SetActive(true);
			// onComplete is invoked without a null check, so callers of the open hooks must pass
			// one.
			onComplete();
		}

		protected virtual void CloseWithAnimation(Action onComplete)
		{
			CloseWithAnimation(null, onComplete, false);
		}

		protected virtual void CloseWithAnimation(Action onComplete, bool isForce)
		{
			CloseWithAnimation(null, onComplete, isForce);
		}

		protected virtual void CloseWithAnimation(Action onStart, Action onComplete)
		{
			CloseWithAnimation(onStart, onComplete, false);
		}

		protected virtual void CloseWithAnimation(Action onStart, Action onComplete, bool isForce)
		{
			// Closing only deactivates the object, and the null check makes onComplete optional
			// here.
			this.gameObject.SetActive(false);

			if (onComplete != null)
			{
				onComplete();
			}
		}
	}

}
