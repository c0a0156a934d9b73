using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// Erro catch 管理クラス
	/// </summary>
	public class ErrorCatchManager : Singleton<ErrorCatchManager>
	{
		private bool sendLog = true;
		private Dictionary<string, bool> m_SendStackTraceMap = new Dictionary<string, bool>();

		private Dictionary<string, bool> m_SendNoticeMap = new Dictionary<string, bool>();

		void OnEnable()
		{
			Application.logMessageReceived += HandleLog;
		}

		void OnDisable()
		{
			Application.logMessageReceived -= HandleLog;
		}

		public void HandleLog(string condition, string stackTrace, LogType type)
		{
			if (!this.sendLog)
			{
				return;
			}

			if (type != LogType.Exception)
			{
				return;
			}

			WWWForm form = new WWWForm();
			form.AddField("scene", Singleton<SceneManager>.I.CurrentScene.ToString());
			form.AddField("condition", condition);
			form.AddField("stackTrace", stackTrace);
			string tempOs = "Other";
#if UNITY_IOS
		tempOs = "iOS";
#else
			tempOs = "Android";
#endif
			form.AddField("os", tempOs);

			if (!Singleton<DataManager>.I.Account.IsRegistered() ||
				(Singleton<ApplicationManager>.IsValid() && Singleton<ApplicationManager>.I.IsSendError))
			{
				if (m_SendStackTraceMap.ContainsKey(stackTrace))
				{
					return;
				}
				m_SendStackTraceMap[stackTrace] = true;
				AjaxErrorCatchController.CatchUnityError.Action(form);
			}
			else
			{
				ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(new System.Action<UserModel.Param>(model =>
				{
					bool isSendError = false;
					if (model != null && model != null && model != null)
					{
						isSendError |= model.IsSendError;
					}
					if (isSendError)
					{
						if (m_SendStackTraceMap.ContainsKey(stackTrace))
						{
							return;
						}
						m_SendStackTraceMap[stackTrace] = true;
						AjaxErrorCatchController.CatchUnityError.Action(form);
					}
				}), false);
			}
		}

		public void Notice(string type, string log)
		{
			CheckSendError(isSendError =>
			{
				if (!isSendError)
				{
					return;
				}
				var key = string.Format("{0}:{1}", type, log);
				if (m_SendNoticeMap.ContainsKey(key))
				{
					return;
				}
				m_SendNoticeMap[key] = true;
				AjaxErrorCatchController.CatchUnityNotice.Action(type, log);
			});
		}

		private void CheckSendError(System.Action<bool> callback)
		{
			if (!this.sendLog)
			{
				callback(false);
				return;
			}
			if (Singleton<ApplicationManager>.IsValid() && Singleton<ApplicationManager>.I.IsSendError)
			{
				callback(true);
				return;
			}

			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(new System.Action<UserModel.Param>(model =>
			{
				bool isSendError = false;
				if (model != null && model != null && model != null)
				{
					isSendError = model.IsSendError;
				}
				callback(isSendError);
			}), false);
		}
	}
}
