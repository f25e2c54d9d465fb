/*
 * Stores string settings as values under one subkey of the current user's registry hive. It also
 * offers DES encryption to Base64 and back, used for values such as the registration key.
 * readSetting returns null for a missing value and "" when the subkey itself is absent. Encrypt
 * and Decrypt build the 8-byte key from the first eight characters of stringKey on each call and
 * share the static IV, so each only undoes the other. Errors in either one show a message box and
 * return an empty string.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace SkypeToMail
{
    class Settings
    {
        /// <summary>
        /// Empty until Encrypt or Decrypt fills it, each just before use.
        /// </summary>
        static byte[] key = new byte[0];
        static byte[] IV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static string stringKey = "CHANGE_ME_KEY";
        private const string subKey = @"Software\SkypeToMail";

        public static void saveSetting(string key, string value)
        {
            RegistryKey rk = Registry.CurrentUser;

            // get a reference to subKey 
            rk = rk.OpenSubKey(subKey, true);

            // Creates the subkey on a fresh profile, so the first save succeeds.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey(subKey);
            }

            // set the value
            rk.SetValue(key, value);
            rk.Close();
        }

        public static string readSetting(string key, string def)
        {
            string res = readSetting(key);
            // A missing value (null) and a missing subkey ("") both fall back to def.
            return res = (res == null || res == "") ? def : res;
        }

        public static string readSetting(string key)
        {
            RegistryKey rk = Registry.CurrentUser;

            // get a reference to subKey 
            rk = rk.OpenSubKey(subKey);

            // initialize the value
            string result = "";

            // With no subkey the result stays "", not null; callers such as Registration depend on
            // this difference.
            if (rk != null)
            {
                // retrieve the value
                result = (string)rk.GetValue(key);

                // close the Registry
                rk.Close();
            }

            return result;
        }

        public static string Encrypt(string text)
        {
            try
            {
                key = System.Text.Encoding.UTF8.GetBytes(stringKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(text);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the padded last block; without it the output stream would
                // lack the final bytes.
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception happened " + e, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Reached only after an exception, so callers get "" and no exception.
            return string.Empty;
        }

        public static string Decrypt(string text)
        {
            // Null and empty input skip decryption and pass through unchanged, which
            // Registration.isNeverRegistered relies on.
            if (text == null) return null;
            if (text == "") return "";
            try
            {
                key = System.Text.Encoding.UTF8.GetBytes(stringKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text that is not Base64 throws here; the catch below turns that into "".
                byte[] inputByteArray = Convert.FromBase64String(text);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                Encoding encoding = Encoding.UTF8;
                return encoding.GetString(ms.ToArray());
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception happened " + e, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return string.Empty;
        }
    }
}
