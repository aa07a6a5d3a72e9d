namespace Private.Cloud.UI.Client
{
    partial class dlgShare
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

        private void InitializeComponent()
        {
            this.treeGridView1 = new AdvancedDataGridView.TreeGridView();
            this.grdFolder = new AdvancedDataGridView.TreeGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.Folder = new AdvancedDataGridView.TreeGridColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReadPermission = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WritePermission = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeletePermission = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Share = new System.Windows.Forms.DataGridViewLinkColumn();
            this.FolderPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.grdFolder.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.grdFolder.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Folder,
            this.Type,
            this.ReadPermission,
            this.WritePermission,
            this.DeletePermission,
            this.Share,
            this.FolderPath,
            this.SharedUserIds});
            this.grdFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.grdFolder.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.grdFolder.ImageList = null;
            this.grdFolder.Location = new System.Drawing.Point(0, 0);
            this.grdFolder.Name = "grdFolder";
            this.grdFolder.Size = new System.Drawing.Size(601, 383);
            this.grdFolder.TabIndex = 0;
            this.grdFolder.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdFolder_CellContentClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(514, 404);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(433, 404);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Folder
            // 
            this.Folder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Folder.DefaultNodeImage = null;
            this.Folder.HeaderText = "Name";
            this.Folder.Name = "Folder";
            this.Folder.ReadOnly = true;
            this.Folder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Folder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Folder.Width = 41;
            // 
            // Type
            // 
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            this.Type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Type.Width = 37;
            // 
            // ReadPermission
            // 
            this.ReadPermission.DataPropertyName = "ReadPermission";
            this.ReadPermission.HeaderText = "Read";
            this.ReadPermission.Name = "ReadPermission";
            this.ReadPermission.ReadOnly = true;
            this.ReadPermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ReadPermission.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ReadPermission.Width = 39;
            // 
            // WritePermission
            // 
            this.WritePermission.DataPropertyName = "WritePermission";
            this.WritePermission.HeaderText = "Write";
            this.WritePermission.Name = "WritePermission";
            this.WritePermission.ReadOnly = true;
            this.WritePermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.WritePermission.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.WritePermission.Width = 38;
            // 
            // DeletePermission
            // 
            this.DeletePermission.DataPropertyName = "DeletePermission";
            this.DeletePermission.HeaderText = "Delete";
            this.DeletePermission.Name = "DeletePermission";
            this.DeletePermission.ReadOnly = true;
            this.DeletePermission.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.DeletePermission.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.DeletePermission.Width = 44;
            // 
            // Share
            // 
            this.Share.HeaderText = "Share";
            this.Share.Name = "Share";
            this.Share.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Share.ToolTipText = "Click to change settings";
            this.Share.Width = 41;
            // 
            // FolderPath
            // 
            this.FolderPath.HeaderText = "Path";
            this.FolderPath.Name = "FolderPath";
            this.FolderPath.ReadOnly = true;
            this.FolderPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FolderPath.Visible = false;
            this.FolderPath.Width = 35;
            // 
            // SharedUserIds
            // 
            this.SharedUserIds.HeaderText = "SharedUserIds";
            this.SharedUserIds.Name = "SharedUserIds";
            this.SharedUserIds.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SharedUserIds.Visible = false;
            this.SharedUserIds.Width = 83;
            // 
            // dlgShare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(601, 439);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grdFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgShare";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Folder Permissions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgShare_FormClosed);
            this.Load += new System.EventHandler(this.dlgShare_Load);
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
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReadPermission;
        private System.Windows.Forms.DataGridViewTextBoxColumn WritePermission;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeletePermission;
        private System.Windows.Forms.DataGridViewLinkColumn Share;
        private System.Windows.Forms.DataGridViewTextBoxColumn FolderPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn SharedUserIds;
    }
}
