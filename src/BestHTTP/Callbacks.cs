using System.Collections.Generic;

namespace BestHTTP
{
    /// <summary>
    /// Can be subscribed to a HTTPRequest to get notified about upload progress changes.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    /// <summary>
    /// Can be subscribed to a HTTPRequest to get notified about download progress changes.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    /// <summary>
    /// Called just before the plugin sends the request to the server.
    /// </summary>
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    /// <summary>
    /// Can be subscribed to a HTTPRequest to examine or modify the received headers of the request.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    /// <summary>
    /// Called when a redirection is about to occur.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, System.Uri redirectUri);

    /// <summary>
    /// Callback for when a request finished processing
    /// </summary>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
