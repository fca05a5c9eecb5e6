// Stand-in for the app's Java device helper (com.words.game.wordguess.util.DeviceUtil), reached
// through Unity's Java bridge: the app's version code, the device ids, and the e-mail composer
// (nothing is sent).
using UnityEngine;

namespace com.words.game.wordguess.util
{
    [JavaClass("com.words.game.wordguess.util.DeviceUtil")]
    public static class DeviceUtil
    {
        public const int VersionCode = 1;

        public static int getVersionCode(object activity) { return VersionCode; }

        public static string getImei(object activity) { return ""; }

        public static string getAndroidId(object activity) { return "0000000000000001"; }

        public static void sendEmail(object activity, string subject, string body, string to) { }
    }
}
