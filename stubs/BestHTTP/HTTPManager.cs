// BestHTTP stand-in: HTTPManager, which sends the requests and calls their callbacks on the Unity stand-in's main loop (EngineLoop.Tick), as BestHTTP does.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
	internal static class HTTPManager
	{
		static readonly Queue<HTTPRequest> s_Finished = new Queue<HTTPRequest>();

		static HTTPManager()
		{
			EngineLoop.Tick += OnUpdate;
		}

		internal static HTTPRequest SendRequest(HTTPRequest request)
		{
			CancellationTokenSource cancel = new CancellationTokenSource();
			lock (request)
			{
				if (request.m_Cancel != null) request.m_Cancel.Dispose();
				request.m_Cancel = cancel;
				request.m_AbortRequested = false;
				request.Response = null;
				request.Exception = null;
				request.State = HTTPRequestStates.Processing;
			}
			new ConnectionBase(OnConnectionRecycled).Process(request, cancel);
			return request;
		}

		static void OnConnectionRecycled(ConnectionBase connection)
		{
			lock (s_Finished) s_Finished.Enqueue(connection.CurrentRequest);
		}

		/// <summary>Once a frame on the main loop: the callbacks of the requests that are done.</summary>
		static void OnUpdate(float deltaTime)
		{
			while (true)
			{
				HTTPRequest request;
				lock (s_Finished)
				{
					if (s_Finished.Count == 0) return;
					request = s_Finished.Dequeue();
				}
				OnRequestFinishedDelegate callback = request.Callback;
				if (callback != null) callback(request, request.Response);
			}
		}
	}
}
