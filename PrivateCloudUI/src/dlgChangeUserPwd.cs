/*
 * A modal dialog that stores a new password for the user whose numeric id it is given. The Save
 * handler requires both boxes to hold the same non-empty text. It then encrypts that text with
 * CryptographyHelper and passes it to BLLUser.ChangeUserPassword. Only a positive return sets
 * DialogResult to OK, which closes the dialog for a caller that used ShowDialog; any other result
 * leaves it open with a not-saved message.
 */
using System;
using System.Windows.Forms;
using Cryptography;
using Private.Cloud.BLL;
using Private.Cloud.Globals;

namespace Private.Cloud.UI
{
    /// <summary>Sets a new password for a user: typed twice, saved encrypted.</summary>
    public class dlgChangeUserPwd : Form
    {
        private readonly string userId;
        private TextBox txtNewPwd, txtRetypePwd;

        /// <summary>
        /// userId must be the text of an integer, but it is parsed only on Save, so a non-numeric
        /// id makes int.Parse throw there rather than here.
        /// </summary>
        public dlgChangeUserPwd(string userId)
        {
            this.userId = userId;
            Text = "Reset password";
            ClientSize = new System.Drawing.Size(330, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "New password:", Left = 10, Top = 15, Width = 110 });
            Controls.Add(new Label { Text = "Retype password:", Left = 10, Top = 45, Width = 110 });
            txtNewPwd = new TextBox { Name = "txtNewPwd", Left = 125, Top = 12, Width = 190, UseSystemPasswordChar = true };
            txtRetypePwd = new TextBox { Name = "txtRetypePwd", Left = 125, Top = 42, Width = 190, UseSystemPasswordChar = true };
            Button btnSave = new Button { Text = "Save", Left = 159, Top = 80 };
            Button btnCancel = new Button { Text = "Cancel", Left = 240, Top = 80, DialogResult = DialogResult.Cancel };
            btnSave.Click += btnSave_Click;
            Controls.AddRange(new Control[] { txtNewPwd, txtRetypePwd, btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty first box is rejected even when both boxes match. The comparison is exact
            // and case-sensitive, so "abc" and "ABC" count as not matching.
            if (txtNewPwd.Text == "" || txtNewPwd.Text != txtRetypePwd.Text)
            {
                MessageBox.Show(AppGlobals.msgNewRetypedPasswordsNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (new BLLUser().ChangeUserPassword(int.Parse(userId), CryptographyHelper.GetCryptedText(txtNewPwd.Text, true)) > 0)
            {
                MessageBox.Show(AppGlobals.msgUserPasswordChanged, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(AppGlobals.msgRecordNotSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }
}
