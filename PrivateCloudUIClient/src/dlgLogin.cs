/*
 * The client's sign-in form, which is also the main form of the message loop. A sign-in needs a
 * username and password, then the server address and port from a per-user file, then a Login
 * exchange through ClientHandler carrying the encrypted password and the machine name. Only the
 * Authenticated state lets the user through. The form then shows the main window and hides itself
 * rather than closing, because closing the main form would end Application.Run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cryptography;
using Private.Cloud.Globals;

namespace Private.Cloud.UI.Client
{
    /// <summary>
    /// The sign-in screen. On success it shows the main window (kept in Tag after a sign-out) and hides itself.
    /// </summary>
    public class dlgLogin : Form
    {
        private readonly Panel cntUserLogin;
        private readonly TextBox txtUserName, txtPassword;
        /// <summary>
        /// Points to server.txt under the user's local application data folder. Line one holds the
        /// address and line two the port.
        /// </summary>
        private readonly string serverFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\BelreRen\\BelreRenClient\\server.txt";

        public dlgLogin()
        {
            Text = "BelreRen Client - Sign in";
            ClientSize = new System.Drawing.Size(320, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            cntUserLogin = new Panel { Name = "cntUserLogin", Dock = DockStyle.Fill };
            cntUserLogin.Controls.Add(new Label { Text = "Username:", Left = 10, Top = 15, Width = 80 });
            cntUserLogin.Controls.Add(new Label { Text = "Password:", Left = 10, Top = 45, Width = 80 });
            txtUserName = new TextBox { Name = "txtUserName", Left = 95, Top = 12, Width = 210 };
            txtPassword = new TextBox { Name = "txtPassword", Left = 95, Top = 42, Width = 210, UseSystemPasswordChar = true };
            Button btnLogin = new Button { Name = "btnLogin", Text = "Sign in", Left = 230, Top = 80 };
            btnLogin.Click += btnLogin_Click;
            cntUserLogin.Controls.AddRange(new Control[] { txtUserName, txtPassword, btnLogin });
            Controls.Add(cntUserLogin);
            AcceptButton = btnLogin;
        }

        /// <summary>Reads server.txt (address, port); asks for them when the file is missing.</summary>
        private bool LoadServerSettings()
        {
            // Only a missing file opens the prompt. Once the file exists, every later sign-in
            // reads it without asking.
            if (!File.Exists(serverFile))
            {
                using (dlgServerSettings dlg = new dlgServerSettings("", ""))
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                    Directory.CreateDirectory(Path.GetDirectoryName(serverFile));
                    File.WriteAllLines(serverFile, new[] { dlg.txtServerIP.Text, dlg.txtServerPort.Text });
                }
            }
            string[] lines = File.ReadAllLines(serverFile);
            // The file must have at least two lines, or the indexing throws.
            ClientHandler.ServerIP = lines[0];
            ClientHandler.Port = lines[1];
            return true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (txtUserName.Text == "" || txtPassword.Text == "")
            {
                MessageBox.Show(AppGlobals.msgInvalidUsernamePassword, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // This is read on each click, after the empty-field check, so the server prompt
            // appears only for a complete entry.
            if (!LoadServerSettings())
                return;

            UserInfo clientInfo = new UserInfo();
            clientInfo.UserName = txtUserName.Text;
            clientInfo.Password = CryptographyHelper.GetCryptedText(txtPassword.Text, true);
            clientInfo.MachineName = Environment.MachineName;
            Cursor = Cursors.WaitCursor;
            ClientHandler.StartCommunication(MessageType.Login, clientInfo, "");
            Cursor = Cursors.Default;

            // Disconnected is reported as wrong credentials, InActive as an inactive user, and any
            // other state that is not Authenticated as the server being unavailable.
            if (ClientHandler.State != ClientState.Authenticated)
            {
                string message = AppGlobals.msgServerNotAvailable;
                if (ClientHandler.State == ClientState.Disconnected)
                    message = AppGlobals.msgInvalidUsernamePassword;
                else if (ClientHandler.State == ClientState.InActive)
                    message = AppGlobals.msgUserInActive;
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Only the password box is cleared; the username stays for the next sign-in.
            txtPassword.Text = "";
            // On the first sign-in Tag is null, so a new main window is made and given this form
            // in its Tag. A later sign-in with a main window in Tag shows that window again and
            // passes it the login panel through UpdateParent.
            frmPrivateCloudClientUI mainForm = Tag as frmPrivateCloudClientUI;
            if (mainForm == null)
            {
                mainForm = new frmPrivateCloudClientUI();
                mainForm.Tag = this;
                mainForm.Show();
            }
            else
            {
                mainForm.Show();
                mainForm.UpdateParent(cntUserLogin);
            }
            Hide();
        }
    }
}
