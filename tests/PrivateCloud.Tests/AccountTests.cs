using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cryptography;
using Private.Cloud.BLL;
using Private.Cloud.Globals;
using Private.Cloud.Protection;
using Private.Cloud.UI;
using Private.Cloud.UI.Client;
using Xunit;

namespace PrivateCloud.Tests
{
    /// <summary>Sign-in, settings, password and sign-out: ClientHandler against ServerHandler on loopback.</summary>
    public class AccountTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the server is started before every test.
        /// </summary>
        public AccountTests() { TestServer.Start(); }

        [Fact]
        public void SignInChecksThePasswordAndTheActiveState()
        {
            string id = TestServer.CreateUser("alice", "alicepw");

            UserInfo alice = TestServer.SignIn("alice", "alicepw");
            Assert.Equal(ClientState.Authenticated, ClientHandler.State);
            Assert.Equal(id, alice.UserId.ToString());
            // A new user has no folder yet, and sign-in reports msgFolderNotSet in its place.
            Assert.Equal(AppGlobals.msgFolderNotSet, alice.FolderPath);
            // A successful sign-in records stLOGIN as the user's status.
            Assert.Equal(AppGlobals.stLOGIN, TestServer.User("alice")["STATUS"].ToString());

            // A wrong password ends in Disconnected; it has no state of its own.
            TestServer.SignIn("alice", "wrong");
            Assert.Equal(ClientState.Disconnected, ClientHandler.State);

            // Deactivation comes last because afterwards even the right password gives InActive.
            new BLLUser().UpdateUserActiveState("alice", false, "Status changed by Admin.");
            TestServer.SignIn("alice", "alicepw");
            Assert.Equal(ClientState.InActive, ClientHandler.State);
        }

        [Fact]
        public void ServerUnavailableIsReported()
        {
            // No server is expected to listen on port 1, so the connection fails and is reported
            // as Unavailable.
            ClientHandler.Port = "1";
            TestServer.SignIn("alice", "alicepw");
            Assert.Equal(ClientState.Unavailable, ClientHandler.State);
        }

        [Fact]
        public void DirectorySyncCreatesUsableAccountsThatSignInThroughTheDirectory()
        {
            // One line per account, in the stub's format: carol is usable, dave is locked and erin
            // is disabled.
            File.WriteAllLines("directory.txt", new[] { "carol|carolpw|false|true|Carol|Jones", "dave|davepw|true|true|Dave|Locked", "erin|erinpw|false|false|Erin|Disabled" });
            frmPrivateCloudUI serverForm = new frmPrivateCloudUI();
            // SyncAllADUsers is private, so it is reached through reflection.
            typeof(frmPrivateCloudUI).GetMethod("SyncAllADUsers", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serverForm, null);

            BLLUser bll = new BLLUser();
            Assert.Equal(1, bll.isUserExist("carol"));
            Assert.True((bool)TestServer.User("carol")["ISADUSER"]);
            Assert.True(Directory.Exists(Path.Combine(TestServer.MasterFolder, "carol")));
            // Locked and disabled directory accounts are not created as users.
            Assert.Equal(0, bll.isUserExist("dave"));
            Assert.Equal(0, bll.isUserExist("erin"));

            // carol signs in with the password from the directory file and is refused with any
            // other.
            TestServer.SignIn("carol", "carolpw");
            Assert.Equal(ClientState.Authenticated, ClientHandler.State);
            TestServer.SignIn("carol", "wrong");
            Assert.Equal(ClientState.Disconnected, ClientHandler.State);

            // The same account, now locked, is synced again. The existing user is made inactive
            // with the directory's reason.
            File.WriteAllLines("directory.txt", new[] { "carol|carolpw|true|true|Carol|Jones" });
            typeof(frmPrivateCloudUI).GetMethod("SyncAllADUsers", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serverForm, null);
            Assert.False((bool)TestServer.User("carol")["ISACTIVE"]);
            Assert.Equal("User account is locked in Active Directory", TestServer.User("carol")["INACTIVEREASON"].ToString());
        }

        [Fact]
        public void DoubleClickingAUserLoadsItForEditingAndClearingReturnsToCreate()
        {
            string id = TestServer.CreateUser("erin", "erinpw");
            LicenseHelper trial = new LicenseHelper();
            // Activation runs inside MessageBoxes.Answer, so any box it shows does not block the
            // test.
            MessageBoxes.Answer(() => trial.Activation());
            frmPrivateCloudUI form = new frmPrivateCloudUI { licHelper = trial };
            // Reading Handle creates the window's handle without showing the form, so the grid and
            // the controls can be used.
            IntPtr handle = form.Handle;
            foreach (string step in new[] { "LoadPreferences", "RefreshUserList" })
                typeof(frmPrivateCloudUI).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            DataGridView users = (DataGridView)typeof(frmPrivateCloudUI).GetField("grdUsers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // This loop assumes erin's row is present; if it is missing, the loop runs past the
            // last row and throws.
            int row = 0;
            while (users["ID", row].Value.ToString() != id) row++;

            typeof(frmPrivateCloudUI).GetMethod("grdUsers_CellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { users, new DataGridViewCellEventArgs(1, row) });
            Assert.Equal("Save", form.btnCreateUser.Text);
            Assert.Equal("erin", form.txtCreateUsername.Text);
            Assert.False(form.txtCreateUsername.Enabled);
            // The password box gets the value exactly as stored.
            Assert.Equal(TestServer.User("erin")["PASSWORD"].ToString(), form.txtCreatePassword.Text);
            Assert.Equal(TestServer.User("erin")["SERVERFOLDERPATH"].ToString(), form.txtCreateUserFolderPath.Text);

            form.ClearUserData();
            Assert.Equal("Create", form.btnCreateUser.Text);
            Assert.True(form.txtCreateUsername.Enabled && form.txtCreatePassword.Enabled);
        }

        [Fact]
        public void AutoSyncWithoutAUsableTimeSyncsEveryFiveMinutes()
        {
            frmPrivateCloudClientUI form = new frmPrivateCloudClientUI();
            TextBox time = (TextBox)typeof(frmPrivateCloudClientUI).GetField("txtAutoSynchTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            CheckBox autoSync = (CheckBox)typeof(frmPrivateCloudClientUI).GetField("chkAutoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Timer timer = (Timer)typeof(frmPrivateCloudClientUI).GetField("tmrFileChanges", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // An empty time and a time of zero both fall back to 5 minutes, that is an interval of
            // 300000 ms, and the box is rewritten to "5".
            foreach (string minutes in new[] { "", "0" })
            {
                // Unchecking first makes the next Checked = true a real change, so the
                // checked-changed handling runs every round.
                autoSync.Checked = false;
                time.Text = minutes;
                autoSync.Checked = true;
                Assert.Equal(5 * 60000, timer.Interval);
                Assert.Equal("5", time.Text);
                // The timer is stopped so it does not tick during the rest of the run.
                timer.Enabled = false;
            }
        }

        [Fact]
        public void SettingsPasswordAndSignOutReachTheServer()
        {
            string id = TestServer.CreateUser("bob", "bobpw");
            UserInfo bob = TestServer.SignIn("bob", "bobpw");
            bob.FolderPath = Path.Combine(Environment.CurrentDirectory, "bobclient");
            bob.IsAutoSynchronize = true;
            bob.AutoSynchTime = 10;
            bob.IsAllowSharing = true;
            // Settings are stored per user and per machine, which is why GetUserFolder is asked
            // with MachineName.
            ClientHandler.StartCommunication(MessageType.SaveSettings, bob, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            System.Data.DataRow folder = new BLLUser().GetUserFolder(id, Environment.MachineName).Rows[0];
            Assert.Equal(bob.FolderPath, folder["USERFOLDERPATH"].ToString());
            Assert.True((bool)folder["ISAUTOSYNC"]);
            Assert.Equal("10", folder["AUTOSYNCTIME"].ToString());

            UserInfo again = TestServer.SignIn("bob", "bobpw");
            Assert.Equal(bob.FolderPath, again.FolderPath);
            Assert.Equal(10, again.AutoSynchTime);

            // another user's id with bob's password changes nothing
            string daveId = TestServer.CreateUser("dave", "davepw");
            // bob's session with dave's id tests that a password change is refused when the id
            // does not match the signed-in account.
            UserInfo asDave = TestServer.SignIn("bob", "bobpw");
            asDave.UserId = int.Parse(daveId);
            // New passwords are sent encrypted with GetCryptedText(…, true), and that is the form
            // in which they are stored.
            ClientHandler.StartCommunication(MessageType.ChangePwd, asDave, CryptographyHelper.GetCryptedText("taken", true));
            Assert.NotEqual(ClientState.ActionSuccess, ClientHandler.State);
            Assert.Equal(CryptographyHelper.GetCryptedText("davepw", true), TestServer.User("dave")["PASSWORD"].ToString());

            ClientHandler.StartCommunication(MessageType.ChangePwd, again, CryptographyHelper.GetCryptedText("newpw", true));
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            // Once the change is made, the old password fails.
            TestServer.SignIn("bob", "bobpw");
            Assert.Equal(ClientState.Disconnected, ClientHandler.State);
            UserInfo signedIn = TestServer.SignIn("bob", "newpw");
            Assert.Equal(ClientState.Authenticated, ClientHandler.State);

            ClientHandler.StartCommunication(MessageType.Logout, signedIn, "");
            Assert.Equal(ClientState.ActionSuccess, ClientHandler.State);
            // Signing out records stLOGOUT.
            Assert.Equal(AppGlobals.stLOGOUT, TestServer.User("bob")["STATUS"].ToString());
        }
    }
}
