/*
 * Reports whether a runtime dependency is installed by looking for any of three registry keys
 * under HKEY_LOCAL_MACHINE.
 */
using System;
using Microsoft.Win32;

namespace Utils.Util {
    public static class VcRedistCheck {
         private  const string VC_2015x64_RegPath = @"SOFTWARE\Classes\Installer\Dependencies\{d992c12e-cab2-426f-bde3-fb8c53950b0d}";
         private  const string VC_2017x64_RegPath = @"SOFTWARE\Classes\Installer\Dependencies\VC,redist.x64,amd64,14.16,bundle\Dependents\{427ada59-85e7-4bc8-b8d5-ebf59db60423}";
         private  const string VC_2017x64_140_RegPath = @"SOFTWARE\Classes\Installer\Dependencies\,,amd64,14.0,bundle";

        public static bool IsVcRedistIsInstalled20152017() {
            switch (Environment.OSVersion.Platform) {
                
                // Unix and MacOSX return true without reading the registry.
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    return true;
            }
            // Returns true if at least one of the three keys can be opened.
            return !(Registry.LocalMachine.OpenSubKey(VC_2015x64_RegPath) == null &&
                     Registry.LocalMachine.OpenSubKey(VC_2017x64_RegPath) == null) ||
                   Registry.LocalMachine.OpenSubKey(VC_2017x64_140_RegPath) != null;
        }
    }
}
