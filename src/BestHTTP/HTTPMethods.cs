namespace BestHTTP
{
    /// <summary>
    /// The enum is backed by a byte. Values follow declaration order, so Get is 0.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// Requests a representation of the specified resource
        /// </summary>
        Get,

        /// <summary>
        /// Same as GET, but transfers the status line and header section only
        /// </summary>
        Head,

        /// <summary>
        /// Submits data to be processed (e.g., from an HTML form) to the identified resource. The data is included in the body of the request. This may result in the creation of a new resource or the updates of existing resources or both
        /// </summary>
        Post,

        /// <summary>
        /// Uploads a representation of the specified resource
        /// </summary>
        Put,

        /// <summary>
        /// Deletes the specified resource
        /// </summary>
        Delete,

        /// <summary>
        /// Used to apply partial modifications to a resource
        /// </summary>
        Patch,
    }
}
