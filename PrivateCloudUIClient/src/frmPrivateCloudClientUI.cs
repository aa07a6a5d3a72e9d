/*
 * Main client window: it loads server and user settings into its controls, runs syncs, uploads,
 * renames and logout against the server, and shows progress and results in a log box, a progress
 * group and tray notifications. On Load, LoadClientUI calls InitializeForm, which reads a two-line
 * settings file and copies ClientHandler.ClientInfo into the controls. It also registers the form
 * as ClientHandler.ParentForm. Each server action calls ClientHandler.StartCommunication and then
 * SuccessFromServer, which reads ClientHandler.State. Long actions run on new threads and reach
 * the controls only through Invoke; isSyncInProgress stops the sync buttons, tray menu and
 * auto-sync timer from starting overlapping folder syncs. Closing or minimizing the window sends
 * it to the tray, and the tray icon brings it back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Private.Cloud.Globals;
using System.Threading;
using IWshRuntimeLibrary;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Private.Cloud.UI.Client
{
    public partial class frmPrivateCloudClientUI : Form
    {
        MessageType command;
        FileSystemEventArgs fileSystemChange;
        public frmPrivateCloudClientUI()
        {
            // Creates every designer control, including the sync progress bar that is stored in
            // PBarSync.
            InitializeComponent();
        }

        /// <summary>
        /// The null initializer runs before the constructor body, so the ProgressBar that
        /// InitializeComponent assigns here is the one LoadClientUI and the progress methods use.
        /// </summary>
        public ProgressBar PBarSync=null;

        /// <summary>
        /// Set on the UI thread by btnCheckFolder_Click and btnFileSync_Click before their worker
        /// starts, and cleared by that worker when it ends. RenameFile reads it so that a rename
        /// does not hide the bar of a running sync.
        /// </summary>
        bool isSyncInProgress = false;
        /// <summary>
        /// Name of the settings file in the application's folder under LocalApplicationData;
        /// LoadServerSettings reads its first line as the host and its second as the port.
        /// </summary>
        string fileName="server.txt";
        /// <summary>
        /// Set by fileWatcher_Renamed to "folder" or "file" and copied into each rename thread's
        /// arguments.
        /// </summary>
        string fileType = "";

        /// <summary>
        /// Replaced with a new notifier by InitializeNotification on every ShowTaskBarNotification
        /// call.
        /// </summary>
        TaskbarNotifier TBarNotofication;

        /// <summary>
        /// These delegate types match the methods that worker threads pass to Invoke, together with
        /// an object[] of arguments in the same order.
        /// </summary>
        private delegate void UpdateProgressBar(int progressInPercent, string syncItem);
        private delegate void RemoveUIControl(string controlName);
        private delegate void UpdateUI();

        /// <summary>
        /// Load handler. Checked starts false, so when the stored auto-start status is true the
        /// assignment raises CheckedChanged, and chkAutoStartClient_CheckedChanged writes that same
        /// status back.
        /// </summary>
        public void LoadClientUI(object sender, EventArgs e){
            SetBackColors();
            InitializeForm();
            lblStatusBar.Text = "";
            chkAutoStartClient.Checked = Private.Cloud.Common.CommonFunctions.GetAutoStartStatus("BelreRenClient");
        }

        private void SetBackColors()
        {
        }

        private void LoadServerSettings()
        {
            // The path ends in a backslash so that fileName can be appended directly.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +"\\BelreRen\\BelreRenClient\\";
            // If the file is missing, the textboxes stay empty and ClientHandler keeps its current
            // server and port.
            if (File.Exists(filePath + fileName))
            {
                // The file needs at least two lines; with fewer, the index on the next two lines
                // throws out of Load.
                string[] lines = File.ReadAllLines(filePath + fileName);
                txtServerIP.Text = lines[0];
                txtServerPort.Text = lines[1];

                // These are the ClientHandler values that ChangeServerSettings also writes.
                ClientHandler.ServerIP = txtServerIP.Text;
                ClientHandler.Port = txtServerPort.Text;
            }
        }
        /// <summary>
        /// Runs at Load, after login through UpdateParent, and after every save the server accepts,
        /// so it must tolerate repeated calls; each call reads ClientInfo and the settings file
        /// again.
        /// </summary>
        private void InitializeForm()
        {
            LoadServerSettings();
            tabMain.SelectedIndex = 0;
            lblSyncFile.Text = "";
            PBarSync.Value = 0;

            //Initilize User 
            txtFolderPath.Text = ClientHandler.ClientInfo.FolderPath;
            // The time textbox is filled before chkAutoSync_CheckedChanged runs below, because
            // that handler takes the timer interval from it.
            chkAutoSync.Checked = ClientHandler.ClientInfo.IsAutoSynchronize;
            txtAutoSynchTime.Text = ClientHandler.ClientInfo.AutoSynchTime.ToString();
            chkAllowSharing.Checked = ClientHandler.ClientInfo.IsAllowSharing;
            tabMain.SelectedTab = tabPageGeneral;
            // Setting Checked raises CheckedChanged only when the value changes. Calling the
            // handler directly makes the timer, the Sync Changes button and the time box match the
            // loaded settings in every case.
            chkAutoSync_CheckedChanged(null, null);
            // After this line, code that holds ClientHandler.ParentForm can reach this window's
            // public update methods.
            ClientHandler.ParentForm = this;

            // An empty folder path skips both branches, and the buttons, tray menu and watcher
            // keep their current state.
            if (txtFolderPath.Text.Length > 0)
            {
                // ClientInfo holds the msgFolderNotSet text instead of a path when no folder is
                // chosen. Sync, sharing, the tray menu and rename watching are then switched off,
                // and Browse reads "Set".
                if (txtFolderPath.Text.Equals(AppGlobals.msgFolderNotSet))
                {
                    btnBrowseFolder.Text = "Set";
                    btnFileSync.Enabled = false;
                    btnSharing.Enabled = false;
                    ContextMenuTray.Enabled = false;
                    fileWatcher.EnableRaisingEvents = false;
                    btnViewFolder.Visible = false;
                }
                else
                {
                    btnBrowseFolder.Text = "Change";
                    btnViewFolder.Visible = true;
                    //added on 27/03/2014, full control for client folder
                    Private.Cloud.Globals.AppGlobals.SetFullFolderPermissions(txtFolderPath.Text);
                    //added on 27/03/2014, full control for installation folder
                    Private.Cloud.Globals.AppGlobals.SetFullFolderPermissions(AppDomain.CurrentDomain.BaseDirectory);

                    btnFileSync.Enabled = true;
                    btnSharing.Enabled = true;
                    ContextMenuTray.Enabled = true;
                    // The path is set before raising is enabled, so the watcher reports renames in
                    // the chosen folder and, as the designer sets, its subfolders.
                    fileWatcher.Path = txtFolderPath.Text;
                    fileWatcher.EnableRaisingEvents = true;
                }
            }
        }

        /// <summary>
        /// Only a child control named "cntUserLogin" triggers a reload. Invoke runs InitializeForm
        /// on the UI thread and blocks the caller until it finishes.
        /// </summary>
        public void UpdateParent(Control childCtrl)
        {
            if (childCtrl.Name.Equals("cntUserLogin"))
            {
                this.Invoke(new UpdateUI(delegate
                {
                    InitializeForm();
                }));
            }
        }

        /// <summary>
        /// Can be called from any thread; Invoke blocks the caller until the labels and bar are
        /// updated.
        /// </summary>
        public void UpdateProgress(int progressPercentage, string syncItem)
        {
            UpdateProgressBar updateProgressBar = UpdateProgressBarPercentage;
            this.Invoke(updateProgressBar, new object[] { progressPercentage, syncItem });            
        }

        private void UpdateProgressBarPercentage(int progressPercentage, string syncItem)
        {
            lblSyncFile.Text = syncItem;
            // A negative percentage updates only the file label. For (40, "a.txt") the bar goes to
            // 40, the label shows "40 %" and the tray item reads "Synchronizing Folders (40 %)". A
            // value above the bar's Maximum, which is 100 unless changed, makes the Value setter
            // throw.
            if (!(progressPercentage < 0))
            {
                PBarSync.Value = progressPercentage;
                lblProgress.Text = progressPercentage.ToString() + " %";
                mnuSynchronizeFolders.Text = "Synchronizing Folders (" + progressPercentage.ToString() + " %)";
            }
        }

        /// <summary>
        /// Marshals the removal onto the UI thread and passes the control's name rather than the
        /// control itself.
        /// </summary>
        public void RemoveChild(Control childCtrl)
        {
            RemoveUIControl removeUIControl = RemoveControl;
            this.Invoke(removeUIControl, new object[] { childCtrl.Name });
        }

        private void RemoveControl(string name)
       {
           // The search covers all nested controls, but the removal below acts on pnlCenter's
           // direct children. A match under any other parent is found but stays where it is.
           Control[] ctrls = this.Controls.Find(name, true);
           if (ctrls.Length > 0)
           {
               pnlCenter.Controls.Remove(ctrls[0]);
           }
       }

        /// <summary>
        /// Appends one line to the log box and scrolls to it. With showTimeStamp, the short time
        /// follows the text directly. It touches controls directly, so worker threads in this file
        /// call it through Invoke.
        /// </summary>
        public void UpdateParentStatus(string text, bool showTimeStamp, bool showProgressBar)
        {
            if (showTimeStamp)
            {
                txtLog.Text = txtLog.Text + text + DateTime.Now.ToShortTimeString() + Environment.NewLine;
            }
            else
            {
                txtLog.Text = txtLog.Text + text + Environment.NewLine;
            }
            // After the append, the text always ends with a newline, so Length - 1 is never
            // negative.
            txtLog.SelectionStart = txtLog.Text.Length - 1;
            txtLog.ScrollToCaret();
        }

        private void ClearLogs()
        { 
            txtLog.Text = "";
        }

        private delegate void ShowHideProgressBar(bool show);
        /// <summary>
        /// Showing resets the bar and label to 0. Hiding resets the tray item's text to
        /// "Synchronize Folders", which UpdateProgressBarPercentage changes during a sync.
        /// </summary>
        private void ShowHidePBar(bool show)
        {
            if (show)
            {
                PBarSync.Value = 0;
                lblProgress.Text = "0 %";
            }
            else
            {
                mnuSynchronizeFolders.Enabled = true;
                mnuSynchronizeFolders.Text = "Synchronize Folders";
            }
            gbSyncStatus.Visible = show;
        }

        /// <summary>
        /// After confirmation, this signs out and hands control to the login dialog held in Tag.
        /// Tag must hold a dlgLogin, or the cast throws. The login dialog's Tag gets this window so
        /// it can return to it.
        /// </summary>
        private void btnLogout_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to Signout BelreRen Client?", "Signout", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                Logout();
                dlgLogin loginForm = (dlgLogin)this.Tag;
                loginForm.Tag = this;
                this.Hide();
                loginForm.Show();
            }
        }

        /// <summary>
        /// Any exception from the server call is swallowed, so the auto-sync timer and the rename
        /// watcher are always stopped, even when the server cannot be reached.
        /// </summary>
        private void Logout()
        {
            try
            {
                ClientHandler.StartCommunication(MessageType.Logout, ClientHandler.ClientInfo, "");
                if (SuccessFromServer())
                {
                    // This is reached from UI-thread handlers, where Invoke runs the log update
                    // inline.
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { AppGlobals.msgUserLogout, false, false });
                }
            }
            catch (Exception)
            {
            }
            tmrFileChanges.Enabled = false;
            fileWatcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Turns the ClientHandler.State left by the preceding StartCommunication into a log line
        /// and false for Disconnected, Unavailable or InActive. Any other state counts as success,
        /// so it must be called straight after the request it checks.
        /// </summary>
        private bool SuccessFromServer()
        {
            if (ClientHandler.State == ClientState.Disconnected)
            {
                UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                this.Invoke(uiControl, new object[] { AppGlobals.msgServerError, false, false });
                return false;
            }
            else if (ClientHandler.State == ClientState.Unavailable)
            {
                UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                this.Invoke(uiControl, new object[] { AppGlobals.msgServerNotAvailable, false, false });
                return false;
            }
            else if (ClientHandler.State == ClientState.InActive)
            {
                UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                this.Invoke(uiControl, new object[] { AppGlobals.msgUserInActive, false, false });
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Shows the General panel and hides the Account and Logs panels; the two handlers below do
        /// the same for their own panel.
        /// </summary>
        private void btnGeneral_Click(object sender, EventArgs e)
        {
            pnlGeneral.Visible = true;
            pnlAccount.Visible = false;
            pnlAdvance.Visible = false;
        }

        private void HighlightAction(Button action)
        {
        }

        private void btnAccount_Click(object sender, EventArgs e)
        {
            pnlGeneral.Visible = false;
            pnlAccount.Visible = true;
            pnlAdvance.Visible = false;
        }

        private void btnAdvance_Click(object sender, EventArgs e)
        {
            pnlGeneral.Visible = false;
            pnlAccount.Visible = false;
            pnlAdvance.Visible = true;
        }       

        private delegate void Notification(NotificationType type, string text);
        /// <summary>
        /// Builds a frmNotification with a random first argument from 2000 to 9999 and a random
        /// height from 50 to 199, because Random.Next excludes its upper bound.
        /// </summary>
        private void ShowNotification(NotificationType type, string text)
        {
            Random r = new Random();
            frmNotification notification = new frmNotification(r.Next(2000, 10000), type.ToString(), text);            
            notification.Height = r.Next(50, 200);
            notification.Show();
            notification.Close();
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. On OK the new path is saved at once, and then the
        /// three shortcuts are replaced, even if SaveSettings returned early or showed an error.
        /// </summary>
        private void btnMoveFolder_Click(object sender, EventArgs e)
        {
            DialogResult result = dlgFolderBrowse.ShowDialog();
            if (result == DialogResult.OK) 
            {
                txtFolderPath.Text = dlgFolderBrowse.SelectedPath;
                btnSave.Enabled = true;
                SaveSettings();

                //To remove shortcut for favorites
                RemoveFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.Favorites,string.Empty);
                RemoveFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.Desktop, string.Empty);
                RemoveFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.UserProfile, "Links");

                //To Create Shortcut for favorites
                CreateFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.Favorites, string.Empty);
                CreateFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.Desktop, string.Empty);
                CreateFolderShortcut(dlgFolderBrowse.SelectedPath, Environment.SpecialFolder.UserProfile, "Links");
            }
        }

        /// <summary>
        /// // Added on 27-March-2014 For Folder Shortcut into system folder ie Desktop, Links and Favorites
        /// </summary>
        public void CreateFolderShortcut(string path, Environment.SpecialFolder type, string ExtraPath)
        {
            // Uses the Windows Script Host COM object. Every shortcut goes to a fixed file name
            // BelreRen.lnk, so each call replaces the previous one in that folder.
            WshShellClass shell = new WshShellClass();

            // A non-empty ExtraPath becomes a subfolder. For example, UserProfile with "Links"
            // gives "<profile>\Links\" followed by the fixed link name, while an empty one puts
            // the link in the special folder itself.
            if (!string.IsNullOrEmpty(ExtraPath))
            {
                ExtraPath = "\\"+ExtraPath;
            }

            IWshShortcut myFolderShortcut = shell.CreateShortcut(
                Environment.GetFolderPath(type)+ExtraPath+"\\BelreRen.lnk") as IWshShortcut; 

            // Both target and working directory point at the synced folder, and the link uses the
            // running executable's icon.
            myFolderShortcut.Arguments = path;
            myFolderShortcut.TargetPath = path;
            myFolderShortcut.WindowStyle = 1;
            myFolderShortcut.Description = "BelreRen Client Folder";
            myFolderShortcut.WorkingDirectory = path;
            myFolderShortcut.IconLocation = Application.ExecutablePath;
            myFolderShortcut.Save();
        }
        /// <summary>
        /// // Added on 27-March-2014 For Folder Shortcut into system folder ie Desktop, Links and Favorites
        /// </summary>
        public void RemoveFolderShortcut(string path, Environment.SpecialFolder type, string ExtraPath)
        {
            // Builds the same path as CreateFolderShortcut and deletes whatever link has that
            // fixed name, whatever folder it points to.
            if (!string.IsNullOrEmpty(ExtraPath))
            {
                ExtraPath = "\\"+ExtraPath;
            }

            if (File.Exists(Environment.GetFolderPath(type) + ExtraPath + "\\BelreRen.lnk"))
                File.Delete(Environment.GetFolderPath(type) + ExtraPath + "\\BelreRen.lnk");
        }

        /// <summary>
        /// Minimizing after the save sends the window to the tray through the Resize handler.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveSettings();
            this.WindowState = FormWindowState.Minimized;
        }
        /// <summary>
        /// Copies the form's values into ClientInfo, sends them to the server and reloads the form
        /// once the server accepts them. The fields are copied before any check, so an early return
        /// still leaves them changed in memory, but nothing is sent.
        /// </summary>
        private void SaveSettings()
        {
            try{
                ClientHandler.ClientInfo.FolderPath = txtFolderPath.Text;
                ClientHandler.ClientInfo.IsAutoSynchronize = chkAutoSync.Checked;
                ClientHandler.ClientInfo.IsAllowSharing = chkAllowSharing.Checked;
                ClientHandler.ClientInfo.IsShowSyncNotifier = chkShowSyncNotification.Checked;
                // The time is checked and parsed only when auto-sync is on, so with auto-sync off
                // ClientInfo.AutoSynchTime keeps its previous value.
                if (chkAutoSync.Checked)
                {
                    if (txtAutoSynchTime.Text == "")
                    {
                        MessageBox.Show("Auto Sync time is required!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // int.Parse throws on non-numeric input. The catch below shows the error and
                    // nothing is saved.
                    ClientHandler.ClientInfo.AutoSynchTime = int.Parse(txtAutoSynchTime.Text);
                }
                // With auto-sync checked and an empty box, the code has already returned, so this
                // refills the textbox only when auto-sync is off.
                if (txtAutoSynchTime.Text == "")
                    txtAutoSynchTime.Text = "5";
                // The outcome comes from ClientHandler.State through SuccessFromServer; a rejected
                // save puts its own message in the log and does not reload the form.
                ClientHandler.StartCommunication(MessageType.SaveSettings, ClientHandler.ClientInfo, "");
                if (SuccessFromServer())
                {
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { AppGlobals.msgSettingsSaved, false, false });

                    // On the UI thread, Invoke runs inline. InitializeForm re-arms the timer from
                    // the saved values and calls LoadServerSettings again.
                    this.Invoke(new UpdateUI(delegate
                    {
                        InitializeForm();
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
           
        }

        /// <summary>
        /// Handler of the "Sync Changes" button. The sentinel check stops it when no folder is set,
        /// and the flag makes a second click during a run do nothing. The flag is set here, on the
        /// UI thread, before the worker starts, so two quick clicks cannot both start a worker.
        /// </summary>
        private void btnCheckFolder_Click(object sender, EventArgs e)
        {
            if (txtFolderPath.Text == AppGlobals.msgFolderNotSet)
            {
                MessageBox.Show(AppGlobals.msgFolderNotSet);
                return;
            }
            if (isSyncInProgress)
                return;
            isSyncInProgress = true;
            ShowHidePBar(true);
            Thread syncThread;
            syncThread = new Thread(new ThreadStart(CheckFolderChangesAndDoUpload));
            syncThread.Start();
        }
        /// <summary>
        /// Runs on the worker thread. It asks ClientHandler for local changes and uploads only if
        /// there are any. Every branch hides the progress group, and the flag is reset after the
        /// try/catch, so exceptions also free the next run.
        /// </summary>
        private void CheckFolderChangesAndDoUpload()
        {
            try
            {
                bool fldrChanges = ClientHandler.CheckFolderChanges(MessageType.UploadFile);
                if (fldrChanges)
                {
                    Notification notification = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification, new object[] { NotificationType.UploadingFiles, ClientHandler.SyncChangesSummary });
                    ClientHandler.StartCommunication(MessageType.UploadFile, ClientHandler.ClientInfo, "");
                    if (!SuccessFromServer())
                    {
                        UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                        this.Invoke(uiControl, new object[] { AppGlobals.msgServerNotAvailable, false, false });
                        ShowHideProgressBar showHidePBar = ShowHidePBar;
                        this.Invoke(showHidePBar, new object[] { false });
                    }
                    else
                    {
                        Notification notification1 = new Notification(ShowTaskBarNotification);
                        this.Invoke(notification1, new object[] { NotificationType.FilesUploaded, "Folder synchronized!" });
                        UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                        this.Invoke(uiControl, new object[] { "Folder synchronized!", false, false });
                        ShowHideProgressBar showHidePBar = ShowHidePBar;
                        this.Invoke(showHidePBar, new object[] { false });
                    }
                }
                else
                {
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { "No changes found!", false, false });
                    ShowHideProgressBar showHidePBar = ShowHidePBar;
                    this.Invoke(showHidePBar, new object[] { false });
                }
            }
            catch (Exception ex)
            {
                // Exceptions go only to ClientHandler.ErrorText, which the Show Errors button
                // displays.
                ClientHandler.ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                this.Invoke(new ShowHideProgressBar(ShowHidePBar), new object[] { false });
            }
            isSyncInProgress = false;
        }
        /// <summary>
        /// Worker body for Sync All, the same steps as CheckFolderChangesAndDoUpload but with
        /// UploadAllAndReset. It neither reads nor sets isSyncInProgress.
        /// </summary>
        private void SynchronizeAll()
        {
            bool fldrChanges = ClientHandler.CheckFolderChanges(MessageType.UploadAllAndReset);
            if (fldrChanges)
            {
                Notification notification = new Notification(ShowTaskBarNotification);
                this.Invoke(notification, new object[] { NotificationType.UploadingFiles, ClientHandler.SyncChangesSummary });
                ClientHandler.StartCommunication(MessageType.UploadAllAndReset, ClientHandler.ClientInfo, "");
                if (!SuccessFromServer())
                {
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { AppGlobals.msgServerNotAvailable, false, false });
                }
                else
                {
                    Notification notification1 = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification1, new object[] { NotificationType.FilesUploaded, "Folder synchronized!" });

                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { "Folder synchronized!", false, false });
                    ShowHideProgressBar showHidePBar = ShowHidePBar;
                    this.Invoke(showHidePBar, new object[] { false });
                }
            }
            else
            {
                UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                this.Invoke(uiControl, new object[] { "No changes found!", false, false });
                ShowHideProgressBar showHidePBar = ShowHidePBar;
                this.Invoke(showHidePBar, new object[] { false });
            }
        }

        /// <summary>
        /// Each tick runs a full sync through the button handler, so a tick that comes while a sync
        /// runs is skipped by isSyncInProgress.
        /// </summary>
        private void tmrFileChanges_Tick(object sender, EventArgs e)
        {
            btnFileSync_Click(sender, e);
        }

        /// <summary>
        /// Also called directly with null arguments from InitializeForm. While auto-sync is on, the
        /// manual Sync Changes button is disabled. Either way Save is enabled.
        /// </summary>
        private void chkAutoSync_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoSync.Checked)
            {
                btnSyncFolder.Enabled = false;
                // The textbox holds minutes, and Timer.Interval takes milliseconds: 5 gives 5 *
                // 60000 = 300000. Empty, non-numeric or non-positive text falls back to 5.
                int minutes;
                if (!int.TryParse(txtAutoSynchTime.Text, out minutes) || minutes <= 0)
                {
                    minutes = 5;
                    txtAutoSynchTime.Text = "5";
                }
                tmrFileChanges.Interval = minutes * 60000;
                tmrFileChanges.Enabled = true;
                txtAutoSynchTime.Enabled = true;
                btnSave.Enabled = true;
            }
            else
            {
                btnSyncFolder.Enabled = true;
                tmrFileChanges.Enabled = false;
                txtAutoSynchTime.Enabled = false;
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Minimizing hides the window from the taskbar and leaves only the tray icon, with a
        /// balloon whose timeout is 500 ms; returning to Normal hides the icon. Exceptions are
        /// swallowed so a resize never fails.
        /// </summary>
        private void frmPrivateCloudClientUI_Resize(object sender, EventArgs e)
        {
            try
            {

                if (FormWindowState.Minimized == this.WindowState)
                {
                    ntIcon.Visible = true;
                    ntIcon.ShowBalloonTip(500);
                    this.Hide();
                }
                else if (FormWindowState.Normal == this.WindowState)
                {
                    ntIcon.Visible = false;
                }
            }
            catch (Exception)
            {
            }
           
       }

        /// <summary>
        /// Brings the hidden window back and gives it focus.
        /// </summary>
        private void ntIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.Activate();
        }

        /// <summary>
        /// Checks the retyped match first, then compares the encrypted old password with
        /// ClientInfo.Password, so the stored password must be in the same encrypted form. The new
        /// password is sent already encrypted as the request data, and the boxes are cleared only
        /// when the server accepts it.
        /// </summary>
        private void btnChangePwd_Click(object sender, EventArgs e)
        {
            if (txtNewPwd.Text != txtRetypePwd.Text)
            {
                MessageBox.Show(AppGlobals.msgNewRetypedPasswordsNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if(Cryptography.CryptographyHelper.GetCryptedText(txtOldPwd.Text,true) != ClientHandler.ClientInfo.Password)
            {
                MessageBox.Show(AppGlobals.msgOldPasswordNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                string newPwd = Cryptography.CryptographyHelper.GetCryptedText(txtNewPwd.Text, true);
                ClientHandler.StartCommunication(MessageType.ChangePwd, ClientHandler.ClientInfo, newPwd);
                if (SuccessFromServer())
                {
                    MessageBox.Show("Password changed successfully!", "Change Password", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtNewPwd.Text = "";
                    txtOldPwd.Text = "";
                    txtRetypePwd.Text = "";
                }
                else
                {
                    MessageBox.Show("Error in saving password. Please try later!", "Change Password", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // The dialog gets the error text as it is at the moment of the click.
            dlgLog logForm = new dlgLog(ClientHandler.ErrorText);
            logForm.Show();
        }

        /// <summary>
        /// Builds a new notifier and loads its bitmaps from paths relative to the current working
        /// directory. A failure is swallowed, and the notifier keeps whatever was set before the
        /// error.
        /// </summary>
        private void InitializeNotification()
        {
            try
            {
                TBarNotofication = new TaskbarNotifier();
                TBarNotofication.SetBackgroundBitmap("images\\skin1.bmp", Color.FromArgb(255, 0, 255));
                TBarNotofication.SetCloseBitmap("images\\close.bmp", Color.Transparent, new Point(300, 74));
                TBarNotofication.TitleRectangle = new Rectangle(40, 9, 100, 25);
                TBarNotofication.ContentRectangle = new Rectangle(8, 41, 133, 68);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called through Invoke from worker threads. An empty message falls back to the
        /// notification type's name.
        /// </summary>
        private void ShowTaskBarNotification(NotificationType nType, string message)
        {
            if (message == "")
                message = nType.ToString();
            InitializeNotification();
            TBarNotofication.CloseClickable = false;
            TBarNotofication.TitleClickable = false;
            TBarNotofication.ContentClickable = false;
            TBarNotofication.EnableSelectionRectangle = true;
            TBarNotofication.KeepVisibleOnMousOver = true;
            TBarNotofication.ReShowOnMouseOver = true;

            TBarNotofication.Show("BelreRen", message, 500, 2000, 200);
        }

        /// <summary>
        /// Opens the folder-sharing dialog with the current user, sharing list and server folder
        /// tree. On OK it stores the edited tree as UserFolderStructure and saves through
        /// btnSave_Click, which also minimizes the window.
        /// </summary>
        private void btnSharedFolderSettings_Click(object sender, EventArgs e)
        {
            dlgSharedFolders sharedFolders = new dlgSharedFolders();
            sharedFolders.UserId =(int)ClientHandler.ClientInfo.UserId;
            sharedFolders.ClientInfo = ClientHandler.ClientInfo;
            sharedFolders.SharedUserList = ClientHandler.ClientInfo.SharedUserList;
            sharedFolders.FolderStructure = ClientHandler.ClientInfo.ServerFolderStructure;
            DialogResult result = sharedFolders.ShowDialog();
            if (result == DialogResult.OK)
            {
                ClientHandler.ClientInfo.UserFolderStructure = sharedFolders.FolderStructure;
                btnSave.Enabled = true;
                btnSave_Click(sender, e);
            }
        }

        /// <summary>
        /// The tray menu item runs the same code as the Sharing Settings button.
        /// </summary>
        private void mnuSharingSettings_Click(object sender, EventArgs e)
        {
            btnSharing_Click(sender, e);
        }

        private void mnuViewFolder_Click(object sender, EventArgs e)
        {
            btnViewFolder_Click(sender, e);
        }

        /// <summary>
        /// btnCancel_Click minimizes the window, and the Resize handler then hides it to the tray.
        /// </summary>
        private void frmPrivateCloudClientUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user is turned into minimize-to-tray; logoff, shutdown and an
            // application exit close the form.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            btnCancel_Click(sender, e);
        }

        /// <summary>
        /// The same confirm, logout and return to the login dialog as btnLogout_Click.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to Signout BelreRen Client?", "Signout", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                Logout();
                dlgLogin loginForm = (dlgLogin)this.Tag;
                loginForm.Tag = this;
                this.Hide();
                loginForm.Show();
            }
        }

        private void mnuShowUI_Click(object sender, EventArgs e)
        {
            this.Show();
            this.Activate();
        }

        /// <summary>
        /// The guard is ClientHandler.State rather than isSyncInProgress, so this can start while a
        /// sync started by the other buttons or the timer is running, and the other buttons can
        /// start while this one runs.
        /// </summary>
        private void btnSyncAll_Click(object sender, EventArgs e)
        {
            if (txtFolderPath.Text == AppGlobals.msgFolderNotSet)
            {
                MessageBox.Show(AppGlobals.msgFolderNotSet);
                return;
            }
            if (ClientHandler.State == ClientState.Synchronizing)
                return;
            ShowHidePBar(true);
            Thread syncThread;
            syncThread = new Thread(new ThreadStart(SynchronizeAll));            
            syncThread.Start();
        }


        /// <summary>
        /// The dialog opens with the current values. On OK only the in-memory server and port
        /// change. A later InitializeForm reloads them from the settings file when that file
        /// exists.
        /// </summary>
        private void ChangeServerSettings()
        {
            dlgServerSettings dlgServerSettings = new dlgServerSettings(txtServerIP.Text, txtServerPort.Text);
            DialogResult result = dlgServerSettings.ShowDialog();
            if (result == DialogResult.OK)
            {
                ClientHandler.ServerIP = dlgServerSettings.txtServerIP.Text;
                ClientHandler.Port = dlgServerSettings.txtServerPort.Text;
                txtServerIP.Text = ClientHandler.ServerIP;
                txtServerPort.Text = ClientHandler.Port;
            }
        }

       private void btnChangeServerSettings_Click(object sender, EventArgs e)
        {
            ChangeServerSettings();
        }

        /// <summary>
        /// Shared by the Sync Folder button, the tray menu item and the auto-sync timer. It uses
        /// the same sentinel and flag guards as btnCheckFolder_Click.
        /// </summary>
        private void btnFileSync_Click(object sender, EventArgs e)
        {
            if (txtFolderPath.Text == AppGlobals.msgFolderNotSet)
            {
                MessageBox.Show(AppGlobals.msgFolderNotSet);
                return;
            }
            if (isSyncInProgress)
                return;
            isSyncInProgress = true;
            ShowHidePBar(true);
            Thread syncThread;
            syncThread = new Thread(new ThreadStart(SyncFolder));
            syncThread.Start();
        }

        /// <summary>
        /// Runs on a worker thread, so every UI update goes through Invoke. If any step throws, the
        /// catch logs the error, hides the progress bar and clears isSyncInProgress.
        /// </summary>
        private void SyncFolder()
        {
            try
            {
                Notification notification = new Notification(ShowTaskBarNotification);
                // The notification is shown before the request so the user sees activity while
                // StartCommunication runs.
                this.Invoke(notification, new object[] { NotificationType.UploadingFiles, "Folders are synchronizing!" });
                ClientHandler.StartCommunication(MessageType.Sync, ClientHandler.ClientInfo, "");
                if (!SuccessFromServer())
                {
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { AppGlobals.msgServerNotAvailable, false, false });
                    Notification notification1 = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification1, new object[] { NotificationType.FilesUploadError, AppGlobals.msgServerNotAvailable });
                }
                else
                {
                    Notification notification1 = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification1, new object[] { NotificationType.FilesUploaded, "Folders are synchronized!" });
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { "Folders are synchronized!", false, false });
                }
                ShowHideProgressBar showHidePBar = ShowHidePBar;
                this.Invoke(showHidePBar, new object[] { false });
                // The flag is cleared only after the progress group is hidden, so a new sync
                // cannot start before then.
                isSyncInProgress = false;
            }
            catch (Exception ex)
            {
                ClientHandler.ErrorText += AppGlobals.GetLogText(ex, "Server", "");
                isSyncInProgress = false;
                this.Invoke(new ShowHideProgressBar(ShowHidePBar), new object[] { false });
            }
        }

        /// <summary>
        /// Opens the sharing dialog with the current user and sharing list; OK takes no further
        /// action here.
        /// </summary>
        private void btnSharing_Click(object sender, EventArgs e)
        {
            dlgShare dlgShare = new dlgShare();
            dlgShare.UserId = (int)ClientHandler.ClientInfo.UserId;
            dlgShare.ClientInfo = ClientHandler.ClientInfo;
            dlgShare.SharedUserList = ClientHandler.ClientInfo.SharedUserList;
            DialogResult result = dlgShare.ShowDialog();
            if (result == DialogResult.OK)
            {

            }
        }

        /// <summary>
        /// Minimizing hides the window to the tray through the Resize handler.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void btnClearLogs_Click(object sender, EventArgs e)
        {
            ClearLogs();
        }

        private void mnuSynchronizeFolders_Click(object sender, EventArgs e)
        {
            btnFileSync_Click(sender, e);
        }

        private void ctxFeedback_Click(object sender, EventArgs e)
        {
            // Process.Start hands the address to the shell, which opens it in the default browser.
            Process.Start("http://www.belreren.example/contact/");
        }

        private void ctxHelp_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.belreren.example/frequently-asked-questions/");
        }

        /// <summary>
        /// Because the watcher's SynchronizingObject is this form, the handler runs on the UI
        /// thread. The new path is tested as a folder first and then as a file. If neither exists,
        /// the kind from the last rename is used.
        /// </summary>
        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (e.ChangeType != WatcherChangeTypes.Renamed)
                return;
           if (System.IO.Directory.Exists(e.FullPath))
           {
               fileType = "folder";
           }
           else if (System.IO.File.Exists(e.FullPath))
           {
               fileType = "file";
           }
           // Each rename's names go to its own thread, so two renames close together are both sent.
           string type = fileType, oldName = e.OldFullPath, newName = e.FullPath;
           Thread syncThread;
           syncThread = new Thread(() => this.RenameFile(type, oldName, newName));
           syncThread.Start();
        }
        /// <summary>
        /// Runs on its own thread per rename. The data is the kind, the old full path and the new
        /// full path, joined with separator1; for example, "file", "C:\F\a.txt" and "C:\F\b.txt".
        /// Exceptions are swallowed without a log entry.
        /// </summary>
        private void RenameFile(string fileType, string oldFileName, string newFileName)
        {
            try
            {
                Notification notification = new Notification(ShowTaskBarNotification);
                this.Invoke(notification, new object[] { NotificationType.UploadingFiles, fileType + " renaming is inprogress!" });
                string data = fileType + AppGlobals.separator1 + oldFileName + AppGlobals.separator1 + newFileName;
                ClientHandler.StartCommunication(MessageType.RenameFile, ClientHandler.ClientInfo, data);
                if (!SuccessFromServer())
                {
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { AppGlobals.msgServerNotAvailable, false, false });
                    Notification notification1 = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification1, new object[] { NotificationType.FilesUploadError, AppGlobals.msgServerNotAvailable });
                }
                else
                {
                    Notification notification1 = new Notification(ShowTaskBarNotification);
                    this.Invoke(notification1, new object[] { NotificationType.FilesUploaded, fileType+ " has been renamed !" });
                    UpdateUIControl uiControl = new UpdateUIControl(UpdateParentStatus);
                    this.Invoke(uiControl, new object[] { fileType+ " has been renamed !", false, false });
                }
                // A running sync keeps its progress bar and its flag.
                ShowHideProgressBar showHidePBar = ShowHidePBar;
                if (!isSyncInProgress)
                    this.Invoke(showHidePBar, new object[] { false });
            }
            catch (Exception)
            {
            }
        }

        private void chkAutoStartClient_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on every change of the checkbox, including the one set at Load, and registers
            // or unregisters the running executable's path for auto-start.
            Private.Cloud.Common.CommonFunctions.AutoStartSoftware("BelreRenClient",chkAutoStartClient.Checked, Application.ExecutablePath.ToString());
        }

        private void btnViewFolder_Click(object sender, EventArgs e)
        {
            // Opens the folder that ClientInfo holds, not the path shown in the textbox, through
            // the shell.
            Process.Start(ClientHandler.ClientInfo.FolderPath);
        }
    }
}
