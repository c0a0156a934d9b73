namespace BestHTTP.Forms
{
    /// <summary>
    /// Enum values to select what Form implementation should be used for a HTTPRequest
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Detect what form to use. If there's a binary data in the BestHTTP.HTTPRequest.FormImpl then Multipart , otherwise Uri Encoded.
        /// </summary>
        Automatic,

        /// <summary>
        /// Use the url encoded form implementation
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// Use the multipart form
        /// </summary>
        Multipart,

        /// <summary>
        /// Use the Unity3D's WWWForm.
        /// </summary>
        Unity
    }
}
