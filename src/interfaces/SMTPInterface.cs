using System.Net.Mail;
using SkypeToMail.interfaces;
using Microsoft.Office.Interop.Outlook;

namespace SkypeToMail.interfaces
{
    class SMTPInterface
    {
        /// <summary>
        /// Sends a plain mail through the SMTP server named in the program's config file
        /// </summary>
        public static void sendMail(string to, string subject, string body)
        {
            using (SmtpClient client = new SmtpClient())
            {
                // The same address is both sender and recipient; disposing the client ends the
                // SMTP session.
                client.Send(new MailMessage(to, to, subject, body));
            }
        }
    }
}
