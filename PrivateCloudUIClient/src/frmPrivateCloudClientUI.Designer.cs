namespace Private.Cloud.UI.Client
{
    partial class frmPrivateCloudClientUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                ntIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrivateCloudClientUI));
            this.btnShowError = new System.Windows.Forms.Button();
            this.pnlCenter = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnLogout = new System.Windows.Forms.Button();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.chkAutoStartClient = new System.Windows.Forms.CheckBox();
            this.gbSyncStatus = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.PBarSync = new System.Windows.Forms.ProgressBar();
            this.lblSyncFile = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnChangeServerSettings = new System.Windows.Forms.Button();
            this.txtServerPort = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtServerIP = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkShowSyncNotification = new System.Windows.Forms.CheckBox();
            this.btnFileSync = new System.Windows.Forms.Button();
            this.btnSyncAll = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAutoSynchTime = new System.Windows.Forms.TextBox();
            this.chkAutoSync = new System.Windows.Forms.CheckBox();
            this.btnSyncFolder = new System.Windows.Forms.Button();
            this.gbFolderLocation = new System.Windows.Forms.GroupBox();
            this.btnSharing = new System.Windows.Forms.Button();
            this.chkAllowSharing = new System.Windows.Forms.CheckBox();
            this.btnSharedFolderSettings = new System.Windows.Forms.Button();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.txtFolderPath = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabPageAccount = new System.Windows.Forms.TabPage();
            this.pnlAccount = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnChangePwd = new System.Windows.Forms.Button();
            this.lblRetypePwd = new System.Windows.Forms.Label();
            this.txtRetypePwd = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.txtOldPwd = new System.Windows.Forms.TextBox();
            this.lblOldPwd = new System.Windows.Forms.Label();
            this.txtNewPwd = new System.Windows.Forms.TextBox();
            this.tabPageLogs = new System.Windows.Forms.TabPage();
            this.pnlAdvance = new System.Windows.Forms.Panel();
            this.btnClearLogs = new System.Windows.Forms.Button();
            this.pbarAdvance = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLog = new System.Windows.Forms.RichTextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.linkLblCopyright = new System.Windows.Forms.LinkLabel();
            this.lblCurrentVersion = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.lblStatusBar = new System.Windows.Forms.Label();
            this.dlgFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.tmrFileChanges = new System.Windows.Forms.Timer(this.components);
            this.ntIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuPrivateCloud = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSynchronizeFolders = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSharingSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxFeedback = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.fileWatcher = new System.IO.FileSystemWatcher();
            this.btnViewFolder = new System.Windows.Forms.Button();
            this.pnlCenter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            this.gbSyncStatus.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbFolderLocation.SuspendLayout();
            this.tabPageAccount.SuspendLayout();
            this.pnlAccount.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPageLogs.SuspendLayout();
            this.pnlAdvance.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.ContextMenuTray.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // btnShowError
            // 
            this.btnShowError.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowError.Location = new System.Drawing.Point(415, 10);
            this.btnShowError.Name = "btnShowError";
            this.btnShowError.Size = new System.Drawing.Size(121, 24);
            this.btnShowError.TabIndex = 8;
            this.btnShowError.Text = "Show Errors";
            this.btnShowError.UseVisualStyleBackColor = false;
            this.btnShowError.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // pnlCenter
            // 
            this.pnlCenter.BackColor = System.Drawing.Color.Transparent;
            this.pnlCenter.Controls.Add(this.pictureBox2);
            this.pnlCenter.Controls.Add(this.btnLogout);
            this.pnlCenter.Controls.Add(this.tabMain);
            this.pnlCenter.Controls.Add(this.pnlFooter);
            this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCenter.Location = new System.Drawing.Point(0, 0);
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Size = new System.Drawing.Size(694, 522);
            this.pnlCenter.TabIndex = 1;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(3, 454);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(213, 65);
            this.pictureBox2.TabIndex = 32;
            this.pictureBox2.TabStop = false;
            // 
            // btnLogout
            // 
            this.btnLogout.BackColor = System.Drawing.Color.White;
            this.btnLogout.FlatAppearance.BorderSize = 0;
            this.btnLogout.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnLogout.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnLogout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogout.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLogout.ForeColor = System.Drawing.Color.White;
            this.btnLogout.Image = global::Private.Cloud.UI.Client.Properties.Resources.cancel;
            this.btnLogout.Location = new System.Drawing.Point(549, 469);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(133, 41);
            this.btnLogout.TabIndex = 3;
            this.btnLogout.Text = "Signout";
            this.ttip.SetToolTip(this.btnLogout, "Click to signout");
            this.btnLogout.UseVisualStyleBackColor = false;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageGeneral);
            this.tabMain.Controls.Add(this.tabPageAccount);
            this.tabMain.Controls.Add(this.tabPageLogs);
            this.tabMain.Controls.Add(this.tabPage1);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabMain.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Drawing.Point(10, 5);
            this.tabMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(694, 448);
            this.tabMain.TabIndex = 8;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = System.Drawing.Color.White;
            this.tabPageGeneral.Controls.Add(this.pnlGeneral);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 29);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(686, 415);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.BackColor = System.Drawing.Color.White;
            this.pnlGeneral.Controls.Add(this.chkAutoStartClient);
            this.pnlGeneral.Controls.Add(this.gbSyncStatus);
            this.pnlGeneral.Controls.Add(this.groupBox2);
            this.pnlGeneral.Controls.Add(this.groupBox1);
            this.pnlGeneral.Controls.Add(this.gbFolderLocation);
            this.pnlGeneral.Controls.Add(this.btnSave);
            this.pnlGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGeneral.Location = new System.Drawing.Point(3, 3);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(680, 409);
            this.pnlGeneral.TabIndex = 2;
            // 
            // chkAutoStartClient
            // 
            this.chkAutoStartClient.AutoSize = true;
            this.chkAutoStartClient.Location = new System.Drawing.Point(14, 15);
            this.chkAutoStartClient.Name = "chkAutoStartClient";
            this.chkAutoStartClient.Size = new System.Drawing.Size(403, 20);
            this.chkAutoStartClient.TabIndex = 12;
            this.chkAutoStartClient.Text = "Automatically Start BelreRen Client when I log on to windows.";
            this.chkAutoStartClient.UseVisualStyleBackColor = true;
            this.chkAutoStartClient.CheckedChanged += new System.EventHandler(this.chkAutoStartClient_CheckedChanged);
            // 
            // gbSyncStatus
            // 
            this.gbSyncStatus.Controls.Add(this.label1);
            this.gbSyncStatus.Controls.Add(this.PBarSync);
            this.gbSyncStatus.Controls.Add(this.lblSyncFile);
            this.gbSyncStatus.Controls.Add(this.lblProgress);
            this.gbSyncStatus.Location = new System.Drawing.Point(6, 291);
            this.gbSyncStatus.Name = "gbSyncStatus";
            this.gbSyncStatus.Size = new System.Drawing.Size(669, 73);
            this.gbSyncStatus.TabIndex = 10;
            this.gbSyncStatus.TabStop = false;
            this.gbSyncStatus.Text = "Synchronizing";
            this.gbSyncStatus.Visible = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(11, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Progress:";
            // 
            // PBarSync
            // 
            this.PBarSync.BackColor = System.Drawing.Color.White;
            this.PBarSync.Location = new System.Drawing.Point(90, 40);
            this.PBarSync.Name = "PBarSync";
            this.PBarSync.Size = new System.Drawing.Size(446, 26);
            this.PBarSync.TabIndex = 6;
            // 
            // lblSyncFile
            // 
            this.lblSyncFile.AutoSize = true;
            this.lblSyncFile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblSyncFile.Location = new System.Drawing.Point(5, 17);
            this.lblSyncFile.Name = "lblSyncFile";
            this.lblSyncFile.Size = new System.Drawing.Size(0, 16);
            this.lblSyncFile.TabIndex = 9;
            // 
            // lblProgress
            // 
            this.lblProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblProgress.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblProgress.Location = new System.Drawing.Point(599, 38);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(54, 26);
            this.lblProgress.TabIndex = 7;
            this.lblProgress.Text = "0%";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnChangeServerSettings);
            this.groupBox2.Controls.Add(this.txtServerPort);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtServerIP);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(6, 216);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(669, 67);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Server Settings";
            // 
            // btnChangeServerSettings
            // 
            this.btnChangeServerSettings.BackColor = System.Drawing.Color.White;
            this.btnChangeServerSettings.FlatAppearance.BorderSize = 0;
            this.btnChangeServerSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnChangeServerSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnChangeServerSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeServerSettings.ForeColor = System.Drawing.Color.White;
            this.btnChangeServerSettings.Image = global::Private.Cloud.UI.Client.Properties.Resources.signin;
            this.btnChangeServerSettings.Location = new System.Drawing.Point(526, 18);
            this.btnChangeServerSettings.Name = "btnChangeServerSettings";
            this.btnChangeServerSettings.Size = new System.Drawing.Size(136, 40);
            this.btnChangeServerSettings.TabIndex = 14;
            this.btnChangeServerSettings.Text = "Change";
            this.btnChangeServerSettings.UseVisualStyleBackColor = false;
            this.btnChangeServerSettings.Click += new System.EventHandler(this.btnChangeServerSettings_Click);
            // 
            // txtServerPort
            // 
            this.txtServerPort.BackColor = System.Drawing.Color.White;
            this.txtServerPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtServerPort.Location = new System.Drawing.Point(382, 28);
            this.txtServerPort.Name = "txtServerPort";
            this.txtServerPort.ReadOnly = true;
            this.txtServerPort.Size = new System.Drawing.Size(96, 23);
            this.txtServerPort.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(345, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 16);
            this.label5.TabIndex = 13;
            this.label5.Text = "Port:";
            // 
            // txtServerIP
            // 
            this.txtServerIP.BackColor = System.Drawing.Color.White;
            this.txtServerIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtServerIP.Location = new System.Drawing.Point(90, 28);
            this.txtServerIP.Name = "txtServerIP";
            this.txtServerIP.ReadOnly = true;
            this.txtServerIP.Size = new System.Drawing.Size(221, 23);
            this.txtServerIP.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 11;
            this.label4.Text = "IP/Domain:";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.White;
            this.groupBox1.Controls.Add(this.chkShowSyncNotification);
            this.groupBox1.Controls.Add(this.btnFileSync);
            this.groupBox1.Controls.Add(this.btnSyncAll);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtAutoSynchTime);
            this.groupBox1.Controls.Add(this.chkAutoSync);
            this.groupBox1.Controls.Add(this.btnSyncFolder);
            this.groupBox1.Location = new System.Drawing.Point(4, 122);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(671, 82);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Synchronize Folder";
            // 
            // chkShowSyncNotification
            // 
            this.chkShowSyncNotification.AutoSize = true;
            this.chkShowSyncNotification.BackColor = System.Drawing.Color.White;
            this.chkShowSyncNotification.Checked = true;
            this.chkShowSyncNotification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowSyncNotification.Location = new System.Drawing.Point(7, 58);
            this.chkShowSyncNotification.Name = "chkShowSyncNotification";
            this.chkShowSyncNotification.Size = new System.Drawing.Size(132, 20);
            this.chkShowSyncNotification.TabIndex = 9;
            this.chkShowSyncNotification.Text = "Show Notifications";
            this.chkShowSyncNotification.UseVisualStyleBackColor = false;
            this.chkShowSyncNotification.Visible = false;
            // 
            // btnFileSync
            // 
            this.btnFileSync.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFileSync.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFileSync.ForeColor = System.Drawing.Color.White;
            this.btnFileSync.Image = global::Private.Cloud.UI.Client.Properties.Resources.signin;
            this.btnFileSync.Location = new System.Drawing.Point(278, 20);
            this.btnFileSync.Name = "btnFileSync";
            this.btnFileSync.Size = new System.Drawing.Size(136, 51);
            this.btnFileSync.TabIndex = 8;
            this.btnFileSync.Text = "Sync Folder";
            this.btnFileSync.UseVisualStyleBackColor = true;
            this.btnFileSync.Click += new System.EventHandler(this.btnFileSync_Click);
            // 
            // btnSyncAll
            // 
            this.btnSyncAll.Location = new System.Drawing.Point(544, 33);
            this.btnSyncAll.Name = "btnSyncAll";
            this.btnSyncAll.Size = new System.Drawing.Size(89, 29);
            this.btnSyncAll.TabIndex = 7;
            this.btnSyncAll.Text = "Sync All";
            this.btnSyncAll.UseVisualStyleBackColor = true;
            this.btnSyncAll.Click += new System.EventHandler(this.btnSyncAll_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(183, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 16);
            this.label2.TabIndex = 6;
            this.label2.Text = "minute(s)";
            // 
            // txtAutoSynchTime
            // 
            this.txtAutoSynchTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAutoSynchTime.Location = new System.Drawing.Point(134, 35);
            this.txtAutoSynchTime.Name = "txtAutoSynchTime";
            this.txtAutoSynchTime.Size = new System.Drawing.Size(41, 23);
            this.txtAutoSynchTime.TabIndex = 2;
            this.txtAutoSynchTime.Text = "1";
            // 
            // chkAutoSync
            // 
            this.chkAutoSync.AutoSize = true;
            this.chkAutoSync.BackColor = System.Drawing.Color.White;
            this.chkAutoSync.Location = new System.Drawing.Point(8, 37);
            this.chkAutoSync.Name = "chkAutoSync";
            this.chkAutoSync.Size = new System.Drawing.Size(126, 20);
            this.chkAutoSync.TabIndex = 4;
            this.chkAutoSync.Text = "Auto Synchronize";
            this.chkAutoSync.UseVisualStyleBackColor = false;
            this.chkAutoSync.CheckedChanged += new System.EventHandler(this.chkAutoSync_CheckedChanged);
            // 
            // btnSyncFolder
            // 
            this.btnSyncFolder.Location = new System.Drawing.Point(430, 33);
            this.btnSyncFolder.Name = "btnSyncFolder";
            this.btnSyncFolder.Size = new System.Drawing.Size(108, 29);
            this.btnSyncFolder.TabIndex = 3;
            this.btnSyncFolder.Text = "Sync Changes";
            this.btnSyncFolder.UseVisualStyleBackColor = true;
            this.btnSyncFolder.Click += new System.EventHandler(this.btnCheckFolder_Click);
            // 
            // gbFolderLocation
            // 
            this.gbFolderLocation.BackColor = System.Drawing.Color.White;
            this.gbFolderLocation.Controls.Add(this.btnViewFolder);
            this.gbFolderLocation.Controls.Add(this.btnSharing);
            this.gbFolderLocation.Controls.Add(this.chkAllowSharing);
            this.gbFolderLocation.Controls.Add(this.btnSharedFolderSettings);
            this.gbFolderLocation.Controls.Add(this.btnBrowseFolder);
            this.gbFolderLocation.Controls.Add(this.txtFolderPath);
            this.gbFolderLocation.Location = new System.Drawing.Point(5, 41);
            this.gbFolderLocation.Name = "gbFolderLocation";
            this.gbFolderLocation.Size = new System.Drawing.Size(670, 80);
            this.gbFolderLocation.TabIndex = 3;
            this.gbFolderLocation.TabStop = false;
            this.gbFolderLocation.Text = "Folder Location";
            // 
            // btnSharing
            // 
            this.btnSharing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSharing.ForeColor = System.Drawing.Color.White;
            this.btnSharing.Image = global::Private.Cloud.UI.Client.Properties.Resources.signin;
            this.btnSharing.Location = new System.Drawing.Point(528, 11);
            this.btnSharing.Name = "btnSharing";
            this.btnSharing.Size = new System.Drawing.Size(135, 45);
            this.btnSharing.TabIndex = 9;
            this.btnSharing.Text = "Sharing Settings";
            this.btnSharing.UseVisualStyleBackColor = true;
            this.btnSharing.Click += new System.EventHandler(this.btnSharing_Click);
            // 
            // chkAllowSharing
            // 
            this.chkAllowSharing.AutoSize = true;
            this.chkAllowSharing.BackColor = System.Drawing.Color.White;
            this.chkAllowSharing.Location = new System.Drawing.Point(416, 24);
            this.chkAllowSharing.Name = "chkAllowSharing";
            this.chkAllowSharing.Size = new System.Drawing.Size(106, 20);
            this.chkAllowSharing.TabIndex = 5;
            this.chkAllowSharing.Text = "Allow Sharing";
            this.chkAllowSharing.UseVisualStyleBackColor = false;
            // 
            // btnSharedFolderSettings
            // 
            this.btnSharedFolderSettings.Location = new System.Drawing.Point(527, 33);
            this.btnSharedFolderSettings.Name = "btnSharedFolderSettings";
            this.btnSharedFolderSettings.Size = new System.Drawing.Size(69, 23);
            this.btnSharedFolderSettings.TabIndex = 2;
            this.btnSharedFolderSettings.Text = "Sharing Settings";
            this.btnSharedFolderSettings.UseVisualStyleBackColor = true;
            this.btnSharedFolderSettings.Visible = false;
            this.btnSharedFolderSettings.Click += new System.EventHandler(this.btnSharedFolderSettings_Click);
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Location = new System.Drawing.Point(311, 47);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(59, 28);
            this.btnBrowseFolder.TabIndex = 1;
            this.btnBrowseFolder.Text = "Browse";
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnMoveFolder_Click);
            // 
            // txtFolderPath
            // 
            this.txtFolderPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFolderPath.Enabled = false;
            this.txtFolderPath.Location = new System.Drawing.Point(7, 20);
            this.txtFolderPath.Name = "txtFolderPath";
            this.txtFolderPath.Size = new System.Drawing.Size(363, 23);
            this.txtFolderPath.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.Enabled = false;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Image = global::Private.Cloud.UI.Client.Properties.Resources.signin;
            this.btnSave.Location = new System.Drawing.Point(532, 360);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(140, 45);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabPageAccount
            // 
            this.tabPageAccount.Controls.Add(this.pnlAccount);
            this.tabPageAccount.Location = new System.Drawing.Point(4, 29);
            this.tabPageAccount.Name = "tabPageAccount";
            this.tabPageAccount.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAccount.Size = new System.Drawing.Size(686, 415);
            this.tabPageAccount.TabIndex = 1;
            this.tabPageAccount.Text = "Account";
            this.tabPageAccount.UseVisualStyleBackColor = true;
            // 
            // pnlAccount
            // 
            this.pnlAccount.BackColor = System.Drawing.Color.White;
            this.pnlAccount.Controls.Add(this.groupBox3);
            this.pnlAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAccount.Location = new System.Drawing.Point(3, 3);
            this.pnlAccount.Name = "pnlAccount";
            this.pnlAccount.Size = new System.Drawing.Size(680, 409);
            this.pnlAccount.TabIndex = 6;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.btnChangePwd);
            this.groupBox3.Controls.Add(this.lblRetypePwd);
            this.groupBox3.Controls.Add(this.txtRetypePwd);
            this.groupBox3.Controls.Add(this.lblNewPassword);
            this.groupBox3.Controls.Add(this.txtOldPwd);
            this.groupBox3.Controls.Add(this.lblOldPwd);
            this.groupBox3.Controls.Add(this.txtNewPwd);
            this.groupBox3.Location = new System.Drawing.Point(5, 23);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(670, 206);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Change Password";
            // 
            // btnChangePwd
            // 
            this.btnChangePwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChangePwd.FlatAppearance.BorderSize = 0;
            this.btnChangePwd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnChangePwd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnChangePwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangePwd.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangePwd.ForeColor = System.Drawing.Color.White;
            this.btnChangePwd.Image = global::Private.Cloud.UI.Client.Properties.Resources.signin;
            this.btnChangePwd.Location = new System.Drawing.Point(311, 152);
            this.btnChangePwd.Name = "btnChangePwd";
            this.btnChangePwd.Size = new System.Drawing.Size(140, 45);
            this.btnChangePwd.TabIndex = 15;
            this.btnChangePwd.Text = "Save";
            this.btnChangePwd.UseVisualStyleBackColor = true;
            this.btnChangePwd.Click += new System.EventHandler(this.btnChangePwd_Click);
            // 
            // lblRetypePwd
            // 
            this.lblRetypePwd.AutoSize = true;
            this.lblRetypePwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRetypePwd.Location = new System.Drawing.Point(15, 115);
            this.lblRetypePwd.Name = "lblRetypePwd";
            this.lblRetypePwd.Size = new System.Drawing.Size(106, 15);
            this.lblRetypePwd.TabIndex = 13;
            this.lblRetypePwd.Text = "Re-type Password";
            // 
            // txtRetypePwd
            // 
            this.txtRetypePwd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRetypePwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRetypePwd.Location = new System.Drawing.Point(136, 112);
            this.txtRetypePwd.Name = "txtRetypePwd";
            this.txtRetypePwd.PasswordChar = '*';
            this.txtRetypePwd.Size = new System.Drawing.Size(311, 21);
            this.txtRetypePwd.TabIndex = 10;
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNewPassword.Location = new System.Drawing.Point(15, 75);
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Size = new System.Drawing.Size(89, 15);
            this.lblNewPassword.TabIndex = 12;
            this.lblNewPassword.Text = "New Password";
            // 
            // txtOldPwd
            // 
            this.txtOldPwd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOldPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOldPwd.Location = new System.Drawing.Point(136, 32);
            this.txtOldPwd.Name = "txtOldPwd";
            this.txtOldPwd.PasswordChar = '*';
            this.txtOldPwd.Size = new System.Drawing.Size(311, 21);
            this.txtOldPwd.TabIndex = 8;
            // 
            // lblOldPwd
            // 
            this.lblOldPwd.AutoSize = true;
            this.lblOldPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOldPwd.Location = new System.Drawing.Point(15, 35);
            this.lblOldPwd.Name = "lblOldPwd";
            this.lblOldPwd.Size = new System.Drawing.Size(83, 15);
            this.lblOldPwd.TabIndex = 11;
            this.lblOldPwd.Text = "Old Password";
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNewPwd.Location = new System.Drawing.Point(136, 72);
            this.txtNewPwd.Name = "txtNewPwd";
            this.txtNewPwd.PasswordChar = '*';
            this.txtNewPwd.Size = new System.Drawing.Size(311, 21);
            this.txtNewPwd.TabIndex = 9;
            // 
            // tabPageLogs
            // 
            this.tabPageLogs.BackColor = System.Drawing.Color.White;
            this.tabPageLogs.Controls.Add(this.pnlAdvance);
            this.tabPageLogs.Location = new System.Drawing.Point(4, 29);
            this.tabPageLogs.Name = "tabPageLogs";
            this.tabPageLogs.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLogs.Size = new System.Drawing.Size(686, 415);
            this.tabPageLogs.TabIndex = 2;
            this.tabPageLogs.Text = "Logs";
            // 
            // pnlAdvance
            // 
            this.pnlAdvance.BackColor = System.Drawing.Color.White;
            this.pnlAdvance.Controls.Add(this.btnClearLogs);
            this.pnlAdvance.Controls.Add(this.btnShowError);
            this.pnlAdvance.Controls.Add(this.pbarAdvance);
            this.pnlAdvance.Controls.Add(this.label3);
            this.pnlAdvance.Controls.Add(this.txtLog);
            this.pnlAdvance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAdvance.Location = new System.Drawing.Point(3, 3);
            this.pnlAdvance.Name = "pnlAdvance";
            this.pnlAdvance.Size = new System.Drawing.Size(680, 409);
            this.pnlAdvance.TabIndex = 7;
            // 
            // btnClearLogs
            // 
            this.btnClearLogs.BackColor = System.Drawing.SystemColors.Control;
            this.btnClearLogs.Location = new System.Drawing.Point(542, 10);
            this.btnClearLogs.Name = "btnClearLogs";
            this.btnClearLogs.Size = new System.Drawing.Size(110, 24);
            this.btnClearLogs.TabIndex = 9;
            this.btnClearLogs.Text = "Clear Logs";
            this.btnClearLogs.UseVisualStyleBackColor = false;
            this.btnClearLogs.Click += new System.EventHandler(this.btnClearLogs_Click);
            // 
            // pbarAdvance
            // 
            this.pbarAdvance.Location = new System.Drawing.Point(3, 377);
            this.pbarAdvance.Name = "pbarAdvance";
            this.pbarAdvance.Size = new System.Drawing.Size(649, 23);
            this.pbarAdvance.TabIndex = 2;
            this.pbarAdvance.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(3, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(141, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Server communication";
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLog.Location = new System.Drawing.Point(4, 45);
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(648, 303);
            this.txtLog.TabIndex = 0;
            this.txtLog.Text = "";
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.linkLblCopyright);
            this.tabPage1.Controls.Add(this.lblCurrentVersion);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Location = new System.Drawing.Point(4, 29);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(686, 415);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "Support";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(6, 345);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(152, 14);
            this.label13.TabIndex = 31;
            this.label13.Text = "support@belreren.example";
            // 
            // linkLblCopyright
            // 
            this.linkLblCopyright.AutoSize = true;
            this.linkLblCopyright.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLblCopyright.Location = new System.Drawing.Point(6, 367);
            this.linkLblCopyright.Name = "linkLblCopyright";
            this.linkLblCopyright.Size = new System.Drawing.Size(170, 14);
            this.linkLblCopyright.TabIndex = 30;
            this.linkLblCopyright.TabStop = true;
            this.linkLblCopyright.Text = "http://www.belreren.example";
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentVersion.Location = new System.Drawing.Point(6, 323);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new System.Drawing.Size(73, 14);
            this.lblCurrentVersion.TabIndex = 28;
            this.lblCurrentVersion.Text = "Version: 1.0";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(8, 389);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(274, 14);
            this.label12.TabIndex = 29;
            this.label12.Text = "© 2013 BelreRen Pty Ltd. All rights reserved.";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.Transparent;
            this.pnlFooter.Controls.Add(this.picLoading);
            this.pnlFooter.Controls.Add(this.lblStatusBar);
            this.pnlFooter.Location = new System.Drawing.Point(3, 365);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(422, 38);
            this.pnlFooter.TabIndex = 2;
            // 
            // picLoading
            // 
            this.picLoading.Dock = System.Windows.Forms.DockStyle.Right;
            this.picLoading.Location = new System.Drawing.Point(354, 0);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(68, 38);
            this.picLoading.TabIndex = 1;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            // 
            // lblStatusBar
            // 
            this.lblStatusBar.AutoSize = true;
            this.lblStatusBar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.lblStatusBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusBar.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblStatusBar.Location = new System.Drawing.Point(3, 18);
            this.lblStatusBar.Name = "lblStatusBar";
            this.lblStatusBar.Size = new System.Drawing.Size(0, 13);
            this.lblStatusBar.TabIndex = 0;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 5000;
            // 
            // tmrFileChanges
            // 
            this.tmrFileChanges.Interval = 30000;
            this.tmrFileChanges.Tick += new System.EventHandler(this.tmrFileChanges_Tick);
            // 
            // ntIcon
            // 
            this.ntIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ntIcon.BalloonTipText = "BelreRen is minimized to tray";
            this.ntIcon.BalloonTipTitle = "BelreRen";
            this.ntIcon.ContextMenuStrip = this.ContextMenuTray;
            this.ntIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("ntIcon.Icon")));
            this.ntIcon.Text = "BelreRen is running in background. ";
            this.ntIcon.Visible = true;
            this.ntIcon.DoubleClick += new System.EventHandler(this.ntIcon_DoubleClick);
            // 
            // ContextMenuTray
            // 
            this.ContextMenuTray.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ContextMenuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrivateCloud,
            this.mnuViewFolder,
            this.mnuSynchronizeFolders,
            this.mnuSharingSettings,
            this.toolStripSeparator1,
            this.ctxFeedback,
            this.ctxHelp,
            this.toolStripSeparator2,
            this.mnuExit});
            this.ContextMenuTray.Name = "ContextMenuTray";
            this.ContextMenuTray.Size = new System.Drawing.Size(180, 170);
            // 
            // mnuPrivateCloud
            // 
            this.mnuPrivateCloud.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.mnuPrivateCloud.Name = "mnuPrivateCloud";
            this.mnuPrivateCloud.Size = new System.Drawing.Size(179, 22);
            this.mnuPrivateCloud.Text = "BelreRen";
            this.mnuPrivateCloud.Click += new System.EventHandler(this.mnuShowUI_Click);
            // 
            // mnuViewFolder
            // 
            this.mnuViewFolder.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mnuViewFolder.Name = "mnuViewFolder";
            this.mnuViewFolder.Size = new System.Drawing.Size(179, 22);
            this.mnuViewFolder.Text = "Open Folder";
            this.mnuViewFolder.Click += new System.EventHandler(this.mnuViewFolder_Click);
            // 
            // mnuSynchronizeFolders
            // 
            this.mnuSynchronizeFolders.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mnuSynchronizeFolders.Name = "mnuSynchronizeFolders";
            this.mnuSynchronizeFolders.Size = new System.Drawing.Size(179, 22);
            this.mnuSynchronizeFolders.Text = "Synchronize folders";
            this.mnuSynchronizeFolders.Click += new System.EventHandler(this.mnuSynchronizeFolders_Click);
            // 
            // mnuSharingSettings
            // 
            this.mnuSharingSettings.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mnuSharingSettings.Name = "mnuSharingSettings";
            this.mnuSharingSettings.Size = new System.Drawing.Size(179, 22);
            this.mnuSharingSettings.Text = "Sharing settings";
            this.mnuSharingSettings.Click += new System.EventHandler(this.mnuSharingSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(176, 6);
            // 
            // ctxFeedback
            // 
            this.ctxFeedback.Name = "ctxFeedback";
            this.ctxFeedback.Size = new System.Drawing.Size(179, 22);
            this.ctxFeedback.Text = "Feedback";
            this.ctxFeedback.Click += new System.EventHandler(this.ctxFeedback_Click);
            // 
            // ctxHelp
            // 
            this.ctxHelp.Name = "ctxHelp";
            this.ctxHelp.Size = new System.Drawing.Size(179, 22);
            this.ctxHelp.Text = "Help";
            this.ctxHelp.Click += new System.EventHandler(this.ctxHelp_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(176, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(179, 22);
            this.mnuExit.Text = "Signout";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // ttip
            // 
            this.ttip.IsBalloon = true;
            this.ttip.ShowAlways = true;
            this.ttip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttip.ToolTipTitle = "Tip:";
            // 
            // fileWatcher
            // 
            this.fileWatcher.EnableRaisingEvents = true;
            this.fileWatcher.IncludeSubdirectories = true;
            this.fileWatcher.SynchronizingObject = this;
            this.fileWatcher.Renamed += new System.IO.RenamedEventHandler(this.fileWatcher_Renamed);
            // 
            // btnViewFolder
            // 
            this.btnViewFolder.Location = new System.Drawing.Point(246, 47);
            this.btnViewFolder.Name = "btnViewFolder";
            this.btnViewFolder.Size = new System.Drawing.Size(59, 28);
            this.btnViewFolder.TabIndex = 10;
            this.btnViewFolder.Text = "View";
            this.btnViewFolder.UseVisualStyleBackColor = true;
            this.btnViewFolder.Click += new System.EventHandler(this.btnViewFolder_Click);
            // 
            // frmPrivateCloudClientUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(694, 522);
            this.Controls.Add(this.pnlCenter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmPrivateCloudClientUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BelreRen";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrivateCloudClientUI_FormClosing);
            this.Load += new System.EventHandler(this.LoadClientUI);
            this.Resize += new System.EventHandler(this.frmPrivateCloudClientUI_Resize);
            this.pnlCenter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            this.gbSyncStatus.ResumeLayout(false);
            this.gbSyncStatus.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbFolderLocation.ResumeLayout(false);
            this.gbFolderLocation.PerformLayout();
            this.tabPageAccount.ResumeLayout(false);
            this.pnlAccount.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPageLogs.ResumeLayout(false);
            this.pnlAdvance.ResumeLayout(false);
            this.pnlAdvance.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.ContextMenuTray.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnLogout;
        private System.Windows.Forms.Panel pnlCenter;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Label lblStatusBar;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.GroupBox gbFolderLocation;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.TextBox txtFolderPath;
        private System.Windows.Forms.FolderBrowserDialog dlgFolderBrowse;
        private System.Windows.Forms.Timer tmrProgress;
        private System.Windows.Forms.Button btnSyncFolder;
        private System.Windows.Forms.Timer tmrFileChanges;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkAutoSync;
        private System.Windows.Forms.Panel pnlAccount;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblRetypePwd;
        private System.Windows.Forms.TextBox txtRetypePwd;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.TextBox txtOldPwd;
        private System.Windows.Forms.Label lblOldPwd;
        private System.Windows.Forms.TextBox txtNewPwd;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAutoSynchTime;
        private System.Windows.Forms.NotifyIcon ntIcon;
        private System.Windows.Forms.ToolTip ttip;
        private System.Windows.Forms.Panel pnlAdvance;
        private System.Windows.Forms.RichTextBox txtLog;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar pbarAdvance;
        private System.Windows.Forms.Button btnShowError;
        private System.Windows.Forms.CheckBox chkAllowSharing;
        private System.Windows.Forms.Button btnSharedFolderSettings;
        private System.Windows.Forms.ContextMenuStrip ContextMenuTray;
        private System.Windows.Forms.ToolStripMenuItem mnuSharingSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuSynchronizeFolders;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFolder;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuPrivateCloud;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Button btnSyncAll;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtServerPort;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtServerIP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnChangeServerSettings;
        private System.Windows.Forms.Button btnFileSync;
        private System.Windows.Forms.GroupBox gbSyncStatus;
        private System.Windows.Forms.Label lblSyncFile;
        private System.Windows.Forms.Button btnSharing;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageAccount;
        private System.Windows.Forms.TabPage tabPageLogs;
        private System.Windows.Forms.PictureBox picLoading;
        private System.Windows.Forms.Button btnClearLogs;
        private System.Windows.Forms.CheckBox chkShowSyncNotification;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnChangePwd;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.LinkLabel linkLblCopyright;
        private System.Windows.Forms.Label lblCurrentVersion;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ctxFeedback;
        private System.Windows.Forms.ToolStripMenuItem ctxHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.IO.FileSystemWatcher fileWatcher;
        private System.Windows.Forms.CheckBox chkAutoStartClient;
        private System.Windows.Forms.Button btnViewFolder;
    }
}
