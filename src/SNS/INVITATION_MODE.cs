/*
 * Lists the invitation modes, with UNKNOWN as the zero default value.
 */
namespace SNS
{
    public enum INVITATION_MODE
    {
        UNKNOWN = 0,
        NORMAL = 1,
        COOP = 2,
    }
}
