/*
 * Estimates the current process's CPU use as a percentage of all cores over a half-second window.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Utils.Util {
    public static class PerfMonUtils {
        public static async Task<double> GetCpuUsageForProcess() {
            var startTime = DateTime.UtcNow;
            var startCpuUsage = Process.GetCurrentProcess().TotalProcessorTime;
            await Task.Delay(500);
            var endTime = DateTime.UtcNow;
            var endCpuUsage = Process.GetCurrentProcess().TotalProcessorTime;
            var cpuUsedMs = (endCpuUsage - startCpuUsage).TotalMilliseconds;
            var totalMsPassed = (endTime - startTime).TotalMilliseconds;
            // Divides CPU time by wall time times core count. For example, 1000 ms of CPU over 500
            // ms on 4 cores gives 0.5, returned as 50.
            var cpuUsageTotal = (cpuUsedMs) / (Environment.ProcessorCount * totalMsPassed);

            return cpuUsageTotal * 100;
        }
    }
}
