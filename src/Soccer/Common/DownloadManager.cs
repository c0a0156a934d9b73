/*
 * Runs HTTP GET downloads through one shared instance and tracks the requests in flight. A request
 * first checks that the network manager exists and the device is reachable, then sends with
 * version, user-agent and cookie headers. Its completion handler classifies the outcome, resends
 * once on a connection timeout, and either calls the success callbacks or routes the error into a
 * single retry dialog. Failures that arrive while the dialog is open are queued and resent
 * together on yes. Choosing no, or failing too often, leaves for the title or fatal scene until
 * Clean resets the state.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using BestHTTP;

	/// <summary>
	/// ダウンロードマネージャ
	/// </summary>
	public sealed class DownloadManager
	{
		// ダウンロードリクエストデータ
		private struct DownloadHTTPAction
		{
			/// <summary>
			/// A queued request keeps all four inputs so it can be resent later exactly as it was
			/// first issued.
			/// </summary>
			public string urlName;
			public Action<HTTPResponse> responseAction;
			public Action<byte[]> fileAction;
			public Action<Network.Error> errorAction;

			public DownloadHTTPAction(string urlName, Action<HTTPResponse> responseAction, Action<byte[]> fileAction, Action<Network.Error> errorAction)
			{
				this.urlName = urlName;
				this.responseAction = responseAction;
				this.fileAction = fileAction;
				this.errorAction = errorAction;
			}
		}

		// ダウンロード中リスト
		private List<HTTPRequest> currentDownloads = new List<HTTPRequest>();
		// 途中で排除されたダウンロードリスト
		private readonly List<DownloadHTTPAction> remainingDownloads = new List<DownloadHTTPAction>();

		/// <summary>
		/// True while a retry dialog is shown; errors that arrive meanwhile go to
		/// remainingDownloads instead of opening a second dialog.
		/// </summary>
		private bool errorDialogOpen = false;
		// errorが重複してしまうため、完全に、フラグを解除する前に、リトライをしないように。
		private bool returnToTitle;

		/// <summary>
		/// Counts the retries the user has accepted since the last success or cancel; once it
		/// reaches three, the next error skips the dialog.
		/// </summary>
		private int retryCount;

		// シングルトンインスタンス
		private static readonly DownloadManager instance = new DownloadManager();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private DownloadManager()
		{
		}

		/// <summary>
		/// シングルトンインスタンスを取得します。
		/// </summary>
		/// <value>シングルトンインスタンスを取得します。</value>
		public static DownloadManager I
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// 単一ファイルのダウンロード
		/// </summary>
		public void DownloadSingleFile(string url, Action<byte[]> onSuccess, Action<Network.Error> onError)
		{
			// Wraps the response handler so that a response without data is reported as
			// AssetNotFound instead of being passed on; onComplete is left null.
			PerformDownloadRequest(
			  url,
			  (downloadedData) =>
			  {
				  if (downloadedData != null && downloadedData.Data != null)
				  {
					  onSuccess(downloadedData.Data);
				  }
				  else
				  {
					  onError(Network.Error.AssetNotFound);
				  }
			  },
			  onError);
		}

		/// <summary>
		/// ダウンロードのリクエストを行います。<see cref="DownloadManager"/>で中で使っているものです。
		/// </summary>
		private void PerformDownloadRequest(DownloadHTTPAction downloadItem)
		{
			PerformDownloadRequest(
			  downloadItem.urlName,
			  downloadItem.responseAction,
			  downloadItem.errorAction,
			  downloadItem.fileAction);
		}

		/// <summary>
		/// ダウンロードのリクエストを行います。<see cref="DownloadManager"/>で中で使っているものです。
		/// </summary>
		/// <param name="url">ダウンロード対象URL。</param>
		/// <param name="onSuccess">ダウンロード成功アクション。
		/// <para>成功した<see cref="HTTPResponse"/>オブジェクトが渡される。</para>
		/// <para>使う場合は、onCompleteと併用しないように注意。</para>
		/// </param>
		/// <param name="onError">ダウンロード失敗アクション。
		/// <para>失敗した<see cref="Network.Error"/>による理由が渡される。</para>
		/// </param>
		/// <param name="onComplete">ダウンロード完了アクション。
		/// <para>完了した(エラー以外の)データ(byte[])が渡される。</para>
		/// <para>使う場合は、onSuccessと併用しないように注意。</para>
		/// </param>
		private void PerformDownloadRequest(string url, Action<HTTPResponse> onSuccess, Action<Network.Error> onError, Action<byte[]> onComplete = null)
		{
			// ネットワークが存在しない
			if (!Singleton<NetworkManager>.IsValid())
			{
				this.ShowNetworkErrorDialog(url, Network.Error.Unknown, onSuccess, onError, onComplete);
				return;
			}

			// ネットワークに接続されていない。
			if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
			{
				this.ShowNetworkErrorDialog(url, Network.Error.NotReachable, onSuccess, onError, onComplete);
				return;
			}

			// Captured per request, so each request gets at most one silent resend after a
			// connection timeout before it is treated as unreachable.
			var isRetry = false;
			HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, (req, resp) =>
			{
				var error = Network.Error.None;

				if (req.Response == null ||
					req.State != HTTPRequestStates.Finished ||
					req.Exception != null)
				{
					switch (req.State)
					{
						// コネクションタイムアウトの場合は、再度、リクエスト投げる
						case HTTPRequestStates.ConnectionTimedOut:
							if (!isRetry)
							{
								isRetry = true;
								// Returning here skips disposal and removal, so the same request
								// stays in currentDownloads while it is resent.
								req.Send();
								return;
							}

							error = Network.Error.NotReachable;
							break;

						case HTTPRequestStates.TimedOut:
							error = Network.Error.TimeOut;
							break;

						// AssetLoadCancelは、Abortが呼ばれた時。もはやリトライさせる訳にはいかない。。
						case HTTPRequestStates.Aborted:
							error = Network.Error.AssetLoadCancel;
							break;

						case HTTPRequestStates.Error:
						default:
							int errorCode = 0;
							// Assumes the exception message starts with a three-digit status; for
							// example "404 ..." yields error 300404. A missing exception or a message
							// shorter than three characters is treated as DetectAssetHttpError.
							if (req.Exception != null && req.Exception.Message != null && req.Exception.Message.Length >= 3 &&
								int.TryParse(req.Exception.Message.Substring(0, 3), out errorCode))
							{
								error = (Network.Error)(300000 + errorCode);
							}
							else
							{
								error = Network.Error.DetectAssetHttpError;
							}
							break;
					}
				}
				else
				{
					// Any completed response resets the retry budget, even one that is later
					// treated as an HTTP error.
					this.retryCount = 0;

					// ダウンロード成功したのに、Abortした場合は、AssetLoadCancelが返却される
					if (req.State == HTTPRequestStates.Aborted)
					{
						error = Network.Error.AssetLoadCancel;
					}
					else if (onSuccess != null)
					{
						// IsSuccess is checked only when onSuccess is given; with only onComplete,
						// any finished response passes its data on.
						if (resp != null && resp.IsSuccess)
						{
							onSuccess(resp);
						}
						else
						{
							error = Network.Error.DetectAssetHttpError;
						}
					}
				}

				if (error != Network.Error.None)
				{
					// 失敗した場合は、レスポンスが返却されないので、処理が複雑にならないように、Error処理は基本的に、内部処理にして、外にリークしない。
					if (error == Network.Error.AssetLoadCancel)
					{
						// A cancel goes straight to onError with a fresh retry budget and never
						// opens the dialog.
						this.retryCount = 0;
						onError(error);
					}
					else
					{
						this.ShowNetworkErrorDialog(url, error, onSuccess, onError, onComplete);
					}
				}
				else if (onComplete != null)
				{
					onComplete(resp.Data);
				}

				// データを破棄する
				req.Dispose();
				// Every path that does not resend ends here, so a failed request is also dropped
				// from the in-flight list.
				this.currentDownloads.Remove(req);
			});

			var nativeAppver = NetworkNative.GetNativeVersionName();
			request.AddHeader("X-apv", NetworkNative.GetNativeVersionName());
			request.AddHeader("User-Agent", NetworkNative.GetDefaultUserAgent());

			var token = Singleton<DataManager>.I.Account.Token;
			var resultToken = string.Empty;
			if (!string.IsNullOrEmpty(token) && Singleton<NetworkManager>.I.IsValidToken(token))
			{
				resultToken = token;
			}
			// The token is joined without a separator: token T and version V produce "Tapv=V;". An
			// invalid or empty token leaves just "apv=V;".
			request.AddHeader("Cookie", resultToken + "apv=" + nativeAppver + ";");

			this.currentDownloads.Add(request);
			request.Send();
		}
		/// <summary>
		/// ダウンロード中にエラーが発生した場合に呼ばれます。
		/// </summary>
		/// <param name="url">ダウンロードしようとしていたURL。</param>
		/// <param name="networkError">ダウンロード処理の中で発生したエラーが通知される。</param>
		/// <param name="onSuccess">ダウンロード成功アクション。
		/// <para>成功した<see cref="HTTPResponse"/>オブジェクトが渡される。</para>
		/// <para>使う場合は、onCompleteと併用しないように注意。</para>
		/// </param>
		/// <param name="onError">ダウンロード失敗アクション。
		/// <para>失敗した<see cref="Network.Error"/>による理由が渡される。</para>
		/// </param>
		/// <param name="onComplete">ダウンロード完了アクション。
		/// <para>完了した(エラー以外の)データ(byte[])が渡される。</para>
		/// <para>使う場合は、onSuccessと併用しないように注意。</para>
		/// </param>
		private void ShowNetworkErrorDialog(string url, Network.Error networkError, Action<HTTPResponse> onSuccess, Action<Network.Error> onError, Action<byte[]> onComplete = null)
		{
			// Once a return to the title has started, further errors are dropped without calling
			// onError until Clean clears the flag.
			if (this.returnToTitle)
			{
				return;
			}

			if (networkError != Network.Error.AssetLoadCancel)
			{
				if (!this.errorDialogOpen)
				{
					this.errorDialogOpen = true;
					// Trace: three errors in a row each open the dialog, and each yes raises the
					// count to 1, 2 and 3; a fourth error then returns to the title directly.
					if (this.retryCount < 3)
					{
						Singleton<UIManager>.I.UIDialog.ShowYesNo(
							  networkError,
							  () =>
							  {
								  this.errorDialogOpen = false;
								  this.retryCount += 1;

								  // The queue is copied and cleared first because a resent request
								  // that fails at once can add itself back to remainingDownloads
								  // while this loop runs.
								  var targetList = new List<DownloadHTTPAction>(this.remainingDownloads);
								  this.remainingDownloads.Clear();
								  for (int i = 0; i < targetList.Count; i++)
								  {
									  this.PerformDownloadRequest(targetList[i]);
								  }

								  this.PerformDownloadRequest(url, onSuccess, onError, onComplete);
							  },
							  () =>
							  {
								  this.errorDialogOpen = false;
								  this.ReturnToTitle();
							  }
						  );
					}
					else
					{
						this.ReturnToTitle();
					}
				}
				else
				{
					// Only one dialog is shown at a time, so this request waits here for the
					// current dialog's yes answer.
					this.remainingDownloads.Add(new DownloadHTTPAction(url, onSuccess, onComplete, onError));
				}
			}
		}

		private void ReturnToTitle()
		{
			this.returnToTitle = true;

			if (Singleton<AssetBundleManager>.IsValid())
			{
				Singleton<AssetBundleManager>.I.StopAllDownloads();
			}

			// ダイアログ表示中にタイトルに戻った場合は、アプリを終了
			if (Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.Title)
			{
				Singleton<UIManager>.I.UIDialog.Show(
					Lang.COMMON_APPLICATION_QUIT,
					() =>
					{
						Native.applicationForceQuit();
					});
			}
			else
			{
				Singleton<SceneManager>.I.CancelChangeScene();
				Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Fatal);
			}
		}

		/// <summary>
		/// Clearing each callback before Abort keeps the completion handler from running, so it
		/// cannot resend, open a dialog or change currentDownloads during this loop.
		/// </summary>
		public void Clean()
		{
			for (int i = 0; i < this.currentDownloads.Count; i++)
			{
				this.currentDownloads[i].Callback = null;
				if (currentDownloads[i].State != HTTPRequestStates.Finished)
				{
					this.currentDownloads[i].Abort();
				}
				this.currentDownloads[i].Dispose();
			}

			this.remainingDownloads.Clear();
			this.currentDownloads.Clear();

			// Resetting the flags lets later downloads show the dialog again and use a full retry
			// budget.
			this.returnToTitle = false;
			this.errorDialogOpen = false;
			this.retryCount = 0;
		}
		/// <summary>
		/// Counts only requests in flight; requests waiting in remainingDownloads are not included.
		/// </summary>
		public bool IsLoading()
		{
			return this.currentDownloads.Count > 0;
		}

	}

} // namespace
