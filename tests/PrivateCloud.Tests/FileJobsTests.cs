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
            // ErrorText is static and carries over between tests, so it is cleared before each
            // one; the uploads below assert it stays empty.
            ClientHandler.ErrorText = "";
        }

        /// <summary>Signs the user in and sets the local folder, as the first Set does.</summary>
        private UserInfo SignInWithFolder(string userName, string password, string folder)
        {
            // The local folder must exist before the settings naming it are saved.
            Directory.CreateDirectory(folder);
            UserInfo info = TestServer.SignIn(userName, password);
            Assert.Equal(ClientState.Authenticated, ClientHandler.State);
            info.FolderPath = folder;
            // Saving the settings stores the local folder on the server; the file jobs later rely
            // on it.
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
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "one.txt"), "1");
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "docs"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "docs", "two.txt"), "2");

            // Each upload here is preceded by CheckFolderChanges, which must find changes first.
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            // The message shows ErrorText if the upload reported an error.
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.Equal("1", File.ReadAllText(Path.Combine(serverFolder, "one.txt")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(serverFolder, "docs", "two.txt")));

            // changed and new files below the first level go back to their own folders
            File.WriteAllText(Path.Combine(alice.FolderPath, "docs", "two.txt"), "two, longer");
            File.WriteAllText(Path.Combine(alice.FolderPath, "docs", "three.txt"), "3");
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "docs", "inner"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "docs", "inner", "four.txt"), "4");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.Equal("two, longer", File.ReadAllText(Path.Combine(serverFolder, "docs", "two.txt")));
            Assert.Equal("3", File.ReadAllText(Path.Combine(serverFolder, "docs", "three.txt")));
            Assert.Equal("4", File.ReadAllText(Path.Combine(serverFolder, "docs", "inner", "four.txt")));
            // The server's top level keeps only docs and one.txt. Nested files went to their own
            // folders and not to the root.
            Assert.Equal(new[] { "docs" }, Array.ConvertAll(Directory.GetDirectories(serverFolder), Path.GetFileName));
            Assert.Equal(new[] { "one.txt" }, Array.ConvertAll(Directory.GetFiles(serverFolder), Path.GetFileName));

            // the admin takes write from docs, and the next upload keeps it
            dlgPermissions permissions = new dlgPermissions { UserId = (int)alice.UserId };
            typeof(dlgPermissions).GetMethod("dlgPermissions_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(permissions, new object[] { null, EventArgs.Empty });
            AdvancedDataGridView.TreeGridView grid = (AdvancedDataGridView.TreeGridView)typeof(dlgPermissions).GetField("grdFolder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(permissions);
            for (int i = 0; i < grid.Nodes.Count; i++)
                if (grid.Nodes[i].Cells[0].Value.ToString() == "docs") grid.Nodes[i].Cells[2].Value = false;
            MessageBoxes.Answer(() => typeof(dlgPermissions).GetMethod("SaveFolderPermissions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(permissions, null));
            // Permissions are stored as read|write|delete.
            Assert.Equal("1|0|1", DocsPermissions());

            File.Delete(Path.Combine(alice.FolderPath, "docs", "two.txt"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "one.txt"), "one, longer");
            // This upload deletes two.txt on the server and changes one.txt, and must not
            // overwrite the permissions the admin set.
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.False(File.Exists(Path.Combine(serverFolder, "docs", "two.txt")));
            Assert.Equal("one, longer", File.ReadAllText(Path.Combine(serverFolder, "one.txt")));
            Assert.Equal("1|0|1", DocsPermissions());
        }

        private static string DocsPermissions()
        {
            System.Xml.XmlDocument structure = new System.Xml.XmlDocument();
            structure.LoadXml(TestServer.User("alice")["LASTUSERFOLDERSTRUCTURE"].ToString());
            // Throws if the structure has no docs entry or that entry has no permissions.
            return structure.SelectSingleNode("//DirectoryEntry[label='docs']/permissions").InnerText;
        }

        [Fact]
        public void SyncJoinsBothFoldersAndBringsServerRenamesToTheClient()
        {
            TestServer.CreateUser("alice", "pw");
            string serverFolder = Path.Combine(TestServer.MasterFolder, "alice");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "sub"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "sub", "fromclient.txt"), "c");
            File.WriteAllText(Path.Combine(serverFolder, "fromserver.txt"), "s");
            File.WriteAllText(Path.Combine(serverFolder, "old.txt"), "o");

            // A sync runs both ways: the client's file goes up and the server's files come down.
            ClientHandler.StartCommunication(MessageType.Sync, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.Equal("c", File.ReadAllText(Path.Combine(serverFolder, "sub", "fromclient.txt")));
            Assert.Equal("s", File.ReadAllText(Path.Combine(alice.FolderPath, "fromserver.txt")));
            Assert.Equal("o", File.ReadAllText(Path.Combine(alice.FolderPath, "old.txt")));

            // a rename in the master folder, as the server window's folder watcher reports it
            frmPrivateCloudUI serverForm = new frmPrivateCloudUI();
            typeof(frmPrivateCloudUI).GetMethod("LoadPreferences", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serverForm, null);
            File.Move(Path.Combine(serverFolder, "old.txt"), Path.Combine(serverFolder, "new.txt"));
            // The file is moved first and the handler is then called directly, so the event
            // matches what is on disk. The arguments are the folder, the new name and the old
            // name.
            typeof(frmPrivateCloudUI).GetMethod("fileWatcher_Renamed", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(serverForm, new object[] { null, new RenamedEventArgs(WatcherChangeTypes.Renamed, serverFolder, "new.txt", "old.txt") });

            ClientHandler.StartCommunication(MessageType.Sync, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.True(File.Exists(Path.Combine(alice.FolderPath, "new.txt")));
            Assert.False(File.Exists(Path.Combine(alice.FolderPath, "old.txt")));
        }

        [Fact]
        public void SharedFolderIsListedAndCopiedToTheOtherUsersSharedFolder()
        {
            TestServer.CreateUser("alice", "pw");
            string bobId = TestServer.CreateUser("bob", "pw");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            string docs = Path.Combine(alice.FolderPath, "docs");
            Directory.CreateDirectory(docs);
            File.WriteAllText(Path.Combine(docs, "report.txt"), "r");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");

            // Same layout that dlgSharingSettings builds: type=path|read|write|delete|user ids.
            ClientHandler.StartCommunication(MessageType.SaveSharing, alice, "Folder=" + docs + "|1|1|0|" + bobId);
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            // The shared copy lands in the recipient's folder under Shared\owner\folder name.
            string bobCopy = Path.Combine(TestServer.MasterFolder, "bob", "Shared", "alice", "docs", "report.txt");
            // Polls up to 100 × 50 ms = 5 s, because the server copies only after it has answered.
            for (int wait = 0; wait < 100 && !File.Exists(bobCopy); wait++)
                System.Threading.Thread.Sleep(50); // the server copies after it has answered
            Assert.Equal("r", File.ReadAllText(bobCopy));

            ClientHandler.StartCommunication(MessageType.LoadSharing, alice, "");
            // LoadSharing returns the record as path*read*write*delete*user ids.
            Assert.Equal(docs + "*1*1*0*" + bobId, alice.SharingSettings);
        }

        [Fact]
        public void UploadAllAndResetReplacesTheServerFolder()
        {
            TestServer.CreateUser("alice", "pw");
            string serverFolder = Path.Combine(TestServer.MasterFolder, "alice");
            // The stale file is placed on the server before sign-in; the reset upload must remove
            // it.
            File.WriteAllText(Path.Combine(serverFolder, "stale.txt"), "x");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            File.WriteAllText(Path.Combine(alice.FolderPath, "mine.txt"), "m");

            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadAllAndReset));
            ClientHandler.StartCommunication(MessageType.UploadAllAndReset, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.Equal("m", File.ReadAllText(Path.Combine(serverFolder, "mine.txt")));
            Assert.False(File.Exists(Path.Combine(serverFolder, "stale.txt")));
        }

        [Fact]
        public void MissingFilesAreDownloadedAtTheFirstCheckAfterSignIn()
        {
            TestServer.CreateUser("alice", "pw");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            string folder = alice.FolderPath;
            Directory.CreateDirectory(Path.Combine(folder, "docs", "sub"));
            Directory.CreateDirectory(Path.Combine(folder, "notes"));
            File.WriteAllText(Path.Combine(folder, "top.txt"), "t");
            File.WriteAllText(Path.Combine(folder, "docs", "kept.txt"), "k");
            File.WriteAllText(Path.Combine(folder, "docs", "sub", "deep.txt"), "d");
            File.WriteAllText(Path.Combine(folder, "notes", "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "notes", "b.txt"), "b");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, alice, "");
            // Signing out and deleting files locally leaves them on the server only. The first
            // check after the next sign-in is what brings them back.
            ClientHandler.StartCommunication(MessageType.Logout, alice, "");
            Directory.Delete(Path.Combine(folder, "docs"), true);
            File.Delete(Path.Combine(folder, "notes", "a.txt"));
            File.Delete(Path.Combine(folder, "notes", "b.txt"));
            // A changed file is uploaded and not replaced by the server's older copy, as the
            // asserts below show.
            File.WriteAllText(Path.Combine(folder, "top.txt"), "t, changed"); // changed, not missing

            UserInfo again = TestServer.SignIn("alice", "pw");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, again, "");
            Assert.True(ClientHandler.ErrorText == "", ClientHandler.ErrorText);
            Assert.Equal("t, changed", File.ReadAllText(Path.Combine(folder, "top.txt")));
            Assert.Equal("t, changed", File.ReadAllText(Path.Combine(TestServer.MasterFolder, "alice", "top.txt")));
            Assert.Equal("k", File.ReadAllText(Path.Combine(folder, "docs", "kept.txt")));
            Assert.Equal("d", File.ReadAllText(Path.Combine(folder, "docs", "sub", "deep.txt")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "notes", "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "notes", "b.txt")));
            // Downloaded files go back into their own folder and are not nested again under a
            // second docs.
            Assert.False(Directory.Exists(Path.Combine(folder, "docs", "docs")));
        }

        [Fact]
        public void RenameOnTheClientRenamesOnTheServer()
        {
            TestServer.CreateUser("alice", "pw");
            string serverFolder = Path.Combine(TestServer.MasterFolder, "alice");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            File.WriteAllText(Path.Combine(serverFolder, "before.txt"), "b");

            // The data is type~old path~new path, with client paths. The server applies the rename
            // in its own folder.
            ClientHandler.StartCommunication(MessageType.RenameFile, alice, "file~" + Path.Combine(alice.FolderPath, "before.txt") + "~" + Path.Combine(alice.FolderPath, "after.txt"));
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            // Polls up to 5 s, because the rename on the server may land after the answer.
            for (int wait = 0; wait < 100 && !File.Exists(Path.Combine(serverFolder, "after.txt")); wait++)
                System.Threading.Thread.Sleep(50);
            Assert.Equal("b", File.ReadAllText(Path.Combine(serverFolder, "after.txt")));
            Assert.False(File.Exists(Path.Combine(serverFolder, "before.txt")));
        }

        [Fact]
        public void SharedFolderSettingsWriteEachRowToItsOwnEntryPastTheSharedFolder()
        {
            dlgSharedFolders dialog = new dlgSharedFolders();
            dialog.FolderStructure = "<Directory><DirectoryEntry EntryId=\"1\" Depth=\"0\"><type>folder</type><label>Shared</label><filepath>c\\Shared</filepath><permissions>1|0|0</permissions></DirectoryEntry>"
                + "<DirectoryEntry EntryId=\"2\" Depth=\"0\"><type>folder</type><label>docs</label><filepath>c\\docs</filepath><permissions>1|1|1</permissions></DirectoryEntry></Directory>";
            typeof(dlgSharedFolders).GetMethod("dlgSharedFolders_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
            AdvancedDataGridView.TreeGridView grid = (AdvancedDataGridView.TreeGridView)typeof(dlgSharedFolders).GetField("grdFolder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // The Shared folder is not shown, so docs is the first row.
            Assert.Equal("docs", grid.Nodes[0].Cells[0].Value);

            // Cell 1 is the read column.
            grid.Nodes[0].Cells[1].Value = false; // docs loses read
            typeof(dlgSharedFolders).GetMethod("SaveFolderPermissions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            // Each row is written back to its own entry. The hidden Shared entry keeps 1|0|0 and
            // does not take docs' values.
            Assert.Contains("<label>Shared</label><filepath>c\\Shared</filepath><permissions>1|0|0</permissions>", dialog.FolderStructure);
            Assert.Contains("<label>docs</label><filepath>c\\docs</filepath><permissions>0|1|1</permissions>", dialog.FolderStructure);
        }

        [Fact]
        public void SharedUsersSavedWithTheSettingsGetTheFolderUnderTheirSharedFolder()
        {
            TestServer.CreateUser("alice", "pw");
            string bobId = TestServer.CreateUser("bob", "pw");
            UserInfo alice = SignInWithFolder("alice", "pw", Local("aliceclient"));
            Directory.CreateDirectory(Path.Combine(alice.FolderPath, "docs"));
            Directory.CreateDirectory(Path.Combine(TestServer.MasterFolder, "alice", "docs"));
            // The file is written straight to the server, as if a sync had already put it there.
            File.WriteAllText(Path.Combine(TestServer.MasterFolder, "alice", "docs", "plan.txt"), "p"); // as synced before
            // SharedUsers and SharedUsersIDs on an entry name its recipients, as dlgSharedUserList
            // returns them.
            alice.UserFolderStructure = "<Directory><DirectoryEntry EntryId=\"1\" Depth=\"0\" SharedUsers=\"bob\" SharedUsersIDs=\"" + bobId
                + "\"><type>folder</type><label>docs</label><filepath>" + Path.Combine(alice.FolderPath, "docs") + "</filepath><permissions>1|1|0</permissions></DirectoryEntry></Directory>";

            // Saving the settings copies the shared folder to each recipient before answering, so
            // the file is checked without waiting.
            ClientHandler.StartCommunication(MessageType.SaveSettings, alice, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.Equal("p", File.ReadAllText(Path.Combine(TestServer.MasterFolder, "bob", "Shared", "alice", "docs", "plan.txt")));
            // The recipient's own structure gets an entry marked with the owner's name.
            Assert.Contains("SharedByUserName=\"alice\"", TestServer.User("bob")["LASTUSERFOLDERSTRUCTURE"].ToString());

            // bob's own upload keeps the server's Shared entry with its sharing details
            UserInfo bob = SignInWithFolder("bob", "pw", Local("bobclient"));
            File.WriteAllText(Path.Combine(bob.FolderPath, "mine.txt"), "m");
            Assert.True(ClientHandler.CheckFolderChanges(MessageType.UploadFile));
            ClientHandler.StartCommunication(MessageType.UploadFile, bob, "");
            Assert.Equal("m", File.ReadAllText(Path.Combine(TestServer.MasterFolder, "bob", "mine.txt")));
            // bob's upload must keep the server's Shared entry and its sharing details.
            Assert.Contains("SharedByUserName=\"alice\"", TestServer.User("bob")["LASTUSERFOLDERSTRUCTURE"].ToString());

            // removing the sharing takes bob's copy away
            string docsEntry = "<DirectoryEntry><type>folder</type><label>docs</label><filepath>" + Path.Combine(alice.FolderPath, "docs") + "</filepath></DirectoryEntry>";
            // RemoveSharing data is the entry's XML, "~~", and then the recipients' names.
            ClientHandler.StartCommunication(MessageType.RemoveSharing, alice, docsEntry + "~~bob");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            Assert.False(Directory.Exists(Path.Combine(TestServer.MasterFolder, "bob", "Shared", "alice", "docs")));

            // a recipient that is no user is reported, and the others still get the folder
            alice.UserFolderStructure = alice.UserFolderStructure.Replace("SharedUsers=\"bob\" SharedUsersIDs=\"" + bobId, "SharedUsers=\"bob,zoe\" SharedUsersIDs=\"" + bobId + ",0");
            ClientHandler.StartCommunication(MessageType.SaveSettings, alice, "");
            // The unknown recipient makes the call end in Disconnected, yet bob's copy is still
            // there.
            Assert.Equal(ClientState.Disconnected, ClientHandler.State);
            Assert.Equal("p", File.ReadAllText(Path.Combine(TestServer.MasterFolder, "bob", "Shared", "alice", "docs", "plan.txt")));
        }
    }
}
