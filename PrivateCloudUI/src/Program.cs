/*
 * Program entry. It checks the licence before anything else and exits on an expired or
 * unauthorised state. If no admin user exists yet, it runs first-run setup in a modal window, and
 * the main window opens only when setup ends with OK.
 */
using System;
using System.Windows.Forms;
using Private.Cloud.BLL;
using Private.Cloud.Protection;
using Private.Cloud.Protection.BelreRenService;

namespace Private.Cloud.UI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LicenseHelper licHelper = new LicenseHelper();
            // The licence helper takes its service address from the proxy's configured Url.
            licHelper.ActivationServiceUrl = new ActivationService().Url;
            ProductState state = licHelper.Activation();
            if (state == ProductState.Expired || state == ProductState.UnauthorizeAccess)
                return;

            frmPrivateCloudUI mainForm = new frmPrivateCloudUI();
            mainForm.licHelper = licHelper;
            // Closing or cancelling setup exits without opening the main window.
            if (!IsAdminCreated())
            {
                using (Form setup = new Form { Text = "BelreRen Server setup", AutoSize = true, StartPosition = FormStartPosition.CenterScreen })
                {
                    setup.Controls.Add(new cntCreateAdmin(mainForm));
                    if (setup.ShowDialog() != DialogResult.OK)
                        return;
                }
            }
            Application.Run(mainForm);
        }

        private static bool IsAdminCreated()
        {
            try
            {
                // Any returned row means an admin exists; any exception is treated as no admin,
                // which leads into setup.
                return new BLLUser().IsAdminExist().Rows.Count > 0;
            }
            catch (Exception)
            {
                return false; // no database yet
            }
        }
    }
}
