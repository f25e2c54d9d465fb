/*
 * Holds one shared Skype object, used by OutlookInterface to send messages.
 */
using SKYPE4COMLib;

namespace SkypeToMail
{
    class SkypeInterface
    {
        public static Skype skype = new Skype();
    }
}
