/*
 * Sends this machine's disk serial and the given e-mail as query parameters to the registration
 * URL from settings. It stores the response text through Registration.saveRegistration. Only web
 * errors are caught and shown.
 */
using System;
using System.Text;
using System.Net;
using SkypeToMail.interfaces;
using System.Windows.Forms;

namespace SkypeToMail
{
    class Web
    {
        public static void validate(String email)
        {
            String tmp = null;
            WebClient myWebClient = new WebClient();
			try
            {
                myWebClient.QueryString.Add("id",Win32.getHDDSerial());
                myWebClient.QueryString.Add("email", email);
            byte[] myDataBuffer = myWebClient.DownloadData(Settings.readSetting("registrationUrl", "http://registration.example/skypetomail/validate"));
			UTF8Encoding notnew = new UTF8Encoding();
			tmp = notnew.GetString(myDataBuffer);
			// The raw response decides the registration state that Registration later reads back.
			Registration.saveRegistration(tmp);
            }catch (WebException e){
                MessageBox.Show(e.ToString());
            }
        }
    }
}
