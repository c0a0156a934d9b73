/*
 * Names the HTTP authentication schemes, with Unknown as the first value.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest
    }
}
