using System;
using System.Diagnostics;

namespace Utils.Util {
    public static class NetworkingUtils {
        /// <summary>
        /// Hands the url to the system's URL opener: xdg-open on Linux (under Mono), the shell elsewhere.
        /// Returns false when the opener could not be started.
        /// </summary>
        public static bool TryOpenUrl(string url) {
            try {
                if (Environment.OSVersion.Platform == PlatformID.Unix) {
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + url + "\"") {UseShellExecute = false});
                } else {
                    Process.Start(url);
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }
    }
}
