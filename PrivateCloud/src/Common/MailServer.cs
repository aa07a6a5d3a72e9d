/*
 * Sends one mail message through an SMTP server and reports the outcome as a string instead of
 * throwing. A caller fills a plain settings object and passes it to SendMail, which builds the
 * client and message from it.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace Private.Cloud.Common
{
    public class MailServerSettings
    {
        public string SmtpHost;
        /// <summary>
        /// Kept as text and turned into a number by int.Parse in SendMail, so a non-numeric port
        /// comes back as that parse error's message.
        /// </summary>
        public string SmtpPort;
        /// <summary>
        /// When false, no credentials are set on the client at all.
        /// </summary>
        public bool Athentication;
        public bool EnableSSL;
        public string UserName;
        public string Password;
        public string FromEmail;
        public string FromName;
        public string ToEmail;
        public string Subject;
        public string Body;
    }

    public class MailServer
    {
        /// <summary>Sends the mail through the settings' SMTP server: "sent" on success, else the error.</summary>
        public static string SendMail(MailServerSettings settings)
        {
            // Every exception is caught here, including port parsing and malformed addresses, so
            // callers can tell success only by comparing the result with "sent".
            try
            {
                using (SmtpClient client = new SmtpClient(settings.SmtpHost, int.Parse(settings.SmtpPort)))
                using (MailMessage mail = new MailMessage(new MailAddress(settings.FromEmail, settings.FromName), new MailAddress(settings.ToEmail)))
                {
                    client.EnableSsl = settings.EnableSSL;
                    if (settings.Athentication)
                        client.Credentials = new NetworkCredential(settings.UserName, settings.Password);
                    mail.Subject = settings.Subject;
                    mail.Body = settings.Body;
                    client.Send(mail);
                }
                return "sent";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
