/*
 * Shows the files and folders under the client's folder in a tree grid, with read, write and
 * delete flags and a Share link on each row. On load it asks the server through ClientHandler for
 * the sharing settings and parses them into a DataTable keyed by path. It then walks the local
 * directory tree, looking up each entry's settings in that table as it adds the row. Clicking a
 * Share link opens dlgSharingSettings for that row; when that returns OK the table and grid are
 * emptied and the whole load runs again, so the grid shows the saved settings.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Private.Cloud.Globals;
using System.Net.Sockets;
using AdvancedDataGridView;

namespace Private.Cloud.UI.Client
{
    public partial class dlgShare : Form
    {
        #region Member Variables

        private int userId = 0;
        /// <summary>
        /// Passed unchanged to every dlgSharingSettings opened from a Share link, whichever row was
        /// clicked; it stays empty until a caller sets SharedUserList.
        /// </summary>
        private string sharedUserList = "";
        /// <summary>
        /// Replaced with the XML of xmlDoc when SaveFolderPermissions runs on a loaded document;
        /// otherwise it keeps whatever the caller assigned.
        /// </summary>
        private string folderStructure = "";

        //Used for reading the directory structure on the server
        private XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Must be set before the form loads: LoadFolderStructure sends it to the server and walks
        /// the directory in its FolderPath, and each Share link passes it on to dlgSharingSettings.
        /// </summary>
        public UserInfo ClientInfo;

        /// <summary>
        /// Sharing settings parsed from the server reply, one row per path. Because filepath is the
        /// primary key, lookups during the directory walk go by full path, and adding the same path
        /// twice throws a ConstraintException.
        /// </summary>
        private System.Data.DataTable dtSharingSettings;

        #endregion
        public dlgShare()
        {
            InitializeComponent();

            //stores the sharing settings

            dtSharingSettings = new System.Data.DataTable();
            // Columns are untyped strings; the permission columns keep the raw field text from the
            // server, which is later joined into the permission string that GetPermissionValue
            // reads.
            dtSharingSettings.Columns.Add("filepath");
            dtSharingSettings.Columns.Add("isread");
            dtSharingSettings.Columns.Add("iswrite");
            dtSharingSettings.Columns.Add("isdelete");
            dtSharingSettings.Columns.Add("shareduserlist");
            dtSharingSettings.PrimaryKey = new System.Data.DataColumn[] { dtSharingSettings.Columns["filepath"] };
        }

        #region Properties
        
        /// <summary>
        /// Stores the UserId for which the permissions are to set
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// Sets a comma seperated list of users with whom the folder has been shared
        /// </summary>
        public string SharedUserList
        {
            get { return sharedUserList; }
            set { sharedUserList = value; }
        }

        public string FolderStructure
        {
            get
            {
                return folderStructure;
            }
            set
            {
                folderStructure = value;
            }
        }
        #endregion

        /// <summary>
        /// Runs on load and again after each OK from dlgSharingSettings. Callers must empty
        /// dtSharingSettings and the grid first, or settings rows collide on the primary key and
        /// grid rows appear twice.
        /// </summary>
        private void LoadFolderStructure()
        {
            //Load the folder structure from the server
            ClientHandler
            .StartCommunication(MessageType.LoadSharing, ClientInfo, "");

            // A failed request is only reported by its state name; the settings and the directory
            // walk still run, using whatever SharingSettings ClientHandler holds.
            if (ClientHandler.State != ClientState.ActionSuccess)
                MessageBox.Show(ClientHandler.State.ToString());

            // Settings must be in the table before the walk, because each row looks up its
            // permissions there as it is added.
            LoadSharingSettings();

            // Starts the walk at the top level: a null node with isChild false puts the entries of
            // FolderPath directly into grdFolder, with their permissions.
            ProcessDirectory(ClientInfo.FolderPath,null,false);
        }

        /// <summary>
        /// Reads ClientHandler.ClientInfo, which the LoadSharing request fills, not this form's
        /// ClientInfo field.
        /// </summary>
        private void LoadSharingSettings()
        {
            // Null means no settings: the table stays empty and every entry later shows the
            // default permissions.
            if (ClientHandler.ClientInfo.SharingSettings == null)
                return;

            if (ClientHandler.ClientInfo.SharingSettings.Length > 0)
            {
                //format: path, read, write, delete and shared users of each setting
                string[] tempSettings = ClientHandler.ClientInfo.SharingSettings.Split(System.Convert.ToChar(AppGlobals.separator2));

                foreach (string temp in tempSettings)
                {
                    // Empty segments, such as one after a trailing separator, are skipped.
                    if (temp.Length > 0)
                    {
                        // Each record needs at least five fields, in the order path, read, write,
                        // delete, shared users; fewer throw IndexOutOfRangeException, and extra
                        // fields are ignored.
                        string[] sharingArray = temp.Split(System.Convert.ToChar(AppGlobals.separator3));

                        System.Data.DataRow dtRowNew = dtSharingSettings.NewRow();                     

                        dtRowNew["filepath"] = sharingArray[0];
                        dtRowNew["isread"] = sharingArray[1];
                        dtRowNew["iswrite"] = sharingArray[2];
                        dtRowNew["isdelete"] = sharingArray[3];
                        dtRowNew["shareduserlist"] = sharingArray[4];

                        // A second record with the same path throws a ConstraintException here,
                        // because filepath is the primary key.
                        dtSharingSettings.Rows.Add(dtRowNew);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively adds the files and then the subdirectories of targetDirectory to the grid:
        /// under node when it is set, at the top level when it is null. isChild marks a call made
        /// by the recursion step. Each entry's permissions come from its matching settings row, and
        /// all three are granted when no row exists.
        /// </summary>
        public void ProcessDirectory(string targetDirectory,TreeGridNode node,bool isChild)
        {

            string[] fileEntries = Directory.GetFiles(targetDirectory);


            // Process the list of files found in the directory.
            foreach (string fileName in fileEntries)
            {             

                // Any file whose full path contains this marker text is left out of the grid.
                if (!fileName.Contains("f.getvmetadata"))
                    ProcessFile(fileName,node,isChild);

            }

            // Recurse into subdirectories of this directory.
            string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);


            foreach (var mydirectory in subdirectoryEntries)
            {
                var dir = new DirectoryInfo(mydirectory);

                // A folder named shared, in any letter case, is skipped together with everything
                // beneath it.
                if (dir.Name.ToLower().Equals("shared"))
                    continue;

                // Default when the path has no settings row: read, write and delete all show as
                // yes.
                string tmppermsission = "1|1|1";
                string tmpShrusers = "";


                // Lookup is by the full path as the file system reports it, so a row is found only
                // if the server stores the path in the same form.
                var sharingSettings = dtSharingSettings.Rows.Find(dir.FullName);

                if (sharingSettings != null)
                {
                    // Rebuilds a permission string such as 1|0|1, from which GetPermissionValue
                    // reads each flag at positions 0, 2 and 4. That holds only while every flag
                    // and separator is one character long.
                    tmppermsission = sharingSettings["isread"].ToString()
                            + AppGlobals.separator2
                            + sharingSettings["iswrite"].ToString()
                            + AppGlobals.separator2
                            + sharingSettings["isdelete"].ToString();

                    tmpShrusers = sharingSettings["shareduserlist"].ToString();
                }

                TreeGridNode dirNode;

                //folders except shared folder and its sub folders are displayed in grid folder
                if (node == null)
                {
                    // Top-level folders from the initial call show their permissions and shared
                    // user IDs. The values follow the column order Name, Type, Read, Write,
                    // Delete, Share, Path, SharedUserIds.
                    if (!isChild)
                    {
                        dirNode = grdFolder.Nodes
                              .Add(dir.Name, "Folder",
                                    GetPermissionValue(Permission.Read, tmppermsission),
                                    GetPermissionValue(Permission.Write, tmppermsission),
                                    GetPermissionValue(Permission.Delete, tmppermsission),
                                    "Share", dir.FullName, tmpShrusers);
                    }
                    else
                    {
                        // A top-level folder added with isChild set gets blank permission and
                        // shared-user cells.
                        dirNode = grdFolder.Nodes
                              .Add(dir.Name, "Folder",
                                    "",
                                    "",
                                    "",
                                    "Share", dir.FullName, "");
                    }
                }
                else
                {
                    // Subfolders always show their own permissions and shared user IDs, whatever
                    // isChild is.
                    dirNode = node.Nodes
                              .Add(dir.Name, "Folder",
                                    GetPermissionValue(Permission.Read, tmppermsission),
                                    GetPermissionValue(Permission.Write, tmppermsission),
                                    GetPermissionValue(Permission.Delete, tmppermsission),
                                    "Share", dir.FullName, tmpShrusers);
                }

                // Passes the new row as parent with isChild true, so the next level's files and
                // folders nest under it.
                ProcessDirectory(mydirectory, dirNode,true);



            }
        }

        /// <summary>
        /// Adds one grid row for the file at path. Top-level files from the initial call show their
        /// permissions. Files reached through ProcessDirectory's recursion arrive with a parent
        /// node and isChild true, so they get blank permission cells and a blank shared user ID
        /// cell.
        /// </summary>
        public  void ProcessFile(string path,AdvancedDataGridView.TreeGridNode node, bool isChild)
        {
            var fileinfo = new FileInfo(path);


            string tmppermsission = "1|1|1";
            string tmpShrusers = "";


            // Uses the same full-path lookup and all-granted default as folders do in
            // ProcessDirectory.
            var sharingSettings = dtSharingSettings.Rows.Find(fileinfo.FullName);

            if (sharingSettings != null)
            {
                tmppermsission = sharingSettings["isread"].ToString()
                        + AppGlobals.separator2
                        + sharingSettings["iswrite"].ToString()
                        + AppGlobals.separator2
                        + sharingSettings["isdelete"].ToString();

                tmpShrusers = sharingSettings["shareduserlist"].ToString();
            }

            //files displayed only if present in first level
            if (node == null)
            {
                if (!isChild)
                {
                    // The new row goes only into the local node variable; the caller's parent node
                    // reference is unaffected.
                    node = grdFolder.Nodes.Add(fileinfo.Name, "File",
                        GetPermissionValue(Permission.Read, tmppermsission),
                        GetPermissionValue(Permission.Write, tmppermsission),
                        GetPermissionValue(Permission.Delete, tmppermsission),
                        "Share", fileinfo.FullName, tmpShrusers);
                }
                else
                {
                    node = grdFolder.Nodes.Add(fileinfo.Name, "File",
                     "",
                     "",
                     "",
                     "Share", fileinfo.FullName, tmpShrusers);
                }
            }
            else
            {
                if (!isChild)
                {

                    node = node.Nodes.Add(fileinfo.Name, "File",
                        GetPermissionValue(Permission.Read, tmppermsission),
                        GetPermissionValue(Permission.Write, tmppermsission),
                        GetPermissionValue(Permission.Delete, tmppermsission),
                        "Share", fileinfo.FullName, tmpShrusers);
                }
                else
                {

                    node = node.Nodes.Add(fileinfo.Name, "File",
                     "",
                     "",
                     "",
                    "Share", fileinfo.FullName, "");
                }
            }
        }

        /// <summary>
        /// Builds grid rows from a DirectoryEntry XML tree. Each element with a type child becomes
        /// a row under root, or at the top level when root is null, and its DirectoryEntry children
        /// are then walked with that row as parent. The shared column shows the SharedUsers
        /// attribute, or Not Shared when neither the entry nor an ancestor carries one.
        /// </summary>
        private void loopNodes(XmlNode oParent, TreeGridNode root, bool isParentShared)
        {
            //By default the value of sharedusers is set to "Not Shared"
            string sharedusers = "Not Shared";
            string sharedUserslist = "";

            TreeGridNode oTreeGridNode = null;
            XmlNodeList oNodeList = oParent.SelectNodes("DirectoryEntry");
            XmlNode oNode = oParent;

            // Inside a shared ancestor the column stays empty instead of showing Not Shared.
            if (isParentShared)
                sharedusers = "";

            // Elements without a type child add no row, so oTreeGridNode stays null and their
            // children land at the top level of grdFolder.
            if (oNode["type"] != null)
            {
                //set the value of sharedusers from the DirectoryEntry node
                //shared only seen on the attribtues of DirectoryEntry node
                if (oNode.Attributes["SharedUsers"] != null)
                {
                    sharedusers = oNode.Attributes["SharedUsers"].Value;
                    // An entry with SharedUsers must also carry SharedUsersIDs, or this line
                    // throws NullReferenceException.
                    sharedUserslist = oNode.Attributes["SharedUsersIDs"].Value;

                    //isparentshared tells if a file is in a folder shared by a user      
                    isParentShared = true;
                }

                if (oNode["type"].InnerText == "folder")
                {
                    //all folders are added to the root node (TreeGridNode),if not first level then the passed root node as argument
                    //if first level the treeridview control is the added (root node will be null for tree grid)

                    if (root != null)
                        oTreeGridNode = root.Nodes
                            .Add(oNode["label"].InnerText,
                                    GetPermissionValue(Permission.Read, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Write, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Delete, oNode["permissions"].InnerText),
                                    sharedusers, oNode.OuterXml, sharedUserslist);
                    else
                        oTreeGridNode = grdFolder.Nodes
                            .Add(oNode["label"].InnerText,
                                    GetPermissionValue(Permission.Read, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Write, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Delete, oNode["permissions"].InnerText),
                                    sharedusers, oNode.OuterXml, sharedUserslist);

                    // Image 0 marks a folder with DirectoryEntry children; image 1 marks an empty
                    // folder or a file.
                    if (oNodeList.Count > 0)
                        oTreeGridNode.ImageIndex = 0;
                    else
                        oTreeGridNode.ImageIndex = 1;

                }
                else if (oNode.ChildNodes[0].InnerText == "file")
                {

                    if (root != null)
                        oTreeGridNode = root.Nodes
                            .Add(oNode["label"].InnerText,
                                    GetPermissionValue(Permission.Read, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Write, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Delete, oNode["permissions"].InnerText),
                                    sharedusers, oNode.OuterXml, sharedUserslist);
                    else
                        oTreeGridNode = grdFolder.Nodes
                            .Add(oNode["label"].InnerText,
                                    GetPermissionValue(Permission.Read, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Write, oNode["permissions"].InnerText),
                                    GetPermissionValue(Permission.Delete, oNode["permissions"].InnerText),
                                    sharedusers, oNode.OuterXml, sharedUserslist);

                    oTreeGridNode.ImageIndex = 1;
                }
            }

            foreach (XmlNode oNode1 in oNodeList)
            {
                // Children labelled shared, or whose filepath contains a \shared\ segment, are
                // skipped with their whole subtrees; both checks ignore letter case.
                if (oNode1["label"].InnerText.ToLower() != "shared" && oNode1["filepath"].InnerText.ToLower().Contains("\\shared\\") == false)
                    loopNodes(oNode1, oTreeGridNode, isParentShared);
            }
        }

        /// <summary>
        /// Extract read,write and delete permission from the string
        /// </summary>
        /// <param name="permission">READ/WRITE/DELETE</param>
        /// <param name="data">contains all 3 values of permission separated by a single character</param>
        /// <returns></returns>
        private string GetPermissionValue(Permission permission, string data)
        {
            // Empty data gives an empty cell rather than no. Other data is read by position: 1|0|1
            // gives yes for Read, no for Write and yes for Delete. It must be at least five
            // characters, or Substring throws ArgumentOutOfRangeException for Write or Delete.
            if (data == "")
                return "";

            if (permission == Permission.Read)
            {
                //read is first bit
                if (data.Substring(0, 1) == "1")
                    return "yes";
                else
                    return "no";
            }
            else if (permission == Permission.Write)
            {
                //second bit is write
                if (data.Substring(2, 1) == "1")
                    return "yes";
                else
                    return "no";
            }
            else if (permission == Permission.Delete)
            {
                //3rd but is delete
                if (data.Substring(4, 1) == "1")
                    return "yes";
                else
                    return "no";
            }

            // Reached only for a Permission value other than the three handled above.
            return "no";
        }

        /// <summary>
        /// Extracts binary data for read,write and delete permission from the string passed by grid
        /// </summary>
        /// <param name="data">cell value of the grid</param>
        /// <returns>1 if selected, otherwise 0</returns>
        private string GetPermissionValue(string data)
        {
            // The comparison is exact and case-sensitive: only the text True gives 1, and true or
            // any other text gives 0.
            if (data == bool.TrueString)
                return "1";
            else
                return "0";
        }

        private void dlgShare_Load(object sender, EventArgs e)
        {
            LoadFolderStructure();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFolderPermissions();
        }

        /// <summary>
        /// Applies the folder permissions of the grid to the folder structure
        /// </summary>
        private void SaveFolderPermissions()
        {
            //Loop each node and assign the right permissions
            // Nothing fills xmlDoc here (each row is shared through dlgSharingSettings), and a
            // structure that was not loaded is not written over folderStructure.
            if (xmlDoc.DocumentElement != null)
            {
                try
                {
                    GetFolderPermissions(xmlDoc.ChildNodes[0], grdFolder.Nodes);
                }
                catch (Exception ex)
                {
                    // btnSave carries DialogResult.OK, so a failure resets DialogResult to None,
                    // which keeps the modal dialog open after the error message.
                    DialogResult = DialogResult.None;
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // Only a document whose permissions were applied without error replaces
                // folderStructure.
                folderStructure = xmlDoc.OuterXml;
            }

            this.Close();
        }

        /// <summary>
        /// Writes grid values back into the XML by walking folderItem's DirectoryEntry children and
        /// DirEntries side by side by index. The grid therefore needs at least as many rows as
        /// there are entries, in the same order. Cells 1 to 3 become a string such as 1|0|1, cell 4
        /// the SharedUsers attribute and cell 6 SharedUsersIDs; a grid row with children recurses
        /// into the matching element.
        /// </summary>
        private void GetFolderPermissions(XmlNode folderItem, TreeGridNodeCollection DirEntries)
        {
            string tmppermissions = "";

            if (DirEntries.Count == 0)
            {
                tmppermissions = GetPermissionValue(DirEntries[0].Cells[1].Value.ToString())
                       + "|" + GetPermissionValue(DirEntries[0].Cells[2].Value.ToString())
                       + "|" + GetPermissionValue(DirEntries[0].Cells[3].Value.ToString());
                if (folderItem.Name == "DirectoryEntry")
                {
                    folderItem["permissions"].InnerText = tmppermissions;

                    if (folderItem.Attributes["SharedUsers"] != null)
                        folderItem.Attributes["SharedUsers"].Value = "";
                    else
                    {
                        XmlAttribute attr = xmlDoc.CreateAttribute("SharedUsers");
                        attr.Value = "";
                        folderItem.Attributes.Append(attr);
                    }
                }
            }

            XmlNodeList orderList = folderItem.SelectNodes("DirectoryEntry");

            for (int i = 0; i < orderList.Count; i++)
            {
                tmppermissions = GetPermissionValue(DirEntries[i].Cells[1].Value.ToString())
                        + "|" + GetPermissionValue(DirEntries[i].Cells[2].Value.ToString())
                        + "|" + GetPermissionValue(DirEntries[i].Cells[3].Value.ToString());

                // An entry that is already shared gets both attributes overwritten, so it must
                // also carry SharedUsersIDs.
                if (orderList[i].Attributes["SharedUsers"] != null)
                {
                    orderList[i].Attributes["SharedUsers"].Value = DirEntries[i].Cells[4].Value.ToString();
                    orderList[i].Attributes["SharedUsersIDs"].Value = DirEntries[i].Cells[6].Value.ToString();
                }
                else
                {
                    // New attributes are added only when the shared cell holds something other
                    // than not shared, compared ignoring letter case.
                    if (DirEntries[i].Cells[4].Value.ToString().ToLower() != "not shared")
                    {
                        XmlAttribute attr = xmlDoc.CreateAttribute("SharedUsers");
                        attr.Value = DirEntries[i].Cells[4].Value.ToString();
                        orderList[i].Attributes.Append(attr);

                        XmlAttribute attrUserIDs = xmlDoc.CreateAttribute("SharedUsersIDs");
                        attrUserIDs.Value = DirEntries[i].Cells[6].Value.ToString();
                        orderList[i].Attributes.Append(attrUserIDs);
                    }
                }

                // Entries without a permissions child get no permission value written.
                if (orderList[i]["permissions"] != null)
                    orderList[i]["permissions"].InnerText = tmppermissions;

                if (DirEntries[i].Nodes.Count > 0)
                {
                    GetFolderPermissions(orderList[i], DirEntries[i].Nodes);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disposes the form once it has closed; the Dispose override releases components and then
        /// the base form.
        /// </summary>
        private void dlgShare_FormClosed(object sender, FormClosedEventArgs e)
        {          
            this.Dispose(true);
        }

        /// <summary>
        /// Sharing link on the folder to open a dialog for sharing folder with othesr users
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdFolder_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and are ignored.
            if (e.RowIndex < 0)
                return;

            // Only the Share link column reacts; its name is compared ignoring letter case.
            if (this.grdFolder.Columns[e.ColumnIndex].Name.ToUpper() == "SHARE")
            {
                // Row cells are read by column name, and each needs a non-null value or ToString
                // throws. SharedUserList is passed the same for every row.
                dlgSharingSettings dlg = new dlgSharingSettings(this.ClientInfo, 
                    this.grdFolder["Folder", e.RowIndex].Value.ToString(), 
                    this.grdFolder["FolderPath", e.RowIndex].Value.ToString(),
                    this.grdFolder["Type", e.RowIndex].Value.ToString(), 
                    this.grdFolder["ReadPermission", e.RowIndex].Value.ToString(),
                    this.grdFolder["WritePermission", e.RowIndex].Value.ToString(), 
                    this.grdFolder["DeletePermission", e.RowIndex].Value.ToString(), 
                    this.sharedUserList,
                    this.grdFolder["SharedUserIds", e.RowIndex].Value.ToString());
       
                DialogResult result = dlg.ShowDialog();
                
                if (result == DialogResult.OK)
                {
                    // Both are cleared before reloading: re-adding a path to the keyed table
                    // throws ConstraintException, and the grid would otherwise list every entry
                    // twice.
                    dtSharingSettings.Rows.Clear();
                    grdFolder.Nodes.Clear();
                    LoadFolderStructure();
                }
            }
        }
    }

}
