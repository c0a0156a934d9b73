// BestHTTP stand-in: the states of an HTTPRequest.
namespace BestHTTP
{
	public enum HTTPRequestStates
	{
		/// <summary>Not sent yet.</summary>
		Initial,
		Queued,
		Processing,
		/// <summary>A response came (whatever its status code): HTTPRequest.Response holds it.</summary>
		Finished,
		/// <summary>It failed: HTTPRequest.Exception tells why.</summary>
		Error,
		/// <summary>Abort() was called.</summary>
		Aborted,
		/// <summary>No connection to the server within ConnectTimeout.</summary>
		ConnectionTimedOut,
		/// <summary>No response within Timeout.</summary>
		TimedOut
	}
}
