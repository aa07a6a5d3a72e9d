/*
 * A SOAP client for the activation service. Each method passes its arguments by name through
 * SoapHttpClientProtocol.Invoke and returns the first result, cast to string.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Private.Cloud.Protection.BelreRenService
{
    /// <summary>SOAP client of the activation web service; its address comes from the settings.</summary>
    [WebServiceBinding(Name = "ActivationServiceSoap", Namespace = "http://tempuri.org/")]
    public class ActivationService : SoapHttpClientProtocol
    {
        public ActivationService()
        {
            // The address is read when the proxy is built; Program copies it into LicenseHelper.
            Url = Properties.Settings.Default.BelreRen_Protection_BelreRenService_ActivationService;
        }

        /// <summary>
        /// Results come back as text, and callers parse them; dlgProductKey reads this one as a
        /// bool and GetAllowedNoOfUsers as an int.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Verify")]
        public string Verify(string productKey, string hdSerialNo)
        {
            return (string)Invoke("Verify", new object[] { productKey, hdSerialNo })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Deactivate")]
        public string Deactivate(string productKey, string hdSerialNo)
        {
            return (string)Invoke("Deactivate", new object[] { productKey, hdSerialNo })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetAllowedNoOfUsers")]
        public string GetAllowedNoOfUsers(string productKey)
        {
            return (string)Invoke("GetAllowedNoOfUsers", new object[] { productKey })[0];
        }
    }
}
