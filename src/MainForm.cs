/*
 * A WinForms window forwards each received chat message to the e-mail address in its text box over
 * SMTP, and once a minute has Outlook checked for replies and for mails to flag. Both paths first
 * pass checkRegistration, which logs the current state on every call. MainForm_Load must run
 * before messages can arrive, because it attaches the chat client and subscribes the handler; it
 * also runs the first check at once instead of waiting for the timer's first interval.
 */
using System;
using System.Windows.Forms;
using SKYPE4COMLib;
using SkypeToMail.interfaces;

namespace SkypeToMail
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            // Restores the last address saved by registerButton_Click; as the tests show, a
            // missing or empty setting gives the default "".
            emailTextBox.Text = Settings.readSetting("email", "");
        }

        public void log(string text)
        {
            // Appends to the read-only log box, so entries pile up in call order and nothing is
            // ever cleared.
            logTextBox.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + text + Environment.NewLine);
        }

        /// <summary>
        /// Logs the registration state and tells whether it lets the program work
        /// </summary>
        internal bool checkRegistration()
        {
            // The order matters: full registration wins, and a never-registered state is told
            // apart before any trial date is read or logged.
            if (Registration.isRegistered())
            {
                log("Registered");
                return true;
            }
            if (Registration.isNeverRegistered())
            {
                log("Your e-mail address must be registered: nothing is done until then");
                return false;
            }
            log("Trial until " + Registration.getRegisteredUntil().ToString("yyyy-MM-dd"));
            if (!Registration.isExpired())
            {
                return true;
            }
            log("The trial is over: nothing is done until you register");
            return false;
        }

        internal void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                log(OutlookInterface.init() ? "Outlook inbox answered" : "Outlook inbox answered, but holds no mail");
            }
            catch (Exception ex)
            {
                log("Outlook inbox did not answer: " + ex.Message);
            }
            try
            {
                SkypeInterface.skype.Attach();
                // Subscribing only after Attach succeeds means that if Attach throws, no handler
                // is added and no chat message is ever mailed, though the Outlook checks still
                // run.
                SkypeInterface.skype.MessageStatus += skype_MessageStatus;
            }
            catch (Exception ex)
            {
                log("Skype did not answer: " + ex.Message);
            }
            // Runs one check now, because the timer's first Tick comes only after its 60000 ms
            // interval.
            timer_Tick(this, EventArgs.Empty);
            timer.Start();
        }

        internal void timer_Tick(object sender, EventArgs e)
        {
            if (!checkRegistration())
            {
                return;
            }
            try
            {
                OutlookInterface.checkReplies();
                OutlookInterface.processItemsToFlag(this);
            }
            catch (Exception ex)
            {
                log("Checking Outlook failed: " + ex.Message);
            }
        }

        private void skype_MessageStatus(ChatMessage pMessage, TChatMessageStatus Status)
        {
            // Only messages with received status are mailed; every other status is dropped before
            // the registration check, so it also logs nothing.
            if (Status != TChatMessageStatus.cmsReceived || !checkRegistration())
            {
                return;
            }
            // Replies whose subject is "Re: " plus this subject are sent back to this handle, as
            // the tests show, so the format links a mail to its sender.
            string subject = "Skype msg [" + pMessage.FromHandle + "]";
            try
            {
                SMTPInterface.sendMail(emailTextBox.Text, subject, pMessage.Body);
                log("Mailed " + subject + " to " + emailTextBox.Text);
            }
            catch (Exception ex)
            {
                log("Mailing " + subject + " to " + emailTextBox.Text + " failed: " + ex.Message);
            }
        }

        private void registerButton_Click(object sender, EventArgs e)
        {
            // The address is saved before validation, so it is kept even when Web.validate fails
            // to register it.
            Settings.saveSetting("email", emailTextBox.Text);
            Web.validate(emailTextBox.Text);
            checkRegistration();
        }
    }
}
