/*
 * Sends encrypted POST requests to the app server over BestHTTP and hands each reply to a callback
 * as a model derived from BaseModel. Request and RequestForm pass through RequestFormCoroutine,
 * which adds a version field, into RequestInternal. RequestInternal encrypts the form, sets
 * headers and cookies, then decrypts, inflates, signature-checks and deserializes the reply.
 * Failures become JSON error envelopes from CreateErrorMsg rather than exceptions. The account's
 * UserHash picks the cipher key, and its Token is both sent as a cookie and replaced from
 * Set-Cookie headers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using Soccer.Network;

namespace Soccer.Common
{
	public class NetworkManager : Singleton<NetworkManager>
	{
		#region CONST
		public const string TOKEN_KEY = "soccerpt";
		public const string COOKIE_KEY_VERSION = "apv";
		public const string COOKIE_KEY_UNIQUE_ID = "uniqueId";
		private const string COOKIE_KEY_DOMAIN = "domain";
		public const int TIME_OUT_SECONDS = 15;

		// サーバーから空の配列を受けとった場合は、アクションを設けていないのでここでラップレスポンスの処理をする
		private const string EMPTY_RECORD_RESULT = "\"result\":[]";
		/// <summary>
		/// Compared with the whole decrypted body for exact equality, while EMPTY_RECORD_RESULT is
		/// searched for as a substring anywhere in it.
		/// </summary>
		private const string EMPTY_RECORD_JSON = "{\"error\": {\"code\": 0, \"message\": \"\"},\"result\":[]}";
		#endregion

		/// <summary>
		/// Stored in m_Environment, but each host getter below has only a default branch, so every
		/// value yields the same hosts.
		/// </summary>
		public enum Environment
		{
			Local = 0,

			Production = 10,
			Stg = 31,
			Stg2 = 32,
			Stg3 = 33,
			Stg4 = 34,
			Stg5 = 35,
			Stg6 = 36,
			Stg7 = 37,
			Stg8 = 38,
			Stg9 = 39,

			StandAlone = 100,
		}

		[SerializeField] private Environment m_Environment;

		private string GetLocalHost()
		{
			return string.Empty;
		}

		private string GetLocalDomain()
		{
			return string.Empty;
		}

		/// <summary>ホスト</summary>
		public string AppHost
		{
			get
			{
				switch (m_Environment)
				{
					default:
						return "app.server.example";
				}
			}
		}

		/// <summary>ドメイ</summary>
		private string AppDomain
		{
			get
			{
				switch (m_Environment)
				{
					default:
						return AppHost;
				}			
			}
		}

		/// <summary>画像サーバー用ホスト</summary>
		public string ImgHost
		{
			get
			{
				switch (m_Environment)
				{
					default:
						return "img.server.example";
				}			
			}
		}

		/// <summary>URL</summary>
		public string AppUrl
		{
			get { return "http://" + AppHost + "/"; }
		}

		public string SecureAppUrl
		{
			get { return "https://" + AppHost + "/"; }
		}

		/// <summary>画像サーバーURL</summary>
		public string ImgUrl
		{
			get { return "http://" + ImgHost + "/"; }
		}

		/// <summary>XMLファイルをダウンロードしに行くURL</summary>
		public string BannerUrl
		{
			get { return "http://" + ImgHost; }
		}

		[SerializeField] private List<WWW> m_WWWs = new List<WWW>();

		public bool IsLoading()
		{
			return m_WWWs.Count > 0;
		}

		/// <summary>
		/// Splits the saved token on ';', skips segments without '=', and returns the URL-unescaped
		/// value of the first pair whose trimmed key is soccerpt. For example "soccerpt=a%2Bb;
		/// domain=x" yields "a+b". A missing key yields an empty string.
		/// </summary>
		public string CookieToken
		{
			get
			{
				string token = Singleton<DataManager>.I.Account.Token;
				if (string.IsNullOrEmpty(token))
				{
					return string.Empty;
				}

				string[] kvs = token.Split(';');
				for (int i = 0, l = kvs.Length; i < l; i++)
				{
					string kv = kvs[i];
					if (kv.IndexOf("=") == -1)
					{
						continue;
					}

					string[] pair = kv.Split('=');
					string key = pair[0].Trim(' ');
					string value = pair[1].Trim(' ');
					if (key == TOKEN_KEY)
					{
						return WWW.UnEscapeURL(value);
					}
				}

				return string.Empty;
			}
		}

		protected override void Init()
		{
			base.Init();
			Reset();
		}

		public void Reset()
		{
		}

		public void SetEnvironment(Environment environment)
		{
			// 有効な値であれば既存の値を実装する
			if (environment.IsDefined())
			{
				this.m_Environment = environment;
			}
		}

		public Environment GetEnvironment()
		{
			return this.m_Environment;
		}

		/// <summary>
		/// Passes only if a domain key is present and every domain value, cut at its first comma,
		/// equals AppDomain. "soccerpt=abc; domain=app.server.example,x" passes; a string with no
		/// domain key, or with another host, fails.
		/// </summary>
		public bool IsValidToken(string token)
		{
			string[] kvs = token.Split(';');
			List<string> keys = new List<string>(64);
			for (int i = 0, l = kvs.Length; i < l; i++)
			{
				string kv = kvs[i];
				if (kv.IndexOf("=") == -1)
				{
					continue;
				}

				string[] pair = kv.Split('=');
				string key = pair[0].Trim(' ');
				string value = pair[1].Trim(' ');
				if (key == NetworkManager.COOKIE_KEY_DOMAIN)
				{
					string[] values = value.Split(',');
					value = values[0];
				}

				keys.Add(key);
				if (key == NetworkManager.COOKIE_KEY_DOMAIN && value != AppDomain)
				{
					return false;
				}
			}

			if (!keys.Contains(NetworkManager.COOKIE_KEY_DOMAIN))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Encrypts the whole form, including the app and apv fields added first, into one data
		/// field. Posts it to SecureAppUrl plus path plus getParam, and ends each outcome in
		/// onCompletedRequest with either the server model or an error envelope.
		/// </summary>
		private void RequestInternal<T>(string path, WWWForm form, Action<T> onComplete, Action onFatal, string getParam)
			where T : BaseModel, new()
		{
			string url = SecureAppUrl + path + getParam;

			if (form == null)
			{
				form = new WWWForm();
			}

			form.AddField("app", "soccer");

			string apv = NetworkNative.GetNativeVersionName();
			form.AddField(COOKIE_KEY_VERSION, apv);
			string requestString = CreateEncryptedRequestString(form.data);

			string encodedBodyBase64 = "Empty";

			string resultMessage = CreateErrorMsg(Network.Error.Unknown);
			Action onCompletedRequest = () =>
			{
				// If Deserialize throws, the fresh T is kept with an Unknown error. onComplete
				// still runs from the finally block, and anything it throws is caught here and
				// turned into a call to onFatal.
				try
				{
					if (onComplete == null)
					{
						return;
					}

					T t = Activator.CreateInstance<T>();
					try
					{
						t = JSONSerializer.Deserialize<T>(resultMessage);
					}
					catch (Exception ex)
					{
						t.error = new Error();
						t.error.Code = Network.Error.Unknown;
					}
					finally
					{
						if (t.error.Code != Network.Error.Success && t.error.IsCustomWarning())
						{
						}

						onComplete(t);
					}
				}
				catch (Exception ex)
				{
					onFatal();
				}
			};

		    bool didRetry = false;
			HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, false,
				(req, resp) =>
				{
					if (req.Response == null || req.State != HTTPRequestStates.Finished || req.Exception != null ||
						resp == null)
					{
						switch (req.State)
						{
							case HTTPRequestStates.ConnectionTimedOut:
                                
                                // One resend is allowed after a connection timeout. The resend
                                // reuses this callback, so a second connection timeout falls
                                // through to NotReachable.
                                if (!didRetry) {
                                    didRetry = true;
                                    req.Send();
                                    return;
                                }
                                
								resultMessage = CreateErrorMsg(Network.Error.NotReachable);
								break;
							case HTTPRequestStates.TimedOut:
								resultMessage = CreateErrorMsg(Network.Error.TimeOut);
								break;
							case HTTPRequestStates.Error:
							case HTTPRequestStates.Aborted:
							default:
								// HTTPエラー（大体404 上記以外は想定してない この中にCloudflareを使用していることが原因とみられる524エラー(タイムアウトエラー)が含まれている
								int ex = 0;
								// Reads a status code from the first three characters of the
								// exception message and adds it to DetectAssetHttpError. A message
								// starting "404" gives DetectAssetHttpError + 404, and a
								// non-numeric prefix leaves the base value.
								if (req.Exception != null && req.Exception.Message != null && req.Exception.Message.Length >= 3 &&
									int.TryParse(req.Exception.Message.Substring(0, 3), out ex))
								{
									resultMessage = CreateErrorMsg(Network.Error.DetectAssetHttpError + ex);
								}
								else
								{
									resultMessage = CreateErrorMsg(Network.Error.DetectAssetHttpError);
								}
								break;
						}
					}
					else
					{
						// CheckHeaders runs before decryption, so a Set-Cookie token is saved even
						// if the body later fails. Each later step runs only after the previous
						// one succeeds, and each failure leaves its own envelope in resultMessage.
						encodedBodyBase64 = resp.DataAsText;
						string signature = CheckHeaders(resp.Headers);

						byte[] data = null;
						if (!Decryption(encodedBodyBase64, ref data, ref resultMessage))
						{
						}
						else if (!Unzip(data, ref resultMessage))
						{
						}
						else
						{
							encodedBodyBase64 = resultMessage;
							if (signature == null)
							{
								resultMessage = CreateErrorMsg(Network.Error.SignatureIsNull);
							}
							else
							{
								bool validRequest = true;
								bool result = true;
								try
								{
									// Verifies the inflated plain text. A thrown exception maps to
									// VerifySignatureFailed, and a false result maps to
									// InvalidSignature.
									result = Cipher.verify(resultMessage, signature);
								}
								catch (Exception ex)
								{
									validRequest = false;
								}

								if (!validRequest)
								{
                                    resultMessage = CreateErrorMsg(Network.Error.VerifySignatureFailed);

								}
								else if (!result)
								{
                                    resultMessage = CreateErrorMsg(Network.Error.InvalidSignature);
								}
								else
								{
									// A body equal to the bare empty envelope becomes an
									// EmptyRecord error. Otherwise any empty result array is
									// renamed to dummy, so the deserializer never sees an empty
									// array under result.
									if (resultMessage == EMPTY_RECORD_JSON)
									{
										resultMessage = CreateErrorMsg(Network.Error.EmptyRecord);
									}
									if (resultMessage.Contains(EMPTY_RECORD_RESULT))
									{
										resultMessage = resultMessage.Replace(EMPTY_RECORD_RESULT, "\"dummy\":[]");
									}
								}
							}
						}
					}

					// リソースの解放をしておく
					req.Dispose();
					onCompletedRequest();
				});

			request.AddHeader("X-apv", NetworkNative.GetNativeVersionName());
			request.AddHeader("User-Agent", NetworkNative.GetDefaultUserAgent());

			string token = Singleton<DataManager>.I.Account.Token;
			string tokenValue = string.Empty;
			if (!string.IsNullOrEmpty(token) && IsValidToken(token))
			{
				// A stored token is sent only if it passes IsValidToken; otherwise the Cookie
				// carries just the version pair. Saved tokens end in ';', giving e.g.
				// "soccerpt=abc; domain=h;apv=1.0;".
				tokenValue = token;
			}

			request.AddHeader("Cookie", tokenValue + COOKIE_KEY_VERSION + "=" + apv + ";");

			request.AddField("data", requestString);

			if (string.IsNullOrEmpty(path))
			{
                // An empty path never reaches the network: the InvalidURL envelope is delivered
                // synchronously, before this method returns.
                resultMessage = CreateErrorMsg(Network.Error.InvalidURL);
				onCompletedRequest();
			}
			else
			{
				request.Send();
			}
		}

		/// <summary>
		/// An enum value n becomes {"error": {"code": n, "message": ""}}, with no result field.
		/// </summary>
		private string CreateErrorMsg(Network.Error error)
		{
			return "{\"error\": {\"code\": " + (int) error + ", \"message\": \"\"}}";
		}

        // ボディのないJSONを返さないAPI用
		public void Request<T>(string path, Action<T> onComplete)
			where T : BaseModel, new()
		{
            RequestCoroutine<T>(path, onComplete, string.Empty);
		}

	    private void RequestCoroutine<T>(string path, Action<T> onComplete, string getParam)
			where T : BaseModel, new()
		{
            RequestFormCoroutine<T>(path, null, onComplete, getParam);
		}

		public void RequestForm<T>(string path, WWWForm form, Action<T> onComplete)
			where T : BaseModel, new()
		{
			RequestForm(path, form, onComplete, string.Empty);
		}

        // パラメータ付きのJSONを返すAPI用
		public void RequestForm<T>(string path, WWWForm form, Action<T> onComplete, string getParam)
			where T : BaseModel, new()
		{
			RequestFormCoroutine(path, form, onComplete, getParam);
		}

		/// <summary>
		/// Adds the client version field v and passes a no-op onFatal, so an exception from
		/// onComplete is swallowed on every public entry point.
		/// </summary>
		public void RequestFormCoroutine<T>(string path, WWWForm form, Action<T> onComplete, string getParam)
			where T : BaseModel, new()
		{
			if (form == null)
			{
				form = new WWWForm();
			}

			// クライアントのバージョン管理に利用したバージョン
			string v = "0.0.1";
			form.AddField("v", v);

			RequestInternal<T>(path, form, onComplete, () => { }, getParam);
		}

		/// <summary>
		/// Inflates a zlib-wrapped buffer (ZLIB flavor, not gzip framing) and decodes the bytes as
		/// UTF-8. Unzip catches any exception from here and reports UncompressFailed.
		/// </summary>
		public static string GzUncompress(byte[] gzEncrypted)
		{
            using (var mStream = new System.IO.MemoryStream(gzEncrypted)) {
                System.IO.Stream dStream = new BestHTTP.Decompression.Zlib.ZlibBaseStream(mStream, BestHTTP.Decompression.Zlib.CompressionMode.Decompress, BestHTTP.Decompression.Zlib.CompressionLevel.Default, BestHTTP.Decompression.Zlib.ZlibStreamFlavor.ZLIB, false);
                     
                string text;
                text = Encoding.UTF8.GetString(BestHTTP.Decompression.Zlib.ZlibBaseStream.UncompressBuffer(gzEncrypted, dStream));
                return text;
            }
		}

		/// <summary>
		/// Matches header names case-insensitively. From the first Set-Cookie value it keeps the
		/// segments containing soccerpt or domain. With at least two matches, it saves them joined
		/// by ';' with a trailing ';' as the token and passes that to the native layer;
		/// "soccerpt=abc; path=/; domain=h" becomes "soccerpt=abc; domain=h;". Returns the trimmed
		/// x-signature value, or null if that header is absent.
		/// </summary>
		private string CheckHeaders(Dictionary<string, List<string>> responseHeaders)
		{
			string signature = null;
			foreach (var pair in responseHeaders)
			{
				string key = pair.Key.ToLower();
				if (key == "set-cookie")
				{
					List<string> kvs = new List<string>(pair.Value[0].Split(';'));
					List<string> keys = new List<string>(64);
					for (int i = 0, l = kvs.Count; i < l; i++)
					{
						string data = kvs[i];
						if (data.Contains(TOKEN_KEY) || data.Contains(COOKIE_KEY_DOMAIN))
						{
							keys.Add(data);
						}
					}

					if (keys.Count >= 2)
					{
						string cookieKeyValue = string.Join(";", keys.ToArray()) + ";";
						Singleton<DataManager>.I.Account.Token = cookieKeyValue;

						// tokenを保存する
						Singleton<DataManager>.I.SaveAccountData();

                        NetworkNative.setCookieToken(Singleton<DataManager>.I.Account.Token);
					}
				}
				else if (key == "x-signature")
				{
					signature = pair.Value[0].Trim();
				}
			}

			return signature;
		}

		/// <summary>
		/// Tries the key from GetEncryptionKey first. If that fails and a user hash exists, it
		/// retries with the default key. With no user hash the default key was already tried, so it
		/// fails with DecryptFailedByDefaultKey. A null result is reported as
		/// DecryptResponceIsNull.
		/// </summary>
		private bool Decryption(string text, ref byte[] gzippedResponse, ref string resultMessage)
		{
			// 復号化の処理
			bool success = true;
			// Userハッシュがある場合はその値をキーとする。
			string key = GetEncryptionKey();
			try
			{
				gzippedResponse = Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, text);
			}
			catch (Exception ex)
			{
				success = false;
			}

			// 復号化に失敗したかつ正しいUserハッシュがあった場合はデフォルトのキーで復号化しなおす
			if (!success)
			{
				string userHash = Singleton<DataManager>.I.Account.UserHash;
				if (!string.IsNullOrEmpty(userHash))
				{
					success = true;
					try
					{
						gzippedResponse = Cipher.DecryptRJ128Byte(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128,
							text);
					}
					catch (Exception ex)
					{
						success = false;
					}

					if (!success)
					{
                        resultMessage = CreateErrorMsg(Network.Error.DecryptFailed);
						return false;
					}
				}
				else
				{
                    resultMessage = CreateErrorMsg(Network.Error.DecryptFailedByDefaultKey);
					return false;
				}
			}

			if (gzippedResponse == null)
			{
				resultMessage = CreateErrorMsg(Network.Error.DecryptResponceIsNull);
				return false;
			}

			return true;
		}

		private bool Unzip(byte[] gzippedResponse, ref string resultMessage)
		{
			bool success = true;
			try
			{
				resultMessage = GzUncompress(gzippedResponse);
			}
			catch (Exception ex)
			{
				success = false;
			}

			if (!success)
			{
                resultMessage = CreateErrorMsg(Network.Error.UncompressFailed);
				return false;
			}

			return true;
		}

		private string GetEncryptionKey()
		{
			string userHash = Singleton<DataManager>.I.Account.UserHash;
			if (userHash == null || userHash.Length == 0)
			{
				return Cipher.DEFAULT_NETWORKHASH;
			}
			else
			{
				return userHash;
			}
		}

		/// <summary>
		/// Encrypts the raw form bytes with the current key and the shared IV. The returned string
		/// is posted as the only data field.
		/// </summary>
		private string CreateEncryptedRequestString(byte[] formData)
		{
			string key = GetEncryptionKey();
			return Cipher.EncryptRJ128Byte(key, Cipher.DEFAULT_IV_128, formData);
		}

		
		private string AddColorToLog(string log)
		{
			return Util.Log.AddColorToLog(log, "green");
		}
	}
}
