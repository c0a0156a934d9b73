// Stand-in for the game's server: answers ajax/{controller}/{action} under the game's protocol (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Soccer.Common;

namespace GameServer
{
	/// <summary>
	/// Starts the stand-in in this process (tests, Program).
	/// </summary>
	public static class Server
	{
		/// <summary>The cookie domain that NetworkManager checks (its AppHost).</summary>
		public const string Domain = "app.server.example";

		/// <summary>The stand-in's signing key; CipherData.PUBLIC_KEY_STRING is its public half.</summary>
		private const string PRIVATE_KEY = "-----BEGIN RSA PRIVATE KEY-----\nMIICXQIBAAKBgQDezl+TWFMtyjy+jsNPkoIiQS74W4TfxglrZPDgKGpiuet8iORH\nHJZVWPU2ovMMoOuoRMghx+CrxE8Rx6Q7rADCItRaE291HsOh0z8XXj+2TyIDYdlb\nMW30r1PpDFmwDVPvfIjO1FhU9FLlkbBU+L8BvIgiU2YoO3flE9MGoUBgvQIDAQAB\nAoGBAMbnIXeeoBL+uh+7vyxoNHh0DIR23zYNyxbutALI0cB1DX7NjkzVfneOxMoT\nyjp55ib/0FIn57Avvg63VSxYLwt1kLvJGufcyH32+X0THxYosHIi0VLNzl1CHoOT\ngbM+hpX9TRKVjrvtwCQ4d2AwGMQYSUsAvNwcHV+uuRRt5vNZAkEA/FPN+xws/e5q\nQ+X0Jm1djUKFVSL0pj1/zIUZhBrpbRlakg3duXV97EDneYGgfxY4wq80hcCBS4i6\nuYyJE8/ZrwJBAOIMkeXWHgcD4lV/A0F/9PoG7jwqAY7nSGa72RshEiXp26cXTzjK\nxH6JFpqhU2rkTSipEk350VvmiaCALqxcQ1MCQE/w0RJcU9jDXwFR6i7+eSQWzh0x\n7OZ6F3IZPQNAb3G0FaCuKe/mzFU8Htm8+rcouCTd0zsIyS3ADMBaSNdxA1sCQHQi\nTRqtxMOJ5VBTbtLJ8Iw7302drytB+9p8C/B6Lx63ZRgVS6g71HPF7o0G8RprrJCF\nPFg/TqZObMq+0DvRMu0CQQCC5+uQJ5NY+CGV6F2saTokbjNs06Eyvp63BJqQAJOV\nu6+wCi7GLPp+kC+ExY5Ate1N9oyIh6bOIVg0I9to7iXH\n-----END RSA PRIVATE KEY-----";

		/// <summary>Listens on 127.0.0.1:port (0: a free port; see Instance.Url).</summary>
		public static Instance Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			return new Instance(port);
		}

		public static string Sign(string message)
		{
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportFromPem(PRIVATE_KEY);
				return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(message), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
			}
		}

		/// <summary>
		/// Reply body: zlib, then encrypted with the game's Cipher (base64).
		/// </summary>
		public static string Encode(string json, string key)
		{
			MemoryStream zipped = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(zipped, CompressionLevel.Optimal))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(json);
				zlib.Write(bytes, 0, bytes.Length);
			}
			return Cipher.EncryptRJ128Byte(key, Cipher.DEFAULT_IV_128, zipped.ToArray());
		}
	}

	/// <summary>
	/// One running listener on http://127.0.0.1:port/.
	/// </summary>
	public sealed class Instance : IDisposable
	{
		private readonly HttpListener m_Listener = new HttpListener();
		/// <summary>The account's hash (its key) of each registered session, by session token.</summary>
		private readonly Dictionary<string, string> m_Accounts = new Dictionary<string, string>();
		/// <summary>The account's hash of each mail or Google account logged in with.</summary>
		private readonly Dictionary<string, string> m_Logins = new Dictionary<string, string>();

		public string Url { get; private set; }

		/// <summary>For tests: when set, replaces the reply of the next requests (json -> json, body, signature).</summary>
		public Func<string, string> OverrideJson;
		public string OverrideBody;
		public string OverrideSignature;
		/// <summary>For tests: the form of the last request of each action ("quest/start").</summary>
		public readonly ConcurrentDictionary<string, NameValueCollection> Forms = new ConcurrentDictionary<string, NameValueCollection>();

		public Instance(int port)
		{
			Url = "http://127.0.0.1:" + port + "/";
			m_Listener.Prefixes.Add(Url);
			m_Listener.Start();
			Task.Run(Loop);
		}

		private async Task Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_Listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + context.Request.Url.AbsolutePath + ": " + e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		private void Handle(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.Trim('/');
			string[] parts = path.Split('/');
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string data = HttpUtility.ParseQueryString(body)["data"];
			if (parts.Length < 3 || parts[0] != "ajax" || data == null)
			{
				context.Response.StatusCode = 404;
				return;
			}
			Cookie cookie = context.Request.Cookies[NetworkManager.TOKEN_KEY];
			string token = cookie != null ? cookie.Value : Guid.NewGuid().ToString("N");
			// a registered session sends and reads under its account's hash (NetworkManager.GetEncryptionKey)
			string key;
			if (!m_Accounts.TryGetValue(token, out key))
			{
				key = Cipher.DEFAULT_NETWORKHASH;
			}
			byte[] plain = Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, data);
			var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(plain));
			Forms[parts[1] + "/" + parts[2]] = form;

			string userHash = AccountOf(parts[1] + "/" + parts[2], form);
			if (userHash != null)
			{
				m_Accounts[token] = userHash;
			}
			string json = Replies.Build(parts[1], parts[2], form, token, userHash);
			if (OverrideJson != null)
			{
				json = OverrideJson(json);
			}
			Console.WriteLine("GameServer: /" + path);

			context.Response.Headers.Add("Set-Cookie", NetworkManager.TOKEN_KEY + "=" + token + "; path=/; domain=" + Server.Domain);
			context.Response.Headers.Add("x-signature", OverrideSignature ?? Server.Sign(json));
			byte[] reply = Encoding.UTF8.GetBytes(OverrideBody ?? Server.Encode(json, key));
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
		}

		/// <summary>
		/// The account's hash that user/create (a new account) and the login actions (one account a mail
		/// or Google account) hand out; null for the other actions.
		/// </summary>
		private string AccountOf(string path, NameValueCollection form)
		{
			if (path == "user/create")
			{
				return Guid.NewGuid().ToString("N");
			}
			if (!path.StartsWith("account/login"))
			{
				return null;
			}
			string name = form["mail"] ?? form["account"];
			string hash;
			if (!m_Logins.TryGetValue(name, out hash))
			{
				hash = Guid.NewGuid().ToString("N");
				m_Logins[name] = hash;
			}
			return hash;
		}

		public void Dispose()
		{
			m_Listener.Close();
		}
	}
}
