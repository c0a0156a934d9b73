// BestHTTP stand-in: HTTPResponse, the status, headers and body of a finished request.
using System.Collections.Generic;
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		string m_DataAsText;

		internal HTTPResponse(int statusCode, string message, Dictionary<string, List<string>> headers, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Headers = headers;
			Data = data;
		}

		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		/// <summary>The response headers by lower-case name.</summary>
		public Dictionary<string, List<string>> Headers { get; private set; }
		public byte[] Data { get; private set; }

		/// <summary>2xx, or 304 (not modified).</summary>
		public bool IsSuccess
		{
			get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
		}

		/// <summary>The body as UTF-8 text.</summary>
		public string DataAsText
		{
			get
			{
				if (Data == null) return string.Empty;
				if (m_DataAsText == null) m_DataAsText = Encoding.UTF8.GetString(Data);
				return m_DataAsText;
			}
		}

		public List<string> GetHeaderValues(string name)
		{
			List<string> values;
			return name != null && Headers.TryGetValue(name.ToLowerInvariant(), out values) ? values : null;
		}

		public string GetFirstHeaderValue(string name)
		{
			List<string> values = GetHeaderValues(name);
			return values != null && values.Count > 0 ? values[0] : null;
		}
	}
}
