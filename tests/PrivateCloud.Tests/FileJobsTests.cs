using System;
using System.IO;
using System.Reflection;
using Private.Cloud.UI;
using Private.Cloud.BLL;
using Private.Cloud.Globals;
using Private.Cloud.UI.Client;
using Xunit;

namespace PrivateCloud.Tests
{
    /// <summary>The file jobs: ClientHandler against ServerHandler on loopback, with temp folders.</summary>
    public class FileJobsTests
    {
        private readonly frmPrivateCloudClientUI clientForm = new frmPrivateCloudClientUI();

        public FileJobsTests()
        {
            TestServer.Start();
            IntPtr handle = clientForm.Handle; // the handler reports progress through the window
            ClientHandler.ParentForm = clientForm;
            ClientHandler.ErrorText = "";
        }

        /// <summary>Signs the user in on a machine and sets its local folder there, as the first Set does.</summary>
        private UserInfo SignInWithFolder(string userName, string password, string machineName, string folder)
        {
            Directory.CreateDirectory(folder);
            UserInfo info = new UserInfo();
            info.UserName = userName;
            info.Password = Cryptography.CryptographyHelper.GetCryptedText(password, true);
            info.MachineName = machineName;
            ClientHandler.StartCommunication(MessageType.Login, info, "");
            Assert.Equal(ClientState.Authenticated, ClientHandler.State);
            info.FolderPath = folder;
            ClientHandler.StartCommunication(MessageType.SaveSettings, info, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            return info;
        }

        private static string Local(string name) { return Path.Combine(Environment.CurrentDirectory, name); }

        [Fact]
        public void UploadChangesSendsNewFilesAndDeletesRemovedOnes()
        {
            TestServer.CreateUser("alice", "pw");
            string serverFolder = Path.Combine(TestServer.MasterFolder, "alice");
            UserInfo alice = SignInWithFolder("alice", "pw", "PC1", Local("aliceclient"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "one.txt"), "1");
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "docs"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "docs", "two.txt"), "2");

            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.Equal("1", File.ReadAllText(Path.Combine(serverFolder, "one.txt")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(serverFolder, "docs", "two.txt")));

            File.Delete(Path.Combine(alice.FolderPath, "docs", "two.txt"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "one.txt"), "one, longer");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.False(File.Exists(Path.Combine(serverFolder, "docs", "two.txt")));
            Assert.Equal("one, longer", File.ReadAllText(Path.Combine(serverFolder, "one.txt")));
        }

        [Fact]
        public void SyncJoinsBothFoldersAndBringsServerRenamesToTheClient()
        {
            TestServer.CreateUser("alice", "pw");
            string serverFolder = Path.Combine(TestServer.MasterFolder, "alice");
            UserInfo alice = SignInWithFolder("alice", "pw", Environment.MachineName, Local("aliceclient"));
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "sub"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "sub", "fromclient.txt"), "c");
            File.WriteAllText(Path.Combine(serverFolder, "fromserver.txt"), "s");
            File.WriteAllText(Path.Combine(serverFolder, "old.txt"), "o");

            ClientHandler.StartCommunication(MessageType.Sync, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.Equal("c", File.ReadAllText(Path.Combine(serverFolder, "sub", "fromclient.txt")));
            Assert.Equal("s", File.ReadAllText(Path.Combine(alice.FolderPath, "fromserver.txt")));
            Assert.Equal("o", File.ReadAllText(Path.Combine(alice.FolderPath, "old.txt")));

            // a rename in the master folder, as the server window's folder watcher reports it
            frmPrivateCloudUI serverForm = new frmPrivateCloudUI();
            typeof(frmPrivateCloudUI).GetMethod("LoadPreferences", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serverForm, null);
            File.Move(Path.Combine(serverFolder, "old.txt"), Path.Combine(serverFolder, "new.txt"));
            typeof(frmPrivateCloudUI).GetMethod("fileWatcher_Renamed", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(serverForm, new object[] { null, new RenamedEventArgs(WatcherChangeTypes.Renamed, serverFolder, "new.txt", "old.txt") });

            ClientHandler.StartCommunication(MessageType.Sync, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.True(File.Exists(Path.Combine(alice.FolderPath, "new.txt")));
            Assert.False(File.Exists(Path.Combine(alice.FolderPath, "old.txt")));
        }
    }
}
