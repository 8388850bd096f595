/*
 * Looks up a process's executable path or name by PID, giving null when the lookup fails. It also
 * tells whether a process name is one of the listed Windows system processes.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace phpEnvCore.Library
{
    public class ProcessExtend
    {
        /// <summary>
        /// Windows' own processes, which must not be killed.
        /// </summary>
        private static readonly string[] SystemProcessNames =
        {
            "System", "Idle", "Registry", "Memory Compression", "smss", "csrss", "wininit", "winlogon", "services",
            "lsass", "lsaiso", "svchost", "fontdrvhost", "dwm"
        };

        /// <summary>
        /// Any exception, such as an exited PID or denied access to the process's modules, gives
        /// null, as does a process without a main module.
        /// </summary>
        public static string GetProcessPathByPID(int pid)
        {
            try
            {
                using var process = Process.GetProcessById(pid);
                return process.MainModule?.FileName;
            }
            catch
            {
                return null;
            }
        }

        public static string GetProcessNameByPID(int pid)
        {
            try
            {
                using var process = Process.GetProcessById(pid);
                return process.ProcessName;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// false for Windows' own system processes, true otherwise.
        /// </summary>
        public static bool VerifyProcessPermission(string name)
        {
            // The match ignores case and expects names without ".exe", as ProcessName gives them,
            // so "SVCHOST" returns false.
            return !SystemProcessNames.Contains(name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
