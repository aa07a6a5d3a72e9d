/*
 * A modal dialog that sends the typed key, together with this machine's disk serial, to the
 * activation service. On success it fills public fields that the caller reads after the dialog
 * closes, and then closes with OK. On failure it stays open so the user can try again.
 */
using System;
using System.Windows.Forms;
using Private.Cloud.Protection.BelreRenService;

namespace Private.Cloud.Protection
{
    /// <summary>Asks for a product key and checks it with the activation service.</summary>
    public class dlgProductKey : Form
    {
        /// <summary>Days that an activated licence runs; the service tells only the key's user count.</summary>
        private const int SubscriptionDays = 365;

        public TextBox txtProductKey;
        private Button button1;
        private Button btnCancel;
        private Label lblProductKey;
        private readonly string hdSerialNo;

        /// <summary>
        /// These stay at their defaults unless a check succeeds; the caller reads them after
        /// ShowDialog returns.
        /// </summary>
        public bool isValid;
        public string ProductKey = "";
        public int AllowedUsers;
        public int TimeLimit;

        public dlgProductKey(string productKey, string hdSerialNo)
        {
            this.hdSerialNo = hdSerialNo;
            lblProductKey = new Label { Text = "Product key:", Left = 12, Top = 15, AutoSize = true };
            txtProductKey = new TextBox { Text = productKey, Left = 100, Top = 12, Width = 260 };
            button1 = new Button { Text = "Activate", Left = 204, Top = 45 };
            btnCancel = new Button { Text = "Cancel", Left = 285, Top = 45, DialogResult = DialogResult.Cancel };
            // The Activate button has no DialogResult, so the dialog stays open unless
            // button1_Click sets one.
            button1.Click += button1_Click;
            Controls.AddRange(new Control[] { lblProductKey, txtProductKey, button1, btnCancel });
            Text = "Product key";
            ClientSize = new System.Drawing.Size(375, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            // Enter runs the activation check and Esc cancels.
            AcceptButton = button1;
            CancelButton = btnCancel;
        }

        public void button1_Click(object sender, EventArgs e)
        {
            // Cleared on every click, so a failed retry does not report success.
            isValid = false;
            ActivationService activationService = new ActivationService();
            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case; any other reply throws
                // and is caught below.
                if (bool.Parse(activationService.Verify(txtProductKey.Text, hdSerialNo)))
                {
                    ProductKey = txtProductKey.Text;
                    // The user count is requested only after the key has passed Verify.
                    AllowedUsers = int.Parse(activationService.GetAllowedNoOfUsers(ProductKey));
                    TimeLimit = SubscriptionDays;
                    isValid = true;
                    // Setting DialogResult on a modal form closes it.
                    DialogResult = DialogResult.OK;
                }
                else
                    MessageBox.Show("The product key is not valid.", "Product Key", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (Exception ex)
            {
                // Network and parse failures both leave the dialog open for another attempt.
                MessageBox.Show("The product key could not be checked: " + ex.Message, "Product Key", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
