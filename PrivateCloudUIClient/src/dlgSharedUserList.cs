/*
 * A modal checklist of the other users, built from the id,name list the caller passes, with the
 * users the folder is already shared with ticked. The lists userIds and userNames stay parallel to
 * the list box rows, so a checked index picks the matching id and name. On OK the ticked entries
 * are joined with commas into SharedNames and SharedIDs, in list order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Private.Cloud.Globals;

namespace Private.Cloud.UI.Client
{
    /// <summary>Picks the users that a shared folder is shared with; the result is in SharedNames and SharedIDs.</summary>
    public class dlgSharedUserList : Form
    {
        public UserInfo ClientInfo;
        public string SharedNames = "";
        public string SharedIDs = "";
        private readonly CheckedListBox lstUsers = new CheckedListBox { Name = "lstUsers", Left = 10, Top = 10, Width = 280, Height = 180, CheckOnClick = true };
        private readonly List<string> userIds = new List<string>();
        private readonly List<string> userNames = new List<string>();

        /// <param name="userList">id,name pairs joined with separator2, as the server sends them at sign-in</param>
        /// <param name="sharedNames">the names the folder is shared with now, joined with commas</param>
        /// <param name="structure">the folder's entry in the folder structure</param>
        public dlgSharedUserList(int userId, string userList, string sharedNames, string structure)
        {
            Text = "Shared users";
            ClientSize = new System.Drawing.Size(300, 235);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            // Current sharing is matched by name, not by id, so two users with the same name are
            // ticked together.
            List<string> shared = new List<string>(sharedNames.Split(','));
            foreach (string user in userList.Split(Convert.ToChar(AppGlobals.separator2)))
            {
                string[] idAndName = user.Split(',');
                // Entries without a comma are skipped, and so is the signed-in user's own id, so
                // the user cannot share with themselves. For the entry "3,Ann" with userId 3,
                // nothing is added.
                if (idAndName.Length < 2 || idAndName[0] == userId.ToString())
                    continue;
                userIds.Add(idAndName[0]);
                userNames.Add(idAndName[1]);
                lstUsers.Items.Add(idAndName[1], shared.Contains(idAndName[1]));
            }
            Button btnOK = new Button { Text = "OK", Left = 134, Top = 200 };
            Button btnCancel = new Button { Text = "Cancel", Left = 215, Top = 200, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lstUsers, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<string> names = new List<string>(), ids = new List<string>();
            foreach (int index in lstUsers.CheckedIndices)
            {
                names.Add(userNames[index]);
                ids.Add(userIds[index]);
            }
            // With nothing ticked, SharedNames becomes the text "Not Shared" while SharedIDs stays
            // empty.
            SharedNames = names.Count > 0 ? string.Join(",", names) : "Not Shared";
            SharedIDs = string.Join(",", ids);
            DialogResult = DialogResult.OK;
        }
    }
}
