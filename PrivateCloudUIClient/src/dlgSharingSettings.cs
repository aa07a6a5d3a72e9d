/*
 * A modal dialog that shares one folder or file. It has three boxes for the read, write and delete
 * rights, filled in from the given flags, and a checklist of every user in the id,name list with
 * the ids already shared ticked. Save builds one message from the type, the path, the three rights
 * as 1 or 0 and the ticked ids, and sends it through ClientHandler. It closes with OK only when
 * the state comes back as ActionSuccess.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Private.Cloud.Globals;

namespace Private.Cloud.UI.Client
{
    /// <summary>
    /// Shares a folder or file: picks the users and the read, write and delete rights, and saves them on the
    /// server as type=path|read|write|delete|user ids (MessageType.SaveSharing).
    /// </summary>
    public class dlgSharingSettings : Form
    {
        private readonly UserInfo clientInfo;
        private readonly string path;
        private readonly string type;
        private readonly CheckBox chkRead, chkWrite, chkDelete;
        private readonly CheckedListBox lstUsers = new CheckedListBox { Name = "lstUsers", Left = 10, Top = 60, Width = 300, Height = 150, CheckOnClick = true };
        /// <summary>
        /// Parallel to the list box rows: the row at index i is the user whose id is userIds[i].
        /// </summary>
        private readonly List<string> userIds = new List<string>();

        /// <param name="userList">id,name pairs joined with separator2, as the server sends them at sign-in</param>
        /// <param name="sharedUserIds">the ids the entry is already shared with, joined with commas</param>
        public dlgSharingSettings(UserInfo clientInfo, string folder, string path, string type, string read, string write, string delete, string userList, string sharedUserIds)
        {
            this.clientInfo = clientInfo;
            this.path = path;
            this.type = type;
            Text = "Share " + folder;
            ClientSize = new System.Drawing.Size(320, 255);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            chkRead = new CheckBox { Name = "chkRead", Text = "Read", Left = 10, Top = 10, Width = 90, Checked = IsAllowed(read) };
            chkWrite = new CheckBox { Name = "chkWrite", Text = "Write", Left = 110, Top = 10, Width = 90, Checked = IsAllowed(write) };
            chkDelete = new CheckBox { Name = "chkDelete", Text = "Delete", Left = 210, Top = 10, Width = 90, Checked = IsAllowed(delete) };
            Controls.Add(new Label { Text = "Share with:", Left = 10, Top = 40, Width = 200 });
            // Rows are ticked by id. The signed-in user's own entry is listed too, since no id is
            // skipped here.
            List<string> shared = new List<string>(sharedUserIds.Split(','));
            foreach (string user in userList.Split(Convert.ToChar(AppGlobals.separator2)))
            {
                string[] idAndName = user.Split(',');
                if (idAndName.Length < 2)
                    continue;
                userIds.Add(idAndName[0]);
                lstUsers.Items.Add(idAndName[1], shared.Contains(idAndName[0]));
            }
            Button btnSave = new Button { Text = "Save", Left = 154, Top = 220 };
            Button btnCancel = new Button { Text = "Cancel", Left = 235, Top = 220, DialogResult = DialogResult.Cancel };
            btnSave.Click += btnSave_Click;
            Controls.AddRange(new Control[] { chkRead, chkWrite, chkDelete, lstUsers, btnSave, btnCancel });
            // No AcceptButton is set, so pressing Enter does not trigger Save.
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Accepts the flag forms "yes", "1" and "True" (bool.TrueString, exact case). Anything
        /// else, including "true" or null, leaves the box unchecked.
        /// </summary>
        private static bool IsAllowed(string value)
        {
            return value == "yes" || value == "1" || value == bool.TrueString;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            List<string> selected = new List<string>();
            foreach (int index in lstUsers.CheckedIndices)
                selected.Add(userIds[index]);
            // Saving needs at least one ticked user; the rights alone are never sent.
            if (selected.Count == 0)
            {
                MessageBox.Show("Select at least one user.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Example: with type t, path p, read and write ticked and users 2 and 5, the text is
            // t=p, then 1, 1, 0 and "2,5", with separator2 between the parts.
            string data = type + "=" + path + AppGlobals.separator2 + (chkRead.Checked ? "1" : "0") + AppGlobals.separator2
                + (chkWrite.Checked ? "1" : "0") + AppGlobals.separator2 + (chkDelete.Checked ? "1" : "0") + AppGlobals.separator2
                + string.Join(",", selected);
            ClientHandler.StartCommunication(MessageType.SaveSharing, clientInfo, data);
            // Any state other than ActionSuccess keeps the dialog open and shows a not-saved
            // message.
            if (ClientHandler.State == ClientState.ActionSuccess)
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }
}
