/*
 * Runs the real Perseus.exe launcher under mono from a fresh temporary install folder. In that
 * folder, ArgsRecorder.exe is copied in as bin/PerseusGui2.exe. The recorder writes the XIM style
 * variable and its arguments to the file named by ARGS_RECORD, and the test reads those lines
 * back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests{
	public class LauncherTests{
		static string[] Launch(params string[] args){
			return LaunchFrom("launcher", args);
		}

		static string[] LaunchFrom(string folder, params string[] args){
			// A new GUID in each folder name keeps launches from sharing or reading another run's
			// record file.
			string dir = Path.Combine(Path.GetTempPath(), folder + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "bin"));
			string here = Path.GetDirectoryName(typeof(LauncherTests).Assembly.Location);
			foreach (string f in new[]{"Perseus.exe", "BaseLibS.dll"}){
				File.Copy(Path.Combine(here, f), Path.Combine(dir, f));
			}
			File.Copy(Path.Combine(here, "ArgsRecorder.exe"), Path.Combine(dir, "bin", "PerseusGui2.exe"));
			string record = Path.Combine(dir, "record.txt");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "Perseus.exe") + "\" " + string.Join(" ", args)){
				UseShellExecute = false
			};
			psi.EnvironmentVariables["ARGS_RECORD"] = record;
			Process.Start(psi).WaitForExit();
			// The launcher can exit before the program it started has written the record. The loop
			// waits up to 20 seconds (200 times 100 ms) for the file to appear, then waits 200 ms
			// more so the writing can finish.
			for (int i = 0; i < 200 && !File.Exists(record); i++){
				Thread.Sleep(100);
			}
			Thread.Sleep(200);
			return File.ReadAllLines(record);
		}

		[Fact]
		public void LauncherStartsTheProgramWithOneQuotedArgument(){
			// The first recorded line is the XIM variable, which the launcher must set to
			// "disabled".
			Assert.Equal(new[]{"disabled", "a.txt"}, Launch("a.txt"));
			// Two arguments reach the program as one argument joined by a space.
			Assert.Equal(new[]{"disabled", "a.txt b.txt"}, Launch("a.txt", "b.txt"));
			Assert.Equal(new[]{"disabled"}, Launch());
			// An install folder whose path holds a space.
			Assert.Equal(new[]{"disabled", "a.txt"}, LaunchFrom("launcher folder ", "a.txt"));
		}
	}
}
