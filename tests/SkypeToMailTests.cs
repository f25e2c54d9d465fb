/*
 * xUnit tests drive MainForm against the file-backed Outlook and chat stubs. Each test instance
 * gets its own temporary inbox and chat folders through environment variables and starts with the
 * program's registry key removed. Parallel runs are turned off because the environment variables,
 * the registry key, the SMTP port and the static SkypeInterface.skype object are shared by the
 * whole process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using SkypeToMail;
using SkypeToMail.interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkypeToMailTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets fresh folders named with a new
    /// Guid.
    /// </summary>
    private readonly string inbox = Path.Combine(Path.GetTempPath(), "stm-inbox-" + Guid.NewGuid());
    private readonly string chat = Path.Combine(Path.GetTempPath(), "stm-chat-" + Guid.NewGuid());

    public SkypeToMailTests()
    {
        // The false argument stops it from throwing when the key is not there yet.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\SkypeToMail", false);
        Environment.SetEnvironmentVariable("SKYPETOMAIL_INBOX", inbox);
        Environment.SetEnvironmentVariable("SKYPETOMAIL_SKYPE", chat);
        Directory.CreateDirectory(inbox);
    }

    private string Mail(string name, string subject, string body)
    {
        string path = Path.Combine(inbox, name);
        // The fixed SentOn makes the date in the flag log predictable, and the blank line ends the
        // headers, so the body begins after it.
        File.WriteAllText(path, "Subject: " + subject + "\nSentOn: 2026-12-01 09:30\n\n" + body);
        return path;
    }

    [Fact]
    public void ReplyMailIsSentToTheChatUserAndMarkedRead()
    {
        // The body holds a further blank line, and the expected sent text stops before it, so the
        // quoted part is not forwarded.
        string reply = Mail("1", "Re: Skype msg [bob]", "See you at five\n\nbob wrote:\n> when?");
        string other = Mail("2", "Lunch", "Anyone?");
        // The same case with CRLF: the single CRLF inside the text is kept, and the text is cut at
        // the double CRLF.
        Mail("3", "Re: Skype msg [carol]", "Fine, thanks\r\nAnd you?\r\n\r\ncarol wrote:");

        // The registry key was deleted and no e-mail was saved, yet the assertions need this tick
        // to reach Outlook; the trial test saves an e-mail first to get the never-registered
        // state.
        new MainForm().timer_Tick(null, EventArgs.Empty);

        // The stub sorts files by name, so the sends come out as 1 then 3, each as "handle:
        // text\n"; mail 2 is not a reply and sends nothing.
        Assert.Equal("bob: See you at five\ncarol: Fine, thanks\r\nAnd you?\n", File.ReadAllText(Path.Combine(chat, "sent.txt")));
        Assert.Contains("UnRead: False", File.ReadAllText(reply));
        Assert.DoesNotContain("UnRead: False", File.ReadAllText(other));
    }

    [Fact]
    public void FlagMailsBecomeTasksAndAreLogged()
    {
        string first = Mail("1", "Flag: call the bank", "");
        string last = Mail("2", "report:flag", "");
        // The test expects a subject starting with "Flag:" or ending with ":flag" to be flagged,
        // but not one that only contains "flag".
        string other = Mail("3", "flagged later", "");
        MainForm form = new MainForm();

        form.timer_Tick(null, EventArgs.Empty);

        foreach (string path in new[] { first, last })
        {
            Assert.Contains("UnRead: False", File.ReadAllText(path));
            Assert.Contains("Task: olMarkToday", File.ReadAllText(path));
        }
        Assert.DoesNotContain("Task:", File.ReadAllText(other));
        // The entry uses DateTime's default ToString, which depends on the culture, so the
        // expected text is built the same way.
        Assert.Contains("Flagging Todo for [" + new DateTime(2026, 12, 1, 9, 30, 0) + "] [report:flag]", form.logTextBox.Text);
    }

    [Fact]
    public void ReceivedChatMessageIsMailed()
    {
        // Mail must arrive on this loopback port for the test to pass; the listener starts before
        // the form so the send cannot miss it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 2525);
        listener.Start();
        string mail = null;
        // It runs on a background thread so a hung server cannot keep the test process alive; the
        // Join at 528 waits at most 10 s.
        Thread server = new Thread(() => mail = ReceiveOneMail(listener)) { IsBackground = true };
        server.Start();
        MainForm form = new MainForm();
        form.emailTextBox.Text = "me@localhost";
        form.MainForm_Load(null, EventArgs.Empty);
        // The folder must exist before the file is written into it, since the stub creates it only
        // when Receive runs.
        Directory.CreateDirectory(Path.Combine(chat, "incoming"));
        File.WriteAllText(Path.Combine(chat, "incoming", "alice"), "Are you there?");

        // Calls Receive directly because the stub's WinForms timer would need a message loop; the
        // event fires on this thread, so the mail is sent before Join.
        SkypeInterface.skype.Receive();

        Assert.True(server.Join(10000));
        Assert.Contains("Subject: Skype msg [alice]", mail);
        Assert.Contains("Are you there?", mail);
        Assert.Contains("Mailed Skype msg [alice] to me@localhost", form.logTextBox.Text);
    }

    /// <summary>A minimal SMTP server: accepts one mail and returns what came after DATA.</summary>
    private static string ReceiveOneMail(TcpListener listener)
    {
        using (TcpClient client = listener.AcceptTcpClient())
        using (StreamReader reader = new StreamReader(client.GetStream()))
        using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
            StringBuilder data = new StringBuilder();
            // SMTP servers speak first, so the greeting is sent before any line is read.
            writer.WriteLine("220 test");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                // After DATA, every line up to a lone "." is the message; that "." line then falls
                // through and gets the 250 reply below.
                if (line.StartsWith("DATA"))
                {
                    writer.WriteLine("354 go on");
                    while ((line = reader.ReadLine()) != ".") data.AppendLine(line);
                }
                writer.WriteLine(line.StartsWith("QUIT") ? "221 bye" : "250 ok");
                if (line.StartsWith("QUIT")) break;
            }
            // Stopping the listener frees port 2525 for later runs.
            listener.Stop();
            return data.ToString();
        }
    }

    [Fact]
    public void TrialRunsFourteenDaysFromTheServersDateAndNeverRegisteredIsToldApart()
    {
        MainForm form = new MainForm();
        // Saving today's date gives a trial ending 14 days later; a date 15 days back, as at 567,
        // ends yesterday and so is expired.
        Registration.saveRegistration(DateTime.Today.ToString("yyyy-MM-dd"));
        Assert.Equal(DateTime.Today.AddDays(14), Registration.getRegisteredUntil());
        Assert.False(Registration.isExpired());
        Assert.True(form.checkRegistration());

        Registration.saveRegistration(DateTime.Today.AddDays(-15).ToString("yyyy-MM-dd"));
        Assert.True(Registration.isExpired());
        Assert.False(Registration.isRegistered());
        Assert.False(form.checkRegistration());
        Assert.Contains("The trial is over", form.logTextBox.Text);

        // Without the false argument this call throws if the key is missing; here it exists
        // because saveRegistration wrote it.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\SkypeToMail");
        Settings.saveSetting("email", "me@localhost");
        Assert.True(Registration.isNeverRegistered());
        Assert.False(form.checkRegistration());
        Assert.Contains("must be registered", form.logTextBox.Text);
    }

    [Fact]
    public void SettingsEncryptRoundTripsAndReadSettingFallsBackToItsDefault()
    {
        string secret = Settings.Encrypt("2026-12-01");
        Assert.NotEqual("2026-12-01", secret);
        Assert.Equal("2026-12-01", Settings.Decrypt(secret));

        Assert.Equal("fallback", Settings.readSetting("email", "fallback"));
        // An empty saved value reads back as the default, just as a missing one does.
        Settings.saveSetting("email", "");
        Assert.Equal("fallback", Settings.readSetting("email", "fallback"));
        Settings.saveSetting("email", "me@localhost");
        Assert.Equal("me@localhost", Settings.readSetting("email", "fallback"));
    }
}
