/*
 * Declares an internal callback type that takes a ConnectionBase and is named for recycled
 * connections.
 */
namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
