/*
 * Gives each API controller subclass one shared instance and a way to post forms to
 * "ajax/{controller}/{action}" URLs. Post adds check and version fields to the form, may show a
 * loading indicator, sends through NetworkManager, then applies the returned model and hides the
 * indicator. It then runs the app-update prompt and the server's popups in sequence before
 * choosing a branch on the error code. Success can wait for asset bundle version info, custom
 * errors go to a dialog and the caller's handler, and other errors offer a retry or a move to the
 * fatal scene or an app quit. SimplePost skips the indicator, prompts and dialogs and only calls
 * the callbacks.
 */
using System;
using System.Collections.Generic;
using Soccer.Network;
using UnityEngine;

/// <summary>
/// APIリクエストの基本機能をまとめる
/// </summary>
namespace Soccer.Common
{
	/// <summary>
	/// The self-referencing constraint with new() lets the base class build the concrete subclass
	/// itself; static fields exist once per constructed generic type, so each T gets its own
	/// instance.
	/// </summary>
	public abstract class AjaxController<T> where T : AjaxController<T>, new()
	{
		#region define members
		/// <summary>
		/// Supplies the segment placed between "ajax/" and the action name in every URL this class
		/// builds.
		/// </summary>
		protected abstract string GetControllerName();
		#endregion define members

		#region constructor/destructor
		protected AjaxController()
		{
		}
		#endregion constructor/destructor

		#region static function
		/// <summary>
		/// Minimum gap, in days of the year, between two recommended-update prompts.
		/// </summary>
		private const int SPAN_RECOMMEND_UPDATE_DAY = 5;
		private static T m_instance = new T();
		public static T I
		{
			get
			{
				return m_instance;
			}
		}
		public static T GetInstance()
		{
			return m_instance;
		}
		public string GetURL(string actionName)
		{
			return GetURL(actionName, null);
		}
		/// <summary>
		/// Example: controller "user", action "get", parameters {id: "5"} gives
		/// "ajax/user/get/id/5". A pair whose key or value contains "/" is dropped whole, so it
		/// cannot add extra path segments; pairs follow dictionary enumeration order.
		/// </summary>
		protected string GetURL(string actionName, Dictionary<string, string> parameters)
		{
			string url = string.Format("ajax/{0}/{1}", this.GetControllerName(), actionName);
			if (parameters != null)
			{
				List<string> parameter = new List<string>();
				parameter.Add(url);
				foreach (KeyValuePair<string, string> p in parameters)
				{
					if (p.Key.IndexOf("/") != -1 || p.Value.IndexOf("/") != -1)
					{
						continue;
					}
					parameter.Add(p.Key);
					parameter.Add(p.Value);
				}
				url = string.Join("/", parameter.ToArray());
			}
			return url;
		}
		/// <summary>
		/// Post 通信用
		/// </summary>
		/// <param name="actionName">アクション名</param>
		/// <param name="loadingType">Loadingの種類</param>
		/// <param name="success">通信でエラーが発生しない場合のみ呼ばれます</param>
		/// <param name="error">通信でエラーが発生した場合のみ呼ばれます.</param>
		/// <param name="complete">エラーの有無に関わらず最後に呼ばれます</param>
		public void Post<K>(string actionName, LoadingType loadingType, Action<K> success = null, Action<Error> error = null, Action<K> complete = null) where K : BaseModel, new()
		{
			// The empty form still receives the _ck and version fields added by the full overload.
			this.Post<K>(actionName, new WWWForm(), loadingType, success, error, complete);
		}
		public void Post<K>(string actionName,
		                    Dictionary<string, string> parameters,
		                    LoadingType loadingType,
		                    Action<K> success = null,
		                    Action<Error> error = null,
		                    Action<K> complete = null)
			where K : BaseModel, new()
		{
			WWWForm wwwForm = new WWWForm();
			if (parameters != null)
			{
				foreach (KeyValuePair<string, string> p in parameters)
				{
					wwwForm.AddField(p.Key, p.Value);
				}
			}
			this.Post<K>(actionName, wwwForm, loadingType, success, error, complete);
		}
		/// <summary>
		/// The captured copies of the arguments are what the nested response callbacks and the
		/// retry repost use.
		/// </summary>
		public void Post<K>(string actionName,
		                    WWWForm wwwForm,
		                    LoadingType loadingType,
		                    Action<K> success = null,
		                    Action<Error> error = null,
		                    Action<K> complete = null)
			where K : BaseModel, new()
		{
			
			Action<Error> _error = error;
			string _actionName = actionName;
			Action<K> _success = success;
			WWWForm _wwwForm = wwwForm;
			LoadingType _loadingType = loadingType;
			Action<K> _complete = complete;

			bool nowShowLoadings = false;
			//Loading表示
			if (Singleton<UIManager>.IsValid() && _loadingType != LoadingType.None)
			{
				// The flag records that this call showed the indicator, so the response hides it
				// only in that case.
				Singleton<UIManager>.I.ShowDisplayLoading(false);
				nowShowLoadings = true;
			}
			//通信エラー
			Action<Error> errorWrap = delegate (Error e)
			{
				// Errors flagged as warning-nothing-do skip the dialog but still reach the
				// caller's error handler.
				if (!e.IsCustomWarningNothingDo())
				{
					Singleton<UIManager>.I.UIDialog.Show(e);
				}
				if (_error != null)
					_error(e);
			};
			//Ckeckコード送信
			_wwwForm.AddField("_ck", UnityEngine.Random.Range(1, 1000000));
			//サウンドデータ
			_wwwForm.AddField("_soundSourceSettingVersion", Singleton<DataManager>.I.LoadSoundSourceSettingVersion());
			_wwwForm.AddField("_uniformVersion", Singleton<DataManager>.I.LoadUniformVersion());
			_wwwForm.AddField("_townMasterVersion", Singleton<DataManager>.I.LoadTownMasterVersion());
			
			Singleton<NetworkManager>.I.RequestForm<K>(GetURL(_actionName), _wwwForm, delegate(K model)
			{
				//モデルのデータをテーブルに適用
				if (model != null)
				{
					// Applying the model before any callback lets handlers read tables that
					// already hold the response data.
					model.Apply();
				}
				//URL記述
				model.url = GetURL(_actionName);
				//Loading消し
				if (nowShowLoadings)
				{
					// Hidden before the update prompt and popups so those dialogs are not covered
					// by the indicator.
					Singleton<UIManager>.I.HideDisplayLoading();
				}
				//アップデートアプリ
				CheckAndShowUpdateApp(model.updateApp, delegate ()
				{
					//PopUPを表示.
					CheckAndShowPopupList(model.popups, 0, delegate ()
					{
						//エラーがなければ処理
						if (model.error.Code == ErrorCode.NONE)
						{
							//WebView表示でなければ処理
							if (!model.IsShowWebView())
							{
								//成功コールバックの前に実行しないとNNで見られているテーブル情報が古くなってしまう
								Action<K> successCallbackModify = delegate (K modifyModel)
								{
									//成功コールバック
									if (_success != null)
									{
										_success(modifyModel);
									}
								};

								// The user hash is stored with the current token and the token is
								// passed to the native cookie layer before success runs in either
								// branch below.
								if (!string.IsNullOrEmpty(model.userHash))
								{
									Singleton<DataManager>.I.SetAccountToken(Singleton<DataManager>.I.Account.Token, model.userHash);
									NetworkNative.setCookieToken(Singleton<DataManager>.I.Account.Token);
								}
								//URL記述の後にバンドル情報を取得する必要がある
								if (model.abv != null)
								{
									// When bundle version info is present, success waits for this
									// update to report back, so the complete callback further down
									// may run before success.
									Singleton<AssetBundleManager>.I.UpdateVersionInfoJSON(model, delegate ()
									{
										successCallbackModify(model);
									});
								}
								else
								{
									successCallbackModify(model);
								}

								// The review prompt is checked after success dispatch whenever the
								// review count is positive.
								if (model.review > 0)
								{
									Soccer.UI.Dialog.UI_ReviewNaviDialog.CheckAndShowDialog(null);
								}
							}
						}
						//カスタムエラー
						else if (model.error.IsCustomError() || model.error.IsCustomWarning())
						{
							// Custom errors and warnings go through errorWrap: a dialog unless
							// suppressed, then the caller's handler.
							errorWrap(model.error);
						}
						//エラー
						else
						{
							// Yes reposts the same form object, whose repost gets another _ck and
							// version fields, with errorWrap as the error handler; complete below
							// runs as soon as this dialog opens, before the user picks.
							Singleton<UIManager>.I.UIDialog.ShowYesNo(model.error, () =>
							{
								Post<K>(_actionName, _wwwForm, _loadingType, _success, errorWrap, _complete);
							}, () =>
							{
								// No quits the app only on the title scene with no network;
								// otherwise any pending scene change is cancelled and the fatal
								// scene is loaded.
								if (Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.Title && model.error.IsNotConnectedNetwork())
								{
									Singleton<UIManager>.I.UIDialog.Show(Lang.COMMON_APPLICATION_QUIT, delegate ()
									{
										Native.applicationForceQuit();
									});
								}
								else
								{
									Singleton<SceneManager>.I.CancelChangeScene();
									Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Fatal, false, false);
								}
							});
						}
						//コンプリートコールバック.
						if (_complete != null)
						{
							// Runs on every branch, including a WebView response where success is
							// never called.
							_complete(model);
						}
					});
				});
			});
		}
		/// <summary>
		/// Loading表示やダイアログ表示を行わない Post 通信用
		/// </summary>
		public void SimplePost<K>(string actionName,
		                          WWWForm wwwForm,
		                          Action<K> success = null,
		                          Action<Error> error = null,
		                          Action<K> complete = null)
			where K : BaseModel, new()
		{
			Singleton<NetworkManager>.I.RequestForm<K>(GetURL(actionName), wwwForm, delegate(K model)
			{
				//モデルのデータをテーブルに適用
				if (model != null)
				{
					// No loading indicator, update prompt, popups or dialogs here: success on
					// ErrorCode.NONE, error otherwise, then complete.
					model.Apply();
				}
				//URL記述
				model.url = GetURL(actionName);
				if (model.error.Code == ErrorCode.NONE)
				{
					if (success != null)
					{
						success(model);
					}
				}
				else if (error != null)
				{
					error(model.error);
				}
				if (complete != null)
				{
					complete(model);
				}
			});
		}
		/// <summary>
		/// アプリバージョンアップの処理
		/// バージョンアップ後はデータの齟齬が発生する可能性が高い為、適応させていない
		/// </summary>
		/// <param name="updateApp">Update app.</param>
		private void CheckAndShowUpdateApp(UpdateAppModel.Param updateApp, Action callback)
		{
			// No update info means the pipeline continues at once.
			if (updateApp == null)
			{
				Util.Action.Call(callback);
				return;
			}
			switch (updateApp.ViewType)
			{
			// OK and unknown view types show a single-button dialog that opens the store; callback
			// is not invoked on this path, so popups and result handling do not run.
			case UpdateAppModel.ViewType.OK:
			default:
				switch (updateApp.StatusType)
				{
				default:
					Singleton<UIManager>.I.UIDialog.Show(updateApp.Message, ()=>
					{
						GoMarket(updateApp);
					});
					break;
				}
				break;
			case UpdateAppModel.ViewType.YesNo:
				switch (updateApp.StatusType)
				{
				// Force and unknown statuses: Yes opens the store, No opens NoURL; neither
				// continues the pipeline.
				case UpdateAppModel.StatusType.Force:
				default:
					Singleton<UIManager>.I.UIDialog.ShowYesNo(updateApp.Message, ()=>
					{
						GoMarket(updateApp);
					}, () =>
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(updateApp.NoURL);
					});
					break;
				case UpdateAppModel.StatusType.Recommend:
					// DayOfYear runs 1 to 366. Last 100, now 106: upDay 6 ≥ 5, so the prompt
					// shows; now 103: upDay 3, so it is skipped. Across a year end, last 363, now
					// 2: upDay is -361 and 2 < 5, so it shows.
					int newDay = DateTime.Now.DayOfYear;
					int upDay = newDay - Singleton<DataManager>.I.Common.LastRecommendUpdateDay;
					//年明けの補正
					if(upDay >= SPAN_RECOMMEND_UPDATE_DAY || (upDay < 0 && newDay > 0 && newDay < SPAN_RECOMMEND_UPDATE_DAY))
					{
						// The day is saved before the dialog appears, so the next prompt waits a
						// full span whatever the user answers.
						Singleton<DataManager>.I.Common.LastRecommendUpdateDay = newDay;
						Singleton<DataManager>.I.SaveApplicationData();
						Singleton<UIManager>.I.UIDialog.ShowYesNo(updateApp.Message, ()=>
						{
							GoMarket(updateApp);
						}, () =>
						{
							if (string.IsNullOrEmpty(updateApp.NoURL))
							{
								Util.Action.Call(callback);
							}
							else
							{
								Singleton<ApplicationManager>.I.OnUrlHandling(updateApp.NoURL);
							}
						});
					}
					else
					{
						// Inside the span the prompt is skipped: the pipeline continues, or NoURL
						// is opened when one is set.
						if (string.IsNullOrEmpty(updateApp.NoURL))
						{
							Util.Action.Call(callback);
						}
						else
						{
							Singleton<ApplicationManager>.I.OnUrlHandling(updateApp.NoURL);
						}
					}
					break;
				}
				break;
			}
		}

		private static void GoMarket(UpdateAppModel.Param updateApp)
		{
			// Hands off to a native call that opens the store page.
			NetworkNative.GoGooglePlayMyself();
		}

		/// <summary>
		/// ポップアップ表示
		/// </summary>
		private void CheckAndShowPopupList(List<PopupModel.Param> popupList, int index, Action callback)
		{
			// Recursion ends when the list is null or index has passed the end, and only then does
			// the pipeline continue.
			if (popupList == null || popupList.Count <= index)
			{
				Util.Action.Call(callback);
				return;
			}

			var popup = popupList[index];
			//ポップアップ表示
			var dialog = Singleton<UIManager>.I.CreateDialog<Soccer.UI.Dialog.UI_PopupDialog>(new ResourceInfo("UI/Dialog/UI_PopupDialog"), true);
			// An empty YesURL advances to the next popup. Otherwise the URL is split on ':', e.g.
			// "scene:Home" gives ["scene", "Home"]; a "browser" URL with at least three parts or
			// any "scene" URL is handled. In both cases the chain stops, so later popups and
			// callback do not run.
			Action yesCallback = delegate ()
			{
				if (popup.YesURL == string.Empty)
				{
					CheckAndShowPopupList(popupList, index + 1, callback);
				}
				else
				{
					string[] urlParameters = popup.YesURL.Split(':');
					//YesURLがブラウザ
					if (urlParameters[0] == "browser" && urlParameters.Length >= 3)
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.YesURL);
					}
					//シーン切り替え
					else if (urlParameters[0] == "scene")
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.YesURL);
					}
				}
			};
			// Same rules as the yes button, applied to NoURL.
			Action noCallback = delegate ()
			{
				if (popup.NoURL == string.Empty)
				{
					CheckAndShowPopupList(popupList, index + 1, callback);
				}
				else
				{
					string[] urlParameters = popup.NoURL.Split(':');
					//NoURLがブラウザ
					if (urlParameters[0] == "browser" && urlParameters.Length >= 3)
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.NoURL);
					}
					//シーン切り替え
					else if (urlParameters[0] == "scene")
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.NoURL);
					}
				}
			};
			// The OK button follows YesURL, the same as the yes button.
			Action okCallback = delegate ()
			{
				if (popup.YesURL == string.Empty)
				{
					CheckAndShowPopupList(popupList, index + 1, callback);
				}
				else
				{
					string[] urlParameters = popup.YesURL.Split(':');
					//YesURLがブラウザ
					if (urlParameters[0] == "browser" && urlParameters.Length >= 3)
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.YesURL);
					}
					//シーン切り替え
					else if (urlParameters[0] == "scene")
					{
						Singleton<ApplicationManager>.I.OnUrlHandling(popup.YesURL);
					}
				}
			};
			dialog.Show(popup,
			            yesCallback,
			            noCallback,
			            okCallback,
			            null);
		}
		/// <summary>
		/// YesNoのURLをハンドリングする.
		/// </summary>
		/// <param name="url">URL.</param>
		private void OnPopupURLHanding(string url, Action callback)
		{
			if (string.IsNullOrEmpty(url))
			{
				Util.Action.Call(callback);
				return;
			}
		}

		/// <summary>
		/// Colours the text cyan for log output.
		/// </summary>
		protected static string AddColorToLog(string log)
		{
			return Util.Log.AddColorToLog(log, "cyan");
		}
		#endregion static function
	}
}
