/*
 * Reads the encrypted "key" setting to decide the registration state. Full registration stores the
 * disk serial followed by "registered". Any other value is read as text starting with a yyyy-MM-dd
 * date, and access lasts 14 days from that date.
 */
using System;
using System.Globalization;

namespace SkypeToMail.interfaces
{
    class Registration
    {
        public static bool isRegistered()
        {
            string registered = Settings.Decrypt(Settings.readSetting("key"));
            // Registration counts only when the stored text matches this machine's current serial.
            return registered != null && registered.Equals(Win32.getHDDSerial() + "registered");
        }

        public static bool isNeverRegistered()
        {
            // True only when the value is missing under an existing subkey; with no subkey
            // readSetting gives "", and this returns false.
            return Settings.Decrypt(Settings.readSetting("key")) == null;
        }

        public static DateTime getRegisteredUntil()
        {
            string tmp = Settings.Decrypt(Settings.readSetting("key"));
            if (!tmp.Equals("registered"))
            {
                CultureInfo provider = new CultureInfo("en-US", true);
                // The first ten characters are parsed as a date; empty text uses today, so the
                // result is today plus 14 days.
                DateTime version = tmp.Length > 0 ? DateTime.ParseExact(tmp.Substring(0, 10), "yyyy-MM-dd", provider) : DateTime.Today;
                DateTime registeredUntill = version.AddDays(14);
                return registeredUntill;
            }
            else throw new ArgumentException("No expiration date for registered");
        }

        public static bool isExpired()
        {
            return DateTime.Now > getRegisteredUntil();
        }

        public static void saveRegistration(string body)
        {
            // Full registration is tied to this machine by putting the disk serial in front; any
            // other response is stored as received.
            string tmp = body.Equals("registered") ? Win32.getHDDSerial() + "registered" : body;
            Settings.saveSetting("key", Settings.Encrypt(tmp));
        }
    }
}
