/*
 * Wraps Win32 and WMI calls for idle time, last input time, the first disk serial, process lookup
 * by name and locking the workstation.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;

namespace SkypeToMail
{
    /// <summary>
    /// The layout must match the native structure, and cbSize must hold its size before
    /// GetLastInputInfo is called.
    /// </summary>
    struct LASTINPUTINFO
    {
        public uint cbSize;
        public uint dwTime;
    }


    class Win32
    {
        [DllImport("User32.dll")]
        public extern static bool LockWorkStation();

        [DllImport("User32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        [DllImport("Kernel32.dll")]
        static extern uint GetLastError();

        public static uint GetIdleTime()
        {
            LASTINPUTINFO lastInput = new LASTINPUTINFO();
            lastInput.cbSize = (uint)Marshal.SizeOf(lastInput);
            // The return value is ignored here; GetLastInputTime throws on failure instead.
            GetLastInputInfo(ref lastInput);

            // Both values count milliseconds since boot. Unsigned subtraction stays right across a
            // wrap: with a tick count of 5 and dwTime 4294967290, the result is 11.
            return ((uint)Environment.TickCount - lastInput.dwTime);
        }

        /// <summary>
        /// Get the current tick count in milliseconds
        /// </summary>
        public static Int64 GetTickCount()
        {
            // The value is Environment.TickCount widened, so it turns negative once the 32-bit
            // count wraps.
            return Environment.TickCount;
        }

        /// <summary>
        /// Get the Last input time in milliseconds
        /// </summary>
        public static long GetLastInputTime()
        {
            LASTINPUTINFO plii = new LASTINPUTINFO();
            plii.cbSize = (uint)Marshal.SizeOf(plii);
            if (!GetLastInputInfo(ref plii))
                throw new Exception(GetLastError().ToString());

            return plii.dwTime;
        }

        public static string getHDDSerial()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
        "SELECT * FROM Win32_PhysicalMedia");

            string serialNumber = null;
            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                // Media without a serial are skipped, and the method returns null when none has
                // one.
                if (wmi_HD["SerialNumber"] != null)
                {
                    serialNumber = wmi_HD["SerialNumber"].ToString();
                    break;
                }
            }
            return serialNumber;
        }




        public static bool isProcessRunning(String name)
        {
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcesses();
            // ProcessName carries no ".exe", so the match is on the bare name and ignores case:
            // "Skype" matches "skype".
            String lowerName = name.ToLower();
            Boolean isRunning = false;
            for (int i = 0; i < procs.Length; i++)
            {
                string pname = procs[i].ProcessName.ToLower();
                // Every process name checked is written to the console until a match is found.
                Console.WriteLine(pname);
                if (pname.Equals(lowerName))
                {
                    isRunning = true;
                    break;
                }
            }
            return isRunning;
        }
    }
}
