/*
 * A modal dialog that sets a user's server folder to a path typed in or picked with a folder
 * browser. The caller sets FolderPath and UserId before showing it, and Load copies FolderPath
 * into the text box. Save creates the folder on disk before asking BLLUser.UpdateUserFolder to
 * record it. After an OK result, FolderPath holds the new path and IsFolderChanged is true.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Private.Cloud.BLL;
using Private.Cloud.Globals;

namespace Private.Cloud.UI
{
    /// <summary>Changes the server folder of a user.</summary>
    public class dlgUserSettings : Form
    {
        /// <summary>
        /// Set this before ShowDialog: Load reads it once, and Save compares the box against it to
        /// tell whether anything changed.
        /// </summary>
        public string FolderPath;
        public string UserId;
        public bool IsFolderChanged;
        private TextBox txtFolderPath;

        public dlgUserSettings()
        {
            Text = "User folder";
            ClientSize = new System.Drawing.Size(430, 85);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "Folder:", Left = 10, Top = 15, Width = 50 });
            txtFolderPath = new TextBox { Name = "txtFolderPath", Left = 65, Top = 12, Width = 270 };
            Button btnBrowse = new Button { Text = "Browse...", Left = 340, Top = 10, Width = 80 };
            Button btnSave = new Button { Text = "Save", Left = 259, Top = 50 };
            Button btnCancel = new Button { Text = "Cancel", Left = 340, Top = 50, Width = 80, DialogResult = DialogResult.Cancel };
            btnBrowse.Click += btnBrowse_Click;
            btnSave.Click += btnSave_Click;
            Controls.AddRange(new Control[] { txtFolderPath, btnBrowse, btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            Load += (sender, e) => txtFolderPath.Text = FolderPath;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlgFolderBrowse = new FolderBrowserDialog { SelectedPath = txtFolderPath.Text })
            {
                if (dlgFolderBrowse.ShowDialog() == DialogResult.OK)
                    txtFolderPath.Text = dlgFolderBrowse.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty box or an unchanged path ends the dialog as Cancel without touching disk or
            // database, so IsFolderChanged stays false.
            if (txtFolderPath.Text == "" || txtFolderPath.Text == FolderPath)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            // This runs before the database update, so the folder exists whatever UpdateUserFolder
            // returns. CreateDirectory leaves a folder that already exists as it is.
            Directory.CreateDirectory(txtFolderPath.Text);
            if (new BLLUser().UpdateUserFolder(UserId, txtFolderPath.Text) > 0)
            {
                FolderPath = txtFolderPath.Text;
                IsFolderChanged = true;
                MessageBox.Show(AppGlobals.msgSettingsSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }
}
