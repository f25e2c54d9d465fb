/*
 * setToMax has an empty body and changes nothing when called.
 */
using Microsoft.Win32;

namespace SkypeToMail.interfaces
{
    class SoundVolume
    {
        public static void setToMax()
        {
        }
    }
}
