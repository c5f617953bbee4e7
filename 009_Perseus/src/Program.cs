/*
 * Starts the GUI executable in the bin folder beside this assembly, running it through mono on
 * Unix or MacOSX and passing on the command-line arguments.
 */
using BaseLibS.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Perseus{
    class Program
	{
        [STAThread]
        public static void Main(string[] args)
        {
            OperatingSystem os = System.Environment.OSVersion;
            PlatformID p = os.Platform;
            bool isLinux = p == PlatformID.Unix || p == PlatformID.MacOSX;
            string exeName = isLinux ? "PerseusGui2.exe" : "PerseusGui.exe";
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + exeName;
            string argsStr = "";
            if (args.Length == 1) { argsStr = "\"" + args[0] + "\""; }
            // Several arguments are joined with spaces inside one pair of quotes, so args a and b
            // reach the GUI as the single argument "a b".
            if (args.Length > 1) { argsStr = "\"" + StringUtils.Concat(" ", args) + "\""; }
            ProcessStartInfo psi = isLinux ? new ProcessStartInfo("mono", args.Length == 0 ? "\"" + path + "\"" : "\"" + path + "\" " + argsStr) : new ProcessStartInfo(path, args.Length == 0 ? "" : argsStr);
            if (isLinux) { psi.EnvironmentVariables.Add("MONO_WINFORMS_XIM_STYLE", "disabled"); }
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            Process proc = new Process {StartInfo = psi};
            psi.CreateNoWindow = true;
            // This must be false before Start for the environment variable added for mono to
            // apply.
            psi.UseShellExecute = false;
            // Main ends straight after the launch and does not wait for the GUI.
            proc.Start();
		}
	}
}
