/*
 * Checks two licence rules against a fresh database folder. In the first test, a deactivated
 * licence is written into lic.dat with each field encrypted on its own line. It must stay
 * deactivated, both in memory and in the file, when a local licence service on port 7821 refuses
 * the key. In the second test, a trial licence allowing one user blocks a new account after the
 * server window has synced directory users through its private steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using Cryptography;
using LicenseServerStandIn;
using Private.Cloud.BLL;
using Private.Cloud.UI;
using Private.Cloud.Protection;
using Xunit;

namespace PrivateCloud.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void DeactivatedLicenceStaysDeactivatedWhenTheServiceRefusesTheKey()
        {
            TestDatabase.NewFolder();
            string today = DateTime.Now.ToShortDateString();
            string[] fields = { today, today, "False", "False", "False", "", "14", "1", ((int)ProductState.Deactivated).ToString() };
            File.WriteAllLines("lic.dat", Array.ConvertAll(fields, f => CryptographyHelper.GetCryptedText(f, true)));

            LicenseHelper helper = new LicenseHelper();
            // Activation reads lic.dat before any service exists, so this proves the file alone
            // yields Deactivated.
            Assert.Equal(ProductState.Deactivated, helper.Activation());

            // The service must be up so that the refusal comes from its answer and not from a
            // failed connection.
            HttpListener service = LicenseServer.Start("http://localhost:7821/");
            try
            {
                // Exactly one box with this text must appear, and the returned state must still be
                // Deactivated.
                Assert.Equal(new[] { "The product key is not valid." },
                    MessageBoxes.Answer(() => Assert.Equal(ProductState.Deactivated, helper.ActivateDeactivatedLicense("AAAA-BBBB-CCCC"))));
            }
            finally
            {
                // Stopping in finally frees port 7821 even when an assertion above throws.
                service.Stop();
            }
            Assert.Equal(ProductState.Deactivated, helper.licFile.State);
            Assert.Equal(((int)ProductState.Deactivated).ToString(), CryptographyHelper.GetCryptedText(File.ReadAllLines("lic.dat")[8], false));
        }

        [Fact]
        public void TrialRefusesAUserOnceItsLimitIsReachedOrPassedByDirectoryUsers()
        {
            TestServer.Start();
            LicenseHelper trial = new LicenseHelper();
            MessageBoxes.Answer(() => trial.Activation()); // the first start's offer to activate is declined
            File.WriteAllLines("directory.txt", new[] { "carol|carolpw|false|true|Carol|Jones", "dave|davepw|false|true|Dave|Smith" });
            frmPrivateCloudUI form = new frmPrivateCloudUI { licHelper = trial };
            // Reading Handle creates the window, so its controls exist before the private methods
            // run.
            IntPtr handle = form.Handle;
            // Sync, then preferences, then the list refresh, each invoked by reflection because
            // they are private.
            foreach (string step in new[] { "SyncAllADUsers", "LoadPreferences", "RefreshUserList" })
                typeof(frmPrivateCloudUI).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            // The licence still allows one user even though the sync added directory users such as
            // dave.
            Assert.Equal(1, trial.licFile.AllowedUsers);
            Assert.Equal(1, new BLLUser().isUserExist("dave"));

            form.txtCreateUsername.Text = "frank";
            form.txtCreatePassword.Text = "pw";
            // The click handler gets a null sender; the single refusal text is captured as the box
            // closes.
            List<string> shown = MessageBoxes.Answer(() => typeof(frmPrivateCloudUI).GetMethod("btncntCreateUser_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }));
            Assert.Equal(new[] { "Your software license support only [1] users at this moment. Contact BelreRen support." }, shown);
            Assert.Equal(0, new BLLUser().isUserExist("frank"));
        }
    }
}
