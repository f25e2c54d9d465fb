// Stand-in for the chat client's COM library (SKYPE4COMLib), a host this machine lacks.
// Its folder is $SKYPETOMAIL_SKYPE or ~/SkypeToMail/Skype. SendMessage appends "handle: text" to sent.txt there.
// Once attached, each file dropped into incoming/ (file name = sender's handle, content = text) is raised
// as a received MessageStatus on the attaching thread, by a WinForms timer, then removed.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SKYPE4COMLib
{
    public enum TChatMessageStatus { cmsReceived = 2 }

    public delegate void _ISkypeEvents_MessageStatusEventHandler(ChatMessage pMessage, TChatMessageStatus Status);

    public class ChatMessage
    {
        public ChatMessage(string fromHandle, string body)
        {
            FromHandle = fromHandle;
            Body = body;
        }

        public string FromHandle { get; private set; }

        public string Body { get; private set; }
    }

    public class Skype
    {
        private Timer timer;

        public event _ISkypeEvents_MessageStatusEventHandler MessageStatus;

        private static string Folder(string name)
        {
            string path = Environment.GetEnvironmentVariable("SKYPETOMAIL_SKYPE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SkypeToMail", "Skype");
            return Directory.CreateDirectory(Path.Combine(path, name)).FullName;
        }

        public void Attach(int Protocol = 5, bool Wait = true)
        {
            timer = new Timer { Interval = 1000 };
            timer.Tick += delegate { Receive(); };
            timer.Start();
        }

        /// <summary>Raises each message waiting in incoming/ as received, and removes it.</summary>
        public void Receive()
        {
            foreach (string file in Directory.GetFiles(Folder("incoming")).OrderBy(f => File.GetLastWriteTime(f)))
            {
                string text = File.ReadAllText(file);
                File.Delete(file);
                if (MessageStatus != null) MessageStatus(new ChatMessage(Path.GetFileName(file), text), TChatMessageStatus.cmsReceived);
            }
        }

        public void SendMessage(string Username, string Text)
        {
            File.AppendAllText(Path.Combine(Folder(""), "sent.txt"), Username + ": " + Text + "\n");
        }
    }
}
