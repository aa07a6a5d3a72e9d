using System;
using System.IO;
using System.Net;
using Cryptography;
using LicenseServerStandIn;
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
            Assert.Equal(ProductState.Deactivated, helper.Activation());

            HttpListener service = LicenseServer.Start("http://localhost:7821/");
            try
            {
                Assert.Equal(ProductState.Deactivated, helper.ActivateDeactivatedLicense("AAAA-BBBB-CCCC"));
            }
            finally
            {
                service.Stop();
            }
            Assert.Equal(ProductState.Deactivated, helper.licFile.State);
            Assert.Equal(((int)ProductState.Deactivated).ToString(), CryptographyHelper.GetCryptedText(File.ReadAllLines("lic.dat")[8], false));
        }
    }
}
