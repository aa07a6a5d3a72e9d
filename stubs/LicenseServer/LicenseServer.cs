// Stand-in for the activation (licence) web service, which can't be had here. It listens on this
// machine and refuses every call: Verify answers "false", GetAllowedNoOfUsers and Deactivate "0".
// Start: mono LicenseServer.exe [prefix], prefix by default http://localhost:7821/ (the settings' address).
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LicenseServerStandIn
{
    public static class LicenseServer
    {
        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(Answer, listener);
            return listener;
        }

        private static void Answer(IAsyncResult result)
        {
            HttpListener listener = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(Answer, listener);
            }
            catch (Exception)
            {
                return; // stopped
            }
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            string method = action.Substring(action.LastIndexOf('/') + 1);
            string refusal = method == "Verify" ? "false" : "0";
            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + "Response xmlns=\"http://tempuri.org/\"><" + method + "Result>" + refusal + "</" + method + "Result></" + method + "Response>"
                + "</soap:Body></soap:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:7821/";
            Start(prefix);
            Console.WriteLine("Licence server stand-in refusing every call at " + prefix);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
