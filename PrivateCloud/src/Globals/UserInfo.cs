/*
 * Serializable data carriers: SocketMessage pairs a MessageType and a UserInfo with a message
 * string, and UserInfo holds a user's name, id, password, folder paths, folder-structure XML
 * strings and sync and sharing settings, mostly as public fields.
 */
using System;

namespace Private.Cloud.Globals
{
    [Serializable()]
    public class SocketMessage
    {
        MessageType FMessageType;
        public MessageType MessageType
        {
            get { return FMessageType; }
            set { FMessageType = value; }
        }

        UserInfo FUser;
        public UserInfo UserInfo
        {
            get { return FUser; }
            set { FUser = value; }
        }

        string FMessage;
        public string Message
        {
            get { return FMessage; }
            set { FMessage = value; }
        }
    }

    [Serializable()]
    public class UserInfo
    {
        string FUserName;
        public string UserName
        {
            get { return FUserName; }
            set { FUserName = value; }
        }

        long FUserId;
        public long UserId
        {
            get { return FUserId; }
            set { FUserId = value; }
        }

        string FPassword;
        public string Password
        {
            get { return FPassword; }
            set { FPassword = value; }
        }

        string FFolderPath;
        public string FolderPath
        {
            get { return FFolderPath; }
            set { FFolderPath = value; }
        }

        /// <summary>
        /// Returns only the user name, so lists or controls that display objects through ToString
        /// show the name.
        /// </summary>
        public override string ToString()
        {
            return FUserName;
        }

        public MessageType FCommand;
        public string CurrentFilePath;
        public string CurrentFolderName;
        public string CurrentFileName;
        public string MachineName;
        public string ServerFolderStructure;
        public string UserFolderStructure;
        public string SharingSettings;
        /// <summary>
        /// Initializers give a new object automatic sync and sharing off, the sync notifier on, and
        /// empty strings for the two sharing fields, while the other string fields start as null.
        /// </summary>
        public bool IsAutoSynchronize = false;
        public int AutoSynchTime = 300000;
        public bool IsAllowSharing = false;
        public bool IsShowSyncNotifier = true;
        public bool IsDownloadDone = false;
        public string SharedUserList = "";
        public string SharedFolderStructure = "";
        public bool IsActive = false;
    }
}
