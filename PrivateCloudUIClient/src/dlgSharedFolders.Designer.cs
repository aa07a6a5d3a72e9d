namespace Private.Cloud.UI.Client
{
    partial class dlgSharedFolders
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.treeGridView1 = new AdvancedDataGridView.TreeGridView();
            this.grdFolder = new AdvancedDataGridView.TreeGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.Folder = new AdvancedDataGridView.TreeGridColumn();
            this.ReadPermission = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WritePermission = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DeletePermission = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.SharedUsers = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Structure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SharedUserIds = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // treeGridView1
            // 
            this.treeGridView1.AllowUserToAddRows = false;
            this.treeGridView1.AllowUserToDeleteRows = false;
            this.treeGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeGridView1.ImageList = null;
            this.treeGridView1.Location = new System.Drawing.Point(0, 0);
            this.treeGridView1.Name = "treeGridView1";
            this.treeGridView1.Size = new System.Drawing.Size(240, 150);
            this.treeGridView1.TabIndex = 0;
            // 
            // grdFolder
            // 
            this.grdFolder.AllowUserToAddRows = false;
            this.grdFolder.AllowUserToDeleteRows = false;
            this.grdFolder.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Folder,
            this.ReadPermission,
            this.WritePermission,
            this.DeletePermission,
            this.SharedUsers,
            this.Structure,
            this.SharedUserIds});
            this.grdFolder.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.grdFolder.ImageList = null;
            this.grdFolder.Location = new System.Drawing.Point(12, 12);
            this.grdFolder.Name = "grdFolder";
            this.grdFolder.Size = new System.Drawing.Size(559, 383);
            this.grdFolder.TabIndex = 0;
            this.grdFolder.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdFolder_CellContentClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(496, 401);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(391, 401);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Folder
            // 
            this.Folder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Folder.DefaultNodeImage = null;
            this.Folder.Frozen = true;
            this.Folder.HeaderText = "Folder";
            this.Folder.Name = "Folder";
            this.Folder.ReadOnly = true;
            this.Folder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Folder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Folder.Width = 42;
            // 
            // ReadPermission
            // 
            this.ReadPermission.DataPropertyName = "ReadPermission";
            this.ReadPermission.Frozen = true;
            this.ReadPermission.HeaderText = "Read";
            this.ReadPermission.Name = "ReadPermission";
            this.ReadPermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ReadPermission.Width = 40;
            // 
            // WritePermission
            // 
            this.WritePermission.DataPropertyName = "WritePermission";
            this.WritePermission.Frozen = true;
            this.WritePermission.HeaderText = "Write";
            this.WritePermission.Name = "WritePermission";
            this.WritePermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.WritePermission.Width = 40;
            // 
            // DeletePermission
            // 
            this.DeletePermission.DataPropertyName = "DeletePermission";
            this.DeletePermission.Frozen = true;
            this.DeletePermission.HeaderText = "Delete";
            this.DeletePermission.Name = "DeletePermission";
            this.DeletePermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.DeletePermission.Width = 40;
            // 
            // SharedUsers
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SharedUsers.DefaultCellStyle = dataGridViewCellStyle1;
            this.SharedUsers.HeaderText = "Shared Users";
            this.SharedUsers.Name = "SharedUsers";
            this.SharedUsers.ReadOnly = true;
            this.SharedUsers.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Structure
            // 
            this.Structure.HeaderText = "Structure";
            this.Structure.Name = "Structure";
            this.Structure.ReadOnly = true;
            this.Structure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SharedUserIds
            // 
            this.SharedUserIds.HeaderText = "Shared User Ids";
            this.SharedUserIds.Name = "SharedUserIds";
            this.SharedUserIds.ReadOnly = true;
            this.SharedUserIds.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SharedUserIds.Visible = false;
            // 
            // dlgSharedFolders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(583, 431);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grdFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgSharedFolders";
            this.Text = "Folder Permissions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgSharedFolders_FormClosed);
            this.Load += new System.EventHandler(this.dlgSharedFolders_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFolder)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private AdvancedDataGridView.TreeGridView treeGridView1;
        private AdvancedDataGridView.TreeGridView grdFolder;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private AdvancedDataGridView.TreeGridColumn Folder;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ReadPermission;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WritePermission;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DeletePermission;
        private System.Windows.Forms.DataGridViewLinkColumn SharedUsers;
        private System.Windows.Forms.DataGridViewTextBoxColumn Structure;
        private System.Windows.Forms.DataGridViewTextBoxColumn SharedUserIds;
    }
}
