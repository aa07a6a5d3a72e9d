/*
 * Lists message kinds with implicit values counting from zero in declaration order, so Login is 0
 * and ChangePwd is 20, and reordering or inserting members shifts every later value.
 */
namespace Private.Cloud.Globals
{
    public enum MessageType
    {
        Login,
        Authenticated,
        Hello,
        Logout,
        Message,
        IncorrectLogin,
        UploadFile,
        UploadAllAndReset,
        SaveSettings,
        DownloadFiles,
        FolderChanges,
        SharedFolders,
        FolderPath,
        FolderPathSent,
        ActiveStateInquiry,
        RemoveSharing,
        Sync,
        SaveSharing,
        LoadSharing,
        RenameFile,
        ChangePwd
    }
}
