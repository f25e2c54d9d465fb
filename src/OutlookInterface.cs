/*
 * Passes messages between the Outlook inbox and Skype. checkReplies looks at unread inbox mail
 * whose subject carries "Re: Skype msg [user]". It sends the reply text up to the first blank line
 * to that Skype user, then marks the mail read. processItemsToFlag marks unread mail whose subject
 * starts with "flag:" or ends with ":flag" as a task due today, and logs it to the form. Each
 * method gets the inbox again through getInbox, which creates a new Outlook Application object on
 * every call.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using System.Text.RegularExpressions;

namespace SkypeToMail
{
    class OutlookInterface
    {
        /// <summary>
        /// Returns true whenever the inbox holds at least one item, so an empty inbox is the only
        /// false case; the body read below is not used.
        /// </summary>
        public static bool init()
        {

            bool valid = false;

            MAPIFolder inbox = getInbox();

            if (inbox.Items.Count > 0)
            {
                //get the last message and read its body
                MailItem newMail = inbox.Items.GetLast() as MailItem;
                string body = newMail != null ? newMail.Body : null;
                valid = true;

            }

            return valid;
        }

        public static void checkReplies()
        {
            MAPIFolder inbox = getInbox();
            // With nothing unread, the method returns before it builds the regexes or queries
            // Outlook.
            if (inbox.UnReadItemCount == 0)
            {
                return;
            }

            Regex regex = constructUsernameRegex();

            Regex doubleCrRegex = constructDoubleCrRegex();

            string filter = "[UnRead] = True";
            // Restrict filters on the Outlook side, so the loop below only sees unread items.
            Items unreadItems = inbox.Items.Restrict(filter);
            foreach (object item in unreadItems)
            {
                MailItem mailItem = null;
                try
                {
                    // Items of other Outlook types fail the cast and are skipped, and stay unread.
                    mailItem = (MailItem)item;
                }
                catch (InvalidCastException) { continue; }

                if (mailItem.Subject != null)
                {
                    Match m = regex.Match(mailItem.Subject);
                    if (m.Success)
                    {
                        // For the subject "RE: Skype msg [alice]", the match ignores case and
                        // group 1 is "alice".
                        string username = m.Groups[1].Value;
                        string body = mailItem.Body;
                        // Only the text before the first blank line is sent: the body "ok\r\n\r\n>
                        // quoted" gives "ok", and a body with no blank line is sent whole.
                        string[] sBody = doubleCrRegex.Split(body);
                        SkypeInterface.skype.SendMessage(username, sBody[0]);
                        // Marking the mail read keeps later calls from sending it again; mail that
                        // does not match stays unread.
                        mailItem.UnRead = false;
                    }
                }
            }
        }

        private static Regex constructUsernameRegex()
        {
            // Group 1 takes everything up to the closing bracket but cannot contain "[".
            return new Regex(@"Re: Skype msg \[([^\[]+)\]", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Matches a blank line: two line breaks in a row
        /// </summary>
        private static Regex constructDoubleCrRegex()
        {
            return new Regex(@"\r?\n\r?\n", RegexOptions.Multiline);
        }

        private static MAPIFolder getInbox()
        {
            return new Application().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
        }

        internal static void processItemsToFlag(MainForm mainForm)
        {
            MAPIFolder inbox = getInbox();

            String filter = "[UnRead] = True";
            Items unreadItems = inbox.Items.Restrict(filter);
            foreach (object item in unreadItems)
            {
                MailItem mailItem = null;
                try
                {
                    mailItem = (MailItem)item;
                }
                catch (InvalidCastException) { continue; }
                if (mailItem.Subject != null)
                {
                    // Lowercasing makes both tests ignore case, so "Flag: call" and "notes:FLAG"
                    // both match.
                    if (mailItem.Subject.ToLower().StartsWith("flag:") || mailItem.Subject.ToLower().EndsWith(":flag"))
                    {
                        mainForm.log("Flagging Todo for [" + mailItem.SentOn + "] [" + mailItem.Subject + "]");
                        mailItem.MarkAsTask(OlMarkInterval.olMarkToday);
                        // Marking the mail read keeps later passes from flagging it again.
                        mailItem.UnRead = false;
                    }
                }
            }

        }

    }
}
