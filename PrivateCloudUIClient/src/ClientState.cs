/*
 * Lists the client states; None, the first and default value, is zero.
 */
namespace Private.Cloud.UI.Client
{
    public enum ClientState
    {
        None,
        Connected,
        Authenticated,
        Disconnected,
        Unavailable,
        ActionSuccess,
        Synchronizing,
        InActive
    }
}
