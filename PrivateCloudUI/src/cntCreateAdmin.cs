/*
 * The setup control lays out seven labelled text boxes and two buttons, and its Create handler
 * checks the required fields and matching passwords. Then it creates the master folder, probes the
 * database and runs Schema.sql only if that probe throws, and stores the admin with the password
 * encrypted. Last, it notifies the main form and closes its host dialog with OK. Any failure shows
 * the error and leaves the dialog open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cryptography;
using Private.Cloud.BLL;
using Private.Cloud.Common;
using Private.Cloud.Globals;

namespace Private.Cloud.UI
{
    /// <summary>
    /// First-run setup: creates the database from the shipped schema and the admin user with the
    /// master folder and the address the server listens at.
    /// </summary>
    public class cntCreateAdmin : UserControl
    {
        private readonly frmPrivateCloudUI parentForm;
        private TextBox txtUsername, txtPassword, txtRetypePassword, txtFolderPath, txtServerIP, txtPort, txtEmail;

        public cntCreateAdmin(frmPrivateCloudUI parentForm)
        {
            this.parentForm = parentForm;
            Name = "cntCreateAdmin";
            Size = new System.Drawing.Size(440, 290);
            // AddField places row n at 32 * n pixels down; row 3, for example, puts its label at
            // top 109 and its box at top 106.
            txtUsername = AddField("Admin username:", 0, "admin");
            txtPassword = AddField("Password:", 1, "");
            txtPassword.UseSystemPasswordChar = true;
            txtRetypePassword = AddField("Retype password:", 2, "");
            txtRetypePassword.UseSystemPasswordChar = true;
            txtFolderPath = AddField("Master folder:", 3, "");
            // The folder box is narrowed to 200 pixels so it clears the Browse button placed on
            // the same row.
            txtFolderPath.Width = 200;
            // Defaults to the machine's first IPv4 address, which may be empty.
            txtServerIP = AddField("Server IP:", 4, CommonFunctions.GetLocalIPAddress());
            txtPort = AddField("Port:", 5, "8001");
            txtEmail = AddField("Email:", 6, "");
            Button btnBrowse = new Button { Text = "Browse...", Left = 340, Top = 3 * 32 + 10, Width = 80 };
            btnBrowse.Click += btnBrowse_Click;
            Button btnCreate = new Button { Name = "btnCreateAdmin", Text = "Create", Left = 340, Top = 7 * 32 + 15, Width = 80 };
            btnCreate.Click += btnCreate_Click;
            Controls.Add(btnBrowse);
            Controls.Add(btnCreate);
        }

        private TextBox AddField(string label, int row, string text)
        {
            Controls.Add(new Label { Text = label, Left = 10, Top = row * 32 + 13, Width = 120 });
            TextBox textBox = new TextBox { Left = 135, Top = row * 32 + 10, Width = 285, Text = text };
            Controls.Add(textBox);
            return textBox;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlgFolderBrowse = new FolderBrowserDialog())
            {
                if (dlgFolderBrowse.ShowDialog() == DialogResult.OK)
                    txtFolderPath.Text = dlgFolderBrowse.SelectedPath;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Email is optional; an empty retype field is caught by the comparison below.
            if (txtUsername.Text == "" || txtPassword.Text == "" || txtFolderPath.Text == "" || txtServerIP.Text == "" || txtPort.Text == "")
            {
                MessageBox.Show("Username, password, master folder, server IP and port are required.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (txtPassword.Text != txtRetypePassword.Text)
            {
                MessageBox.Show(AppGlobals.msgNewRetypedPasswordsNotMatch, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try
            {
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(txtFolderPath.Text);
                BLLUser objUser = new BLLUser();
                try
                {
                    // This query is only a probe: if it throws, the schema is taken to be missing
                    // and is built from Schema.sql in the application's base folder.
                    objUser.IsAdminExist();
                }
                catch (Exception)
                {
                    objUser.CreateSchema(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
                }
                // The password is stored encrypted with the shared helper, so later checks can
                // compare encrypted values.
                objUser.CreateAdminUser(txtUsername.Text, CryptographyHelper.GetCryptedText(txtPassword.Text, true), txtFolderPath.Text,
                    txtServerIP.Text, txtFolderPath.Text, txtPort.Text, txtEmail.Text);
                MessageBox.Show(AppGlobals.msgCreateAdminSaved, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The main form is told about the new admin before the host dialog closes.
                parentForm.UpdateParent(this);
                // FindForm returns the hosting setup window; setting its DialogResult closes it,
                // and Program then opens the main window.
                FindForm().DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                // Steps already done, such as creating the folder or the schema, are not undone.
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
