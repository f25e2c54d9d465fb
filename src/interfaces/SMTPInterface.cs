using System.Net.Mail;
using SkypeToMail.interfaces;
using Microsoft.Office.Interop.Outlook;

namespace SkypeToMail.interfaces
{
    class SMTPInterface
    {
    }
}
