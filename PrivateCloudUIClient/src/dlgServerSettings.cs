/*
 * A modal dialog that asks for the server's address and port, filled in with the given values. OK
 * closes it only when the address parses as an IP address and the port is a whole number from 1 to
 * 65535. The caller then reads the two public text boxes.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Private.Cloud.UI.Client
{
    /// <summary>Asks for the address and port of the server.</summary>
    public class dlgServerSettings : Form
    {
        /// <summary>
        /// These are public so the caller can read the entered text after ShowDialog returns OK.
        /// </summary>
        public TextBox txtServerIP;
        public TextBox txtServerPort;

        public dlgServerSettings(string serverIP, string serverPort)
        {
            Text = "Server settings";
            ClientSize = new System.Drawing.Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "Server IP:", Left = 10, Top = 15, Width = 80 });
            Controls.Add(new Label { Text = "Port:", Left = 10, Top = 45, Width = 80 });
            txtServerIP = new TextBox { Name = "txtServerIP", Left = 95, Top = 12, Width = 190, Text = serverIP };
            txtServerPort = new TextBox { Name = "txtServerPort", Left = 95, Top = 42, Width = 80, Text = serverPort };
            Button btnOK = new Button { Text = "OK", Left = 129, Top = 75 };
            Button btnCancel = new Button { Text = "Cancel", Left = 210, Top = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { txtServerIP, txtServerPort, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            IPAddress address;
            int port;
            // A host name such as "localhost" fails here, because only numeric IPv4 or IPv6 text
            // parses. A port of "0" or "70000" fails the range check.
            if (!IPAddress.TryParse(txtServerIP.Text, out address) || !int.TryParse(txtServerPort.Text, out port) || port < 1 || port > 65535)
            {
                MessageBox.Show("Enter the server's IP address and a port from 1 to 65535.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
