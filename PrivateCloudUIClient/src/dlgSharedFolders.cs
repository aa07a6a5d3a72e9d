/*
 * Shows a folder tree read from an XML string in a tree grid, lets the user tick read, write and
 * delete permissions and choose shared users for each row, and writes the changes back into that
 * XML. The caller sets FolderStructure, and UserId, SharedUserList and ClientInfo for the user
 * picker, before showing the form. On Load, SetFolderStructure parses the string into xmlDoc and
 * loopNodes builds one grid row per DirectoryEntry. On Save, GetFolderPermissions walks xmlDoc and
 * the grid side by side, copying cell values into the same document, and FolderStructure then
 * holds its new OuterXml.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using AdvancedDataGridView;

using Private.Cloud.Globals;

namespace Private.Cloud.UI.Client
{
    public partial class dlgSharedFolders : Form
    {
        private int userId = 0;
        private string sharedUserList = "";
        private string folderStructure = "";
        /// <summary>
        /// Parsed once on load and edited in place on save, so XML content that has no grid cell is
        /// kept in the saved string.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Only passed on to the dlgSharedUserList dialog opened from a Shared Users cell.
        /// </summary>
        public UserInfo ClientInfo;

        public dlgSharedFolders()
        {
            InitializeComponent();
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string SharedUserList
        {
            get { return sharedUserList; }
            set { sharedUserList = value; }
        }

        /// <summary>
        /// Input before the form is shown and output after a successful Save; Cancel leaves it
        /// unchanged.
        /// </summary>
        public string FolderStructure
        {
            get { return folderStructure; }
            set { folderStructure = value; }
        }

        private void LoadFolderStructure()
        {
            SetFolderStructure(folderStructure);
        }

        private void SetFolderStructure(string folderXML)
        {
            try
            {
                // With no resolver, LoadXml fetches no external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(folderXML);
                // Walking starts at the document's first child node with no parent row, so entries
                // directly under it become top-level rows.
                loopNodes(xmlDoc.ChildNodes[0], null, false);
            }
            catch (Exception ex)
            {
                // a structure that can't be read is not saved over
                btnSave.Enabled = false;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void loopNodes(XmlNode oParent, TreeGridNode root, bool isParentShared)
        {
            // Shown for an entry with no SharedUsers attribute and no shared ancestor; the save
            // pass tests for this text to decide whether to add attributes.
            string sharedUsers = "Not Shared";
            string sharedUserIds = "";

            TreeGridNode childNode = null;

            XmlNodeList tageList = oParent.SelectNodes("DirectoryEntry");
            XmlNode oEntry;

            //Get Node Information 
            oEntry = oParent;
            // Below a shared entry the cell starts empty instead, so a descendant with no
            // attribute of its own shows blank rather than Not Shared.
            if (isParentShared)  sharedUsers = "";

            if (oEntry["type"] != null)
            {
                if (oEntry.Attributes["SharedUsers"] != null)
                {
                    sharedUsers = oEntry.Attributes["SharedUsers"].Value;
                    // SharedUsersIDs is read whenever SharedUsers exists, so an entry that carries
                    // only SharedUsers throws here and the catch in SetFolderStructure stops the
                    // load and reports it.
                    sharedUserIds = oEntry.Attributes["SharedUsersIDs"].Value;
                    // Passed to the recursive calls, so every descendant inherits the shared
                    // state.
                    isParentShared = true;
                }

                if (oEntry["type"].InnerText == "folder")
                {
                    if (root != null)
                    {
                        // Cell values follow the column order: label, Read, Write, Delete, Shared
                        // Users, the entry's own XML for Structure, and the hidden user ids.
                        childNode = root.Nodes.Add(oEntry["label"].InnerText,
                                                  GetPermissionValue(Permission.Read, oEntry["permissions"].InnerText),
                                                  GetPermissionValue(Permission.Write, oEntry["permissions"].InnerText),
                                                  GetPermissionValue(Permission.Delete, oEntry["permissions"].InnerText),
                                                  sharedUsers,
                                                  oEntry.OuterXml,
                                                  sharedUserIds);
                    }
                    else
                    {
                        childNode = grdFolder.Nodes.Add(oEntry["label"].InnerText,
                                                        GetPermissionValue(Permission.Read, oEntry["permissions"].InnerText),
                                                        GetPermissionValue(Permission.Write, oEntry["permissions"].InnerText),
                                                        GetPermissionValue(Permission.Delete, oEntry["permissions"].InnerText),
                                                        sharedUsers,
                                                        oEntry.OuterXml,
                                                        sharedUserIds);
                    }

                    // Image 0 marks a folder with DirectoryEntry children; image 1 marks an empty
                    // folder or a file.
                    if (tageList.Count > 0)
                        childNode.ImageIndex = 0;
                    else
                        childNode.ImageIndex = 1;
                }
                else if (oEntry.ChildNodes[0].InnerText == "file")
                {
                    // A file entry, recognized by the text of its first child node, gets the same
                    // cells under the same parent rules.
                    if (root != null)
                    {
                        childNode = root.Nodes.Add(oEntry["label"].InnerText,
                                                    GetPermissionValue(Permission.Read, oEntry["permissions"].InnerText),
                                                    GetPermissionValue(Permission.Write, oEntry["permissions"].InnerText),
                                                    GetPermissionValue(Permission.Delete, oEntry["permissions"].InnerText),
                                                    sharedUsers,
                                                    oEntry.OuterXml,
                                                    sharedUserIds);
                    }
                    else
                    {
                        childNode = grdFolder.Nodes.Add(oEntry["label"].InnerText,
                                                        GetPermissionValue(Permission.Read, oEntry["permissions"].InnerText),
                                                        GetPermissionValue(Permission.Write, oEntry["permissions"].InnerText),
                                                        GetPermissionValue(Permission.Delete, oEntry["permissions"].InnerText),
                                                        sharedUsers,
                                                        oEntry.OuterXml,
                                                        sharedUserIds);
                    }

                    childNode.ImageIndex = 1;
                }
            }

            //Find All the childes of the Node
            foreach (XmlNode oChild in tageList)
            {
                // The case-insensitive test skips an entry labelled shared, or whose filepath
                // contains \shared\, together with its whole subtree. If the current element made
                // no row, childNode is null and its children become top-level rows.
                if (oChild["label"].InnerText.ToLower() != "shared" &&
                    !oChild["filepath"].InnerText.ToLower().Contains("\\shared\\"))
                    loopNodes(oChild, childNode, isParentShared);
            }
        }

        /// <summary>
        /// Reads the permission string as flags at fixed offsets. For example, "1|0|1" gives Read
        /// true (index 0), Write false (index 2) and Delete true (index 4 to the end). An empty
        /// string grants all three, as does any other Permission value.
        /// </summary>
        private bool GetPermissionValue(Permission permission, string data)
        {
            if (data == "") return true;

            if (permission == Permission.Read)
                return (data.Substring(0, 1) == "1");
            else if (permission == Permission.Write)
                return (data.Substring(2, 1) == "1");
            else if (permission == Permission.Delete)
                return (data.Substring(4) == "1");

            return true;
        }

        /// <summary>
        /// Turns a checkbox cell's text back into a flag: "True" gives "1", and anything else,
        /// including "False", gives "0".
        /// </summary>
        private string GetPermissionValue(string data)
        {
            if (data == Boolean.TrueString)
                return "1";

            return "0";
        }

        private void dlgSharedFolders_Load(object sender, EventArgs e)
        {
            LoadFolderStructure();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFolderPermissions();
        }

        private void SaveFolderPermissions()
        {
            try
            {
                // An empty grid writes nothing into the document, but folderStructure is still
                // rewritten from xmlDoc below.
                if (grdFolder.Nodes.Count > 0)
                    GetFolderPermissions(xmlDoc.ChildNodes[0], grdFolder.Nodes);
            }
            catch (Exception ex)
            {
                // nothing is kept and the dialog stays open
                DialogResult = DialogResult.None;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Only reached when the walk finished, so FolderStructure changes only on a successful
            // Save.
            folderStructure = xmlDoc.OuterXml;

            Close();
        }

        private void GetFolderPermissions(XmlNode folderItem, TreeGridNodeCollection DirEntries)
        {
            string perm = "";

            if (DirEntries.Count == 0)
            {
                // This block is reached only when DirEntries is empty, so DirEntries[0] throws
                // at once; SaveFolderPermissions calls this only for a grid with rows.
                perm = GetPermissionValue(DirEntries[0].Cells[1].Value.ToString()) + "|" +
                        GetPermissionValue(DirEntries[0].Cells[2].Value.ToString()) + "|" +
                        GetPermissionValue(DirEntries[0].Cells[3].Value.ToString());

                if (folderItem.Name == "DirectoryEntry")
                {
                    folderItem["permissions"].InnerText = perm;

                    if (folderItem.Attributes["SharedUsers"] != null)
                        folderItem.Attributes["SharedUsers"].Value = "";
                    else
                    {
                        XmlAttribute OwnerAttr = xmlDoc.CreateAttribute("SharedUsers");
                        OwnerAttr.Value = "";
                        folderItem.Attributes.Append(OwnerAttr);
                    }
                }
            }


            // The entries that loopNodes leaves out of the grid are left out here too.
            XmlNodeList tageList = folderItem.SelectNodes("DirectoryEntry[translate(label, 'SHARED', 'shared') != 'shared' and not(contains(translate(filepath, 'SHARED', 'shared'), '\\shared\\'))]");

            //Find All the childes of the Node
            for (int childIndex = 0; childIndex < tageList.Count; childIndex++)
            {
                // Child rows are matched to DirectoryEntry elements by position alone, so the
                // grid must hold exactly the same entries in the same order as the XML.
                perm = GetPermissionValue(DirEntries[childIndex].Cells[1].Value.ToString()) + "|" +
                       GetPermissionValue(DirEntries[childIndex].Cells[2].Value.ToString()) + "|" +
                       GetPermissionValue(DirEntries[childIndex].Cells[3].Value.ToString());

                // Cells 4 and 6 are the Shared Users and hidden id columns. An entry that already
                // has SharedUsers gets both overwritten; its SharedUsersIDs attribute is read
                // without a check, so a missing one throws and SaveFolderPermissions reports it.
                if (tageList[childIndex].Attributes["SharedUsers"] != null)
                {
                    tageList[childIndex].Attributes["SharedUsers"].Value = DirEntries[childIndex].Cells[4].Value.ToString();
                    tageList[childIndex].Attributes["SharedUsersIDs"].Value = DirEntries[childIndex].Cells[6].Value.ToString();
                }
                else
                {
                    // A row that still reads Not Shared, in any case, gets no attributes. An
                    // inherited empty cell is not that text, so it gets both attributes with empty
                    // values.
                    if (DirEntries[childIndex].Cells[4].Value.ToString().ToLower() != "not shared")
                    {
                        XmlAttribute OwnerAttr = xmlDoc.CreateAttribute("SharedUsers");
                        OwnerAttr.Value = DirEntries[childIndex].Cells[4].Value.ToString();
                        tageList[childIndex].Attributes.Append(OwnerAttr);

                        OwnerAttr = xmlDoc.CreateAttribute("SharedUsersIDs");
                        OwnerAttr.Value = DirEntries[childIndex].Cells[6].Value.ToString();
                        tageList[childIndex].Attributes.Append(OwnerAttr);
                    }
                }

                // For an entry without a permissions element, the row's checkbox values are not
                // stored.
                if (tageList[childIndex]["permissions"] != null)                    
                    tageList[childIndex]["permissions"].InnerText = perm;

                // Recurses with the matching grid row's children, again paired by position.
                if (DirEntries[childIndex].Nodes.Count > 0)
                {
                    GetFolderPermissions(tageList[childIndex], DirEntries[childIndex].Nodes);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, and FolderStructure keeps its input value
            // because nothing was written.
            this.Close();
        }

        private void dlgSharedFolders_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form disposes itself once closed, so an instance cannot be shown again.
            Dispose(true);
        }

        private void grdFolder_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header row, index -1, is ignored.
            if (e.RowIndex < 0) return;

            if (grdFolder.Columns[e.ColumnIndex].Name.ToUpper() == "SHAREDUSERS")
            {
                // The picker gets the current user id, the full shared-user list, the row's
                // current names and the row's own XML from the Structure column.
                dlgSharedUserList dialog = new dlgSharedUserList(UserId,
                                                                 sharedUserList,
                                                                 grdFolder["SHAREDUSERS", e.RowIndex].Value.ToString(),
                                                                 grdFolder["STRUCTURE", e.RowIndex].Value.ToString());
                dialog.ClientInfo = ClientInfo;
                DialogResult result = dialog.ShowDialog();

                // Only OK writes back. The new names and ids stay in the grid until Save copies
                // them into the XML.
                if (result == DialogResult.OK)
                {
                    grdFolder["SHAREDUSERS", e.RowIndex].Value = dialog.SharedNames;
                    grdFolder["SHAREDUSERIDS", e.RowIndex].Value = dialog.SharedIDs;
                }
            }
        }
    }
}
