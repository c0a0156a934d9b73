// BestHTTP stand-in: HTTPRequest, a request sent over HttpClient whose callback runs on the Unity stand-in's main loop.
using System;
using System.Collections.Generic;
using System.Threading;

namespace BestHTTP
{
	public class HTTPRequest : IDisposable
	{
		internal readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();
		internal List<KeyValuePair<string, string>> m_Fields;
		internal CancellationTokenSource m_Cancel;
		internal bool m_AbortRequested;

		public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			IsKeepAlive = isKeepAlive;
			Callback = callback;
			State = HTTPRequestStates.Initial;
			Timeout = TimeSpan.FromSeconds(60);
			ConnectTimeout = TimeSpan.FromSeconds(20);
		}

		public Uri Uri { get; set; }
		public HTTPMethods MethodType { get; set; }
		public bool IsKeepAlive { get; set; }
		/// <summary>Called on the main loop when the request is done (finished, failed, timed out or aborted).</summary>
		public OnRequestFinishedDelegate Callback { get; set; }
		public HTTPRequestStates State { get; internal set; }
		public HTTPResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
		/// <summary>Time allowed for the whole request.</summary>
		public TimeSpan Timeout { get; set; }
		/// <summary>Time allowed to connect to the server.</summary>
		public TimeSpan ConnectTimeout { get; set; }
		/// <summary>The body to send as it is (else the fields, form-url-encoded).</summary>
		public byte[] RawData { get; set; }

		public void AddHeader(string name, string value)
		{
			m_Headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void SetHeader(string name, string value)
		{
			m_Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			AddHeader(name, value);
		}

		/// <summary>A form field of the body (application/x-www-form-urlencoded).</summary>
		public void AddField(string fieldName, string value)
		{
			if (m_Fields == null) m_Fields = new List<KeyValuePair<string, string>>();
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		/// <summary>Sends the request (again, when it was sent before); the callback comes on the main loop.</summary>
		public HTTPRequest Send()
		{
			return HTTPManager.SendRequest(this);
		}

		/// <summary>Stops a request on its way: its state becomes Aborted and its callback is still called.</summary>
		public void Abort()
		{
			lock (this)
			{
				if (State >= HTTPRequestStates.Finished || m_Cancel == null) return;
				m_AbortRequested = true;
				m_Cancel.Cancel();
			}
		}

		public void Dispose()
		{
			lock (this)
			{
				if (m_Cancel != null && State >= HTTPRequestStates.Finished)
				{
					m_Cancel.Dispose();
					m_Cancel = null;
				}
			}
		}
	}
}
