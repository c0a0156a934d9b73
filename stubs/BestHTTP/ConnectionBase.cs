// BestHTTP stand-in: ConnectionBase, the connection that carries one request over HttpClient and hands it back when done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	internal class ConnectionBase
	{
		static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutKey = new HttpRequestOptionsKey<TimeSpan>("BestHTTP.ConnectTimeout");
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
		{
			UseCookies = false,
			AutomaticDecompression = DecompressionMethods.None,
			ConnectCallback = Connect
		}) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		readonly HTTPConnectionRecycledDelegate m_OnRecycled;

		internal ConnectionBase(HTTPConnectionRecycledDelegate onRecycled)
		{
			m_OnRecycled = onRecycled;
		}

		/// <summary>The request this connection carries.</summary>
		internal HTTPRequest CurrentRequest { get; private set; }

		/// <summary>Thrown when the server does not accept the connection within the request's ConnectTimeout.</summary>
		sealed class ConnectTimeoutException : IOException
		{
			public ConnectTimeoutException(string host) : base("Connection to " + host + " timed out")
			{
			}
		}

		static async ValueTask<Stream> Connect(SocketsHttpConnectionContext context, CancellationToken cancellationToken)
		{
			TimeSpan timeout;
			if (!context.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutKey, out timeout)) timeout = TimeSpan.FromSeconds(20);
			Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
			using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				cts.CancelAfter(timeout);
				try
				{
					await socket.ConnectAsync(context.DnsEndPoint, cts.Token).ConfigureAwait(false);
					return new NetworkStream(socket, true);
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					socket.Dispose();
					throw new ConnectTimeoutException(context.DnsEndPoint.Host);
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			}
		}

		/// <summary>
		/// With the setting SOCCER_SERVER (a base URL such as http://127.0.0.1:5080), a request for any host that is not
		/// this machine goes to that server instead, its path and query kept.
		/// </summary>
		internal static Uri Route(Uri uri)
		{
			string server = Environment.GetEnvironmentVariable("SOCCER_SERVER");
			// An unset or empty SOCCER_SERVER, or a loopback host, keeps the URI as given;
			// BestHTTP itself has no such redirect and connects to the request's own host or
			// proxy.
			if (string.IsNullOrEmpty(server) || uri.IsLoopback) return uri;
			return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
		}

		/// <summary>Sends the request and fills its state, response or exception; then hands itself back.</summary>
		internal async void Process(HTTPRequest request, CancellationTokenSource cancel)
		{
			CurrentRequest = request;
			HTTPRequestStates state;
			HTTPResponse response = null;
			Exception exception = null;
			try
			{
				using (HttpRequestMessage message = CreateMessage(request))
				{
					cancel.CancelAfter(request.Timeout);
					using (HttpResponseMessage reply = await s_Client.SendAsync(message, cancel.Token).ConfigureAwait(false))
					{
						byte[] data = await reply.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
						Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
						AddHeaders(headers, reply.Headers);
						AddHeaders(headers, reply.Content.Headers);
						response = new HTTPResponse((int)reply.StatusCode, reply.ReasonPhrase, headers, data);
						state = HTTPRequestStates.Finished;
					}
				}
			}
			catch (Exception e)
			{
				exception = e;
				if (request.m_AbortRequested) state = HTTPRequestStates.Aborted;
				else if (Find<ConnectTimeoutException>(e) != null) state = HTTPRequestStates.ConnectionTimedOut;
				else if (e is OperationCanceledException) state = HTTPRequestStates.TimedOut;
				else state = HTTPRequestStates.Error;
			}
			lock (request)
			{
				request.Response = response;
				request.Exception = state == HTTPRequestStates.Finished ? null : exception;
				request.State = state;
			}
			m_OnRecycled(this);
		}

		static HttpRequestMessage CreateMessage(HTTPRequest request)
		{
			HttpRequestMessage message = new HttpRequestMessage(Method(request.MethodType), Route(request.Uri));
			message.Options.Set(ConnectTimeoutKey, request.ConnectTimeout);
			message.Headers.ConnectionClose = !request.IsKeepAlive;
			if (request.RawData != null) message.Content = new ByteArrayContent(request.RawData);
			else if (request.m_Fields != null) message.Content = new FormUrlEncodedContent(request.m_Fields);
			foreach (KeyValuePair<string, string> header in request.m_Headers)
			{
				if (message.Headers.TryAddWithoutValidation(header.Key, header.Value)) continue;
				if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
				message.Content.Headers.Remove(header.Key);
				message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			return message;
		}

		static HttpMethod Method(HTTPMethods method)
		{
			switch (method)
			{
				case HTTPMethods.Head: return HttpMethod.Head;
				case HTTPMethods.Post: return HttpMethod.Post;
				case HTTPMethods.Put: return HttpMethod.Put;
				case HTTPMethods.Delete: return HttpMethod.Delete;
				case HTTPMethods.Patch: return HttpMethod.Patch;
				default: return HttpMethod.Get;
			}
		}

		static void AddHeaders(Dictionary<string, List<string>> headers, System.Net.Http.Headers.HttpHeaders from)
		{
			foreach (KeyValuePair<string, IEnumerable<string>> header in from)
			{
				string name = header.Key.ToLowerInvariant();
				List<string> values;
				if (!headers.TryGetValue(name, out values)) headers[name] = values = new List<string>();
				values.AddRange(header.Value);
			}
		}

		static T Find<T>(Exception e) where T : Exception
		{
			for (; e != null; e = e.InnerException)
			{
				if (e is T) return (T)e;
			}
			return null;
		}
	}
}
