/*
 * Defines the supported protocol kinds and an interface that exposes a closed state and event
 * handling.
 */
namespace BestHTTP
{
    public enum SupportedProtocols
    {
        Unknown,
        HTTP
    }

    public interface IProtocol
    {
        bool IsClosed { get; }
        
        void HandleEvents();
    }
}
