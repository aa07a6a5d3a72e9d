/*
 * Defines status values with explicit numbers: None 0, LoggedIn 1, InvalidUsernamePassowrd 201.
 */
using System.Net.Sockets;

namespace Private.Cloud.Globals
{
    public enum AppGlobalsStatus
    {
        None = 0,
        LoggedIn = 1,
        InvalidUsernamePassowrd = 201
    }
}
