/*
 * Runs the administration window for a folder-sharing server. It starts and stops a listener
 * through ServerHandler, manages local user accounts and their folders through BLLUser, imports
 * and re-syncs directory accounts, shows the licence state from licHelper, edits the email server
 * settings and records each rename under the master folder in a hidden XML list. Control enters at
 * Load, where InitializeForm reads the admin row and fills every tab; after that, button clicks,
 * two timers and the file watcher drive the work. State passes through form fields and controls:
 * adminFolderPath and the create-user boxes build folder paths, btnStartServer.Tag and
 * isServerRunning carry the server state, and the hidden lblBrowseUserFolder label marks a folder
 * picked by hand. licHelper must be assigned before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Private.Cloud.Globals;
using Private.Cloud.BLL;
using Private.Cloud.Common;

using System.Threading;
using Cryptography;
using System.Diagnostics;
using System.IO;
using Private.Cloud.Protection;
// Added for active directory authentication
using System.DirectoryServices;
using System.Net.NetworkInformation;
using System.DirectoryServices.AccountManagement;

namespace Private.Cloud.UI
{
    /// <summary>
    /// A user close only hides this window to the tray, so the form normally stays alive for the
    /// whole process. btnClose_Click, reached directly or through the Quit tray item, ends the
    /// process with Environment.Exit. Handlers read and write controls on this class directly, so
    /// control names and texts double as state, such as the "Create"/"Save" caption of
    /// btnCreateUser.
    /// </summary>
    public class frmPrivateCloudUI : Form
    {
        /// <summary>
        /// Address shown in the status bar once the server is listening; it is written into the
        /// label and not read back from ServerHandler.
        /// </summary>
        public string ServerIP = "";
        /// <summary>
        /// Id of the user loaded for editing. "0" means no user is loaded, which ClearUserData
        /// restores.
        /// </summary>
        private string userId = "0";
        /// <summary>
        /// Master folder read from the admin row. New user folders are built as this path plus "\"
        /// plus the username.
        /// </summary>
        private string adminFolderPath="";
        /// <summary>
        /// Becomes true only in StartServer, after ServerHandler reports Listening, and false only
        /// in StopServer, after it reports Closed. MaintainServerState, btnActivation_Click and
        /// btnClose_Click read it to decide whether a stop is needed.
        /// </summary>
        private bool isServerRunning = false;
        /// <summary>
        /// Never read in this class. The user limit comes from licHelper.licFile.AllowedUsers
        /// instead.
        /// </summary>
        public int AllowedNoOfUser = 1;
        /// <summary>
        /// Licence user count at or below which RefreshUserList removes the Active Directory tab.
        /// With the value 25, a 25-user licence hides the tab and a 26-user licence keeps it.
        /// </summary>
        public int AllowedADUser = 25;
        /// <summary>
        /// Must be assigned before the form loads, because RefreshUserList and MaintainServerState
        /// read licFile without a null check. LoadActivationStatus is the only method here that
        /// tolerates null.
        /// </summary>
        public LicenseHelper licHelper;

        /// <summary>
        /// constructor
        /// </summary>
        public frmPrivateCloudUI()
        {
            
            // Builds every control and wires every event handler. No database access happens here,
            // so the constructor succeeds even without an admin row; data is loaded later in Load.
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the form's Load event in InitializeComponent, so it runs once, when the window
        /// is first created for display.
        /// </summary>
        private void frmPrivateCloudUI_Load(object sender, EventArgs e)
        {
            // Every screen is filled from the database at load time, so nothing shown is valid
            // until this has run.
            InitializeForm();
        }

        /// <summary>
        /// Updates parent form
        /// </summary>
        public void UpdateParent(Control childCtrl)
        {
            // Only the admin-creation child triggers a full reload, since the admin row that every
            // other step depends on exists only after it finishes.
            if (childCtrl.Name == "cntCreateAdmin")
            {
                // A second run re-reads every setting and re-points the watcher. Setting
                // chkAutoStartServer.Checked again raises its CheckedChanged handler only if the
                // stored value differs from the box.
                InitializeForm();
            }
        }

        /// <summary>
        /// Remove child control from panel
        /// </summary>
        public void RemoveChild(Control childCtrl)
        {
            // The matched controls are looked up but never used, so calling this has no effect on
            // the panel.
            Control[] ctrl = this.Controls.Find(childCtrl.Name, true);
            if (ctrl.Length > 0)
            {
            }
        }

        ///<summary>
        ///Initialize Form
        ///</summary>
        private void InitializeForm()
        {
            // Order matters. Server IP and port come first, then LoadPreferences fills
            // txtFolderPath and txtCreateUserFolderPath, which the permission calls and the
            // watcher below read.
            VerifyCredentials();
            // Also sets adminFolderPath, which the username box uses to build new user folders.
            // Without an admin row every box it fills stays empty.
            LoadPreferences();
            // Reads licHelper.licFile, so a missing licHelper makes the load throw here, before
            // the activation status is shown.
            RefreshUserList();
            LoadActivationStatus();

            // At this point the text is the admin folder with a trailing "\" as set by
            // LoadPreferences. It is empty if no admin row exists.
            AppGlobals.SetFullFolderPermissions(txtCreateUserFolderPath.Text);
            // The application's own folder gets full permissions whether or not an admin row
            // exists.
            AppGlobals.SetFullFolderPermissions(AppDomain.CurrentDomain.BaseDirectory);

            // Assigning Checked raises chkAutoStartServer_CheckedChanged only when the value
            // changes, which then writes the same state back through AutoStartSoftware.
            chkAutoStartServer.Checked = CommonFunctions.GetAutoStartStatus("BelreRenServer");

            // Gives the server code a reference back to this form so it can post status through
            // UpdateParentStatus.
            ServerHandler.ParentForm = this;

            // Rename tracking covers the master folder and, through IncludeSubdirectories, every
            // user folder below it. An empty path here makes the assignment throw.
            fileWatcher.Path = txtFolderPath.Text;
            // Raising is switched on only after Path has been set, so the events come from the
            // master folder tree.
            fileWatcher.EnableRaisingEvents = true;
        }


        ///<summary>
        ///Check Credentials, If already stored
        ///</summary>

        private bool VerifyCredentials()
        {
            // Reads the server endpoint from the admin row into ServerHandler and the read-only
            // General tab fields.
            try
            {
                // Each method builds its own BLLUser, so no business object is shared between
                // calls.
                BLLUser objUser = new BLLUser();
                DataTable objTable = objUser.IsAdminExist();

                // False only when no admin row exists. After an exception the message is shown and
                // true is still returned.
                if (objTable.Rows.Count == 0)
                    return false;

                // The column names SERVERIP and SERVERPORT must match what IsAdminExist returns.
                // The port is kept as text and is parsed only when the options are saved.
                ServerHandler.IP = objTable.Rows[0]["SERVERIP"].ToString();
                ServerHandler.Port = objTable.Rows[0]["SERVERPORT"].ToString();

                // Both boxes are read-only in the designer, so they only display the endpoint; it
                // is changed on the Preferences tab.
                txtServerIP.Text = ServerHandler.IP;
                txtServerPort.Text = ServerHandler.Port;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            // InitializeForm ignores this result, so loading continues even when no admin row
            // exists.
            return true;
        }


        ///<summary>
        ///Start Vconnect Server
        ///</summary>
        private void StartServer()
        {
            // The listener runs on its own thread so that this UI thread can poll
            // ServerHandler.State.
            Thread thrdServer = new Thread(ServerHandler.StartListening);
            // A thread created this way is a foreground thread by default, so a listener still
            // running keeps the process alive until it ends or Environment.Exit is called.
            thrdServer.Start();

            // The directory sync timer runs only while the server runs. Every 60000 ms (one
            // minute) it starts a new SyncAllADUsers thread.
            tmrAD.Enabled = true;
            // Gives the listener a head start before polling. A start therefore blocks the UI for
            // at least 2 seconds.
            Thread.Sleep(2000);
            int i = 0;

            // Polls once a second. The loop leaves early only on NotAvailable; in any other
            // non-Listening state it keeps waiting.
            while (ServerHandler.State != ServerState.Listening)
            {
                try
                {
                    // The sleep runs on the UI thread, so the window does not repaint or respond
                    // and tmrLog does not tick while the start is waited on.
                    Thread.Sleep(1000);
                    i++;
                    if (ServerHandler.State == ServerState.NotAvailable)
                    {
                        // The state is reset to None before returning so that the next start
                        // attempt does not see the stale failure immediately.
                        ServerHandler.State = ServerState.None;
                        tmrAD.Enabled = false;
                        MessageBox.Show("Server [" + ServerHandler.IP + ":" + ServerHandler.Port + "] is unavailable. Verify if IP/Port provided is correct or not.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                catch (Exception)
                {
                    i = 0;
                }
            }
            // isServerRunning is set only here, and MaintainServerState relies on it to decide
            // whether to flip the buttons.
            if (ServerHandler.State == ServerState.Listening)
            {
                // Uses the public ServerIP field, not ServerHandler.IP. This form never assigns
                // ServerIP, so the label shows whatever value the code creating the form put
                // there.
                lblStatus.Text = "Server listening at " + ServerIP;
                isServerRunning = true;
            }
        }

        ///<summary>
        ///Stop Vconnect Server
        ///</summary>
        private void StopServer()
        {
            // The button state is flipped only if Stop leaves the state Closed. Otherwise the UI
            // keeps showing the server as running.
            ServerHandler.Stop();
            // The sync timer stops whether or not the listener reached Closed.
            tmrAD.Enabled = false;
            if (ServerHandler.State == ServerState.Closed)
            {
                lblStatus.Text = "Server stopped!";
                isServerRunning = false;
            }
        }

        ///<summary>
        ///Start Stop Vconnect Server
        ///</summary>
        private void btnStartServer_Click(object sender, EventArgs e)
        {
            // btnStartServer, btnPlayServer, btnStopServer and the tray item ctxServerState all
            // have their Click wired here, so every start or stop control goes through the same
            // toggle.
            MaintainServerState();
        }

        /// <summary>
        /// Single toggle shared by the start, play and stop buttons and the tray item.
        /// btnStartServer.Tag ("start" or "stop") is the only record of which way to go.
        /// </summary>
        public void MaintainServerState()
        {
            // The designer sets this Tag to "start", so the first click always tries to start.
            if (btnStartServer.Tag.ToString() == "start")
            {
                // A deactivated licence blocks starting but never blocks stopping.
                if (licHelper.licFile.State == ProductState.Deactivated)
                {
                    MessageBox.Show("Software license has been deactivated!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Blocks the UI for at least two seconds and until the listener reports Listening
                // or NotAvailable.
                StartServer();
                // The UI switches to running only after StartServer has confirmed Listening. A
                // failed start leaves the Start button as it was.
                if (isServerRunning)
                {
                    btnStartServer.Tag = "stop";
                    // The play and stop image buttons sit almost on top of each other in the
                    // Server Status box, so only one of them is shown at a time.
                    btnStopServer.Visible = true;
                    btnPlayServer.Visible = false;
                    lblServerStatus.Text = "Server is currently running";
                    btnStartServer.Text = "Stop BelreRen Server";
                    ctxServerState.Text = "Stop Server";
                    ctxServerState.Tag = "stop";
                    ctxServerState.Image = Private.Cloud.UI.Properties.Resources.stop_button1;
                }
            }
            else
            {
                // In stop mode the licence is not checked, so a server can always be stopped.
                StopServer();
                if (!isServerRunning)
                {
                    btnStartServer.Tag = "start";
                    btnStopServer.Visible = false;
                    btnPlayServer.Visible = true;
                    lblServerStatus.Text = "Server is currently not running";
                    btnStartServer.Text = "Start BelreRen Server";
                    ctxServerState.Text = "Start Server";
                    ctxServerState.Tag = "start";
                    ctxServerState.Image = Private.Cloud.UI.Properties.Resources.play_button3;
                }
            }
        }

        /// <summary>
        /// Copies the server error text into the Logs tab every 1000 ms.
        /// </summary>
        private void tmrLog_Tick(object sender, EventArgs e)
        {
            try
            {
                // The whole box is replaced each second with the current ErrorText instead of
                // being appended to, so it mirrors whatever text the server holds.
                txtError.Text = ServerHandler.ErrorText;
                // When the text is empty the index becomes -1 and the setter throws. The empty
                // catch below absorbs that.
                txtError.SelectionStart = txtError.Text.Length - 1;
                // Brings the last character into view so the newest error is visible.
                txtError.ScrollToCaret();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates server information on the UI
        /// </summary>
        public void UpdateParentStatus(string text, bool showTimeStamp, bool showProgressBar)
        {
            // The time is appended after the message text, with no separator added between them.
            if (showTimeStamp)
            {
                // For example, the text "Client connected at " with a time of 14:05 adds "Client
                // connected at 14:05" as one line; the time format follows the current culture.
                txtLog.Text += text + DateTime.Now.ToShortTimeString() + Environment.NewLine;
            }
            else
            {
                txtLog.Text += text + Environment.NewLine;
            }

            // The text is never empty here because a newline was just appended, so Length - 1 is
            // always at least 0.
            txtLog.SelectionStart = txtLog.Text.Length - 1;
            // Keeps the newest log line visible after every append.
            txtLog.ScrollToCaret();
        }

        /// <summary>
        /// Rebinds the grid to a fresh table. Row 0 is treated as the admin user by the delete and
        /// active-state handlers.
        /// </summary>
        private void RefreshUserList()
        {
            // GetAllUserList supplies the grid, while SyncAllADUsers uses GetUserList. These are
            // separate queries.
            BLLUser objUser = new BLLUser();            
            DataTable objTable = objUser.GetAllUserList();
            // A new DataSource replaces every row. The designer columns bind by DataPropertyName
            // (ID, username, ISACTIVE, status, SERVERFOLDERPATH, Reset_pwd, Change_Folder,
            // Delete_user, permissions), so the returned table must provide those columns.
            grdUsers.DataSource = objTable;
            // Removing a page that is already gone is harmless, so this is safe to run on every
            // refresh.
            if (licHelper.licFile.AllowedUsers <= AllowedADUser)
                tabMain.TabPages.Remove(tabPageActiveDirectory);
        }

        /// <summary>
        /// Dispatches on the clicked column's Name, upper-cased, so the column names set in the
        /// designer are what route each action.
        /// </summary>
        private void grdUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            

            // Column Names come from the designer: ResetPassword, DeleteUser, Permissions,
            // ISACTIVE, FOLDERPATH and CHANGEFOLDER. Upper-casing lets "ResetPassword" match
            // "RESETPASSWORD", so renaming a column in the designer silently disables its action.
            if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "RESETPASSWORD")
            {
                // The hidden ID column supplies the key for the modal password dialog.
                dlgChangeUserPwd  dlg = new dlgChangeUserPwd(grdUsers["ID", e.RowIndex].Value.ToString());
                dlg.ShowDialog();
            }
            else if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "DELETEUSER")
            {//Delete user
                // Row 0 is assumed to be the admin account and can never be deleted from here.
                if (e.RowIndex == 0)
                {
                    MessageBox.Show("You cannot delete Admin user");
                    return;
                }
                
                // The grid column is named "Username" and bound to "username"; the name is read
                // before the confirmation so it refers to the clicked row.
                string userName = grdUsers["Username", e.RowIndex].Value.ToString();
                
                // The confirmation is owned by this form, so it stays on top of it while the form
                // is visible.
                DialogResult dlgResult = MessageBox.Show(this, AppGlobals.msgDeleteConfirmation, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgResult == DialogResult.Yes)
                {
                    BLLUser bllUser = new BLLUser();
                    // The database row is deleted first. The folder is offered for deletion only
                    // after that succeeds, so a failed delete never removes files.
                    int ret = bllUser.DeleteUser(userName);
                    // A positive count means the database removed the row; zero or less leaves
                    // everything unchanged.
                    if (ret > 0)
                    {
                        BLLUser objUser = new BLLUser();
                        // The admin row is read fresh instead of using adminFolderPath, so a
                        // master folder saved earlier in this session is used. For example,
                        // FOLDERPATH "D:\Share" and user "amy" give "D:\Share\amy".
                        DataTable objTable = objUser.GetAdminDetail();
                        // The folder path is rebuilt from the admin FOLDERPATH plus the username,
                        // not read from the user's own row. A user given another folder through
                        // CHANGEFOLDER keeps that folder.
                        string userFolderPath = objTable.Rows[0]["FOLDERPATH"].ToString() + "\\" + userName;
                        dlgResult = MessageBox.Show(@"Do you also want to delete user folder?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dlgResult == DialogResult.Yes)
                        {
                            // The delete is recursive and removes everything under the user
                            // folder.
                            if (Directory.Exists(userFolderPath))
                                Directory.Delete(userFolderPath, true);
                        }
                        // The grid is reloaded before the success message, so the deleted row is
                        // gone when the message appears.
                        RefreshUserList();
                        MessageBox.Show(AppGlobals.msgUserDeleted, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
            else if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "PERMISSIONS")
            {
                dlgPermissions permission = new dlgPermissions();
                
                // int.Parse throws if the hidden ID cell does not hold a whole number, which ends
                // this click handler.
                permission.UserId = int.Parse(grdUsers["ID", e.RowIndex].Value.ToString());
                
                DialogResult ret=permission.ShowDialog();
                if (ret == DialogResult.Yes)
                { }
                    
            }
            else if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "ISACTIVE")
            {
                // Row 0 cannot be deactivated. The grid is reloaded below, which restores the
                // stored value.
                if (e.RowIndex == 0) 
                {
                        grdUsers["Username", e.RowIndex].Value = true;
                        MessageBox.Show("Administrator Status cannot be changed.", "Users");
                }
                else
                {
                    // The ISACTIVE column is a checkbox column in the designer, so the cast holds
                    // as long as that column type is kept.
                    DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)grdUsers["ISACTIVE", e.RowIndex];
                    // EditedFormattedValue gives the checkbox state including the click that has
                    // not yet been committed. Value would still hold the old state at this point.
                    bool isActive = (bool)cell.EditedFormattedValue;

                    // The username, not the ID, is the key UpdateUserActiveState uses.
                    string userName = grdUsers["Username", e.RowIndex].Value.ToString();


                    BLLUser bllUser = new BLLUser();
                    // The comment passed here is the same kind of reason text that the directory
                    // sync writes.
                    bllUser.UpdateUserActiveState(userName, isActive, "Status changed by Admin.");
                }
                // Reloading shows what the database holds after the change, for row 0 and for
                // other rows alike.
                RefreshUserList();
            }
            else if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "FOLDERPATH")
            {
                // The FOLDERPATH column is bound to SERVERFOLDERPATH, so this is the user's server
                // folder as stored.
                string folderpath = grdUsers["FOLDERPATH", e.RowIndex].Value.ToString();
                // Empty paths are skipped because Process.Start with an empty string throws.
                if (folderpath != "")
                    Process.Start(folderpath);
            }

            else if (grdUsers.Columns[e.ColumnIndex].Name.ToUpper() == "CHANGEFOLDER")
            {
                // The dialog gets the folder and the ID as text before it is shown modally.
                dlgUserSettings dlg = new dlgUserSettings();
                dlg.FolderPath = grdUsers["FOLDERPATH", e.RowIndex].Value.ToString();
                dlg.UserId = grdUsers["ID", e.RowIndex].Value.ToString();
                dlg.ShowDialog();
                // The list is reloaded only when the dialog reports a changed folder.
                if(dlg.IsFolderChanged)
                    RefreshUserList();
            }
        }

        /// <summary>
        /// Wired to CellContentDoubleClick, so only a double-click on a cell's content loads the
        /// user into the edit box.
        /// </summary>
        private void grdUsers_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A header row (RowIndex -1) throws, and the empty catch ignores the double-click.
                // The grid has no password: it is read from the user's row as stored.
                LoadUserData((grdUsers["ID", e.RowIndex].Value.ToString()),
                                            grdUsers["Username", e.RowIndex].Value.ToString(),
                                            new BLLUser().GetUserDetailById(grdUsers["ID", e.RowIndex].Value.ToString()).Rows[0]["PASSWORD"].ToString(),
                                            grdUsers["FOLDERPATH", e.RowIndex].Value.ToString());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reloads the grid and checks the directory-tab rule again against the licence.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshUserList();
        }


        /// <summary>
        /// Chedk if Folder is empty or not
        /// </summary>
        private bool CheckFolderEmpty()
        {
            // An empty path counts as not empty, so callers never treat a blank field as a usable
            // empty folder.
            if (txtCreateUserFolderPath.Text == "") return false;
            if (System.IO.Directory.GetDirectories(txtCreateUserFolderPath.Text).Length == 0 &&
                    System.IO.Directory.GetFiles(txtCreateUserFolderPath.Text).Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Creates a user, or saves the loaded user when the button reads "Save". The checks run in
        /// order and the first failure stops everything.
        /// </summary>
        private void btncntCreateUser_Click(object sender, EventArgs e)
        {
            // The duplicate-name, folder and licence checks all query the database before the
            // empty-field checks run.
            BLLUser objUser = new BLLUser();
           
            // Excludes the admin row, so the count covers ordinary users only.
            int noOfUsers = grdUsers.Rows.Count - 1;            
            
            // Checked only in create mode. In Save mode the name box is disabled by LoadUserData,
            // so the name cannot change.
            if (btnCreateUser.Text == "Create" && objUser.isUserExist(txtCreateUsername.Text) > 0)
            {
                MessageBox.Show("Username is Already Exist!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else if (objUser.isUserFolderExist(txtCreateUserFolderPath.Text) > 0 && objUser.GetUserServerFolderPath(txtCreateUsername.Text) != txtCreateUserFolderPath.Text)
            {
                // isUserFolderExist counts users assigned this path. The check passes when the
                // path already belongs to the username being saved, so saving a user without
                // changing its folder does not trip it.
                MessageBox.Show("Folder: " + txtCreateUserFolderPath.Text + " Already assigned to other user.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else if (noOfUsers >= licHelper.licFile.AllowedUsers)
            {
                // For example, an admin plus four users gives five grid rows and noOfUsers of 4:
                // with AllowedUsers 5 one more user may be created, and with 4 this message
                // appears. The check also runs in Save mode.
                MessageBox.Show("Your software license support only [" + licHelper.licFile.AllowedUsers.ToString() + "] users at this moment. Contact BelreRen support.", "Subscription Not Found", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else if (txtCreateUsername.Text.Trim().Length == 0)
            {
                // Trim makes a name of only spaces count as empty. The untrimmed text is what gets
                // saved.
                MessageBox.Show("Username is required!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else if (txtCreatePassword.Text.Trim().Length == 0)
            {
                // In Save mode the box holds the stored password from LoadUserData, so this passes
                // whenever a password is stored.
                MessageBox.Show("Password is required!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else
            {
                // lblBrowseUserFolder is a hidden flag label. "yes" means the user picked an
                // existing folder, so it is neither checked for existence nor created. An edited
                // user keeps its own folder or a picked one.
                if (lblBrowseUserFolder.Text != "yes" && btnCreateUser.Text == "Create")
                {
                    // An auto-built folder must not already exist on disk. This keeps a new user
                    // from taking over an existing folder's contents.
                    if (objUser.GetUserServerFolderPath(txtCreateUsername.Text) == txtCreateUserFolderPath.Text)
                    {
                        MessageBox.Show("Folder: " + txtCreateUserFolderPath.Text + " Already assigned to other user.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    // For example, a new user "amy" whose built folder "D:\Share\amy" already
                    // exists stops here, before any database change.
                    if (System.IO.Directory.Exists(txtCreateUserFolderPath.Text))
                    {
                        MessageBox.Show("folder already exist!" + Environment.NewLine + "Create user with different name.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }

                    // The folder is created before the database insert. If the insert fails, the
                    // folder is left on disk.
                    System.IO.Directory.CreateDirectory(txtCreateUserFolderPath.Text);                    
                }

                BLLUser bllUser = new BLLUser();
                int ret;
                // The mode is chosen by the button caption, "Create" or "Save", which LoadUserData
                // and ClearUserData set.
                if (btnCreateUser.Text == "Create")
                {
                    // Uses the same GetCryptedText mode (true) as the admin password check, so
                    // stored passwords are compared in a single form.
                    ret = bllUser.CreateUser(txtCreateUsername.Text,
                        CryptographyHelper.GetCryptedText(txtCreatePassword.Text, true),
                        txtCreateUserFolderPath.Text);
                    if (ret > 0)
                        MessageBox.Show(AppGlobals.msgCreateUserSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    // The edit path passes txtCreatePassword.Text to UpdateUser as it is, without
                    // going through GetCryptedText.
                    ret = bllUser.UpdateUser(userId, txtCreateUsername.Text,
                        txtCreatePassword.Text,txtCreateUserFolderPath.Text);
                    if (ret > 0)
                        MessageBox.Show(AppGlobals.msgSettingsSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // Both modes reload and clear even after a failed save, so a failed edit leaves
                // create mode and its entries are gone.
                RefreshUserList();
                ClearUserData();
                // Resetting the flag makes the folder path follow the typed username again.
                lblBrowseUserFolder.Text = "no";
            }
        }

        /// <summary>
        /// dlgFolderBrowse is shared with the master-folder Browse button, so its SelectedPath may
        /// start at whichever folder either button picked last.
        /// </summary>
        private void btnCreateUserBrowse_Click(object sender, EventArgs e)
        {
            DialogResult ret = dlgFolderBrowse.ShowDialog();
            if (ret == DialogResult.OK)
            {
                txtCreateUserFolderPath.Text = dlgFolderBrowse.SelectedPath;
                // Stops txtCreateUsername_TextChanged from overwriting the chosen folder.
                lblBrowseUserFolder.Text = "yes";
            }
            else
            {
                // Cancelling leaves the box text as it is, but the next keystroke in the name box
                // rebuilds the folder from the name.
                lblBrowseUserFolder.Text = "no";
            }
        }

        /// <summary>
        /// Also raised when LoadUserData or ClearUserData set the name, so those methods must set
        /// the folder after the name.
        /// </summary>
        private void txtCreateUsername_TextChanged(object sender, EventArgs e)
        {
            // While no folder has been browsed, the folder follows the name. For example,
            // adminFolderPath "D:\Share" and name "amy" give "D:\Share\amy".
            if (lblBrowseUserFolder.Text == "no")
            {
                txtCreateUserFolderPath.Text = adminFolderPath + "\\" + txtCreateUsername.Text;
            }
        }


        /// <summary>
        /// Switches the create box into edit mode for one user. Name and password are locked, so
        /// only the folder can change.
        /// </summary>
        public void LoadUserData(string userid, string userName,
                                            string pwd, string folder)
        {
            // Kept for btncntCreateUser_Click, which passes it to UpdateUser in Save mode.
            userId = userid;
            gpCreateUSer.Text = "Modify user";
            // Raises txtCreateUsername_TextChanged, which may rewrite the folder box; the stored
            // folder is assigned afterwards so it wins.
            txtCreateUsername.Text = userName;
            txtCreatePassword.Text = pwd;
            txtCreateUserFolderPath.Text = folder;
            btnCreateUser.Text = "Save";
            // Both boxes are locked so a Save changes only the folder; ClearUserData unlocks them.
            txtCreateUsername.Enabled = false;
            txtCreatePassword.Enabled = false;
        }

        /// <summary>
        /// Returns the box to create mode. The folder resets to adminFolderPath without the
        /// trailing "\" that LoadPreferences adds.
        /// </summary>
        public void ClearUserData()
        {
            userId = "0";
            gpCreateUSer.Text = "Create User";
            // Clearing the name raises TextChanged, which sets the folder to adminFolderPath plus
            // "\"; the folder assignment just below then replaces it.
            txtCreateUsername.Text = "";
            txtCreatePassword.Text = "";
            txtCreateUserFolderPath.Text = adminFolderPath;
            btnCreateUser.Text = "Create";
            txtCreateUsername.Enabled = true;
            txtCreatePassword.Enabled = true;
        }

        private void btnChangePwd_Click(object sender, EventArgs e)
        {
            // The new and retyped passwords are compared as entered, before any encryption.
            if (txtNewPwd.Text != txtRetypePwd.Text)
            {
                MessageBox.Show(AppGlobals.msgNewRetypedPasswordsNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Row 0 of the admin table is read without a count check, so an empty table throws
            // here.
            BLLUser objUser = new BLLUser();
            DataTable objTable = objUser.GetAdminDetail();

            // The old password is checked by encrypting the typed text and comparing it with the
            // stored encrypted value, so both must use the same GetCryptedText mode (true).
            if (CryptographyHelper.GetCryptedText(txtOldPwd.Text, true) != objTable.Rows[0]["PASSWORD"].ToString())
            {
                MessageBox.Show(AppGlobals.msgOldPasswordNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // The admin is identified by its USERNAME from that row, and only the new password is
            // passed encrypted.
            int ret = objUser.ChangeAdminUserPassword( objTable.Rows[0]["USERNAME"].ToString(),
                CryptographyHelper.GetCryptedText(txtNewPwd.Text, true));

            // A positive count means the password row was updated.
            if (ret > 0)
                MessageBox.Show(AppGlobals.msgAdminPasswordChanged, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private void btnSaveOptions_Click(object sender, EventArgs e)
        {
            // Hold the parsed values only for the validation step below.
            System.Net.IPAddress ipAddress;
            System.Net.IPEndPoint ipLocalEndPoint;

            try
            {
                // Validation only. The domain must parse as a literal IP address and the port as
                // an integer within IPEndPoint's range (0 to 65535). The endpoint itself is then
                // discarded.
                ipAddress = System.Net.IPAddress.Parse(txtDomain.Text);
                ipLocalEndPoint = new System.Net.IPEndPoint(ipAddress, Int32.Parse(txtPortNo.Text));
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            BLLUser objUser = new BLLUser();
            // The text in txtDomain is stored as the DOMAIN column. SyncAllADUsers reads the same
            // column as its directory domain.
            int ret = objUser.UpdateOptions(txtFolderPath.Text,
                  txtDomain.Text, txtPortNo.Text);
            if (ret > 0)
            {
                MessageBox.Show(AppGlobals.msgOptionsChanged, "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // ServerHandler takes the new endpoint right away, but a server that is already
                // listening is not restarted here.
                ServerHandler.IP = txtDomain.Text;
                ServerHandler.Port = txtPortNo.Text;
                txtServerIP.Text = ServerHandler.IP;
                // The same text is shown both as the server address and as the directory domain on
                // the Active Directory tab.
                txtADDomain.Text = ServerHandler.IP;
                txtServerPort.Text = ServerHandler.Port;
                
                // Unlike LoadPreferences, this sets the box without a trailing "\".
                txtCreateUserFolderPath.Text = txtFolderPath.Text;
                // New user folders and rename tracking follow the new master folder.
                adminFolderPath = txtFolderPath.Text;
                // The watcher is moved only to an existing folder, because assigning a missing
                // directory to FileSystemWatcher.Path throws.
                if (System.IO.Directory.Exists(adminFolderPath))
                    fileWatcher.Path = adminFolderPath;
                
                // Shortcuts to the master folder are created in the user profile's Links folder
                // and on the desktop.
                CommonFunctions.CreateFolderShortcut(txtFolderPath.Text, Environment.SpecialFolder.UserProfile, "Links");
                // The same folder also gets a desktop shortcut; an empty last argument means no
                // subfolder below the desktop.
                CommonFunctions.CreateFolderShortcut(txtFolderPath.Text, Environment.SpecialFolder.Desktop, "");
            }
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            DialogResult ret = dlgFolderBrowse.ShowDialog();
            if (ret == DialogResult.OK)
            {
                // Only the box changes; nothing is stored until btnSaveOptions is clicked, and
                // txtFolderPath_TextChanged updates the shared-folder box at once.
                txtFolderPath.Text = dlgFolderBrowse.SelectedPath;                
            }
        }

        /// <summary>
        /// For example, folder "D:\Share" and admin "admin" give "D:\Share\admin".
        /// </summary>
        private void txtFolderPath_TextChanged(object sender, EventArgs e)
        {
            // The shared folder is shown as the master folder plus the admin username.
            txtSharedFolder.Text = txtFolderPath.Text + "\\" + txtUsername.Text;
        }

        /// <summary>
        /// Loads admin settings from the admin row into the Preferences and Email tabs. Nothing is
        /// loaded if no admin row exists.
        /// </summary>
        private void LoadPreferences()
        {
            BLLUser objUser = new BLLUser();
            DataTable objTable = objUser.GetAdminDetail();
            if (objTable.Rows.Count > 0)
            {
                // Stored without a trailing "\", which callers add when they build child paths.
                adminFolderPath = objTable.Rows[0]["FOLDERPATH"].ToString();
                txtUsername.Text = objTable.Rows[0]["USERNAME"].ToString();
                txtFolderPath.Text = adminFolderPath;
                txtDomain.Text = objTable.Rows[0]["DOMAIN"].ToString();
                // Setting txtFolderPath just above already filled this box through
                // txtFolderPath_TextChanged; the stored SHAREDFOLDERPATH now replaces that value.
                txtSharedFolder.Text = objTable.Rows[0]["SHAREDFOLDERPATH"].ToString();
                txtPortNo.Text = objTable.Rows[0]["SERVERPORT"].ToString();
                // The admin email box is disabled in the designer, so it only displays this value.
                txtAdminEmail.Text = objTable.Rows[0]["Email"].ToString();
                //Added for AD
                txtCreateUserFolderPath.Text = adminFolderPath + "\\";
                txtADDomain.Text = objTable.Rows[0]["DOMAIN"].ToString();
                // A DataRow returns DBNull rather than null for an empty field, so this check is
                // always true for an existing column.
                if (objTable.Rows[0]["usedefaultemailserver"] != null)
                {
                    string useDefEmailServer=objTable.Rows[0]["usedefaultemailserver"].ToString();
                    // Both "1" and "True" are accepted because the stored value may be numeric or
                    // boolean text.
                    if (string.Compare(useDefEmailServer,"1")==0 || 
                        string.Compare(useDefEmailServer,"True")==0)
                    {
                        // Setting Checked raises chkMELTEDOREmailServer_CheckedChanged when the
                        // value changes, which also writes the choice back through
                        // UpdateDefaultEmailServer.
                        chkMELTEDOREmailServer.Checked = true;
                        // Email settings id 2 is the built-in default server and id 3 is the
                        // custom one. Only id 3 is ever saved from this form, so Save is hidden
                        // for id 2.
                        LoadEmailSettings(2);
                        btnSaveEmailServer.Visible = false;
                    }
                    else
                    {
                        chkMELTEDOREmailServer.Checked = false;
                        LoadEmailSettings(3);
                        btnSaveEmailServer.Visible = true;
                    }
                }



            }
        }

        private void btnSelectIP_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(CommonFunctions.GetLocalIPAddress()))
            {
                // GetLocalIPAddress runs twice, and the second result is the one shown.
                txtDomain.Text = CommonFunctions.GetLocalIPAddress();
            }
        }

        #region Active Directory Methods
        /// <summary>
        /// Chedk weather network connected or not
        /// </summary>
        public bool IsNetworkConnected()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }


        /// <summary>
        /// Runs on a background thread from tmrAD and also on the UI thread from the Sync button.
        /// It touches only the database and the file system, never controls.
        /// </summary>
        private void SyncAllADUsers()
        {
            // Runs off the UI thread when started by tmrAD, so each call builds its own BLLUser
            // and directory helper.
            BLLUser objUser = new BLLUser();
            // Row 0 is read without a count check, so this needs an admin row.
            DataTable userTable = objUser.GetAdminDetail();
            // The trailing "\" lets folder paths be built as adminFolderPath + userName further
            // down.
            string adminFolderPath = userTable.Rows[0]["FOLDERPATH"].ToString() + "\\";
            string domain = userTable.Rows[0]["DOMAIN"].ToString();
            
            // An empty domain means directory sync is not configured, so nothing is synced.
            if (domain == "") return;

            // Every account check below goes through this helper for the stored domain.
            ADMethodsAccountManagement objMethods = new ADMethodsAccountManagement(domain);
            int ret = 0;

            // The name is reused: from here on userTable holds the user list, not the admin row.
            userTable = objUser.GetUserList();
            
            string userName = "";
            string comment = ""; bool accessAllow = true;

            // Only users imported from the directory are checked. Local users are never touched by
            // the sync.
            userTable.DefaultView.RowFilter="ISADUSER = 1";
            // ToTable copies only the filtered rows, so the copy holds directory users alone and
            // the second loop searches that copy.
            userTable = userTable.DefaultView.ToTable();
            //First sync local data with active directory data
            foreach (DataRow row in userTable.Rows)
            {
                comment = "";
                accessAllow = true;
                // DataRow column lookup ignores case when the name is unique, so "username" and
                // "USERNAME" reach the same column.
                userName = row["username"].ToString();
                // The checks run in order and each failure overwrites comment, so the last failing
                // check decides the reason. A user who is both locked and disabled is recorded as
                // disabled.
                if (objMethods.IsAccountLocked(userName))
                {
                    comment = "User account is locked in Active Directory";
                    accessAllow = false;
                }

                if (!objMethods.IsUserExisiting(userName))
                {
                    comment = "User is deleted from Active Directory";
                    accessAllow = false;
                }

                if (!objMethods.IsActive(userName))
                {
                    comment = "User account is disabled in Active Directory";
                    accessAllow = false;
                }

                // The database is written only when the state actually differs, which keeps the
                // minute-by-minute sync from rewriting unchanged rows.
                if (accessAllow != bool.Parse(row["ISACTIVE"].ToString()))
                {
                    // For example, a user stored as active whose account is now locked gets
                    // accessAllow false and the comment about the locked account, and is written
                    // once; the next run sees false on both sides and writes nothing.
                    objUser.UpdateUserActiveState(userName, accessAllow, comment);
                }
            }

            // The returned table must provide a "username" column, which both this loop and the
            // directory grid read.
            DataTable adUserTable = objMethods.GetADUserList();

            foreach (DataRow adRow in adUserTable.Rows)
            {
                userName = adRow["username"].ToString();
                accessAllow = true;

                // The same three checks as above, but no reason text is kept, since these results
                // only decide whether to import.
                if (objMethods.IsAccountLocked(userName))
                {
                    accessAllow = false;
                }
                if (!objMethods.IsUserExisiting(userName))
                {
                    accessAllow = false;
                }
                if (!objMethods.IsActive(userName))
                {
                    accessAllow = false;
                }

                // Only directory accounts that are usable are added. Locked, missing or disabled
                // accounts are never created locally.
                if (accessAllow)
                {
                    // Single quotes are doubled for the RowFilter expression. For example, O'Neil
                    // becomes 'O''Neil'.
                    userTable.DefaultView.RowFilter = "USERNAME = '" + userName.Replace("'", "''") + "'";
                    // An empty copy means no directory user with this name is stored locally yet.
                    DataTable table = userTable.DefaultView.ToTable();
                    // Only users not yet in the local list get a folder and a record. Existing
                    // users are never re-created.
                    if (table.Rows.Count == 0)//if not fount then create folder
                    {
                        // Directory.CreateDirectory does nothing if the folder already exists, so
                        // a leftover folder is reused rather than causing an error.
                        System.IO.Directory.CreateDirectory(adminFolderPath + userName);
                        // The record stores the folder as master folder plus name, matching the
                        // path just created.
                        ret = objUser.CreateADUser(userName, adminFolderPath + userName);
                    }
                }    
            }
        }

        private void tmrAD_Tick(object sender, EventArgs e)
        {
            // A new thread is started on every tick without waiting for the previous sync, so runs
            // can overlap when one sync takes longer than 60 seconds.
            Thread adSyncThread = new Thread(SyncAllADUsers);
            // The thread is started and not kept, so the form cannot wait for or stop a running
            // sync.
            adSyncThread.Start();
        }


        private void LoadADUserList()
        {
            // Reads txtDomain from the Preferences tab, not txtADDomain, so the Domain box on this
            // tab does not choose the directory listed.
            ADMethodsAccountManagement objMethods = new ADMethodsAccountManagement(txtDomain.Text);
            // The grid's username, firstname and lastname columns bind to the returned table; the
            // Select checkbox column stays unbound.
            dataGridView1.DataSource = objMethods.GetADUserList();
            
        }

        private void RefreshADUserList()
        {
            // An empty domain stops the lookup with a message instead of querying the directory.
            if (txtDomain.Text.Length == 0)
                MessageBox.Show("Admininistrator Default Domain is not defined. Go to menu Users-->Options and define Domain for Administrator", "Required Field Missing", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            else
                LoadADUserList();
        }

        private void btnRefreshADUserList_Click(object sender, EventArgs e)
        {
            RefreshADUserList();
        }


        private void btnImport_Click(object sender, EventArgs e)
        {
            // The local copy hides the field and adds the trailing "\". For example, "D:\Share"
            // plus user "amy" gives "D:\Share\amy".
            string adminFolderPath = this.adminFolderPath + "\\";
            int ret = 0;
            // Counts all listed rows, not ticked ones, so an unloaded or empty list is refused
            // while a list with nothing ticked goes on to the result message.
            if (dataGridView1.Rows.Count == 0)
            {
                MessageBox.Show("select at least one user", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Column 0 holds the selection checkbox. Rows whose cell is null or false are skipped.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                try
                {
                    // bool.Parse on the cell text accepts "True" or "False"; anything else throws
                    // and the empty catch skips the row.
                    if (row.Cells[0].Value != null && bool.Parse(row.Cells[0].Value.ToString()))
                    {
                        string userName = row.Cells["username"].Value.ToString();
                        // The first selected user whose folder already exists stops the whole
                        // import. Users created before that point stay created.
                        if (Directory.Exists(adminFolderPath + userName))
                        {
                            MessageBox.Show(@"[" + userName + "] folder already exist!" + Environment.NewLine + "Create user with different name.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            return;
                        }

                        // The folder is created before the record, matching the order used for
                        // local users.
                        Directory.CreateDirectory(adminFolderPath + userName);

                        BLLUser bllUsers = new BLLUser();
                        // A new BLLUser per row; the result overwrites ret each time.
                        ret = bllUsers.CreateADUser(userName, adminFolderPath + userName);
                    }   
                }
                catch { }
                
            }
            // ret holds only the last CreateADUser result, so the message reflects the final user
            // processed and not the whole batch.
            if (ret > 0)
                MessageBox.Show(AppGlobals.msgCreateUserSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Information); 
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            
        }

        private void btnSyncADUsers_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs on the UI thread here, so the window stays unresponsive until the whole
                // sync finishes.
                SyncAllADUsers();
                // Shown only if the sync raised no exception; an error shows its message instead.
                MessageBox.Show(AppGlobals.msgActiveDirectorySynched, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
 
        #endregion

        /// <summary>
        /// Shows the licence state. Active and Trial show the expiry date as InstallationDate plus
        /// DaysAllowed; for example, a 30-day licence installed on day 1 expires on day 31.
        /// </summary>
        private void LoadActivationStatus()
        {
            // A null licHelper leaves the designer text "Subscription Status: Not Activated" in
            // place.
            if (licHelper != null)
            {
                if (licHelper.licFile.State == ProductState.Activated)
                {
                    lblActivationStatus.Text = "Subscription Status: Activated" + Environment.NewLine + "Allowed Users: " + licHelper.licFile.AllowedUsers + Environment.NewLine + "Expiry Date: " + licHelper.licFile.InstallationDate.AddDays(licHelper.licFile.DaysAllowed).ToShortDateString();
                    btnActivation.BackgroundImage = Private.Cloud.UI.Properties.Resources.cancel1;
                    btnActivation.Text = "Deactivate"; 
                    this.pictureBox3.Image = Private.Cloud.UI.Properties.Resources.activate;
                    // The product key panel is hidden while activated and shown in Trial and
                    // Deactivated states.
                    pnlProductKey.Visible = false;
                    // Active shows the Create button and Deactivated hides it. Trial leaves it as
                    // it was.
                    this.btnCreateUser.Visible = true;
                }
                else if (licHelper.licFile.State == ProductState.TrialVersion)
                {
                    lblActivationStatus.Text = "Subscription Status: Trial Version" + Environment.NewLine + "Allowed Users: " + licHelper.licFile.AllowedUsers + Environment.NewLine + "Expiry Date: " + licHelper.licFile.InstallationDate.AddDays(licHelper.licFile.DaysAllowed).ToShortDateString();
                    // Trial and Deactivated both offer activation, so the same button is labelled
                    // "Activate".
                    btnActivation.Enabled = true;
                    btnActivation.BackgroundImage = Private.Cloud.UI.Properties.Resources.signin1;
                    btnActivation.Text = "Activate"; this.pictureBox3.Image = Private.Cloud.UI.Properties.Resources.deactivate;
                    pnlProductKey.Visible = true;
                }
                else if (licHelper.licFile.State == ProductState.Deactivated)
                {
                    // Deactivated shows no expiry date.
                    lblActivationStatus.Text = "Subscription Status: Dectivated" + Environment.NewLine + "Allowed Users: " + licHelper.licFile.AllowedUsers + Environment.NewLine;
                    btnActivation.Enabled = true;
                    btnActivation.BackgroundImage = Private.Cloud.UI.Properties.Resources.signin1;
                    btnActivation.Text = "Activate"; 
                    this.pictureBox3.Image = Private.Cloud.UI.Properties.Resources.deactivate;
                    pnlProductKey.Visible = true;
                    this.btnCreateUser.Visible = false;
                }
            }
        }

        private void btnActivation_Click(object sender, EventArgs e)
        {
            // lastState is never changed, so the condition below is always true and the status and
            // user list are always reloaded.
            ProductState lastState = ProductState.Activated;

            // Compares with the caption set by LoadActivationStatus, lower-cased, so "Deactivate"
            // selects the deactivation branch.
            if (btnActivation.Text.ToLower() == "deactivate")
            {
                DialogResult ret = MessageBox.Show("Are you sure you want to Deactivate your license?", "Deactivate", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                {
                    // The licence state changes before the server is stopped, so
                    // MaintainServerState runs its stop branch, which does not check the licence.
                    licHelper.Deactivate();
                    // The key box is cleared so it can take a new key after deactivation.
                    txtProductKey.Text = "";
                    // Toggles the server off through the same handler the button uses, because the
                    // licence no longer allows running it.
                    if(isServerRunning)
                        btnStartServer_Click(sender, e);
                    MessageBox.Show("Software license has been deactivated!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // The product key is required before any activation call is made.
                if (txtProductKey.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Product Key is required!", "Product Key", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                if (licHelper.licFile.State == ProductState.Deactivated)
                {
                    licHelper.ActivateDeactivatedLicense(txtProductKey.Text);
                }
                else
                {
                    licHelper.ActivateDeactivatedLicense(txtProductKey.Text);
                }
            }
            if (lastState == ProductState.Activated || licHelper.licFile.State == ProductState.Deactivated)
            {
                LoadActivationStatus();
                // Reloading applies the directory-tab rule again for the new AllowedUsers count.
                RefreshUserList();
            }
        }

        /// <summary>
        /// A user close is cancelled in FormClosing, so this runs only for other close reasons.
        /// </summary>
        private void frmPrivateCloudUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // After the form closes, the tray icon stays visible so the application can still
                // be reached.
                ntIcon.Visible = true;
                // The 500 ms value is the requested balloon time; Windows may show it for its own
                // minimum time instead.
                ntIcon.ShowBalloonTip(500);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Also reached from the Quit tray item through mnuExit_Click.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult dlgResult = MessageBox.Show(@"Are you sure you want to shutdown BelreRen Server?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dlgResult == DialogResult.Yes)
                {
                    // The watcher is disabled first so no rename event fires while shutting down.
                    fileWatcher.EnableRaisingEvents = false;
                    // StopServer runs only when the form records a running server, before the
                    // process ends.
                    if (isServerRunning)
                        StopServer();
                    // Environment.Exit ends the process directly, so FormClosing does not run and
                    // the close cannot be turned into a hide-to-tray.
                    Environment.Exit(0);
                }
            }
            catch (Exception)
            {
            }
        }

        private void linkLblCopyright_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the address through the shell, in the default browser.
            Process.Start("http://www.vendor.example");
        }

        private void frmPrivateCloudUI_Resize(object sender, EventArgs e)
        {
            try
            {
                // Minimizing hides the window into the tray. Restoring to Normal hides the tray
                // icon again.
                if (FormWindowState.Minimized == this.WindowState)
                {
                    ntIcon.Visible = true;
                    ntIcon.ShowBalloonTip(500);
                    // Hide removes the window and its taskbar entry; ntIcon_Click or the tray menu
                    // shows it again.
                    Hide();
                }
                else if (FormWindowState.Normal == this.WindowState)
                {
                    // Leaving Minimized by any other route, such as Maximized, leaves the tray
                    // icon as it was.
                    ntIcon.Visible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ctxMenuPrefrences_Click(object sender, EventArgs e)
        {
            // Show brings back a window hidden by minimizing or closing.
            this.Show();
            // Index 2 is the Preferences tab in the order the tabs are added in
            // InitializeComponent.
            tabMain.SelectedIndex = 2;
        }

        private void mnuPrivateCloud_Click(object sender, EventArgs e)
        {
            this.Show();
        }

        private void mnuViewFolder_Click(object sender, EventArgs e)
        {
            // Opens the master folder as shown in the Preferences tab through the shell.
            Process.Start(txtFolderPath.Text);
        }

        /// <summary>
        /// Wired to the tray icon's DoubleClick, not its single Click.
        /// </summary>
        private void ntIcon_Click(object sender, EventArgs e)
        {
            this.Show();
        }

        private void ctxFeedback_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/contact/");
        }

        private void ctxHelp_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/frequently-asked-questions/");
        }

        /// <summary>
        /// Goes through the same confirmation and shutdown as the Exit button.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e)
        {
            btnClose_Click(sender, e);
        }

        private void frmPrivateCloudUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into hide-to-tray. Windows shutdown and other close
            // reasons still close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                ntIcon.Visible = true;
                ntIcon.ShowBalloonTip(500);
                Hide();
                // Cancelling keeps the form and its timers, watcher and server thread alive while
                // hidden.
                e.Cancel = true;
            }
        }

        private void ctxServerState_Click(object sender, EventArgs e)
        {
            MaintainServerState();
        }

        /// <summary>
        /// Sends a test message using the settings stored in the database, not the ones in the text
        /// boxes. Unsaved edits are not tested, which is why the label asks the user to save first.
        /// </summary>
        private void btnSendEmail_Click(object sender, EventArgs e)
        {
            BLLUser objUser = new BLLUser();

            MailServerSettings setting = new MailServerSettings();
            // The default-server flag is read from the database, not from the checkbox, so unsaved
            // toggles still count as long as the CheckedChanged handler has stored them.
            DataTable user = objUser.GetUserDefaultEmailServer();
            DataTable dtMailSettings;

            // bool.Parse accepts only "True" or "False" text, unlike LoadPreferences, which also
            // accepts "1".
            if (bool.Parse(user.Rows[0]["usedefaultemailserver"].ToString()))
            {
                // Id 2 is the default server and id 3 the custom one, the same ids
                // LoadEmailSettings and the save use.
                dtMailSettings = objUser.GetEmailSettings(2);
            }
            else
            {
                dtMailSettings = objUser.GetEmailSettings(3);
            }

            // The address is checked after the database reads, so a missing settings row throws
            // before this message can appear.
            if (string.IsNullOrEmpty(txtTestEmail.Text))
            {
                MessageBox.Show("Test Email Address cannot be empty.");
                return;
            }
            else if (!CommonFunctions.IsValidEmail(txtTestEmail.Text))
            {
                MessageBox.Show("Test Email Address is invalid. Please enter valid email address.");
                return;
            }
            // bool.Parse needs "True" or "False" text, so the stored flags must read that way as
            // text.
            if (bool.Parse(dtMailSettings.Rows[0]["authentication"].ToString()))
            { setting.Athentication=true; }
            else { setting.Athentication = false; }

            if (bool.Parse(dtMailSettings.Rows[0]["ssl"].ToString()))
            { setting.EnableSSL = true; }
            else { setting.EnableSSL = false; }

            // The test goes only to the typed address, with the stored sender details.
            setting.ToEmail = txtTestEmail.Text;
            setting.FromEmail = dtMailSettings.Rows[0]["fromemail"].ToString();
            setting.FromName = dtMailSettings.Rows[0]["fromname"].ToString();
            setting.UserName = dtMailSettings.Rows[0]["username"].ToString();
            setting.Password = dtMailSettings.Rows[0]["password"].ToString();
            setting.SmtpHost = dtMailSettings.Rows[0]["smtphost"].ToString();
            // The port stays text here; MailServer.SendMail receives it as stored.
            setting.SmtpPort = dtMailSettings.Rows[0]["port"].ToString();
            setting.Subject = "BelreRen email server setting test";
            setting.Body = "BelreRen email server setting test";

            // Success is recognized only by the exact return value "sent". Anything else counts as
            // a failure.
            if (Private.Cloud.Common.MailServer.SendMail(setting) == "sent")
            {
                MessageBox.Show("Email sent successfully!");
            }
            else { MessageBox.Show("Email server not connected please check your settings and try again."); }
        }

        private void btnSaveEmailServer_Click(object sender, EventArgs e)
        {
            BLLUser objUser = new BLLUser();

            // Only the From address is validated; host, port and credentials are saved as typed.
            if (!CommonFunctions.IsValidEmail(txtFromEmail.Text))
            {
                MessageBox.Show("From Email Address is invalid. Please enter valid email address.");
                return;
            }
            else
            {
                // Always saves to id 3, the custom server. Authentication and SSL are stored as 1
                // or 0.
                int a = objUser.UpdateEmailSettings(txtEmailUserName.Text, txtEmailPassword.Text, txtFromName.Text, txtFromEmail.Text, txtSMTPHost.Text, txtEmailPort.Text, chkSMTPAuth.Checked ? 1 : 0, chkEmailSSL.Checked ? 1 : 0, 3);
                if (a > 0)
                {
                    MessageBox.Show("Email Server settings are saved successfully!");
                }
                else
                {
                    MessageBox.Show("An error has occured while saving settings please contact support@vendor.example");
                }
            }
        }

        /// <summary>
        /// Copies one email settings row into the form. Row 0 must exist, or this throws.
        /// </summary>
        private void LoadEmailSettings(int id)
        {
            BLLUser objUser = new BLLUser();
            // Id 2 loads the default server and id 3 the custom one.
            DataTable dtEmailSetting = objUser.GetEmailSettings(id);
            txtFromEmail.Text = dtEmailSetting.Rows[0]["fromemail"].ToString();
            txtFromName.Text = dtEmailSetting.Rows[0]["fromname"].ToString();
            txtEmailUserName.Text = dtEmailSetting.Rows[0]["username"].ToString();
            txtEmailPassword.Text = dtEmailSetting.Rows[0]["password"].ToString();
            txtSMTPHost.Text = dtEmailSetting.Rows[0]["smtphost"].ToString();
            // Setting chkEmailSSL.Checked raises chkEmailSSL_CheckedChanged when the value
            // changes, which sets the port to 587 or 25, so the stored port is loaded after it.
            if (bool.Parse(dtEmailSetting.Rows[0]["authentication"].ToString()))
            {
                chkSMTPAuth.Checked = true;
            }
            else
            {
                chkSMTPAuth.Checked = false;
            }
            if (bool.Parse(dtEmailSetting.Rows[0]["ssl"].ToString()))
            {
                chkEmailSSL.Checked = true;
            }
            else
            {
                chkEmailSSL.Checked = false;
            }
            // Loaded after the SSL box so the stored port replaces the 587 or 25 the checkbox
            // handler just wrote.
            txtEmailPort.Text = dtEmailSetting.Rows[0]["port"].ToString();
        }

        /// <summary>
        /// For example, ticking SSL/TLS sets 587 and clearing it sets 25. LoadEmailSettings also
        /// raises this when it changes the box.
        /// </summary>
        private void chkEmailSSL_CheckedChanged(object sender, EventArgs e)
        {
            // The port is reset on every toggle, overwriting any port typed by hand.
            if (chkEmailSSL.Checked)
            {
                txtEmailPort.Text = "587";
            }
            else
            {
                txtEmailPort.Text = "25";
            }
        }

        /// <summary>
        /// Raised on the UI thread because the watcher's SynchronizingObject is this form.
        /// </summary>
        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // The watcher is wired only to Renamed, so this guard only confirms the change type.
            if (e.ChangeType != WatcherChangeTypes.Renamed) return;

            WriteRenamedFilesList(e);
        }

        private void WriteRenamedFilesList(RenamedEventArgs e)
        {
            try
            {
                // Full permissions are applied again on every rename to whatever the create-user
                // folder box holds at that moment.
                AppGlobals.SetFullFolderPermissions(txtCreateUserFolderPath.Text);
                string fileType = "";
                // The type is checked after the rename, at the new path. If the item is already
                // gone, fileType stays "".
                if (Directory.Exists(e.FullPath))
                {
                    fileType = "folder";
                }
                else if (File.Exists(e.FullPath))
                {
                    fileType = "file";
                }

                // The list file lives in the master folder, so renames of the list file itself are
                // also inside the watched tree.
                UpdateRenamedFileslist(txtFolderPath.Text + "\\" + AppGlobals.CONST_RENAMEFILESLISTNAME, fileType, e.OldFullPath, e.FullPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends one rename to the XML list at path, or creates the list if it is missing or has
        /// no tables. Every failure is silently ignored.
        /// </summary>
        private void UpdateRenamedFileslist(string path, string fileType, string oldFilePath, string newFilePath)
        {
            try
            {
                // A missing file leads to a fresh list with this one rename.
                if (File.Exists(path))
                {
                    // The hidden attribute is cleared before reading and writing, and set again
                    // after.
                    File.SetAttributes(path, FileAttributes.Normal);
                    DataSet ds = new DataSet();
                    // ReadXml infers the schema from the file, so the FILETYPE, OLDFILENAME and
                    // NEWFILENAME columns come back as text.
                    ds.ReadXml(path);

                    if (ds.Tables.Count > 0)
                    {
                        // A table with zero rows is neither appended to nor recreated, so that
                        // rename is not recorded.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // NewRow takes the table's inferred columns, so the three names must
                            // exist in the file.
                            DataRow row = ds.Tables[0].NewRow();

                            row["FILETYPE"] = fileType;
                            row["OLDFILENAME"] = oldFilePath;
                            row["NEWFILENAME"] = newFilePath;

                            ds.Tables[0].Rows.Add(row);
                            // WriteXml rewrites the whole file with all earlier rows plus the new
                            // one.
                            ds.WriteXml(path);
                        }
                    }
                    else CreateRenamedFilesList(path, fileType, oldFilePath, newFilePath);
                }
                else
                    CreateRenamedFilesList(path, fileType, oldFilePath, newFilePath);

                // Runs on every path that reaches here, so the list stays hidden after both append
                // and create.
                File.SetAttributes(path, FileAttributes.Hidden);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces any existing file with a fresh list holding only this one rename.
        /// </summary>
        private void CreateRenamedFilesList(string path, string fileType, string oldFilePath, string newFilePath)
        {
            try
            {
                if (File.Exists(path))
                {
                    // File.Delete removes a hidden file as well, so the old list goes before the
                    // new one is written.
                    File.Delete(path);
                }

                DataSet ds = new DataSet();
                // The table is unnamed, and DataSet gives it a default name when it is added;
                // UpdateRenamedFileslist reads it back by index, Tables[0], so the name does not
                // matter.
                DataTable dt = new DataTable();

                // These column names must match the ones UpdateRenamedFileslist writes into
                // existing rows.
                dt.Columns.Add("FILETYPE");
                dt.Columns.Add("OLDFILENAME");
                dt.Columns.Add("NEWFILENAME");

                DataRow row = dt.NewRow();

                row["FILETYPE"] = fileType;
                row["OLDFILENAME"] = oldFilePath;
                row["NEWFILENAME"] = newFilePath;

                dt.Rows.Add(row);
                // The single table sits at index 0, where UpdateRenamedFileslist looks for it.
                ds.Tables.Add(dt);

                // Written without a schema, so later reads infer every column as text.
                ds.WriteXml(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also raised when LoadPreferences sets Checked, so loading can write the default-server
        /// flag back to the database.
        /// </summary>
        private void chkMELTEDOREmailServer_CheckedChanged(object sender, EventArgs e)
        {
            BLLUser objUser = new BLLUser();
            if (chkMELTEDOREmailServer.Checked)
            {
                LoadEmailSettings(2);
                // Stores the flag that btnSendEmail_Click and LoadPreferences read, 1 for the
                // default server.
                objUser.UpdateDefaultEmailServer(1);
                btnSaveEmailServer.Visible = false;
            }
            else
            {
                LoadEmailSettings(3);
                // Stores 0 so later loads open the custom settings with their Save button.
                objUser.UpdateDefaultEmailServer(0);
                btnSaveEmailServer.Visible = true;
            }
        }

        /// <summary>
        /// Also raised when InitializeForm sets Checked to the stored value and it differs from the
        /// box.
        /// </summary>
        private void chkAutoStartServer_CheckedChanged(object sender, EventArgs e)
        {
            // The entry name "BelreRenServer" must match the one GetAutoStartStatus reads in
            // InitializeForm, or the checkbox will not reflect the stored state.
            CommonFunctions.AutoStartSoftware("BelreRenServer", chkAutoStartServer.Checked, Application.ExecutablePath);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the components created with it: both timers, the tray icon and its context menu.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposing the container releases the timers and the tray icon; base.Dispose releases the
        /// controls on the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container exists only after InitializeComponent, hence the null check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and sets the values the handlers depend on: column and tab names,
        /// btnStartServer.Tag "start", tmrLog enabled at 1000 ms, tmrAD disabled at 60000 ms, and
        /// the watcher marshalled to this form with IncludeSubdirectories on. It also wires every
        /// event, including ctxServerState.Click to btnStartServer_Click and the tray icon's
        /// DoubleClick to ntIcon_Click. Tabs are added in the order General, Users, Preferences,
        /// Active Directory, Logs, Support and Email Server.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrivateCloudUI));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.pnlTopMainPanel = new Panel();
            this.pictureBox1 = new PictureBox();
            this.btnClose = new Button();
            this.lblStatus = new Label();
            this.lblErrorMsg = new Label();
            this.lblStatusMsg = new Label();
            this.txtError = new TextBox();
            this.txtLog = new TextBox();
            this.tmrLog = new System.Windows.Forms.Timer(this.components);
            this.tmrAD = new System.Windows.Forms.Timer(this.components);
            this.tabMain = new TabControl();
            this.tabPageGeneral = new TabPage();
            this.chkAutoStartServer = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.btnStartServer = new Button();
            this.lblServerStatus = new Label();
            this.btnPlayServer = new Button();
            this.btnStopServer = new Button();
            this.groupBox2 = new GroupBox();
            this.txtServerPort = new TextBox();
            this.label5 = new Label();
            this.txtServerIP = new TextBox();
            this.label4 = new Label();
            this.tabPageUsers = new TabPage();
            this.btnRefresh = new Button();
            this.gbUsers = new GroupBox();
            this.grdUsers = new DataGridView();
            this.ID = new DataGridViewTextBoxColumn();
            this.Username = new DataGridViewTextBoxColumn();
            this.ISACTIVE = new DataGridViewCheckBoxColumn();
            this.Status = new DataGridViewTextBoxColumn();
            this.FOLDERPATH = new DataGridViewLinkColumn();
            this.ResetPassword = new DataGridViewLinkColumn();
            this.CHANGEFOLDER = new DataGridViewLinkColumn();
            this.DeleteUser = new DataGridViewLinkColumn();
            this.Permissions = new DataGridViewLinkColumn();
            this.gpCreateUSer = new GroupBox();
            this.lblBrowseUserFolder = new Label();
            this.btnCreateUserBrowse = new Button();
            this.label8 = new Label();
            this.txtCreateUserFolderPath = new TextBox();
            this.btnCreateUser = new Button();
            this.label9 = new Label();
            this.txtCreateUsername = new TextBox();
            this.label10 = new Label();
            this.txtCreatePassword = new TextBox();
            this.tabPagePreferences = new TabPage();
            this.groupBox5 = new GroupBox();
            this.lblRetypePwd = new Label();
            this.txtRetypePwd = new TextBox();
            this.btnChangePwd = new Button();
            this.lblNewPassword = new Label();
            this.txtOldPwd = new TextBox();
            this.lblOldPwd = new Label();
            this.txtNewPwd = new TextBox();
            this.groupBox3 = new GroupBox();
            this.label25 = new Label();
            this.txtAdminEmail = new TextBox();
            this.btnSelectIP = new Button();
            this.label6 = new Label();
            this.txtPortNo = new TextBox();
            this.label2 = new Label();
            this.txtUsername = new TextBox();
            this.label3 = new Label();
            this.txtSharedFolder = new TextBox();
            this.lblDomain = new Label();
            this.btnBrowse = new Button();
            this.txtDomain = new TextBox();
            this.label7 = new Label();
            this.txtFolderPath = new TextBox();
            this.btnSaveOptions = new Button();
            this.tabPageActiveDirectory = new TabPage();
            this.groupBox4 = new GroupBox();
            this.label27 = new Label();
            this.label26 = new Label();
            this.txtADPassword = new TextBox();
            this.txtADUserName = new TextBox();
            this.btnADRefreshList = new Button();
            this.txtADDomain = new TextBox();
            this.label11 = new Label();
            this.btnImport = new Button();
            this.btnSyncADUsers = new Button();
            this.dataGridView1 = new DataGridView();
            this.Select = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.firstname = new DataGridViewTextBoxColumn();
            this.lastname = new DataGridViewTextBoxColumn();
            this.tabPageLogs = new TabPage();
            this.tabPageActivation = new TabPage();
            this.label13 = new Label();
            this.groupBox6 = new GroupBox();
            this.pictureBox3 = new PictureBox();
            this.btnActivation = new Button();
            this.lblActivationStatus = new Label();
            this.pnlProductKey = new Panel();
            this.txtProductKey = new TextBox();
            this.label14 = new Label();
            this.linkLblCopyright = new LinkLabel();
            this.lblCurrentVersion = new Label();
            this.label12 = new Label();
            this.tabPage1 = new TabPage();
            this.groupBox8 = new GroupBox();
            this.label21 = new Label();
            this.btnSendEmail = new Button();
            this.label20 = new Label();
            this.txtTestEmail = new TextBox();
            this.groupBox7 = new GroupBox();
            this.chkMELTEDOREmailServer = new CheckBox();
            this.chkEmailSSL = new CheckBox();
            this.label24 = new Label();
            this.label23 = new Label();
            this.label22 = new Label();
            this.label18 = new Label();
            this.txtEmailPassword = new TextBox();
            this.label19 = new Label();
            this.txtEmailUserName = new TextBox();
            this.chkSMTPAuth = new CheckBox();
            this.label17 = new Label();
            this.txtEmailPort = new TextBox();
            this.label16 = new Label();
            this.txtSMTPHost = new TextBox();
            this.label15 = new Label();
            this.txtFromName = new TextBox();
            this.label1 = new Label();
            this.txtFromEmail = new TextBox();
            this.btnSaveEmailServer = new Button();
            this.dlgFolderBrowse = new FolderBrowserDialog();
            this.ntIcon = new NotifyIcon(this.components);
            this.ContextMenuTray = new ContextMenuStrip(this.components);
            this.mnuPrivateCloud = new ToolStripMenuItem();
            this.ctxServerState = new ToolStripMenuItem();
            this.mnuViewFolder = new ToolStripMenuItem();
            this.ctxMenuPrefrences = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.ctxFeedback = new ToolStripMenuItem();
            this.ctxHelp = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.mnuExit = new ToolStripMenuItem();
            this.fileWatcher = new FileSystemWatcher();
            this.pnlTopMainPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageUsers.SuspendLayout();
            this.gbUsers.SuspendLayout();
            ((ISupportInitialize)(this.grdUsers)).BeginInit();
            this.gpCreateUSer.SuspendLayout();
            this.tabPagePreferences.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPageActiveDirectory.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabPageLogs.SuspendLayout();
            this.tabPageActivation.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlProductKey.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.ContextMenuTray.SuspendLayout();
            ((ISupportInitialize)(this.fileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTopMainPanel
            // 
            this.pnlTopMainPanel.Controls.Add(this.pictureBox1);
            this.pnlTopMainPanel.Controls.Add(this.btnClose);
            this.pnlTopMainPanel.Controls.Add(this.lblStatus);
            this.pnlTopMainPanel.Dock = DockStyle.Bottom;
            this.pnlTopMainPanel.Location = new Point(0, 478);
            this.pnlTopMainPanel.Name = "pnlTopMainPanel";
            this.pnlTopMainPanel.Size = new Size(694, 44);
            this.pnlTopMainPanel.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Private.Cloud.UI.Properties.Resources.logo;
            this.pictureBox1.Location = new Point(4, -11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(252, 55);
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // btnClose
            // 
            this.btnClose.Cursor = Cursors.Hand;
            this.btnClose.FlatAppearance.BorderColor = Color.White;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Image = ((Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new Point(563, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(127, 36);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Exit";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new Point(3, 14);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(0, 15);
            this.lblStatus.TabIndex = 0;
            // 
            // lblErrorMsg
            // 
            this.lblErrorMsg.AutoSize = true;
            this.lblErrorMsg.BackColor = Color.Transparent;
            this.lblErrorMsg.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorMsg.Location = new Point(7, 219);
            this.lblErrorMsg.Name = "lblErrorMsg";
            this.lblErrorMsg.Size = new Size(42, 18);
            this.lblErrorMsg.TabIndex = 3;
            this.lblErrorMsg.Text = "Error";
            // 
            // lblStatusMsg
            // 
            this.lblStatusMsg.AutoSize = true;
            this.lblStatusMsg.BackColor = Color.Transparent;
            this.lblStatusMsg.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMsg.Location = new Point(8, 13);
            this.lblStatusMsg.Name = "lblStatusMsg";
            this.lblStatusMsg.Size = new Size(47, 17);
            this.lblStatusMsg.TabIndex = 2;
            this.lblStatusMsg.Text = "Status";
            // 
            // txtError
            // 
            this.txtError.BackColor = SystemColors.Window;
            this.txtError.BorderStyle = BorderStyle.FixedSingle;
            this.txtError.Location = new Point(10, 240);
            this.txtError.Multiline = true;
            this.txtError.Name = "txtError";
            this.txtError.ReadOnly = true;
            this.txtError.ScrollBars = ScrollBars.Vertical;
            this.txtError.Size = new Size(668, 187);
            this.txtError.TabIndex = 1;
            // 
            // txtLog
            // 
            this.txtLog.BackColor = SystemColors.Window;
            this.txtLog.BorderStyle = BorderStyle.FixedSingle;
            this.txtLog.Location = new Point(10, 36);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = ScrollBars.Vertical;
            this.txtLog.Size = new Size(670, 168);
            this.txtLog.TabIndex = 0;
            // 
            // tmrLog
            // 
            this.tmrLog.Enabled = true;
            this.tmrLog.Interval = 1000;
            this.tmrLog.Tick += new EventHandler(this.tmrLog_Tick);
            // 
            // tmrAD
            // 
            this.tmrAD.Interval = 60000;
            this.tmrAD.Tick += new EventHandler(this.tmrAD_Tick);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageGeneral);
            this.tabMain.Controls.Add(this.tabPageUsers);
            this.tabMain.Controls.Add(this.tabPagePreferences);
            this.tabMain.Controls.Add(this.tabPageActiveDirectory);
            this.tabMain.Controls.Add(this.tabPageLogs);
            this.tabMain.Controls.Add(this.tabPageActivation);
            this.tabMain.Controls.Add(this.tabPage1);
            this.tabMain.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tabMain.ItemSize = new Size(50, 30);
            this.tabMain.Location = new Point(0, 0);
            this.tabMain.Margin = new Padding(3, 2, 3, 3);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new Point(10, 5);
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new Size(694, 476);
            this.tabMain.TabIndex = 6;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = Color.White;
            this.tabPageGeneral.Controls.Add(this.chkAutoStartServer);
            this.tabPageGeneral.Controls.Add(this.groupBox1);
            this.tabPageGeneral.Controls.Add(this.groupBox2);
            this.tabPageGeneral.Location = new Point(4, 34);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new Padding(3);
            this.tabPageGeneral.Size = new Size(686, 438);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // chkAutoStartServer
            // 
            this.chkAutoStartServer.AutoSize = true;
            this.chkAutoStartServer.Location = new Point(18, 29);
            this.chkAutoStartServer.Name = "chkAutoStartServer";
            this.chkAutoStartServer.Size = new Size(437, 21);
            this.chkAutoStartServer.TabIndex = 11;
            this.chkAutoStartServer.Text = "Automatically Start BelreRen Server when I log on to windows.";
            this.chkAutoStartServer.UseVisualStyleBackColor = true;
            this.chkAutoStartServer.CheckedChanged += new EventHandler(this.chkAutoStartServer_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnStartServer);
            this.groupBox1.Controls.Add(this.lblServerStatus);
            this.groupBox1.Controls.Add(this.btnPlayServer);
            this.groupBox1.Controls.Add(this.btnStopServer);
            this.groupBox1.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new Point(9, 69);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(669, 128);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Server Status";
            // 
            // btnStartServer
            // 
            this.btnStartServer.Cursor = Cursors.Hand;
            this.btnStartServer.FlatAppearance.BorderSize = 0;
            this.btnStartServer.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnStartServer.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnStartServer.FlatStyle = FlatStyle.Flat;
            this.btnStartServer.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnStartServer.Location = new Point(68, 41);
            this.btnStartServer.Name = "btnStartServer";
            this.btnStartServer.Size = new Size(198, 38);
            this.btnStartServer.TabIndex = 1;
            this.btnStartServer.Tag = "start";
            this.btnStartServer.Text = "Start BelreRen Server";
            this.btnStartServer.TextAlign = ContentAlignment.MiddleLeft;
            this.btnStartServer.UseVisualStyleBackColor = true;
            this.btnStartServer.Click += new EventHandler(this.btnStartServer_Click);
            // 
            // lblServerStatus
            // 
            this.lblServerStatus.AutoSize = true;
            this.lblServerStatus.ForeColor = SystemColors.HotTrack;
            this.lblServerStatus.Location = new Point(72, 91);
            this.lblServerStatus.Name = "lblServerStatus";
            this.lblServerStatus.Size = new Size(195, 17);
            this.lblServerStatus.TabIndex = 0;
            this.lblServerStatus.Text = "Server is currently not running";
            // 
            // btnPlayServer
            // 
            this.btnPlayServer.Cursor = Cursors.Hand;
            this.btnPlayServer.FlatAppearance.BorderSize = 0;
            this.btnPlayServer.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnPlayServer.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnPlayServer.FlatStyle = FlatStyle.Flat;
            this.btnPlayServer.Image = Private.Cloud.UI.Properties.Resources.play_button3;
            this.btnPlayServer.Location = new Point(14, 33);
            this.btnPlayServer.Name = "btnPlayServer";
            this.btnPlayServer.Size = new Size(48, 48);
            this.btnPlayServer.TabIndex = 2;
            this.btnPlayServer.Tag = "starts";
            this.btnPlayServer.UseVisualStyleBackColor = true;
            this.btnPlayServer.Click += new EventHandler(this.btnStartServer_Click);
            // 
            // btnStopServer
            // 
            this.btnStopServer.BackColor = Color.Transparent;
            this.btnStopServer.Cursor = Cursors.Hand;
            this.btnStopServer.FlatAppearance.BorderSize = 0;
            this.btnStopServer.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnStopServer.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnStopServer.FlatStyle = FlatStyle.Flat;
            this.btnStopServer.Image = Private.Cloud.UI.Properties.Resources.stop_button1;
            this.btnStopServer.Location = new Point(15, 35);
            this.btnStopServer.Name = "btnStopServer";
            this.btnStopServer.Size = new Size(47, 44);
            this.btnStopServer.TabIndex = 3;
            this.btnStopServer.Tag = "stop";
            this.btnStopServer.UseVisualStyleBackColor = false;
            this.btnStopServer.Visible = false;
            this.btnStopServer.Click += new EventHandler(this.btnStartServer_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtServerPort);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtServerIP);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new Point(8, 214);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(670, 167);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Server Settings";
            // 
            // txtServerPort
            // 
            this.txtServerPort.BackColor = Color.White;
            this.txtServerPort.BorderStyle = BorderStyle.FixedSingle;
            this.txtServerPort.Location = new Point(107, 92);
            this.txtServerPort.Name = "txtServerPort";
            this.txtServerPort.ReadOnly = true;
            this.txtServerPort.Size = new Size(120, 24);
            this.txtServerPort.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(18, 94);
            this.label5.Name = "label5";
            this.label5.Size = new Size(39, 17);
            this.label5.TabIndex = 13;
            this.label5.Text = "Port:";
            // 
            // txtServerIP
            // 
            this.txtServerIP.BackColor = Color.White;
            this.txtServerIP.BorderStyle = BorderStyle.FixedSingle;
            this.txtServerIP.Location = new Point(107, 51);
            this.txtServerIP.Name = "txtServerIP";
            this.txtServerIP.ReadOnly = true;
            this.txtServerIP.Size = new Size(292, 24);
            this.txtServerIP.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(18, 54);
            this.label4.Name = "label4";
            this.label4.Size = new Size(78, 17);
            this.label4.TabIndex = 11;
            this.label4.Text = "IP Address:";
            // 
            // tabPageUsers
            // 
            this.tabPageUsers.BackColor = Color.White;
            this.tabPageUsers.Controls.Add(this.btnRefresh);
            this.tabPageUsers.Controls.Add(this.gbUsers);
            this.tabPageUsers.Controls.Add(this.gpCreateUSer);
            this.tabPageUsers.Location = new Point(4, 34);
            this.tabPageUsers.Name = "tabPageUsers";
            this.tabPageUsers.Padding = new Padding(3);
            this.tabPageUsers.Size = new Size(686, 438);
            this.tabPageUsers.TabIndex = 5;
            this.tabPageUsers.Text = "Users";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Cursor = Cursors.Hand;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnRefresh.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.ForeColor = Color.White;
            this.btnRefresh.Image = ((Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRefresh.Location = new Point(543, 149);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(135, 39);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // gbUsers
            // 
            this.gbUsers.AutoSize = true;
            this.gbUsers.Controls.Add(this.grdUsers);
            this.gbUsers.FlatStyle = FlatStyle.Flat;
            this.gbUsers.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.gbUsers.Location = new Point(0, 165);
            this.gbUsers.Name = "gbUsers";
            this.gbUsers.Size = new Size(689, 292);
            this.gbUsers.TabIndex = 9;
            this.gbUsers.TabStop = false;
            this.gbUsers.Text = "Users List";
            // 
            // grdUsers
            // 
            this.grdUsers.AllowUserToAddRows = false;
            this.grdUsers.AllowUserToDeleteRows = false;
            this.grdUsers.Anchor = AnchorStyles.Top;
            this.grdUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grdUsers.BackgroundColor = Color.White;
            this.grdUsers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdUsers.Columns.AddRange(new DataGridViewColumn[] {
            this.ID,
            this.Username,
            this.ISACTIVE,
            this.Status,
            this.FOLDERPATH,
            this.ResetPassword,
            this.CHANGEFOLDER,
            this.DeleteUser,
            this.Permissions});
            this.grdUsers.GridColor = SystemColors.ButtonHighlight;
            this.grdUsers.Location = new Point(8, 24);
            this.grdUsers.MultiSelect = false;
            this.grdUsers.Name = "grdUsers";
            this.grdUsers.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.grdUsers.Size = new Size(672, 246);
            this.grdUsers.TabIndex = 0;
            this.grdUsers.CellContentClick += new DataGridViewCellEventHandler(this.grdUsers_CellContentClick);
            this.grdUsers.CellContentDoubleClick += new DataGridViewCellEventHandler(this.grdUsers_CellDoubleClick);
            // 
            // ID
            // 
            this.ID.DataPropertyName = "ID";
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ID.DefaultCellStyle = dataGridViewCellStyle1;
            this.ID.FillWeight = 80F;
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            this.ID.Visible = false;
            // 
            // Username
            // 
            this.Username.DataPropertyName = "username";
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 9F);
            this.Username.DefaultCellStyle = dataGridViewCellStyle2;
            this.Username.FillWeight = 51.14991F;
            this.Username.HeaderText = "Username";
            this.Username.Name = "Username";
            this.Username.ReadOnly = true;
            // 
            // ISACTIVE
            // 
            this.ISACTIVE.DataPropertyName = "ISACTIVE";
            dataGridViewCellStyle3.NullValue = false;
            this.ISACTIVE.DefaultCellStyle = dataGridViewCellStyle3;
            this.ISACTIVE.FillWeight = 30F;
            this.ISACTIVE.HeaderText = "Active";
            this.ISACTIVE.Name = "ISACTIVE";
            // 
            // Status
            // 
            this.Status.DataPropertyName = "status";
            this.Status.FillWeight = 30F;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Resizable = DataGridViewTriState.False;
            this.Status.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // FOLDERPATH
            // 
            this.FOLDERPATH.DataPropertyName = "SERVERFOLDERPATH";
            this.FOLDERPATH.FillWeight = 110F;
            this.FOLDERPATH.HeaderText = "Folder Path";
            this.FOLDERPATH.MinimumWidth = 25;
            this.FOLDERPATH.Name = "FOLDERPATH";
            // 
            // ResetPassword
            // 
            this.ResetPassword.DataPropertyName = "Reset_pwd";
            dataGridViewCellStyle4.SelectionBackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.ResetPassword.DefaultCellStyle = dataGridViewCellStyle4;
            this.ResetPassword.FillWeight = 40F;
            this.ResetPassword.HeaderText = "Password";
            this.ResetPassword.MinimumWidth = 20;
            this.ResetPassword.Name = "ResetPassword";
            this.ResetPassword.Resizable = DataGridViewTriState.True;
            // 
            // CHANGEFOLDER
            // 
            this.CHANGEFOLDER.DataPropertyName = "Change_Folder";
            this.CHANGEFOLDER.FillWeight = 30F;
            this.CHANGEFOLDER.HeaderText = "Edit";
            this.CHANGEFOLDER.MinimumWidth = 15;
            this.CHANGEFOLDER.Name = "CHANGEFOLDER";
            this.CHANGEFOLDER.ReadOnly = true;
            // 
            // DeleteUser
            // 
            this.DeleteUser.DataPropertyName = "Delete_user";
            this.DeleteUser.FillWeight = 30F;
            this.DeleteUser.HeaderText = "Delete";
            this.DeleteUser.MinimumWidth = 15;
            this.DeleteUser.Name = "DeleteUser";
            this.DeleteUser.Resizable = DataGridViewTriState.True;
            // 
            // Permissions
            // 
            this.Permissions.DataPropertyName = "permissions";
            this.Permissions.HeaderText = "Folder Permissions";
            this.Permissions.Name = "Permissions";
            this.Permissions.Resizable = DataGridViewTriState.False;
            this.Permissions.Text = "permissions";
            this.Permissions.ToolTipText = "Assign folder rights";
            // 
            // gpCreateUSer
            // 
            this.gpCreateUSer.Controls.Add(this.lblBrowseUserFolder);
            this.gpCreateUSer.Controls.Add(this.btnCreateUserBrowse);
            this.gpCreateUSer.Controls.Add(this.label8);
            this.gpCreateUSer.Controls.Add(this.txtCreateUserFolderPath);
            this.gpCreateUSer.Controls.Add(this.btnCreateUser);
            this.gpCreateUSer.Controls.Add(this.label9);
            this.gpCreateUSer.Controls.Add(this.txtCreateUsername);
            this.gpCreateUSer.Controls.Add(this.label10);
            this.gpCreateUSer.Controls.Add(this.txtCreatePassword);
            this.gpCreateUSer.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.gpCreateUSer.Location = new Point(5, 17);
            this.gpCreateUSer.Name = "gpCreateUSer";
            this.gpCreateUSer.Size = new Size(680, 131);
            this.gpCreateUSer.TabIndex = 8;
            this.gpCreateUSer.TabStop = false;
            this.gpCreateUSer.Text = "Create User";
            // 
            // lblBrowseUserFolder
            // 
            this.lblBrowseUserFolder.AutoSize = true;
            this.lblBrowseUserFolder.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBrowseUserFolder.Location = new Point(523, 85);
            this.lblBrowseUserFolder.Name = "lblBrowseUserFolder";
            this.lblBrowseUserFolder.Size = new Size(24, 17);
            this.lblBrowseUserFolder.TabIndex = 9;
            this.lblBrowseUserFolder.Text = "no";
            this.lblBrowseUserFolder.Visible = false;
            // 
            // btnCreateUserBrowse
            // 
            this.btnCreateUserBrowse.Location = new Point(526, 58);
            this.btnCreateUserBrowse.Name = "btnCreateUserBrowse";
            this.btnCreateUserBrowse.Size = new Size(75, 23);
            this.btnCreateUserBrowse.TabIndex = 7;
            this.btnCreateUserBrowse.Text = "Browse";
            this.btnCreateUserBrowse.UseVisualStyleBackColor = true;
            this.btnCreateUserBrowse.Click += new EventHandler(this.btnCreateUserBrowse_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(6, 62);
            this.label8.Name = "label8";
            this.label8.Size = new Size(95, 17);
            this.label8.TabIndex = 8;
            this.label8.Text = "Master Folder:";
            // 
            // txtCreateUserFolderPath
            // 
            this.txtCreateUserFolderPath.BorderStyle = BorderStyle.FixedSingle;
            this.txtCreateUserFolderPath.Enabled = false;
            this.txtCreateUserFolderPath.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCreateUserFolderPath.Location = new Point(106, 60);
            this.txtCreateUserFolderPath.Name = "txtCreateUserFolderPath";
            this.txtCreateUserFolderPath.Size = new Size(403, 21);
            this.txtCreateUserFolderPath.TabIndex = 2;
            // 
            // btnCreateUser
            // 
            this.btnCreateUser.Cursor = Cursors.Hand;
            this.btnCreateUser.FlatAppearance.BorderSize = 0;
            this.btnCreateUser.FlatStyle = FlatStyle.Flat;
            this.btnCreateUser.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCreateUser.ForeColor = Color.White;
            this.btnCreateUser.Image = ((Image)(resources.GetObject("btnCreateUser.Image")));
            this.btnCreateUser.Location = new Point(106, 85);
            this.btnCreateUser.Name = "btnCreateUser";
            this.btnCreateUser.Size = new Size(124, 42);
            this.btnCreateUser.TabIndex = 3;
            this.btnCreateUser.Text = "Create";
            this.btnCreateUser.UseVisualStyleBackColor = true;
            this.btnCreateUser.Click += new EventHandler(this.btncntCreateUser_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(339, 27);
            this.label9.Name = "label9";
            this.label9.Size = new Size(71, 17);
            this.label9.TabIndex = 3;
            this.label9.Text = "Password:";
            // 
            // txtCreateUsername
            // 
            this.txtCreateUsername.BorderStyle = BorderStyle.FixedSingle;
            this.txtCreateUsername.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCreateUsername.Location = new Point(106, 25);
            this.txtCreateUsername.Name = "txtCreateUsername";
            this.txtCreateUsername.Size = new Size(185, 21);
            this.txtCreateUsername.TabIndex = 0;
            this.txtCreateUsername.TextChanged += new EventHandler(this.txtCreateUsername_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(21, 27);
            this.label10.Name = "label10";
            this.label10.Size = new Size(79, 17);
            this.label10.TabIndex = 2;
            this.label10.Text = "User Name:";
            // 
            // txtCreatePassword
            // 
            this.txtCreatePassword.BorderStyle = BorderStyle.FixedSingle;
            this.txtCreatePassword.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtCreatePassword.Location = new Point(416, 25);
            this.txtCreatePassword.Name = "txtCreatePassword";
            this.txtCreatePassword.PasswordChar = '*';
            this.txtCreatePassword.Size = new Size(185, 21);
            this.txtCreatePassword.TabIndex = 1;
            // 
            // tabPagePreferences
            // 
            this.tabPagePreferences.BackColor = Color.White;
            this.tabPagePreferences.Controls.Add(this.groupBox5);
            this.tabPagePreferences.Controls.Add(this.groupBox3);
            this.tabPagePreferences.Location = new Point(4, 34);
            this.tabPagePreferences.Name = "tabPagePreferences";
            this.tabPagePreferences.Padding = new Padding(3);
            this.tabPagePreferences.Size = new Size(686, 438);
            this.tabPagePreferences.TabIndex = 2;
            this.tabPagePreferences.Text = "Preferences";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lblRetypePwd);
            this.groupBox5.Controls.Add(this.txtRetypePwd);
            this.groupBox5.Controls.Add(this.btnChangePwd);
            this.groupBox5.Controls.Add(this.lblNewPassword);
            this.groupBox5.Controls.Add(this.txtOldPwd);
            this.groupBox5.Controls.Add(this.lblOldPwd);
            this.groupBox5.Controls.Add(this.txtNewPwd);
            this.groupBox5.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox5.Location = new Point(3, 248);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(680, 161);
            this.groupBox5.TabIndex = 19;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Change Admin Password";
            // 
            // lblRetypePwd
            // 
            this.lblRetypePwd.AutoSize = true;
            this.lblRetypePwd.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRetypePwd.Location = new Point(9, 84);
            this.lblRetypePwd.Name = "lblRetypePwd";
            this.lblRetypePwd.Size = new Size(127, 17);
            this.lblRetypePwd.TabIndex = 7;
            this.lblRetypePwd.Text = "Re-type Password:";
            // 
            // txtRetypePwd
            // 
            this.txtRetypePwd.BorderStyle = BorderStyle.FixedSingle;
            this.txtRetypePwd.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtRetypePwd.Location = new Point(136, 83);
            this.txtRetypePwd.Name = "txtRetypePwd";
            this.txtRetypePwd.PasswordChar = '*';
            this.txtRetypePwd.Size = new Size(333, 21);
            this.txtRetypePwd.TabIndex = 11;
            // 
            // btnChangePwd
            // 
            this.btnChangePwd.FlatAppearance.BorderSize = 0;
            this.btnChangePwd.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnChangePwd.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnChangePwd.FlatStyle = FlatStyle.Flat;
            this.btnChangePwd.ForeColor = Color.White;
            this.btnChangePwd.Image = ((Image)(resources.GetObject("btnChangePwd.Image")));
            this.btnChangePwd.Location = new Point(136, 106);
            this.btnChangePwd.Name = "btnChangePwd";
            this.btnChangePwd.Size = new Size(126, 42);
            this.btnChangePwd.TabIndex = 12;
            this.btnChangePwd.Text = "Save";
            this.btnChangePwd.UseVisualStyleBackColor = true;
            this.btnChangePwd.Click += new EventHandler(this.btnChangePwd_Click);
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblNewPassword.Location = new Point(7, 58);
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Size = new Size(104, 17);
            this.lblNewPassword.TabIndex = 3;
            this.lblNewPassword.Text = "New Password:";
            // 
            // txtOldPwd
            // 
            this.txtOldPwd.BorderStyle = BorderStyle.FixedSingle;
            this.txtOldPwd.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtOldPwd.Location = new Point(136, 29);
            this.txtOldPwd.Name = "txtOldPwd";
            this.txtOldPwd.PasswordChar = '*';
            this.txtOldPwd.Size = new Size(333, 21);
            this.txtOldPwd.TabIndex = 9;
            // 
            // lblOldPwd
            // 
            this.lblOldPwd.AutoSize = true;
            this.lblOldPwd.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblOldPwd.Location = new Point(7, 30);
            this.lblOldPwd.Name = "lblOldPwd";
            this.lblOldPwd.Size = new Size(99, 17);
            this.lblOldPwd.TabIndex = 2;
            this.lblOldPwd.Text = "Old Password:";
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.BorderStyle = BorderStyle.FixedSingle;
            this.txtNewPwd.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtNewPwd.Location = new Point(136, 56);
            this.txtNewPwd.Name = "txtNewPwd";
            this.txtNewPwd.PasswordChar = '*';
            this.txtNewPwd.Size = new Size(333, 21);
            this.txtNewPwd.TabIndex = 10;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.txtAdminEmail);
            this.groupBox3.Controls.Add(this.btnSelectIP);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtPortNo);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtUsername);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtSharedFolder);
            this.groupBox3.Controls.Add(this.lblDomain);
            this.groupBox3.Controls.Add(this.btnBrowse);
            this.groupBox3.Controls.Add(this.txtDomain);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtFolderPath);
            this.groupBox3.Controls.Add(this.btnSaveOptions);
            this.groupBox3.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new Point(3, 20);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(680, 222);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Settings";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new Point(9, 60);
            this.label25.Name = "label25";
            this.label25.Size = new Size(46, 17);
            this.label25.TabIndex = 19;
            this.label25.Text = "Email:";
            // 
            // txtAdminEmail
            // 
            this.txtAdminEmail.BorderStyle = BorderStyle.FixedSingle;
            this.txtAdminEmail.Enabled = false;
            this.txtAdminEmail.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtAdminEmail.Location = new Point(136, 58);
            this.txtAdminEmail.Name = "txtAdminEmail";
            this.txtAdminEmail.Size = new Size(268, 21);
            this.txtAdminEmail.TabIndex = 1;
            // 
            // btnSelectIP
            // 
            this.btnSelectIP.Location = new Point(410, 82);
            this.btnSelectIP.Name = "btnSelectIP";
            this.btnSelectIP.Size = new Size(113, 27);
            this.btnSelectIP.TabIndex = 3;
            this.btnSelectIP.Text = "Selet Local IP";
            this.btnSelectIP.UseVisualStyleBackColor = true;
            this.btnSelectIP.Click += new EventHandler(this.btnSelectIP_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(545, 90);
            this.label6.Name = "label6";
            this.label6.Size = new Size(35, 16);
            this.label6.TabIndex = 16;
            this.label6.Text = "Port:";
            // 
            // txtPortNo
            // 
            this.txtPortNo.BorderStyle = BorderStyle.FixedSingle;
            this.txtPortNo.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtPortNo.Location = new Point(587, 87);
            this.txtPortNo.Name = "txtPortNo";
            this.txtPortNo.Size = new Size(86, 21);
            this.txtPortNo.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(9, 30);
            this.label2.Name = "label2";
            this.label2.Size = new Size(79, 17);
            this.label2.TabIndex = 14;
            this.label2.Text = "User Name:";
            // 
            // txtUsername
            // 
            this.txtUsername.BorderStyle = BorderStyle.FixedSingle;
            this.txtUsername.Enabled = false;
            this.txtUsername.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtUsername.Location = new Point(136, 27);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(268, 21);
            this.txtUsername.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(9, 144);
            this.label3.Name = "label3";
            this.label3.Size = new Size(98, 17);
            this.label3.TabIndex = 12;
            this.label3.Text = "Shared Folder:";
            // 
            // txtSharedFolder
            // 
            this.txtSharedFolder.BorderStyle = BorderStyle.FixedSingle;
            this.txtSharedFolder.Enabled = false;
            this.txtSharedFolder.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtSharedFolder.Location = new Point(136, 141);
            this.txtSharedFolder.Name = "txtSharedFolder";
            this.txtSharedFolder.Size = new Size(467, 21);
            this.txtSharedFolder.TabIndex = 7;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDomain.Location = new Point(9, 88);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new Size(61, 17);
            this.lblDomain.TabIndex = 9;
            this.lblDomain.Text = "Domain:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(528, 112);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // txtDomain
            // 
            this.txtDomain.BorderStyle = BorderStyle.FixedSingle;
            this.txtDomain.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtDomain.Location = new Point(136, 85);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new Size(268, 21);
            this.txtDomain.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(9, 115);
            this.label7.Name = "label7";
            this.label7.Size = new Size(95, 17);
            this.label7.TabIndex = 8;
            this.label7.Text = "Master Folder:";
            // 
            // txtFolderPath
            // 
            this.txtFolderPath.BorderStyle = BorderStyle.FixedSingle;
            this.txtFolderPath.Enabled = false;
            this.txtFolderPath.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtFolderPath.Location = new Point(136, 112);
            this.txtFolderPath.Name = "txtFolderPath";
            this.txtFolderPath.Size = new Size(386, 21);
            this.txtFolderPath.TabIndex = 5;
            // 
            // btnSaveOptions
            // 
            this.btnSaveOptions.FlatAppearance.BorderSize = 0;
            this.btnSaveOptions.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnSaveOptions.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnSaveOptions.FlatStyle = FlatStyle.Flat;
            this.btnSaveOptions.ForeColor = Color.White;
            this.btnSaveOptions.Image = ((Image)(resources.GetObject("btnSaveOptions.Image")));
            this.btnSaveOptions.Location = new Point(136, 168);
            this.btnSaveOptions.Name = "btnSaveOptions";
            this.btnSaveOptions.Size = new Size(126, 40);
            this.btnSaveOptions.TabIndex = 8;
            this.btnSaveOptions.Text = "Save";
            this.btnSaveOptions.UseVisualStyleBackColor = true;
            this.btnSaveOptions.Click += new EventHandler(this.btnSaveOptions_Click);
            // 
            // tabPageActiveDirectory
            // 
            this.tabPageActiveDirectory.BackColor = Color.White;
            this.tabPageActiveDirectory.Controls.Add(this.groupBox4);
            this.tabPageActiveDirectory.Location = new Point(4, 34);
            this.tabPageActiveDirectory.Name = "tabPageActiveDirectory";
            this.tabPageActiveDirectory.Padding = new Padding(3);
            this.tabPageActiveDirectory.Size = new Size(686, 438);
            this.tabPageActiveDirectory.TabIndex = 3;
            this.tabPageActiveDirectory.Text = "Active Directory";
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = Color.White;
            this.groupBox4.Controls.Add(this.label27);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.txtADPassword);
            this.groupBox4.Controls.Add(this.txtADUserName);
            this.groupBox4.Controls.Add(this.btnADRefreshList);
            this.groupBox4.Controls.Add(this.txtADDomain);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.btnImport);
            this.groupBox4.Controls.Add(this.btnSyncADUsers);
            this.groupBox4.Controls.Add(this.dataGridView1);
            this.groupBox4.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new Point(3, 15);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(680, 405);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Active Directory Users";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new Point(358, 57);
            this.label27.Name = "label27";
            this.label27.Size = new Size(71, 17);
            this.label27.TabIndex = 19;
            this.label27.Text = "Password:";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new Point(7, 56);
            this.label26.Name = "label26";
            this.label26.Size = new Size(79, 17);
            this.label26.TabIndex = 18;
            this.label26.Text = "User Name:";
            // 
            // txtADPassword
            // 
            this.txtADPassword.BackColor = Color.White;
            this.txtADPassword.BorderStyle = BorderStyle.FixedSingle;
            this.txtADPassword.Location = new Point(439, 54);
            this.txtADPassword.Name = "txtADPassword";
            this.txtADPassword.Size = new Size(180, 24);
            this.txtADPassword.TabIndex = 17;
            // 
            // txtADUserName
            // 
            this.txtADUserName.BackColor = Color.White;
            this.txtADUserName.BorderStyle = BorderStyle.FixedSingle;
            this.txtADUserName.Location = new Point(92, 53);
            this.txtADUserName.Name = "txtADUserName";
            this.txtADUserName.Size = new Size(238, 24);
            this.txtADUserName.TabIndex = 16;
            // 
            // btnADRefreshList
            // 
            this.btnADRefreshList.FlatAppearance.BorderSize = 0;
            this.btnADRefreshList.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnADRefreshList.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnADRefreshList.ForeColor = Color.Black;
            this.btnADRefreshList.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnADRefreshList.Location = new Point(91, 83);
            this.btnADRefreshList.Name = "btnADRefreshList";
            this.btnADRefreshList.Size = new Size(87, 30);
            this.btnADRefreshList.TabIndex = 12;
            this.btnADRefreshList.Text = "Refresh";
            this.btnADRefreshList.UseVisualStyleBackColor = true;
            this.btnADRefreshList.Click += new EventHandler(this.btnRefreshADUserList_Click);
            // 
            // txtADDomain
            // 
            this.txtADDomain.BackColor = Color.White;
            this.txtADDomain.BorderStyle = BorderStyle.FixedSingle;
            this.txtADDomain.Location = new Point(92, 23);
            this.txtADDomain.Name = "txtADDomain";
            this.txtADDomain.Size = new Size(238, 24);
            this.txtADDomain.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(7, 26);
            this.label11.Name = "label11";
            this.label11.Size = new Size(61, 17);
            this.label11.TabIndex = 15;
            this.label11.Text = "Domain:";
            // 
            // btnImport
            // 
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnImport.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnImport.ForeColor = Color.Black;
            this.btnImport.Location = new Point(293, 83);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(84, 30);
            this.btnImport.TabIndex = 14;
            this.btnImport.Text = "Import Selected";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnSyncADUsers
            // 
            this.btnSyncADUsers.FlatAppearance.BorderSize = 0;
            this.btnSyncADUsers.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnSyncADUsers.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnSyncADUsers.ForeColor = Color.Black;
            this.btnSyncADUsers.Location = new Point(184, 83);
            this.btnSyncADUsers.Name = "btnSyncADUsers";
            this.btnSyncADUsers.Size = new Size(103, 30);
            this.btnSyncADUsers.TabIndex = 13;
            this.btnSyncADUsers.Text = "Sync All Users";
            this.btnSyncADUsers.UseVisualStyleBackColor = true;
            this.btnSyncADUsers.Click += new EventHandler(this.btnSyncADUsers_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Select,
            this.dataGridViewTextBoxColumn1,
            this.firstname,
            this.lastname});
            this.dataGridView1.GridColor = Color.White;
            this.dataGridView1.Location = new Point(0, 119);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new Size(680, 300);
            this.dataGridView1.TabIndex = 0;
            // 
            // Select
            // 
            this.Select.HeaderText = "Select";
            this.Select.Name = "Select";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "username";
            this.dataGridViewTextBoxColumn1.HeaderText = "User Name";
            this.dataGridViewTextBoxColumn1.Name = "username";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.True;
            // 
            // firstname
            // 
            this.firstname.DataPropertyName = "firstname";
            this.firstname.HeaderText = "First Name";
            this.firstname.Name = "firstname";
            this.firstname.ReadOnly = true;
            // 
            // lastname
            // 
            this.lastname.DataPropertyName = "lastname";
            this.lastname.HeaderText = "Last Name";
            this.lastname.Name = "lastname";
            this.lastname.ReadOnly = true;
            // 
            // tabPageLogs
            // 
            this.tabPageLogs.BackColor = Color.White;
            this.tabPageLogs.Controls.Add(this.lblErrorMsg);
            this.tabPageLogs.Controls.Add(this.txtLog);
            this.tabPageLogs.Controls.Add(this.lblStatusMsg);
            this.tabPageLogs.Controls.Add(this.txtError);
            this.tabPageLogs.Location = new Point(4, 34);
            this.tabPageLogs.Name = "tabPageLogs";
            this.tabPageLogs.Padding = new Padding(3);
            this.tabPageLogs.Size = new Size(686, 438);
            this.tabPageLogs.TabIndex = 4;
            this.tabPageLogs.Text = "Logs";
            // 
            // tabPageActivation
            // 
            this.tabPageActivation.BackColor = Color.White;
            this.tabPageActivation.Controls.Add(this.label13);
            this.tabPageActivation.Controls.Add(this.groupBox6);
            this.tabPageActivation.Controls.Add(this.linkLblCopyright);
            this.tabPageActivation.Controls.Add(this.lblCurrentVersion);
            this.tabPageActivation.Controls.Add(this.label12);
            this.tabPageActivation.Location = new Point(4, 34);
            this.tabPageActivation.Name = "tabPageActivation";
            this.tabPageActivation.Padding = new Padding(3);
            this.tabPageActivation.Size = new Size(686, 438);
            this.tabPageActivation.TabIndex = 6;
            this.tabPageActivation.Text = "Support";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new Point(6, 376);
            this.label13.Name = "label13";
            this.label13.Size = new Size(152, 14);
            this.label13.TabIndex = 27;
            this.label13.Text = "support@vendor.example";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.pictureBox3);
            this.groupBox6.Controls.Add(this.btnActivation);
            this.groupBox6.Controls.Add(this.lblActivationStatus);
            this.groupBox6.Controls.Add(this.pnlProductKey);
            this.groupBox6.Location = new Point(3, 20);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(672, 162);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Activation Status";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Private.Cloud.UI.Properties.Resources.deactivate;
            this.pictureBox3.Location = new Point(14, 70);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(57, 50);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // btnActivation
            // 
            this.btnActivation.FlatAppearance.BorderSize = 0;
            this.btnActivation.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnActivation.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnActivation.FlatStyle = FlatStyle.Flat;
            this.btnActivation.ForeColor = Color.White;
            this.btnActivation.Image = ((Image)(resources.GetObject("btnActivation.Image")));
            this.btnActivation.Location = new Point(540, 113);
            this.btnActivation.Name = "btnActivation";
            this.btnActivation.Size = new Size(126, 42);
            this.btnActivation.TabIndex = 1;
            this.btnActivation.Tag = "";
            this.btnActivation.Text = "Activate";
            this.btnActivation.UseVisualStyleBackColor = true;
            this.btnActivation.Click += new EventHandler(this.btnActivation_Click);
            // 
            // lblActivationStatus
            // 
            this.lblActivationStatus.AutoSize = true;
            this.lblActivationStatus.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblActivationStatus.Location = new Point(87, 65);
            this.lblActivationStatus.Name = "lblActivationStatus";
            this.lblActivationStatus.Size = new Size(218, 17);
            this.lblActivationStatus.TabIndex = 0;
            this.lblActivationStatus.Text = "Subscription Status: Not Activated";
            // 
            // pnlProductKey
            // 
            this.pnlProductKey.Controls.Add(this.txtProductKey);
            this.pnlProductKey.Controls.Add(this.label14);
            this.pnlProductKey.Location = new Point(84, 115);
            this.pnlProductKey.Name = "pnlProductKey";
            this.pnlProductKey.Size = new Size(439, 38);
            this.pnlProductKey.TabIndex = 5;
            // 
            // txtProductKey
            // 
            this.txtProductKey.BorderStyle = BorderStyle.FixedSingle;
            this.txtProductKey.CharacterCasing = CharacterCasing.Upper;
            this.txtProductKey.Location = new Point(98, 7);
            this.txtProductKey.MaxLength = 35;
            this.txtProductKey.Name = "txtProductKey";
            this.txtProductKey.Size = new Size(326, 24);
            this.txtProductKey.TabIndex = 0;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(3, 10);
            this.label14.Name = "label14";
            this.label14.Size = new Size(87, 17);
            this.label14.TabIndex = 5;
            this.label14.Text = "Product Key:";
            // 
            // linkLblCopyright
            // 
            this.linkLblCopyright.AutoSize = true;
            this.linkLblCopyright.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkLblCopyright.Location = new Point(6, 398);
            this.linkLblCopyright.Name = "linkLblCopyright";
            this.linkLblCopyright.Size = new Size(170, 14);
            this.linkLblCopyright.TabIndex = 26;
            this.linkLblCopyright.TabStop = true;
            this.linkLblCopyright.Text = "http://www.vendor.example";
            this.linkLblCopyright.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLblCopyright_LinkClicked);
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentVersion.Location = new Point(6, 354);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new Size(140, 14);
            this.lblCurrentVersion.TabIndex = 12;
            this.lblCurrentVersion.Text = "Version: 1.0 White Tiger";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new Point(8, 420);
            this.label12.Name = "label12";
            this.label12.Size = new Size(274, 14);
            this.label12.TabIndex = 14;
            this.label12.Text = "© 2013 BelreRen Pty Ltd. All rights reserved.";
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = Color.White;
            this.tabPage1.Controls.Add(this.groupBox8);
            this.tabPage1.Controls.Add(this.groupBox7);
            this.tabPage1.Location = new Point(4, 34);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(686, 438);
            this.tabPage1.TabIndex = 7;
            this.tabPage1.Text = "Email Server";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label21);
            this.groupBox8.Controls.Add(this.btnSendEmail);
            this.groupBox8.Controls.Add(this.label20);
            this.groupBox8.Controls.Add(this.txtTestEmail);
            this.groupBox8.Location = new Point(8, 344);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(675, 70);
            this.groupBox8.TabIndex = 28;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Test Email";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new Font("Tahoma", 8F);
            this.label21.Location = new Point(107, 53);
            this.label21.Name = "label21";
            this.label21.Size = new Size(200, 13);
            this.label21.TabIndex = 30;
            this.label21.Text = "Save settings before sending test email.\r\n";
            // 
            // btnSendEmail
            // 
            this.btnSendEmail.Cursor = Cursors.Hand;
            this.btnSendEmail.FlatAppearance.BorderSize = 0;
            this.btnSendEmail.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnSendEmail.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnSendEmail.FlatStyle = FlatStyle.Flat;
            this.btnSendEmail.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSendEmail.ForeColor = Color.White;
            this.btnSendEmail.Image = ((Image)(resources.GetObject("btnSendEmail.Image")));
            this.btnSendEmail.Location = new Point(436, 16);
            this.btnSendEmail.Name = "btnSendEmail";
            this.btnSendEmail.Size = new Size(127, 42);
            this.btnSendEmail.TabIndex = 11;
            this.btnSendEmail.Text = "Send";
            this.btnSendEmail.UseVisualStyleBackColor = true;
            this.btnSendEmail.Click += new EventHandler(this.btnSendEmail_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(24, 25);
            this.label20.Name = "label20";
            this.label20.Size = new Size(46, 17);
            this.label20.TabIndex = 29;
            this.label20.Text = "Email:";
            // 
            // txtTestEmail
            // 
            this.txtTestEmail.BorderStyle = BorderStyle.FixedSingle;
            this.txtTestEmail.Location = new Point(110, 23);
            this.txtTestEmail.Name = "txtTestEmail";
            this.txtTestEmail.Size = new Size(298, 24);
            this.txtTestEmail.TabIndex = 10;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.chkMELTEDOREmailServer);
            this.groupBox7.Controls.Add(this.chkEmailSSL);
            this.groupBox7.Controls.Add(this.label24);
            this.groupBox7.Controls.Add(this.label23);
            this.groupBox7.Controls.Add(this.label22);
            this.groupBox7.Controls.Add(this.label18);
            this.groupBox7.Controls.Add(this.txtEmailPassword);
            this.groupBox7.Controls.Add(this.label19);
            this.groupBox7.Controls.Add(this.txtEmailUserName);
            this.groupBox7.Controls.Add(this.chkSMTPAuth);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Controls.Add(this.txtEmailPort);
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.txtSMTPHost);
            this.groupBox7.Controls.Add(this.label15);
            this.groupBox7.Controls.Add(this.txtFromName);
            this.groupBox7.Controls.Add(this.label1);
            this.groupBox7.Controls.Add(this.txtFromEmail);
            this.groupBox7.Controls.Add(this.btnSaveEmailServer);
            this.groupBox7.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox7.Location = new Point(6, 18);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(680, 308);
            this.groupBox7.TabIndex = 13;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Email Server";
            // 
            // chkMELTEDOREmailServer
            // 
            this.chkMELTEDOREmailServer.AutoSize = true;
            this.chkMELTEDOREmailServer.Location = new Point(29, 22);
            this.chkMELTEDOREmailServer.Name = "chkMELTEDOREmailServer";
            this.chkMELTEDOREmailServer.Size = new Size(273, 21);
            this.chkMELTEDOREmailServer.TabIndex = 0;
            this.chkMELTEDOREmailServer.Text = "Use BelreRen Default Email Server";
            this.chkMELTEDOREmailServer.UseVisualStyleBackColor = true;
            this.chkMELTEDOREmailServer.CheckedChanged += new EventHandler(this.chkMELTEDOREmailServer_CheckedChanged);
            // 
            // chkEmailSSL
            // 
            this.chkEmailSSL.AutoSize = true;
            this.chkEmailSSL.Location = new Point(206, 147);
            this.chkEmailSSL.Name = "chkEmailSSL";
            this.chkEmailSSL.Size = new Size(83, 21);
            this.chkEmailSSL.TabIndex = 5;
            this.chkEmailSSL.Text = "SSL/TLS";
            this.chkEmailSSL.UseVisualStyleBackColor = true;
            this.chkEmailSSL.CheckedChanged += new EventHandler(this.chkEmailSSL_CheckedChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new Font("Tahoma", 8F);
            this.label24.Location = new Point(416, 120);
            this.label24.Name = "label24";
            this.label24.Size = new Size(0, 13);
            this.label24.TabIndex = 33;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new Font("Tahoma", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new Point(416, 89);
            this.label23.Name = "label23";
            this.label23.Size = new Size(133, 13);
            this.label23.TabIndex = 32;
            this.label23.Text = "The sender email address.";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new Font("Tahoma", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new Point(416, 58);
            this.label22.Name = "label22";
            this.label22.Size = new Size(256, 13);
            this.label22.TabIndex = 31;
            this.label22.Text = "The sender name which is displayed in the from field";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(26, 239);
            this.label18.Name = "label18";
            this.label18.Size = new Size(73, 17);
            this.label18.TabIndex = 25;
            this.label18.Text = "Password:";
            // 
            // txtEmailPassword
            // 
            this.txtEmailPassword.BorderStyle = BorderStyle.FixedSingle;
            this.txtEmailPassword.Location = new Point(112, 236);
            this.txtEmailPassword.MaxLength = 15;
            this.txtEmailPassword.Name = "txtEmailPassword";
            this.txtEmailPassword.PasswordChar = '*';
            this.txtEmailPassword.Size = new Size(298, 23);
            this.txtEmailPassword.TabIndex = 8;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(26, 209);
            this.label19.Name = "label19";
            this.label19.Size = new Size(83, 17);
            this.label19.TabIndex = 23;
            this.label19.Text = "User Name:";
            // 
            // txtEmailUserName
            // 
            this.txtEmailUserName.BorderStyle = BorderStyle.FixedSingle;
            this.txtEmailUserName.Location = new Point(112, 206);
            this.txtEmailUserName.MaxLength = 30;
            this.txtEmailUserName.Name = "txtEmailUserName";
            this.txtEmailUserName.Size = new Size(298, 23);
            this.txtEmailUserName.TabIndex = 7;
            // 
            // chkSMTPAuth
            // 
            this.chkSMTPAuth.AutoSize = true;
            this.chkSMTPAuth.Location = new Point(112, 176);
            this.chkSMTPAuth.Name = "chkSMTPAuth";
            this.chkSMTPAuth.Size = new Size(167, 21);
            this.chkSMTPAuth.TabIndex = 6;
            this.chkSMTPAuth.Text = "SMTP Authentication?";
            this.chkSMTPAuth.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(24, 150);
            this.label17.Name = "label17";
            this.label17.Size = new Size(38, 17);
            this.label17.TabIndex = 20;
            this.label17.Text = "Port:";
            this.label17.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtEmailPort
            // 
            this.txtEmailPort.BorderStyle = BorderStyle.FixedSingle;
            this.txtEmailPort.Location = new Point(112, 145);
            this.txtEmailPort.MaxLength = 5;
            this.txtEmailPort.Name = "txtEmailPort";
            this.txtEmailPort.Size = new Size(88, 23);
            this.txtEmailPort.TabIndex = 4;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(24, 118);
            this.label16.Name = "label16";
            this.label16.Size = new Size(83, 17);
            this.label16.TabIndex = 18;
            this.label16.Text = "SMTP Host:";
            // 
            // txtSMTPHost
            // 
            this.txtSMTPHost.BorderStyle = BorderStyle.FixedSingle;
            this.txtSMTPHost.Location = new Point(112, 115);
            this.txtSMTPHost.MaxLength = 30;
            this.txtSMTPHost.Name = "txtSMTPHost";
            this.txtSMTPHost.Size = new Size(298, 23);
            this.txtSMTPHost.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(24, 86);
            this.label15.Name = "label15";
            this.label15.Size = new Size(85, 17);
            this.label15.TabIndex = 16;
            this.label15.Text = "From Name:";
            // 
            // txtFromName
            // 
            this.txtFromName.BorderStyle = BorderStyle.FixedSingle;
            this.txtFromName.Location = new Point(112, 85);
            this.txtFromName.MaxLength = 50;
            this.txtFromName.Name = "txtFromName";
            this.txtFromName.Size = new Size(298, 23);
            this.txtFromName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(26, 56);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 17);
            this.label1.TabIndex = 14;
            this.label1.Text = "From Email:";
            // 
            // txtFromEmail
            // 
            this.txtFromEmail.BorderStyle = BorderStyle.FixedSingle;
            this.txtFromEmail.Location = new Point(112, 54);
            this.txtFromEmail.MaxLength = 50;
            this.txtFromEmail.Name = "txtFromEmail";
            this.txtFromEmail.Size = new Size(298, 23);
            this.txtFromEmail.TabIndex = 1;
            // 
            // btnSaveEmailServer
            // 
            this.btnSaveEmailServer.Cursor = Cursors.Hand;
            this.btnSaveEmailServer.FlatAppearance.BorderSize = 0;
            this.btnSaveEmailServer.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnSaveEmailServer.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnSaveEmailServer.FlatStyle = FlatStyle.Flat;
            this.btnSaveEmailServer.Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveEmailServer.ForeColor = Color.White;
            this.btnSaveEmailServer.Image = ((Image)(resources.GetObject("btnSaveEmailServer.Image")));
            this.btnSaveEmailServer.Location = new Point(110, 262);
            this.btnSaveEmailServer.Name = "btnSaveEmailServer";
            this.btnSaveEmailServer.Size = new Size(127, 42);
            this.btnSaveEmailServer.TabIndex = 9;
            this.btnSaveEmailServer.Text = "Save";
            this.btnSaveEmailServer.UseVisualStyleBackColor = true;
            this.btnSaveEmailServer.Click += new EventHandler(this.btnSaveEmailServer_Click);
            // 
            // ntIcon
            // 
            this.ntIcon.BalloonTipIcon = ToolTipIcon.Info;
            this.ntIcon.BalloonTipText = "BelreRen is minimized to tray";
            this.ntIcon.BalloonTipTitle = "BelreRen";
            this.ntIcon.ContextMenuStrip = this.ContextMenuTray;
            this.ntIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("ntIcon.Icon")));
            this.ntIcon.Text = "BelreRen is running in background. ";
            this.ntIcon.Visible = true;
            this.ntIcon.DoubleClick += new EventHandler(this.ntIcon_Click);
            // 
            // ContextMenuTray
            // 
            this.ContextMenuTray.Font = new Font("Segoe UI", 9F);
            this.ContextMenuTray.Items.AddRange(new ToolStripItem[] {
            this.mnuPrivateCloud,
            this.ctxServerState,
            this.mnuViewFolder,
            this.ctxMenuPrefrences,
            this.toolStripSeparator1,
            this.ctxFeedback,
            this.ctxHelp,
            this.toolStripSeparator2,
            this.mnuExit});
            this.ContextMenuTray.Name = "ContextMenuTray";
            this.ContextMenuTray.Size = new Size(150, 170);
            // 
            // mnuPrivateCloud
            // 
            this.mnuPrivateCloud.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.mnuPrivateCloud.Image = ((Image)(resources.GetObject("mnuPrivateCloud.Image")));
            this.mnuPrivateCloud.Name = "mnuPrivateCloud";
            this.mnuPrivateCloud.Size = new Size(149, 22);
            this.mnuPrivateCloud.Text = "BelreRen";
            this.mnuPrivateCloud.Click += new EventHandler(this.mnuPrivateCloud_Click);
            // 
            // ctxServerState
            // 
            this.ctxServerState.Name = "ctxServerState";
            this.ctxServerState.Size = new Size(149, 22);
            this.ctxServerState.Text = "Start Server";
            this.ctxServerState.Click += new EventHandler(this.btnStartServer_Click);
            // 
            // mnuViewFolder
            // 
            this.mnuViewFolder.Font = new Font("Tahoma", 9F);
            this.mnuViewFolder.Name = "mnuViewFolder";
            this.mnuViewFolder.Size = new Size(149, 22);
            this.mnuViewFolder.Text = "Open Folder";
            this.mnuViewFolder.Click += new EventHandler(this.mnuViewFolder_Click);
            // 
            // ctxMenuPrefrences
            // 
            this.ctxMenuPrefrences.Name = "ctxMenuPrefrences";
            this.ctxMenuPrefrences.Size = new Size(149, 22);
            this.ctxMenuPrefrences.Text = "Preferences";
            this.ctxMenuPrefrences.Click += new EventHandler(this.ctxMenuPrefrences_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(146, 6);
            // 
            // ctxFeedback
            // 
            this.ctxFeedback.Name = "ctxFeedback";
            this.ctxFeedback.Size = new Size(149, 22);
            this.ctxFeedback.Text = "Feedback";
            this.ctxFeedback.Click += new EventHandler(this.ctxFeedback_Click);
            // 
            // ctxHelp
            // 
            this.ctxHelp.Name = "ctxHelp";
            this.ctxHelp.Size = new Size(149, 22);
            this.ctxHelp.Text = "Help";
            this.ctxHelp.Click += new EventHandler(this.ctxHelp_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(146, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Font = new Font("Segoe UI", 9F);
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new Size(149, 22);
            this.mnuExit.Text = "Quit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            // 
            // fileWatcher
            // 
            this.fileWatcher.EnableRaisingEvents = true;
            this.fileWatcher.IncludeSubdirectories = true;
            this.fileWatcher.SynchronizingObject = this;
            this.fileWatcher.Renamed += new RenamedEventHandler(this.fileWatcher_Renamed);
            // 
            // frmPrivateCloudUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(694, 522);
            this.Controls.Add(this.pnlTopMainPanel);
            this.Controls.Add(this.tabMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.Name = "frmPrivateCloudUI";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BelreRen Server";
            this.FormClosing += new FormClosingEventHandler(this.frmPrivateCloudUI_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmPrivateCloudUI_FormClosed);
            this.Load += new EventHandler(this.frmPrivateCloudUI_Load);
            this.Resize += new EventHandler(this.frmPrivateCloudUI_Resize);
            this.pnlTopMainPanel.ResumeLayout(false);
            this.pnlTopMainPanel.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageUsers.ResumeLayout(false);
            this.tabPageUsers.PerformLayout();
            this.gbUsers.ResumeLayout(false);
            ((ISupportInitialize)(this.grdUsers)).EndInit();
            this.gpCreateUSer.ResumeLayout(false);
            this.gpCreateUSer.PerformLayout();
            this.tabPagePreferences.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPageActiveDirectory.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabPageLogs.ResumeLayout(false);
            this.tabPageLogs.PerformLayout();
            this.tabPageActivation.ResumeLayout(false);
            this.tabPageActivation.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlProductKey.ResumeLayout(false);
            this.pnlProductKey.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ContextMenuTray.ResumeLayout(false);
            ((ISupportInitialize)(this.fileWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        private Panel pnlTopMainPanel;
        private Label lblStatus;
        /// <summary>
        /// Enabled in the designer, so it copies server errors every second from form creation,
        /// whether or not the server runs.
        /// </summary>
        private System.Windows.Forms.Timer tmrLog;
        private TextBox txtLog;
        private Label lblErrorMsg;
        private Label lblStatusMsg;
        private TextBox txtError;
        /// <summary>
        /// Disabled until StartServer enables it; StopServer and a failed start disable it again.
        /// </summary>
        private System.Windows.Forms.Timer tmrAD;
        private TabControl tabMain;
        private TabPage tabPageGeneral;
        private TabPage tabPagePreferences;
        /// <summary>
        /// RefreshUserList can remove this page. No code here adds it back, so it stays hidden
        /// until the form is created again.
        /// </summary>
        private TabPage tabPageActiveDirectory;
        private TabPage tabPageLogs;
        private GroupBox groupBox1;
        private Label lblServerStatus;
        private GroupBox groupBox2;
        private TextBox txtServerPort;
        private Label label5;
        private TextBox txtServerIP;
        private Label label4;
        /// <summary>
        /// Its Tag, "start" or "stop", is the only record MaintainServerState reads to decide the
        /// direction.
        /// </summary>
        private Button btnStartServer;
        private TabPage tabPageUsers;
        private GroupBox groupBox3;
        private Button btnSelectIP;
        private Label label6;
        private TextBox txtPortNo;
        private Label label2;
        private TextBox txtUsername;
        private Label label3;
        private TextBox txtSharedFolder;
        private Label lblDomain;
        private Button btnBrowse;
        /// <summary>
        /// Must hold a literal IP address to be saved, and LoadADUserList also reads it as the
        /// directory domain.
        /// </summary>
        private TextBox txtDomain;
        private Label label7;
        /// <summary>
        /// Disabled in the designer, so it changes only through Browse or when settings load.
        /// </summary>
        private TextBox txtFolderPath;
        private Button btnSaveOptions;
        private GroupBox gbUsers;
        private Button btnRefresh;
        /// <summary>
        /// Public and shared by both Browse buttons on the Users and Preferences tabs.
        /// </summary>
        public FolderBrowserDialog dlgFolderBrowse;
        private GroupBox groupBox4;
        private DataGridView dataGridView1;
        /// <summary>
        /// The unbound checkbox column at index 0, which btnImport_Click reads through Cells[0].
        /// </summary>
        private DataGridViewCheckBoxColumn Select;
        /// <summary>
        /// Its Name is set to "username" in the designer, which is why btnImport_Click can read
        /// Cells["username"].
        /// </summary>
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn firstname;
        private DataGridViewTextBoxColumn lastname;
        private GroupBox groupBox5;
        private Label lblRetypePwd;
        private TextBox txtRetypePwd;
        private Button btnChangePwd;
        private Label lblNewPassword;
        private TextBox txtOldPwd;
        private Label lblOldPwd;
        private TextBox txtNewPwd;
        public GroupBox gpCreateUSer;
        private Button btnCreateUserBrowse;
        private Label label8;
        /// <summary>
        /// Disabled in the designer, so only code and the Browse button fill it.
        /// </summary>
        public TextBox txtCreateUserFolderPath;
        public Button btnCreateUser;
        private Label label9;
        public TextBox txtCreateUsername;
        private Label label10;
        public TextBox txtCreatePassword;
        private Button btnClose;
        private TabPage tabPageActivation;
        private GroupBox groupBox6;
        private Button btnActivation;
        private Label lblActivationStatus;
        /// <summary>
        /// Shown while stopped; its Click goes to the same toggle as btnStartServer.
        /// </summary>
        private Button btnPlayServer;
        /// <summary>
        /// Hidden in the designer and shown only while the server runs.
        /// </summary>
        private Button btnStopServer;
        private PictureBox pictureBox1;
        /// <summary>
        /// Row 0 is taken to be the admin in the delete and active-state handlers.
        /// </summary>
        private DataGridView grdUsers;
        private Label label12;
        private Label lblCurrentVersion;
        private Label label13;
        private LinkLabel linkLblCopyright;
        private PictureBox pictureBox3;
        private Panel pnlProductKey;
        private Label label14;
        /// <summary>
        /// Upper-cases typed text and accepts at most 35 characters.
        /// </summary>
        private TextBox txtProductKey;
        private TabPage tabPage1;
        public GroupBox groupBox7;
        private Label label18;
        /// <summary>
        /// Limited to 15 characters in the designer, so longer mail passwords cannot be entered.
        /// </summary>
        private TextBox txtEmailPassword;
        private Label label19;
        private TextBox txtEmailUserName;
        private CheckBox chkSMTPAuth;
        private Label label17;
        /// <summary>
        /// Limited to 5 characters, enough for ports up to 65535.
        /// </summary>
        private TextBox txtEmailPort;
        private Label label16;
        private TextBox txtSMTPHost;
        private Label label15;
        private TextBox txtFromName;
        private Label label1;
        private TextBox txtFromEmail;
        public Button btnSaveEmailServer;
        private GroupBox groupBox8;
        private Label label20;
        private TextBox txtTestEmail;
        public Button btnSendEmail;
        private Label label21;
        private Label label24;
        private Label label23;
        private Label label22;
        /// <summary>
        /// Visible from the start; the form hides it only when restored to Normal size.
        /// </summary>
        private NotifyIcon ntIcon;
        private ContextMenuStrip ContextMenuTray;
        private ToolStripMenuItem mnuPrivateCloud;
        private ToolStripMenuItem ctxMenuPrefrences;
        private ToolStripMenuItem mnuViewFolder;
        private ToolStripMenuItem mnuExit;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ctxFeedback;
        private ToolStripMenuItem ctxHelp;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Its text, image and Tag are flipped by MaintainServerState alongside the start button.
        /// </summary>
        private ToolStripMenuItem ctxServerState;
        /// <summary>
        /// Events are raised on the UI thread because SynchronizingObject is this form, so the
        /// rename handlers may touch controls.
        /// </summary>
        private FileSystemWatcher fileWatcher;
        private CheckBox chkEmailSSL;
        private Label label25;
        private TextBox txtAdminEmail;
        /// <summary>
        /// Its CheckedChanged handler writes the default-server flag to the database each time the
        /// value changes.
        /// </summary>
        private CheckBox chkMELTEDOREmailServer;
        /// <summary>
        /// Filled from GetAutoStartStatus at load; each change writes through AutoStartSoftware.
        /// </summary>
        private CheckBox chkAutoStartServer;
        private Label label27;
        private Label label26;
        private TextBox txtADPassword;
        private TextBox txtADUserName;
        private Button btnADRefreshList;
        /// <summary>
        /// Filled from the DOMAIN column and after Save; listing and syncing read txtDomain and the
        /// stored DOMAIN instead.
        /// </summary>
        private TextBox txtADDomain;
        private Label label11;
        private Button btnImport;
        private Button btnSyncADUsers;
        /// <summary>
        /// Invisible flag label: "no" lets the name box build the folder, "yes" keeps a browsed
        /// folder.
        /// </summary>
        private Label lblBrowseUserFolder;
        /// <summary>
        /// Hidden, but its value keys the password, permissions and edit dialogs.
        /// </summary>
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn Username;
        /// <summary>
        /// A null cell shows unchecked because NullValue is false.
        /// </summary>
        private DataGridViewCheckBoxColumn ISACTIVE;
        private DataGridViewTextBoxColumn Status;
        /// <summary>
        /// A link column bound to SERVERFOLDERPATH; clicking opens the folder.
        /// </summary>
        private DataGridViewLinkColumn FOLDERPATH;
        private DataGridViewLinkColumn ResetPassword;
        /// <summary>
        /// ReadOnly blocks editing but still raises CellContentClick, which opens the folder
        /// dialog.
        /// </summary>
        private DataGridViewLinkColumn CHANGEFOLDER;
        private DataGridViewLinkColumn DeleteUser;
        private DataGridViewLinkColumn Permissions;

        #endregion
    }
}
