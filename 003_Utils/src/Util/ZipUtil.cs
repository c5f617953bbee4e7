/*
 * Compresses and decompresses files by starting an external gzip.exe process. It can also
 * decompress every .gz or .zip file in a folder across several threads.
 */
using System.Diagnostics;
using BaseLibS.Util;

namespace Utils.Util {
    public static class ZipUtil {
        public static void ZipFile(string filePath) {
            // -f makes gzip proceed even when the output file already exists; the path is quoted
            // so spaces survive.
            RunSomething("gzip.exe", "-f \"" + filePath + "\"");
        }

        public static void UnzipFile(string filePath) {
            RunSomething("gzip.exe", "-d -f \"" + filePath + "\"");
        }

        /// <summary>
        /// Returns the number of files found; each path goes to UnzipFile through ThreadDistributor
        /// with nthreads workers.
        /// </summary>
        public static int UnzipAllFilesInFolder(string folder, bool recursive, int nthreads) {
            var suffix = new[] {".gz", ".zip"};
            var paths = BaseLibS.Util.FileUtils.GetAllFilesWithSuffix(folder, suffix, recursive);
            var t = new ThreadDistributor(nthreads, paths.Length, (i) => UnzipFile(paths[i]));
            t.Start();
            return paths.Length;
        }

        /// <summary>
        /// Starts cmd with no window and no shell, then blocks until it exits. The startInfo
        /// settings are changed after the Process takes the object but before Start, which is when
        /// they are read.
        /// </summary>
        private  static void RunSomething(string cmd, string args){
            var startInfo = new ProcessStartInfo(cmd, args){WindowStyle = ProcessWindowStyle.Hidden};
            var process = new Process{StartInfo = startInfo};
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            process.Start();
            process.WaitForExit();
            process.Close();
        }
    }
}
