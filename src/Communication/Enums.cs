/*
 * Link kinds, the commands that ThreadStatus takes, and the states that a poller reports.
 */
namespace IxraLin.Communication
{
    public enum EnumCommunMode
    {
        Com,
        TCP,
    };
    public enum ENUMThreadStatus
    {
        Free,
        Version,
        WriteOrRead,
        Abort,
    };
    public enum ENUMCommunicationState
    {
        Free,
        Success,
        Error,
        Over,
    };
    public enum EnumState
    {
        Free,
        Version,
        First,
        ReadWrite,
        Abort,
    };
}
