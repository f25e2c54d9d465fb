// Stand-in for Outlook (Microsoft.Office.Interop.Outlook), a host program this machine lacks.
// The inbox is a folder of mail files, $SKYPETOMAIL_INBOX or ~/SkypeToMail/Inbox. Each file holds
// "Name: value" lines (Subject, SentOn, UnRead; UnRead is True when missing), a blank line, then the body.
// Setting UnRead and MarkAsTask are written back into the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderInbox = 6 }

    public enum OlMarkInterval { olMarkToday = 0 }

    public class Application
    {
        public NameSpace Session { get { return new NameSpace(); } }
    }

    public class NameSpace
    {
        /// <summary>
        /// This stub ignores the folder argument and always returns the inbox folder; Outlook
        /// returns the default folder that was asked for.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            string path = Environment.GetEnvironmentVariable("SKYPETOMAIL_INBOX")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SkypeToMail", "Inbox");
            return new MAPIFolder(Directory.CreateDirectory(path).FullName);
        }
    }

    public class MAPIFolder
    {
        private readonly string path;

        internal MAPIFolder(string path) { this.path = path; }

        public Items Items
        {
            get { return new Items(Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal).Select(f => new MailItem(f)).ToList()); }
        }

        public int UnReadItemCount { get { return Items.Restrict("[UnRead] = True").Count; } }
    }

    public class Items : IEnumerable
    {
        private readonly List<MailItem> mails;

        internal Items(List<MailItem> mails) { this.mails = mails; }

        public int Count { get { return mails.Count; } }

        public object GetLast() { return mails.LastOrDefault(); }

        /// <summary>Keeps the mails whose property, as "[Property] = value", has that value.</summary>
        public Items Restrict(string filter)
        {
            // This stub reads only a single "[Property] = value" equality and compares values as
            // text, ignoring case; Outlook's Restrict takes full filter expressions with several
            // conditions.
            Match m = Regex.Match(filter, @"^\s*\[(\w+)\]\s*=\s*'?([^']*?)'?\s*$");
            return new Items(mails.FindAll(mail => string.Equals(mail.Get(m.Groups[1].Value), m.Groups[2].Value, StringComparison.OrdinalIgnoreCase)));
        }

        public IEnumerator GetEnumerator() { return mails.GetEnumerator(); }
    }

    public class MailItem
    {
        private readonly string path;
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal MailItem(string path)
        {
            this.path = path;
            string[] parts = new Regex(@"\r?\n\r?\n").Split(File.ReadAllText(path), 2);
            foreach (string line in Regex.Split(parts[0], @"\r?\n"))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) Put(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
            }
            Body = parts.Length > 1 ? parts[1] : "";
            if (Get("UnRead") == null) Put("UnRead", "True");
        }

        public string Subject { get { return Get("Subject"); } }

        public string Body { get; private set; }

        public DateTime SentOn
        {
            get { return Get("SentOn") != null ? DateTime.Parse(Get("SentOn"), CultureInfo.InvariantCulture) : File.GetLastWriteTime(path); }
        }

        /// <summary>
        /// This stub's UnRead can only be set, and setting it writes the file at once; Outlook's
        /// UnRead can also be read.
        /// </summary>
        public bool UnRead
        {
            set { Put("UnRead", value.ToString()); Save(); }
        }

        public void MarkAsTask(OlMarkInterval interval)
        {
            Put("Task", interval.ToString());
            Save();
        }

        internal string Get(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }

        private void Put(string name, string value)
        {
            if (!fields.ContainsKey(name)) names.Add(name);
            fields[name] = value;
        }

        private void Save()
        {
            File.WriteAllText(path, string.Concat(names.Select(n => n + ": " + fields[n] + "\n")) + "\n" + Body);
        }
    }
}
