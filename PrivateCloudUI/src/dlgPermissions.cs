/*
 * Edits one user's folder and file permissions in a dialog. On load it fetches the stored
 * folder-structure XML for UserId through BLLUser and parses it into the shared xmlDoc. It then
 * walks the DirectoryEntry elements recursively to fill grdFolder with one row per folder or file,
 * each with Read, Write and Delete checkboxes. Save walks xmlDoc and the grid together, writes
 * each row's checkboxes back into the matching permissions element as "R|W|D", and stores
 * xmlDoc.OuterXml.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using AdvancedDataGridView;
using Private.Cloud.Globals;
using System.Data;
using Private.Cloud.BLL;

namespace Private.Cloud.UI
{
    /// <summary>
    /// Dialog for editing a user's folder permissions.
    /// </summary>
    public class dlgPermissions : System.Windows.Forms.Form
    {
        private TreeGridView treeGridView1;
        private TreeGridView grdFolder;
        private Button btnCancel;
        private Button btnSave;
        private TreeGridColumn Folder;
        private DataGridViewCheckBoxColumn ReadPermission;
        private DataGridViewCheckBoxColumn WritePermission;
        private DataGridViewCheckBoxColumn DeletePermission;

        /// <summary>
        /// Set through UserId before the form loads; 0 until then.
        /// </summary>
        int userId = 0;
        /// <summary>
        /// Parsed once on load and edited in place on save, so the stored XML keeps every element
        /// the grid doesn't show.
        /// </summary>
        XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Custom Constructor
        public dlgPermissions()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        #endregion

        /// <summary>
        /// Uses only the first returned row; with no rows the grid stays empty.
        /// </summary>
        private void LoadFolderStructure()
        {
            string xmlData;

            BLLUser objUser = new BLLUser();
            DataTable dt = objUser.GetUserFolder(userId);
            if (dt.Rows.Count > 0)
            {
                xmlData = dt.Rows[0]["LASTUSERFOLDERSTRUCTURE"].ToString();
                // Turns each doubled single quote in the stored text back into one before parsing.
                xmlData = xmlData.Replace("''","'");

                SetFolderStructure(xmlData);
            }
        }
        
        /// <summary>
        /// Parses the XML into xmlDoc and builds the grid starting from the document's first child
        /// node.
        /// </summary>
        private void SetFolderStructure(string folderXML)
        {
            try
            {
                xmlDoc.LoadXml(folderXML);                
                loopNodes(xmlDoc.ChildNodes[0], null);
            }
            catch (Exception e)
            {
                // a structure that can't be read is not saved over
                btnSave.Enabled = false;
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Adds a grid row for oParent under root, or at the top level when root is null, then
        /// recurses into its DirectoryEntry children with the new row as their parent. Folders get
        /// image 0 when they have entries and 1 otherwise, and files get image 1. An element that
        /// is neither a folder nor a file adds no row, so its children are added at the top level.
        /// </summary>
        private void loopNodes(XmlNode oParent, TreeGridNode root)
        {
            TreeGridNode rootNode = null;
            XmlNodeList dirEntries = oParent.SelectNodes("DirectoryEntry");

            if (oParent["type"] != null)
            {

                if (oParent["type"].InnerText == "folder")
                {
                    if (root != null)
                        rootNode = root.Nodes.Add(
                        oParent["label"].InnerText,
                        GetPermissionValue(Permission.Read, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Write, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Delete, oParent["permissions"].InnerText));
                    else
                        rootNode = grdFolder.Nodes.Add(
                        oParent["label"].InnerText,
                        GetPermissionValue(Permission.Read, oParent["permissions"].InnerText), 
                        GetPermissionValue(Permission.Write, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Delete, oParent["permissions"].InnerText));
                    if (dirEntries.Count > 0)
                        rootNode.ImageIndex = 0;
                    else
                        rootNode.ImageIndex = 1; 

                }
                else if (oParent.ChildNodes[0].InnerText == "file")
                {
                    if (root != null)
                        rootNode = root.Nodes.Add(
                        oParent["label"].InnerText,
                        GetPermissionValue(Permission.Read, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Write, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Delete, oParent["permissions"].InnerText));
                    else
                        rootNode = grdFolder.Nodes.Add(
                        oParent["label"].InnerText,
                        GetPermissionValue(Permission.Read, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Write, oParent["permissions"].InnerText),
                        GetPermissionValue(Permission.Delete, oParent["permissions"].InnerText));
                    rootNode.ImageIndex = 1;

                }

            }

            foreach (XmlNode oNode in dirEntries)
            {
                loopNodes(oNode, rootNode);
            }
        }

        /// <summary>
        /// Reads one flag from a permissions string laid out as "R|W|D". "1|0|1" gives Read true
        /// (index 0), Write false (index 2) and Delete true (everything from index 4). An empty
        /// string grants all three.
        /// </summary>
        private bool GetPermissionValue(Permission permission, string data)
        {
            if (data == "")
                return true;
            else if (permission == Permission.Read)
                return (data.Substring(0, 1) == "1");
            else if (permission == Permission.Write)
                return (data.Substring(2, 1) == "1");
            else if (permission == Permission.Delete)
                return (data.Substring(4) == "1");
            else
                return true;
        }

        /// <summary>
        /// Maps a checkbox cell's text back to a flag: "True" gives "1", anything else gives "0".
        /// </summary>
        private String GetPermissionValue(String data)
        {
            if (data == bool.TrueString)
                return "1";
            else
                return "0";
        }

        /// <summary>
        /// UserId must already be set, since loading reads it.
        /// </summary>
        private void dlgPermissions_Load(object sender, EventArgs e)
        {
            LoadFolderStructure();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFolderPermissions();
        }

        /// <summary>
        /// Any error while copying the grid back into xmlDoc shows msgRecordNotSaved and keeps the
        /// dialog open. Otherwise the whole document is stored and the dialog closes.
        /// </summary>
        private void SaveFolderPermissions()
        {
            try
            {
                if (grdFolder.Nodes.Count > 0)
                    GetFolderPermissions(xmlDoc.ChildNodes[0], grdFolder.Nodes);
            }
            catch (Exception)
            {
                MessageBox.Show(AppGlobals.msgRecordNotSaved);
                return;
            }
            BLLUser objUser = new BLLUser();
            objUser.UpdateUserFolderStructure(userId.ToString(), xmlDoc.OuterXml);
            MessageBox.Show(AppGlobals.msgSettingsSaved);
            this.Close();      
        }

        /// <summary>
        /// Pairs the i-th DirectoryEntry under folderItem with the i-th node in DirEntries, writes
        /// its checkboxes as "R|W|D", and recurses where the grid node has children. This depends
        /// on the grid holding one node per entry in document order. A grid with fewer nodes than
        /// entries throws, which SaveFolderPermissions reports as not saved.
        /// </summary>
        private void GetFolderPermissions(XmlNode folderItem, TreeGridNodeCollection DirEntries)
        {
            string data = "";
            XmlNodeList xmlTreeGridNodes;
            

            if (DirEntries.Count == 0)
            {
                data = GetPermissionValue(DirEntries[0].Cells[1].Value.ToString()) + "|" + GetPermissionValue(DirEntries[0].Cells[2].Value.ToString()) + "|" + GetPermissionValue(DirEntries[0].Cells[3].Value.ToString());
                if (folderItem.Name == "DirectoryEntry")
                    folderItem["permissions"].InnerText = data;
            }
            xmlTreeGridNodes = folderItem.SelectNodes("DirectoryEntry");

            for (int columnindex = 0; columnindex < xmlTreeGridNodes.Count; columnindex++)
            {
                data = GetPermissionValue(DirEntries[columnindex].Cells[1].Value.ToString()) + "|" + GetPermissionValue(DirEntries[columnindex].Cells[2].Value.ToString()) + "|" + GetPermissionValue(DirEntries[columnindex].Cells[3].Value.ToString());

                // Entries without a permissions element are left unchanged but are still recursed
                // into.
                if (xmlTreeGridNodes[columnindex]["permissions"] != null)
                    xmlTreeGridNodes[columnindex]["permissions"].InnerText = data;

                if (DirEntries[columnindex].Nodes.Count > 0)
                {
                    GetFolderPermissions(xmlTreeGridNodes[columnindex], DirEntries[columnindex].Nodes);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dlgPermissions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes, so the instance can't be shown again.
            this.Dispose(true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only when called with disposing true.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.treeGridView1 = new TreeGridView();
            this.grdFolder = new TreeGridView();
            this.Folder = new TreeGridColumn();
            this.ReadPermission = new DataGridViewCheckBoxColumn();
            this.WritePermission = new DataGridViewCheckBoxColumn();
            this.DeletePermission = new DataGridViewCheckBoxColumn();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // treeGridView1
            // 
            this.treeGridView1.AllowUserToAddRows = false;
            this.treeGridView1.AllowUserToDeleteRows = false;
            this.treeGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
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
            this.grdFolder.Columns.AddRange(new DataGridViewColumn[] {
            this.Folder,
            this.ReadPermission,
            this.WritePermission,
            this.DeletePermission});
            this.grdFolder.EditMode = DataGridViewEditMode.EditOnEnter;
            this.grdFolder.ImageList = null;
            this.grdFolder.Location = new System.Drawing.Point(12, 12);
            this.grdFolder.Name = "grdFolder";
            this.grdFolder.Size = new System.Drawing.Size(559, 383);
            this.grdFolder.TabIndex = 0;
            // 
            // Folder
            // 
            this.Folder.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Folder.DefaultNodeImage = null;
            this.Folder.HeaderText = "Folder";
            this.Folder.Name = "Folder";
            this.Folder.Resizable = DataGridViewTriState.True;
            this.Folder.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Folder.Width = 42;
            // 
            // ReadPermission
            // 
            this.ReadPermission.DataPropertyName = "ReadPermission";
            this.ReadPermission.HeaderText = "Read";
            this.ReadPermission.Name = "ReadPermission";
            // 
            // WritePermission
            // 
            this.WritePermission.DataPropertyName = "WritePermission";
            this.WritePermission.HeaderText = "Write";
            this.WritePermission.Name = "WritePermission";
            // 
            // DeletePermission
            // 
            this.DeletePermission.DataPropertyName = "DeletePermission";
            this.DeletePermission.HeaderText = "Delete";
            this.DeletePermission.Name = "DeletePermission";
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
            this.btnSave.Location = new System.Drawing.Point(391, 401);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // dlgPermissions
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
            this.Name = "dlgPermissions";
            this.Text = "Folder Permissions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgPermissions_FormClosed);
            this.Load += new System.EventHandler(this.dlgPermissions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFolder)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
